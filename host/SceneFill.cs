// The host's fill-in: builds a scene's root scripts and gives each unset scene reference a blank
// object named after its field, all before the scripts wake, as a scene's inspector would have.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneFill
{
	// How deep the fill-in goes below a root script (its fields' objects, their fields' objects, ...).
	const int MaxDepth = 3;

	static readonly Assembly GameAssembly = typeof(MainScript).Assembly;
	static readonly Assembly EngineAssembly = typeof(GameObject).Assembly;
	static readonly MethodInfo AddComponent = typeof(GameObject).GetMethod("AddComponent");
	static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

	// The current scene's root scripts, in the scene list's order.
	public static List<MonoBehaviour> Scripts = new List<MonoBehaviour>();

	sealed class Context
	{
		internal GameObject prefab;   // set while a placeholder prefab is made: it links only inside itself
		internal List<MonoBehaviour> roots = new List<MonoBehaviour>();
		internal Dictionary<(string, Type), Array> lists = new Dictionary<(string, Type), Array>();
	}

	// Makes the scene's objects below a blank prefab (outside the scene, so nothing wakes and no
	// change is shown), fills them, then moves them into the scene in order: each wakes as it comes.
	public static void Build(string[] entries)
	{
		Context ctx = new Context();
		foreach (KeyValuePair<string, string[]> loaded in Scenes.Loaded)
		{
			GameObject prefab = Resources.Load(loaded.Key) as GameObject;
			if (prefab != null && IsBlank(prefab))
			{
				AddParts(prefab, loaded.Value);
				FillObject(prefab, 0, new Context { prefab = prefab });
			}
		}
		Transform holder = ((GameObject)Resources.Load("host/scene")).transform;
		List<Transform> tops = new List<Transform>();
		foreach (string entry in entries)
		{
			string[] path = entry.Split('/');
			Transform parent = holder;
			for (int i = 0; i < path.Length; i++)
			{
				GameObject go = NewChild(path[i], parent);
				if (i == 0)
					tops.Add(go.transform);
				parent = go.transform;
				Type type = i == path.Length - 1 ? ComponentType(path[i]) : null;
				if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type))
					ctx.roots.Add((MonoBehaviour)Add(go, type));
			}
		}
		foreach (MonoBehaviour root in ctx.roots.ToArray())
			FillObject(root.gameObject, 0, ctx);
		foreach (MonoBehaviour root in ctx.roots)
			Gather(root, holder);
		Scripts = ctx.roots;
		foreach (Transform top in tops)
			top.parent = null;
	}

	// Fills the root's lists of the scene's objects by their names' start (Scenes.Gathered).
	static void Gather(MonoBehaviour root, Transform scene)
	{
		foreach (KeyValuePair<string, string> gathered in Scenes.Gathered)
		{
			string owner = root.GetType().Name + ".";
			if (!gathered.Key.StartsWith(owner))
				continue;
			System.Collections.IList list = (System.Collections.IList)root.GetType().GetField(gathered.Key.Substring(owner.Length)).GetValue(root);
			foreach (Transform t in scene.gameObject.GetComponentsInChildren<Transform>(true))
				if (t.name.StartsWith(gathered.Value))
					list.Add(t.gameObject);
		}
	}

	static GameObject NewChild(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	// A component type by its name: the game's, then the engine's and the libraries'.
	static Type ComponentType(string name)
	{
		Type type;
		if (!Types.TryGetValue(name, out type))
		{
			type = GameAssembly.GetType(name) ?? EngineAssembly.GetType("UnityEngine." + name) ?? EngineAssembly.GetType(name);
			if (type != null && !typeof(Component).IsAssignableFrom(type))
				type = null;
			Types[name] = type;
		}
		return type;
	}

	// Adds a component with the ones its kind always carries (an AudioSource for music, ...).
	static Component Add(GameObject go, Type type)
	{
		Component c = go.GetComponent(type);
		if (c != null)
			return c;
		c = (Component)AddComponent.MakeGenericMethod(type).Invoke(go, null);
		for (Type t = type; t != null; t = t.BaseType)
		{
			string[] companions;
			if (Scenes.Companions.TryGetValue(t.Name, out companions))
				AddParts(go, companions);
		}
		return c;
	}

	// Component types, plain children, or "child:Type".
	static void AddParts(GameObject go, string[] parts)
	{
		foreach (string whole in parts)
		{
			// A part below plain children: "row/name:Type".
			GameObject at = go;
			string part = whole;
			for (int slash; (slash = part.IndexOf('/')) > 0; part = part.Substring(slash + 1))
			{
				Transform child = at.transform.Find(part.Substring(0, slash));
				at = child != null ? child.gameObject : NewChild(part.Substring(0, slash), at.transform);
			}
			int colon = part.IndexOf(':');
			Type type = colon < 0 ? ComponentType(part) : null;
			if (type != null)
				Add(at, type);
			else if (colon < 0)
				NewChild(part, at.transform);
			else
				Add(NewChild(part.Substring(0, colon), at.transform), ComponentType(part.Substring(colon + 1)));
		}
	}

	// Fills the object's components and those of the children it was made with (its parts).
	static void FillObject(GameObject go, int depth, Context ctx)
	{
		List<GameObject> parts = new List<GameObject>();
		foreach (Transform child in go.transform)
			parts.Add(child.gameObject);
		foreach (Component c in Own(go))
			Fill(c, depth, ctx);
		foreach (GameObject part in parts)
			FillObject(part, depth, ctx);
	}

	// A prefab as Resources gives it for missing art: no components or children yet.
	static bool IsBlank(GameObject go)
	{
		return Own(go).Count == 1 && go.transform.GetChildCount() == 0;
	}

	static List<Component> Own(GameObject go)
	{
		List<Component> own = new List<Component>();
		foreach (Component c in go.GetComponentsInChildren<Component>(true))
			if (c.gameObject == go)
				own.Add(c);
		return own;
	}

	// Each unset public (or [SerializeField]) field of a scene type gets its object; lists get their
	// length; strings and lists are never null, as after Unity's serialization.
	static void Fill(Component c, int depth, Context ctx)
	{
		if (depth >= MaxDepth || c is Transform)
			return;
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || Attribute.IsDefined(f, typeof(NonSerializedAttribute)) || !(f.IsPublic || IsSerializeField(f)))
					continue;
				string key = t.Name + "." + f.Name;
				if (Scenes.RuntimeSet.Contains(key))
					continue;
				object set;
				if (Scenes.Values.TryGetValue(key, out set) || Scenes.Values.TryGetValue(c.name + "." + f.Name, out set))
				{
					f.SetValue(c, set);
					continue;
				}
				Type ft = f.FieldType;
				object value = f.GetValue(c);
				(int n, Scenes.Kind kind, string[] parts) art;
				bool listed = Scenes.Art.TryGetValue(key, out art);
				if (typeof(Object).IsAssignableFrom(ft))
				{
					if ((Object)value != null)
						continue;
					Object made = Scenes.Self.Contains(key) ? c.gameObject : listed ? MakeArt(ft, f.Name, art, c, depth, ctx) : Make(ft, f.Name, key, c, depth, ctx);
					if ((object)made != null)
						f.SetValue(c, made);
				}
				else if (ft.IsArray && ft.GetArrayRank() == 1)
				{
					Type et = ft.GetElementType();
					Array list = (Array)value;
					if (listed && (list == null || list.Length == 0))
						f.SetValue(c, MakeList(et, f.Name, art, c, depth, ctx));
					else if (list == null)
						f.SetValue(c, Array.CreateInstance(et, 0));
					else if (typeof(Object).IsAssignableFrom(et))
						for (int i = 0; i < list.Length; i++)
							if ((Object)list.GetValue(i) == null)
								list.SetValue(Make(et, f.Name + i, key, c, depth, ctx), i);
				}
				else if (value == null && ft == typeof(string))
					f.SetValue(c, "");
				else if (value == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(ft));
			}
		}
	}

	static bool IsSerializeField(FieldInfo f)
	{
		foreach (object a in f.GetCustomAttributes(false))
			if (a.GetType().Name == "SerializeField")
				return true;
		return false;
	}

	// A blank object for one field: the scene's own object of a game type if it has one, else a new
	// child of the owner's object carrying it.
	static Object Make(Type type, string name, string key, Component owner, int depth, Context ctx)
	{
		string link;
		if (Scenes.Links.TryGetValue(key, out link))
		{
			Component linked = Existing(ComponentType(link), owner, ctx);
			return linked == null || type.IsInstanceOfType(linked) ? linked : linked.gameObject.GetComponent(type);
		}
		if (type == typeof(GameObject) || type == typeof(Transform))
		{
			GameObject go = NewChild(name, owner.transform);
			foreach ((string prefix, string[] parts) named in Scenes.Named)
				if (name.StartsWith(named.prefix) || key == named.prefix)
					AddParts(go, named.parts);
			if (name.StartsWith("PANEL_") || Scenes.Hidden.Contains(key))
				go.SetActive(false);
			Vector3 at;
			if (Scenes.Positions.TryGetValue(key, out at))
				go.transform.localPosition = at;
			FillObject(go, depth + 1, ctx);
			return type == typeof(GameObject) ? go : go.transform;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (type.IsAbstract || type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component))
				return null;
			if (type.Assembly == GameAssembly)
			{
				Component found = Existing(type, owner, ctx);
				if (found != null || Scenes.LinkOnly.Contains(type.Name))
					return found;
			}
			GameObject go = NewChild(name, owner.transform);
			Component made = Add(go, type);
			string[] panels;
			if (Scenes.Panels.TryGetValue(key, out panels))
				AddPanels(go, panels);
			FillObject(go, depth + 1, ctx);
			return made;
		}
		try
		{
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
		catch (MissingMethodException)
		{
			return null;
		}
	}

	// A panel manager's panels in place of its blank one, numbered from 1: the first shown.
	static void AddPanels(GameObject manager, string[] names)
	{
		Object.DestroyImmediate(manager.transform.Find("Panel").gameObject);
		for (int i = 0; i < names.Length; i++)
		{
			GameObject panel = NewChild(names[i], manager.transform);
			panel.AddComponent<UIPanel>().index = i + 1;
			panel.SetActive(i == 0);
		}
	}

	// The owner's own object, the prefab being made, the scene's root scripts, then kept objects.
	static Component Existing(Type type, Component owner, Context ctx)
	{
		Component c = owner.gameObject.GetComponent(type);
		if (c != null)
			return c;
		if (ctx.prefab != null)
			return InTree(ctx.prefab.transform, type);
		foreach (MonoBehaviour root in ctx.roots)
			if (type.IsInstanceOfType(root))
				return root;
		Object[] kept = Object.FindObjectsOfType(type);
		return kept.Length > 0 ? (Component)kept[0] : null;
	}

	static Component InTree(Transform t, Type type)
	{
		Component c = t.gameObject.GetComponent(type);
		foreach (Transform child in t)
			if (c == null)
				c = InTree(child, type);
		return c;
	}

	// A list the game indexes by its data, at the length the scene list gives; lists of the same
	// name and type in one scene are the same art (the garage's cars for the menu and the setup).
	static Array MakeList(Type et, string name, (int n, Scenes.Kind kind, string[] parts) art, Component owner, int depth, Context ctx)
	{
		Array list;
		if (ctx.lists.TryGetValue((name, et), out list) && list.Length == art.n)
			return list;
		list = Array.CreateInstance(et, art.n);
		if (et == typeof(string))
			for (int i = 0; i < art.n; i++)
				list.SetValue(name + i, i);
		if (art.kind != Scenes.Kind.Empty && typeof(Object).IsAssignableFrom(et))
			for (int i = 0; i < art.n; i++)
			{
				Object entry = MakeArt(et, name + i, art, owner, depth, ctx);
				list.SetValue(entry, i);
				if ((object)entry != null)
					Scenes.SetUp(name, entry, i);
			}
		ctx.lists[(name, et)] = list;
		return list;
	}

	// One entry of the scene's art: a scene object (shown or hidden), or a placeholder prefab that
	// stays outside the scene and is the same object each time the scene loads (filled in full
	// wherever the scene first reaches it).
	static Object MakeArt(Type type, string name, (int n, Scenes.Kind kind, string[] parts) art, Component owner, int depth, Context ctx)
	{
		GameObject go;
		if (art.kind == Scenes.Kind.Prefab)
		{
			go = (GameObject)Resources.Load("host/" + owner.GetType().Name + "/" + name);
			if (IsBlank(go))
			{
				Context inPrefab = new Context { prefab = go };
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform))
					Add(go, type);
				AddParts(go, art.parts);
				FillObject(go, 0, inPrefab);
			}
		}
		else
		{
			go = NewChild(name, owner.transform);
			if (art.kind == Scenes.Kind.Hidden)
				go.SetActive(false);
			if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform))
				Add(go, type);
			AddParts(go, art.parts);
			FillObject(go, depth + 1, ctx);
		}
		if (type == typeof(GameObject))
			return go;
		return go.GetComponent(type);
	}
}
