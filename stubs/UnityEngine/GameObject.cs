// Stand-in for UnityEngine's GameObject (Unity 4 engine API): object tree, components, activation, messages, finding by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Kept;   // DontDestroyOnLoad
		internal bool m_Asset;  // a loaded prefab: outside the scene, never updated

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineLoop.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public bool active
		{
			get { return m_ActiveSelf; }
			set { SetActive(value); }
		}

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy { get { return ActiveInTree && !Root.m_Asset; } }

		// Active along the parent chain, whether in the scene or in a prefab.
		internal bool ActiveInTree
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		internal GameObject Root { get { return m_Transform.Top.m_GameObject; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			TraceActive(value);
			EngineLoop.Sync(this);
		}

		public void SetActiveRecursively(bool state)
		{
			bool changed = false;
			foreach (GameObject go in Subtree())
			{
				changed |= go.m_ActiveSelf != state;
				go.m_ActiveSelf = state;
			}
			if (changed)
				TraceActive(state);
			EngineLoop.Sync(this);
		}

		// What a player sees changes once a frame: the first change of a frame notes the state
		// before it, and the end of the frame prints the object only if its state differs then.
		private void TraceActive(bool shown)
		{
			if (!Root.m_Asset && !s_ActiveChanges.ContainsKey(this))
				s_ActiveChanges.Add(this, !shown);
		}

		private static readonly Dictionary<GameObject, bool> s_ActiveChanges = new Dictionary<GameObject, bool>();

		// A text a player reads changes once a frame too: the end of the frame prints the last text
		// set on a label, if it differs from the one printed before.
		internal static void TraceText(Component label, string text)
		{
			s_TextChanges[label] = text ?? "";
		}

		private static readonly Dictionary<Component, string> s_TextChanges = new Dictionary<Component, string>();
		internal static readonly Dictionary<Component, string> s_TextShown = new Dictionary<Component, string>();

		internal static void FlushActiveTrace()
		{
			foreach (KeyValuePair<Component, string> change in s_TextChanges)
			{
				string shown;
				if (Object.IsNull(change.Key) || (s_TextShown.TryGetValue(change.Key, out shown) ? shown : "") == change.Value)
					continue;
				s_TextShown[change.Key] = change.Value;
				EngineLoop.Trace("text " + change.Key.gameObject.name + ": " + change.Value);
			}
			s_TextChanges.Clear();
			foreach (KeyValuePair<GameObject, bool> change in s_ActiveChanges)
				if (!Object.IsNull(change.Key) && change.Key.m_ActiveSelf != change.Value)
					EngineLoop.Trace((change.Key.m_ActiveSelf ? "show " : "hide ") + change.Key.name);
			s_ActiveChanges.Clear();
		}

		// This object and all below it, parents before children.
		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(list, false);
			return list;
		}

		private void AddSubtree(List<GameObject> list, bool activeOnly)
		{
			if (activeOnly && !m_ActiveSelf)
				return;
			list.Add(this);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.AddSubtree(list, activeOnly);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type)
						return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			List<GameObject> objects = new List<GameObject>();
			if (includeInactive || ActiveInTree)
				AddSubtree(objects, !includeInactive);
			foreach (GameObject go in objects)
				foreach (Component c in go.m_Components)
					if (c is T)
						found.Add((T)(object)c);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				EngineLoop.s_Scripts.Add(mb);
				EngineLoop.SyncOne(mb);
			}
			return c;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, false);
		}

		// As UnitySendMessage and SendMessage(name, value): the other stand-ins call it with an argument.
		internal void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, true);
		}

		private void SendMessage(string methodName, object value, bool withValue)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_Components.ToArray())
				{
					MethodInfo m = c is MonoBehaviour ? EngineLoop.FindMethod(c.GetType(), methodName, withValue ? 1 : 0) : null;
					if (m == null && withValue && c is MonoBehaviour)
						m = EngineLoop.FindMethod(c.GetType(), methodName, 0);
					if (m == null)
						continue;
					received = true;
					EngineLoop.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active scene objects only: "name" anywhere, "a/b" a path below any object, "/a/b" a path from a root.
		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = (fromRoot ? name.Substring(1) : name).Split('/');
			foreach (GameObject go in EngineLoop.s_Objects)
			{
				if (go.m_Destroyed || go.name != parts[0] || !go.activeInHierarchy || (fromRoot && (object)go.m_Transform.m_Parent != null))
					continue;
				Transform t = go.m_Transform;
				for (int i = 1; i < parts.Length && (object)t != null; i++)
				{
					t = t.Find(parts[i]);
					if ((object)t != null && !t.m_GameObject.m_ActiveSelf)
						t = null;
				}
				if ((object)t != null)
					return t.m_GameObject;
			}
			return null;
		}
	}
}
