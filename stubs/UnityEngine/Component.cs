// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_enabledState;
		internal bool m_started;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.m_transform; }
		}

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public Rigidbody2D rigidbody2D
		{
			get { return GetComponent<Rigidbody2D>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		public bool CompareTag(string tag)
		{
			return m_gameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}

		internal virtual bool isEnabledFlag
		{
			get { return true; }
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				Runtime.OnEnabledChanged(this);
			}
		}

		internal override bool isEnabledFlag
		{
			get { return m_enabled; }
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// The hierarchy carries translation only: a child's world position is its parent's plus its
	/// local position.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition;
		internal Vector3 m_eulerAngles;
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 eulerAngles
		{
			get { return m_eulerAngles; }
			set { m_eulerAngles = value; }
		}

		public void Rotate(float x, float y, float z)
		{
			// Adds the angles straight onto the stored Euler angles without wrapping them, unlike
			// Unity, which composes a rotation and reports eulerAngles in the range 0 to 360.
			m_eulerAngles += new Vector3(x, y, z);
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				SetParentKeepLocal(value);
				position = world;
			}
		}

		internal void SetParentKeepLocal(Transform parent)
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}

	/// <summary>
	/// A UI transform: its position is in screen pixels, its rect is centred on it.
	/// </summary>
	public class RectTransform : Transform
	{
		internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

		public Vector2 sizeDelta
		{
			get { return m_sizeDelta; }
			set { m_sizeDelta = value; }
		}

		public Rect rect
		{
			get { return new Rect(-m_sizeDelta.x * 0.5f, -m_sizeDelta.y * 0.5f, m_sizeDelta.x, m_sizeDelta.y); }
		}
	}
}
