// The engine stand-in's driver (not Unity API; the host and the tests call it): loads scenes, runs frames in Unity's order, presses keys, keeps the trace.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

// The host taps a button as the engine sends a message: through FindMethod and Call.
[assembly: InternalsVisibleTo("Host")]

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Called with a scene's name when it loads, after the old scene is gone: it makes the scene's objects.
		public static Action<string> SceneBuilder;
		// Real seconds per frame; scaled time advances by FrameStep * Time.timeScale.
		public static float FrameStep = 0.02f;
		public static bool QuitRequested;
		public static List<string> TraceLines = new List<string>();

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
		}

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		// Work the stand-ins hand to the next frame, run before Update (answers like UnitySendMessage).
		internal static readonly List<Action> s_NextFrame = new List<Action>();
		internal static bool s_InFixedUpdate;
		private static string s_PendingLevel;
		private static int s_Frame;
		private static double s_FixedPending;
		private static readonly List<string> s_Levels = new List<string>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static readonly object[] s_NoArgs = new object[0];

		// Loads a scene now, as Application.LoadLevel followed by the end of a frame.
		public static void LoadScene(string name)
		{
			s_PendingLevel = name;
			EndOfFrame();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / FrameStep - 1E-4));
		}

		// The key is down during the next frame only.
		public static void PressKey(KeyCode key)
		{
			Input.s_Pending.Add(key);
		}

		// A stick or other axis (by its Input Manager name) held at that value until held at another.
		public static void HoldAxis(string axis, float value)
		{
			Input.s_Axes[axis] = value;
		}

		// Destroys every object (kept ones too) and clears pending work, input, time, scene and trace. For tests.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if ((object)go.m_Transform.m_Parent == null)
					DestroyNow(go);
			s_Objects.Clear();
			s_Scripts.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			s_NextFrame.Clear();
			GameObject.FlushActiveTrace();
			GameObject.s_TextShown.Clear();
			s_PendingLevel = null;
			s_Levels.Clear();
			s_Frame = 0;
			s_FixedPending = 0;
			FrameStep = 0.02f;
			QuitRequested = false;
			Input.Reset();
			Time.Reset();
			UnityEngine.Random.Reset();
			Resources.Reset();
			Sony.NP.Main.Reset();
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			lock (TraceLines)
				TraceLines.Clear();
		}

		public static void Trace(string line)
		{
			lock (TraceLines)
				TraceLines.Add(line);
			Console.Out.WriteLine(line);
		}

		private static void Frame()
		{
			// While a request is on the wire, frames keep pace with the wall clock, so the
			// game's time limits on a reply mean real seconds.
			if (WWW.s_InFlight > 0)
				System.Threading.Thread.Sleep((int)(FrameStep * 1000f));
			s_Frame++;
			Input.BeginFrame();
			Time.Advance(FrameStep);
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
			{
				if (!mb.m_Live || mb.m_Started)
					continue;
				mb.m_Started = true;
				IEnumerator routine = Send(mb, "Start") as IEnumerator;
				if (routine != null)
					StartRoutine(mb, routine, "Start");
			}
			s_FixedPending += Time.s_DeltaTime;
			s_InFixedUpdate = true;
			while (Time.fixedDeltaTime > 0f && s_FixedPending >= Time.fixedDeltaTime - 1E-7)
			{
				s_FixedPending -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			s_InFixedUpdate = false;
			Action[] due = s_NextFrame.ToArray();
			s_NextFrame.Clear();
			foreach (Action a in due)
				a();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			Event.current = new Event { type = EventType.Repaint };
			Broadcast("OnGUI");
			Event.current = null;
			EndOfFrame();
			Input.EndFrame();
		}

		private static void Broadcast(string callback)
		{
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
				if (mb.m_Live && mb.m_Started)
					Send(mb, callback);
		}

		private static void RunInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToArray())
			{
				if (inv.due > Time.s_Time + 1E-6)
					continue;
				s_Invokes.Remove(inv);
				if (Object.IsNull(inv.owner))
					continue;
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else
					Call(inv.owner, m, s_NoArgs);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null)
				return null;
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		private static void Step(Coroutine c)
		{
			c.m_StepFrame = s_Frame;
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				c.m_Done = true;
				return;
			}
			object wait = c.m_Routine.Current;
			if (wait is WaitForSeconds)
				c.m_Until = Time.s_Time + ((WaitForSeconds)wait).m_Seconds;
			else if (wait is IEnumerator)
				wait = StartRoutine(c.m_Owner, (IEnumerator)wait, null);
			c.m_Wait = wait;
		}

		// Resumes each routine whose wait is over: null or anything else after a frame, WaitForSeconds in scaled
		// time, a Coroutine when it ends, a WWW when its reply is in.
		private static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				if (Object.IsNull(c.m_Owner) || !c.m_Owner.m_GameObject.activeInHierarchy)
				{
					c.m_Done = c.m_Stopped = true;
					continue;
				}
				if (c.m_StepFrame == s_Frame)
					continue;
				object wait = c.m_Wait;
				bool ready = true;
				if (wait is WaitForSeconds)
					ready = Time.s_Time >= c.m_Until - 1E-6;
				else if (wait is Coroutine)
					ready = ((Coroutine)wait).m_Done && !((Coroutine)wait).m_Stopped;
				else if (wait is WWW)
					ready = ((WWW)wait).isDone;
				if (ready)
					Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		private static void EndOfFrame()
		{
			GameObject.FlushActiveTrace();
			while (s_PendingDestroy.Count > 0)
			{
				Object o = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			string level = s_PendingLevel;
			if (level == null)
				return;
			s_PendingLevel = null;
			foreach (GameObject go in s_Objects.ToArray())
				if ((object)go.m_Transform.m_Parent == null && !go.m_Asset && !go.m_Kept)
					DestroyNow(go);
			int index = s_Levels.IndexOf(level);
			if (index < 0)
			{
				index = s_Levels.Count;
				s_Levels.Add(level);
			}
			Application.loadedLevelName = level;
			Application.loadedLevel = index;
			Time.s_LevelTime = 0;
			Trace("scene " + level);
			if (SceneBuilder != null)
			{
				try
				{
					SceneBuilder(level);
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
			{
				MethodInfo m = FindMethod(mb.GetType(), "OnLevelWasLoaded", 1);
				if (m != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
					Call(mb, m, new object[] { index });
			}
		}

		internal static void RequestLevel(string name)
		{
			s_PendingLevel = name;
		}

		internal static string LevelName(int index)
		{
			return index >= 0 && index < s_Levels.Count ? s_Levels[index] : null;
		}

		// Sends Awake when a script's object is first active, and OnEnable/OnDisable as it comes and goes.
		internal static void Sync(GameObject root)
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in root.Subtree())
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour)
						scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in scripts)
				SyncOne(mb);
		}

		internal static void SyncOne(MonoBehaviour mb)
		{
			if (mb.m_Destroyed)
				return;
			if (!mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_Awoken = true;
				Send(mb, "Awake");
				if (mb.m_Destroyed)
					return;
			}
			bool active = mb.m_GameObject.activeInHierarchy;
			if (mb.m_Live != (active && mb.m_Enabled))
			{
				mb.m_Live = !mb.m_Live;
				Send(mb, mb.m_Live ? "OnEnable" : "OnDisable");
			}
			if (!mb.m_GameObject.activeInHierarchy)
				foreach (Coroutine c in s_Coroutines)
					if ((object)c.m_Owner == mb)
						c.m_Done = c.m_Stopped = true;
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o))
				return;
			if (o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			GameObject go = o as GameObject;
			Component component = o as Component;
			List<Component> parts = new List<Component>();
			if ((object)go != null)
				foreach (GameObject g in go.Subtree())
					parts.AddRange(g.m_Components);
			else if ((object)component != null)
				parts.Add(component);
			foreach (Component c in parts)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.m_Live)
				{
					mb.m_Live = false;
					Send(mb, "OnDisable");
				}
			}
			foreach (Component c in parts)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.m_Awoken)
					Send(mb, "OnDestroy");
			}
			if ((object)go != null)
			{
				Transform parent = go.m_Transform.m_Parent;
				if ((object)parent != null)
					parent.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
				foreach (Component c in parts)
					c.m_GameObject.m_Destroyed = true;
				s_Objects.RemoveAll(g => g.m_Destroyed);
			}
			else if ((object)component != null)
				component.m_GameObject.m_Components.Remove(component);
			o.m_Destroyed = true;
			foreach (Component c in parts)
				c.m_Destroyed = true;
			if (parts.Count > 0)
				s_Scripts.RemoveAll(mb => mb.m_Destroyed);
		}

		internal static object Send(MonoBehaviour mb, string callback)
		{
			MethodInfo m = FindMethod(mb.GetType(), callback, 0);
			return m == null ? null : Call(mb, m, s_NoArgs);
		}

		// A method of the script's own classes by name, private ones too, the most derived first.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		// Calls a method of the game; an exception is logged and the frame goes on, as in Unity.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return null;
		}

		// One line: the exception's type and message and the first frame of the game's code.
		internal static void LogException(Exception e)
		{
			string where = null;
			foreach (StackFrame frame in new StackTrace(e, false).GetFrames())
			{
				MethodBase m = frame.GetMethod();
				Type t = m == null ? null : m.DeclaringType;
				if (t == null || t.Assembly == typeof(EngineLoop).Assembly)
					continue;
				string assembly = t.Assembly.GetName().Name;
				if (assembly.StartsWith("System") || assembly.StartsWith("Microsoft") || assembly == "netstandard")
					continue;
				string method = m.Name;
				if (t.Name.StartsWith("<") && t.DeclaringType != null)
				{
					// An iterator's or a lambda's class: name the method it was written in.
					int end = t.Name.IndexOf('>');
					if (end > 1)
						method = t.Name.Substring(1, end - 1);
					t = t.DeclaringType;
				}
				where = t.FullName + "." + method;
				break;
			}
			string message = e.Message.Replace("\r", "").Replace('\n', ' ');
			Debug.LogError(e.GetType().Name + ": " + message + (where == null ? "" : " (at " + where + ")"));
		}
	}
}
