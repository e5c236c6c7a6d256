// Stand-in for the Unity engine (UnityEngine.Object): no engine is served by any registry, so this plain
// replacement gives src/ the objects it calls. Destroyed objects compare equal to null, as in the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;

		internal readonly int m_instanceId = ++s_nextId;
		internal bool m_destroyed;
		string m_name;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID()
		{
			return m_instanceId;
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other is Object)
				return this == (Object)other;
			return other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Runtime.Instantiate(original);
		}

		public static void Destroy(Object obj)
		{
			Runtime.Destroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Runtime.Destroy(obj);
		}

		/// <summary>
		/// The object (with its children) is kept when a scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component)
				go = ((Component)obj).gameObject;
			if (go != null)
				go.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Runtime.FindLive(typeof(T)))
				return (T)o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in Runtime.FindLive(typeof(T)))
				result.Add((T)o);
			return result.ToArray();
		}
	}
}
