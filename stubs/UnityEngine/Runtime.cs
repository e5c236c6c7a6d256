// Stand-in for the Unity engine's player loop: object registry, messages, execution order,
// Instantiate, destruction and scene loading. Internal; the host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		internal static readonly Dictionary<Type, int> s_executionOrder = new Dictionary<Type, int>();
		internal static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static Component[] s_sorted;
		internal static bool s_holdAwake;
		internal static string s_pendingScene;
		internal static string s_loadedScene = "";
		internal static int s_loadedIndex = -1;

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
			// Transforms stay out of this list, so FindObjectOfType and FindObjectsOfType never
			// return a Transform, and Broadcast never reaches one; Unity does return the scene's
			// transforms.
			if (!go.m_isPrefab && !(c is Transform))
			{
				s_components.Add(c);
				s_sorted = null;
			}
		}

		internal static Component ReplaceTransform(GameObject go, Type type)
		{
			Transform old = go.m_transform;
			if (old.GetType() == type)
				return old;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.m_gameObject = go;
			t.m_localPosition = old.m_localPosition;
			t.m_eulerAngles = old.m_eulerAngles;
			t.m_children = old.m_children;
			foreach (Transform child in t.m_children)
				child.m_parent = t;
			Transform parent = old.m_parent;
			old.SetParentKeepLocal(null);
			t.SetParentKeepLocal(parent);
			go.m_components[go.m_components.IndexOf(old)] = t;
			int index = s_components.IndexOf(old);
			if (index >= 0)
				s_components[index] = t;
			old.m_destroyed = true;
			go.m_transform = t;
			return t;
		}

		internal static bool IsLive(Component c)
		{
			return !c.m_destroyed && !c.m_gameObject.m_isPrefab && c.m_gameObject.activeInHierarchy;
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			if (type == typeof(GameObject))
				return s_objects.Where(go => !go.m_isPrefab && go.activeInHierarchy).Cast<Object>().ToList();
			return s_components.Where(c => type.IsInstanceOfType(c) && IsLive(c)).Cast<Object>().ToList();
		}

		static int OrderOf(Type type)
		{
			int order;
			return s_executionOrder.TryGetValue(type, out order) ? order : 0;
		}

		/// <summary>
		/// The live components by execution order, then creation order.
		/// </summary>
		internal static Component[] Sorted()
		{
			if (s_sorted == null)
				s_sorted = s_components.OrderBy(c => OrderOf(c.GetType())).ToArray();
			return s_sorted;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo method;
			if (s_methods.TryGetValue(key, out method))
				return method;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethod);
				if (method != null)
					break;
			}
			s_methods[key] = method;
			return method;
		}

		internal static void Send(Component c, string name, params object[] args)
		{
			MethodInfo method = FindMethod(c.GetType(), name);
			if (method == null)
				return;
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; ++i)
			{
				Type pt = parameters[i].ParameterType;
				if (i < args.Length && (args[i] == null || pt.IsInstanceOfType(args[i])))
					values[i] = args[i];
				else if (parameters[i].HasDefaultValue)
					values[i] = parameters[i].DefaultValue;
				else
					values[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
			}
			try
			{
				method.Invoke(c, values);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		// ---- lifecycle ----

		internal static void OnComponentAdded(Component c)
		{
			if (!s_holdAwake && !c.m_gameObject.m_isPrefab && c.m_gameObject.activeInHierarchy)
				Activate(c);
		}

		static void Activate(Component c)
		{
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				Send(c, "Awake");
			}
			if (!c.m_destroyed && c.isEnabledFlag && !c.m_enabledState && c.m_gameObject.activeInHierarchy)
			{
				c.m_enabledState = true;
				Send(c, "OnEnable");
			}
		}

		static void Disable(Component c)
		{
			if (c.m_enabledState)
			{
				c.m_enabledState = false;
				Send(c, "OnDisable");
			}
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> result = new List<GameObject>();
			result.Add(root);
			for (int i = 0; i < result.Count; ++i)
			{
				foreach (Transform child in result[i].m_transform.m_children)
					result.Add(child.m_gameObject);
			}
			return result;
		}

		internal static void ActivateTree(GameObject root)
		{
			if (s_holdAwake || root.m_isPrefab)
				return;
			foreach (GameObject go in Tree(root))
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (!c.m_destroyed && go.activeInHierarchy)
						Activate(c);
				}
			}
		}

		internal static void DeactivateTree(GameObject root)
		{
			foreach (GameObject go in Tree(root))
			{
				foreach (Component c in go.m_components.ToArray())
					Disable(c);
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (s_holdAwake || b.m_gameObject.m_isPrefab || !b.m_awoken)
				return;
			if (b.m_enabled && b.m_gameObject.activeInHierarchy)
				Activate(b);
			else if (!b.m_enabled)
				Disable(b);
		}

		/// <summary>
		/// One message to every live, enabled component that has started, in execution order.
		/// </summary>
		internal static void Broadcast(string message)
		{
			foreach (Component c in Sorted())
			{
				if (c.m_started && c.m_enabledState && IsLive(c) && FindMethod(c.GetType(), message) != null)
					Send(c, message);
			}
		}

		internal static void StartPass()
		{
			foreach (Component c in Sorted())
			{
				if (!c.m_started && c.m_awoken && c.m_enabledState && IsLive(c))
				{
					c.m_started = true;
					Send(c, "Start");
				}
			}
		}

		// ---- destruction ----

		internal static void Destroy(Object obj)
		{
			if ((object)obj != null && !s_destroyQueue.Contains(obj))
				s_destroyQueue.Add(obj);
		}

		internal static void ProcessDestroyQueue()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object obj = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				if (obj is GameObject)
					DestroyTree((GameObject)obj);
				else if (obj is Component && !obj.m_destroyed)
					DestroyComponent((Component)obj);
				else
					obj.m_destroyed = true;
			}
		}

		internal static void DestroyTree(GameObject root)
		{
			if (root.m_destroyed)
				return;
			List<GameObject> tree = Tree(root);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components.ToArray())
					Disable(c);
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (c.m_awoken && !c.m_destroyed)
						Send(c, "OnDestroy");
				}
			}
			root.m_transform.SetParentKeepLocal(null);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components)
					c.m_destroyed = true;
				go.m_destroyed = true;
				s_components.RemoveAll(c => c.m_gameObject == go);
				s_objects.Remove(go);
			}
			s_sorted = null;
		}

		static void DestroyComponent(Component c)
		{
			Disable(c);
			if (c.m_awoken)
				Send(c, "OnDestroy");
			c.m_destroyed = true;
			c.m_gameObject.m_components.Remove(c);
			s_components.Remove(c);
			s_sorted = null;
		}

		// ---- scenes ----

		internal static void LoadScene(string name, bool first)
		{
			int index = s_scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.LogError("Scene '" + name + "' is not registered.");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && !go.m_keep && !go.m_isPrefab && go.m_transform.m_parent == null)
					DestroyTree(go);
			}
			s_loadedScene = name;
			s_loadedIndex = index;
			s_holdAwake = true;
			try
			{
				s_scenes[index].Value();
			}
			finally
			{
				s_holdAwake = false;
			}
			// Every Awake in the scene runs before any OnEnable here, while Unity runs each
			// component's OnEnable right after that component's own Awake.
			foreach (Component c in Sorted())
			{
				if (!c.m_awoken && IsLive(c))
				{
					c.m_awoken = true;
					Send(c, "Awake");
				}
			}
			foreach (Component c in Sorted())
			{
				if (c.m_awoken && !c.m_enabledState && c.isEnabledFlag && IsLive(c))
				{
					c.m_enabledState = true;
					Send(c, "OnEnable");
				}
			}
			if (!first)
			{
				foreach (Component c in Sorted())
				{
					if (!c.m_destroyed)
						Send(c, "OnLevelWasLoaded", index);
				}
			}
		}

		// ---- prefabs and Instantiate ----

		internal static void MarkPrefab(GameObject root)
		{
			foreach (GameObject go in Tree(root))
			{
				go.m_isPrefab = true;
				go.m_keep = true;
				s_components.RemoveAll(c => c.m_gameObject == go);
			}
			s_sorted = null;
		}

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).m_gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(source, null, map, pairs);
			clone.name = source.name + "(Clone)";
			// Only the position is turned into world space. The clone keeps the source's local
			// euler angles, so the clone of a child loses its parents' rotation, which Unity's
			// Instantiate keeps.
			clone.m_transform.m_localPosition = source.m_transform.position;
			foreach (KeyValuePair<Component, Component> pair in pairs)
				CopyFields(pair.Key, pair.Value, map);
			if (clone.activeInHierarchy)
				ActivateTree(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_activeSelf = source.m_activeSelf;
			if (source.m_transform.GetType() != typeof(Transform))
				ReplaceTransform(go, source.m_transform.GetType());
			map[source] = go;
			map[source.m_transform] = go.m_transform;
			pairs.Add(new KeyValuePair<Component, Component>(source.m_transform, go.m_transform));
			go.m_transform.m_localPosition = source.m_transform.m_localPosition;
			go.m_transform.m_eulerAngles = source.m_transform.m_eulerAngles;
			go.m_transform.SetParentKeepLocal(parent);
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.m_transform.m_children.ToArray())
				CloneTree(child.m_gameObject, go.m_transform, map, pairs);
			return go;
		}

		static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		/// <summary>
		/// Scripts copy their public and [SerializeField] fields; engine components copy their
		/// state but not what is marked [NonSerialized].
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (t == typeof(Transform) && f.Name != "m_eulerAngles")
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
				}
			}
			Behaviour fb = from as Behaviour;
			if (fb != null)
				((Behaviour)to).m_enabled = fb.m_enabled;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool engine)
		{
			// A null field stays null in the clone, while Unity fills a null field of a
			// [Serializable] class type with a new instance.
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; ++i)
					copy.SetValue(CopyValue(source.GetValue(i), map, engine), i);
				return copy;
			}
			if (engine || type.IsValueType || type == typeof(string))
				return value;
			if (value is IList && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map, engine));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					bool serialized = f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
					f.SetValue(copy, serialized ? CopyValue(f.GetValue(value), map, engine) : f.GetValue(value));
				}
				return copy;
			}
			// Any other reference, such as a Dictionary or an object of a class without
			// [Serializable], goes to the clone as the same instance, so original and clone share
			// it. Unity does not serialize such fields, so its clone keeps the value from its own
			// field initializer.
			return value;
		}

		// ---- reset ----

		internal static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.m_transform.m_parent == null)
					DestroyTree(go);
			}
			s_objects.Clear();
			s_components.Clear();
			s_sorted = null;
			s_destroyQueue.Clear();
			s_scenes.Clear();
			s_executionOrder.Clear();
			s_pendingScene = null;
			s_loadedScene = "";
			s_loadedIndex = -1;
			s_holdAwake = false;
		}
	}
}
