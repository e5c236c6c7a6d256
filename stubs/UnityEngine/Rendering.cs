// Stand-in for the Unity engine's renderers, sprites, cameras and screen. Nothing is drawn: the
// types hold what the game sets and reads.
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// Art is a blank placeholder of a size, in world units.
	/// </summary>
	public class Sprite : Object
	{
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
		}

		public Bounds bounds { get; private set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public int sortingLayerID;
		public Material sharedMaterial;

		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, sprite != null ? sprite.bounds.size : Vector3.zero); }
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
		public Renderer renderer
		{
			get { return GetComponent<ParticleSystemRenderer>() ?? gameObject.AddComponent<ParticleSystemRenderer>(); }
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 800;
	}

	/// <summary>
	/// An orthographic camera: its view is orthographicSize * 2 high and aspect times as wide.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public static Camera main
		{
			get
			{
				return Runtime.s_components.OfType<Camera>().FirstOrDefault(c => c.m_enabled && Runtime.IsLive(c) && c.CompareTag("MainCamera"));
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((p.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
	}
}
