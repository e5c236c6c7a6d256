// Stand-in for the Unity engine's GameObject: a named node with a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_keep;
		internal bool m_isPrefab;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Runtime.Register(this);
			m_transform = new Transform();
			Runtime.Attach(this, m_transform);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
						return false;
				}
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			if (value && activeInHierarchy)
				Runtime.ActivateTree(this);
			else if (!value && wasActive)
				Runtime.DeactivateTree(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
				return Runtime.ReplaceTransform(this, type);
			Component component = (Component)Activator.CreateInstance(type, true);
			Runtime.Attach(this, component);
			Runtime.OnComponentAdded(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T)
					result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Active objects only, this one first, then its children depth first.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> result = new List<T>();
			Collect(this, result);
			return result.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> result)
		{
			if (!go.activeInHierarchy)
				return;
			result.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.m_transform.m_children.ToArray())
				Collect(child.m_gameObject, result);
		}

		/// <summary>
		/// Calls the method on every component of this object that has it; missing parameters get
		/// their default values.
		/// </summary>
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>
		/// A message that no component handles is dropped silently here; Unity by default logs an
		/// error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_components.ToArray())
			{
				if (!c.m_destroyed)
				{
					if (value == null)
						Runtime.Send(c, methodName);
					else
						Runtime.Send(c, methodName, value);
				}
			}
		}
	}
}
