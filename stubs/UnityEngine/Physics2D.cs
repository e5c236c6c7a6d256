// Stand-in for the Unity engine's 2D physics, kept plain: bodies fall under gravity, take forces
// and drag; colliders only report trigger overlaps and answer overlap queries. No solid collisions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		[NonSerialized] internal Vector2 m_force;

		/// <summary>
		/// The force acts over the next fixed step.
		/// </summary>
		public void AddForce(Vector2 force)
		{
			m_force += force;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		/// <summary>
		/// The shape sits at the transform's position plus its offset, with size and radius used as
		/// they stand; Unity's colliders also follow the transform's rotation and scale.
		/// </summary>
		internal Vector2 worldCenter
		{
			get { return (Vector2)transform.position + offset; }
		}

		internal virtual Vector2 offset
		{
			get { return Vector2.zero; }
		}

		internal virtual bool Contains(Vector2 point)
		{
			return false;
		}

		/// <summary>
		/// The point of this shape closest to p.
		/// </summary>
		internal virtual Vector2 Closest(Vector2 p)
		{
			return worldCenter;
		}

		internal virtual float Radius
		{
			get { return 0f; }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;

		internal override Vector2 offset { get { return center; } }
		internal override float Radius { get { return radius; } }

		internal override bool Contains(Vector2 point)
		{
			return (point - worldCenter).sqrMagnitude <= radius * radius;
		}

		internal override Vector2 Closest(Vector2 p)
		{
			Vector2 d = p - worldCenter;
			return d.sqrMagnitude <= radius * radius ? p : worldCenter + d.normalized * radius;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 center;

		internal override Vector2 offset { get { return center; } }

		internal override bool Contains(Vector2 point)
		{
			Vector2 d = point - worldCenter;
			return Mathf.Abs(d.x) <= size.x * 0.5f && Mathf.Abs(d.y) <= size.y * 0.5f;
		}

		internal override Vector2 Closest(Vector2 p)
		{
			Vector2 c = worldCenter;
			return new Vector2(Mathf.Clamp(p.x, c.x - size.x * 0.5f, c.x + size.x * 0.5f), Mathf.Clamp(p.y, c.y - size.y * 0.5f, c.y + size.y * 0.5f));
		}
	}

	public static class Physics2D
	{
		static HashSet<KeyValuePair<Collider2D, Collider2D>> s_pairs = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		public static Vector2 gravity = new Vector2(0f, -9.81f);

		static bool Usable(Collider2D c)
		{
			return c.m_enabled && Runtime.IsLive(c);
		}

		static IEnumerable<Collider2D> Colliders()
		{
			return Runtime.s_components.OfType<Collider2D>().Where(Usable).ToList();
		}

		static bool InMask(Collider2D c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is BoxCollider2D && b is BoxCollider2D)
			{
				BoxCollider2D x = (BoxCollider2D)a, y = (BoxCollider2D)b;
				Vector2 d = x.worldCenter - y.worldCenter;
				return Mathf.Abs(d.x) <= (x.size.x + y.size.x) * 0.5f && Mathf.Abs(d.y) <= (x.size.y + y.size.y) * 0.5f;
			}
			if (a is BoxCollider2D)
				return Overlap(b, a);
			// a is a circle here
			Vector2 closest = b.Closest(a.worldCenter);
			return (closest - a.worldCenter).sqrMagnitude <= a.Radius * a.Radius || b.Contains(a.worldCenter);
		}

		/// <summary>
		/// The default mask of -1 takes every layer, while Unity's default,
		/// Physics2D.DefaultRaycastLayers, leaves out the Ignore Raycast layer.
		/// </summary>
		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask = -1)
		{
			int count = 0;
			foreach (Collider2D c in Colliders())
			{
				if (count < results.Length && InMask(c, layerMask) && c.Contains(point))
					results[count++] = c;
			}
			return count;
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1)
		{
			int count = 0;
			foreach (Collider2D c in Colliders())
			{
				if (count < results.Length && InMask(c, layerMask) && (c.Closest(point) - point).sqrMagnitude <= radius * radius)
					results[count++] = c;
			}
			return count;
		}

		/// <summary>
		/// One fixed step: bodies move, then trigger pairs are tested.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Runtime.s_components.OfType<Rigidbody2D>().Where(Runtime.IsLive).ToList())
			{
				if (!body.isKinematic)
				{
					body.velocity += (gravity * body.gravityScale + body.m_force / body.mass) * dt;
					body.velocity *= 1f / (1f + dt * body.drag);
					body.transform.position += (Vector3)(body.velocity * dt);
				}
				body.m_force = Vector2.zero;
			}

			List<Collider2D> colliders = Colliders().ToList();
			HashSet<KeyValuePair<Collider2D, Collider2D>> pairs = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; ++i)
			{
				for (int j = i + 1; j < colliders.Count; ++j)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Two overlapping colliders form a trigger pair here even when neither has a
					// Rigidbody2D, while Unity reports triggers only when one of them has a
					// Rigidbody2D.
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Overlap(a, b))
						pairs.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			}
			HashSet<KeyValuePair<Collider2D, Collider2D>> old = s_pairs;
			s_pairs = pairs;
			foreach (KeyValuePair<Collider2D, Collider2D> pair in pairs)
				Notify(pair, old.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (KeyValuePair<Collider2D, Collider2D> pair in old)
			{
				// A pair ends without OnTriggerExit2D when one of its colliders was disabled,
				// deactivated or destroyed; Unity by default still sends the exit message in that
				// case.
				if (!pairs.Contains(pair) && Usable(pair.Key) && Usable(pair.Value))
					Notify(pair, "OnTriggerExit2D");
			}
		}

		static void Notify(KeyValuePair<Collider2D, Collider2D> pair, string message)
		{
			if (Runtime.IsLive(pair.Key))
				pair.Key.gameObject.SendMessage(message, pair.Value);
			if (Runtime.IsLive(pair.Value))
				pair.Value.gameObject.SendMessage(message, pair.Key);
		}

		internal static void Reset()
		{
			s_pairs.Clear();
			gravity = new Vector2(0f, -9.81f);
		}
	}
}
