// Stand-in for UnityEngine's Input, KeyCode, Touch and TouchPhase (Unity 4 engine API): no touches or mouse; a key only when EngineLoop.PressKey sets it, an axis at the value EngineLoop.HoldAxis holds it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
		public int tapCount { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		internal static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		/// <summary>
		/// An axis with no held value gives 0 here, where Unity throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButtonDown(string buttonName) { return false; }
		/// <summary>
		/// A key counts as held only in the frame it is pressed, unlike Unity's GetKey, which stays
		/// true while the key is down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		// By Unity's key names: "a", "space", "escape", "up", ...
		public static bool GetKey(string name)
		{
			foreach (KeyCode key in s_Down)
			{
				string keyName = key.ToString().ToLowerInvariant();
				if (keyName.EndsWith("arrow"))
					keyName = keyName.Substring(0, keyName.Length - 5);
				if (keyName == name)
					return true;
			}
			return false;
		}

		internal static void BeginFrame()
		{
			s_Down = s_Pending;
			s_Pending = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Down.Clear();
			s_Axes.Clear();
		}
	}
}
