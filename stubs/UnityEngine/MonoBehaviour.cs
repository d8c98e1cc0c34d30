// Stand-in for UnityEngine's MonoBehaviour, coroutines and yield instructions (Unity 4 engine API): Invoke, StartCoroutine, StopCoroutine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;   // Awake sent
		internal bool m_Live;     // OnEnable sent and no OnDisable since
		internal bool m_Started;  // Start sent

		public void Invoke(string methodName, float time)
		{
			EngineLoop.s_Invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.s_Time + time });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartNamed(methodName, new object[0]);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartNamed(methodName, new object[] { value });
		}

		private Coroutine StartNamed(string methodName, object[] args)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, args.Length);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return EngineLoop.StartRoutine(this, EngineLoop.Call(this, m, args) as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineLoop.s_Coroutines)
				if ((object)c.m_Owner == this && c.m_Method == methodName)
					c.m_Done = c.m_Stopped = true;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal bool m_Done;
		internal bool m_Stopped;     // stopped, or its object went inactive: a routine waiting on it never goes on
		internal object m_Wait;      // what the routine last yielded
		internal double m_Until;     // for WaitForSeconds: the scaled time to go on at
		internal int m_StepFrame;    // the frame of the last step

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation()
		{
		}
	}
}
