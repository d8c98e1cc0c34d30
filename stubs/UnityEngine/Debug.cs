// Stand-in for UnityEngine's Debug (Unity 4 engine API): log lines go to the trace (EngineLoop.Trace).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			EngineLoop.Trace(Text(message));
		}

		public static void LogWarning(object message)
		{
			EngineLoop.Trace("warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			EngineLoop.Trace("error: " + Text(message));
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
