// Stand-in for UnityEngine's Object (Unity 4 engine API): names, ids, a destroyed object equal to null, Instantiate, Destroy, finding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate copies a game object's whole tree, records each original object against its copy
	/// in a map, and then repoints the copied components' fields through that map, so references
	/// inside the tree lead to the copies. A destroyed object compares equal to null through
	/// IsNull, both before and after it is removed.
	/// </summary>
	public class Object
	{
		private static int s_NextId;

		internal int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		private string m_Name = "";

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && (object)c.m_GameObject != null ? c.m_GameObject.name : m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && (object)c.m_GameObject != null)
					c.m_GameObject.name = value;
				else
					m_Name = value;
			}
		}

		public int GetInstanceID()
		{
			return m_Id;
		}

		internal static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return m_Id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !EngineLoop.s_PendingDestroy.Contains(obj))
				EngineLoop.s_PendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = AsGameObject(target);
			if ((object)go != null)
				go.m_Kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			// As in Unity the array has the asked type, so the game may cast it to that type's array.
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			found.CopyTo(result);
			return result;
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			return FindObjectsOfType(type);
		}

		internal static GameObject AsGameObject(Object o)
		{
			GameObject go = o as GameObject;
			if ((object)go != null)
				return go;
			Component c = o as Component;
			return (object)c != null ? c.m_GameObject : null;
		}

		// Copies the whole tree of a game object (or of a component's object); other objects are copied member-wise.
		private static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject source = AsGameObject(original);
			if ((object)source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Id = ++s_NextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.m_Transform.localPosition = placed ? position : source.transform.position;
			root.m_Transform.localRotation = placed ? rotation : source.transform.rotation;
			foreach (Object copy in map.Values)
				if (copy is Component && !(copy is Transform))
					Repoint(copy, map);
			EngineLoop.Sync(root);
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			map[source.m_Transform] = go.m_Transform;
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			Transform t = go.m_Transform, st = source.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if ((object)parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			foreach (Component c in source.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				// MemberwiseClone copies every field, private unserialized ones included, and
				// leaves plain class instances shared with the original; only arrays and lists are
				// later given their own copies. Unity instead builds the copy from serialized
				// fields, so there unserialized fields start from their initializers.
				Component copy = (Component)c.MemberwiseClone();
				copy.m_Id = ++s_NextId;
				copy.m_GameObject = go;
				MonoBehaviour mb = copy as MonoBehaviour;
				if ((object)mb != null)
				{
					mb.m_Awoken = mb.m_Live = mb.m_Started = false;
					EngineLoop.s_Scripts.Add(mb);
				}
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children.ToArray())
				CloneTree(child.gameObject, t, map);
			return go;
		}

		// Points the copy's references to objects of the copied tree at their copies; arrays and lists get their own copies.
		private static void Repoint(Object copy, Dictionary<Object, Object> map)
		{
			for (Type type = copy.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(copy);
					if (value is Object)
						f.SetValue(copy, Mapped(value, map));
					else if (value is Array array && array.Rank == 1)
						f.SetValue(copy, RepointList((IList)array.Clone(), map));
					else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(copy, RepointList((IList)Activator.CreateInstance(value.GetType(), value), map));
				}
			}
		}

		private static IList RepointList(IList list, Dictionary<Object, Object> map)
		{
			Type type = list.GetType();
			Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			if (item.IsValueType || item == typeof(string))
				return list;
			for (int i = 0; i < list.Count; i++)
				if (list[i] is Object)
					list[i] = Mapped(list[i], map);
			return list;
		}

		private static object Mapped(object value, Dictionary<Object, Object> map)
		{
			Object copy;
			return map.TryGetValue((Object)value, out copy) ? copy : value;
		}
	}
}
