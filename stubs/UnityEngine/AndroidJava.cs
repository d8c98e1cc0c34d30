// Stand-in for UnityEngine's AndroidJavaObject, AndroidJavaClass and AndroidJNI (Unity 4 engine API): calls go to C# stand-ins by Java class name.
//
// How a stand-in plugs in (e.g. in stubs/Android/): write an internal class of the Stubs assembly that implements
// IJavaStandIn and carries [JavaClass("the.java.ClassName")], with a parameterless constructor (it may be private):
//
//     [JavaClass("com.example.Plugin")]
//     internal sealed class PluginStandIn : IJavaStandIn
//     {
//         public object Call(string method, object[] args) { ... return null; }
//     }
//
// Each `new AndroidJavaClass(name)` makes a fresh stand-in; Call, CallStatic and their generic forms all reach its
// Call(method, args), and the answer is converted to the type asked for (default when null). State that must outlive
// one AndroidJavaClass (Java statics) belongs in static fields of the stand-in. A class name with no stand-in: every
// call does nothing and returns default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal interface IJavaStandIn
	{
		object Call(string method, object[] args);
	}

	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute(string name) { Name = name; }

		public string Name { get; }
	}

	internal static class JavaStandIns
	{
		private static Dictionary<string, Func<IJavaStandIn>> s_Factories;

		internal static IJavaStandIn Create(string className)
		{
			if (s_Factories == null)
			{
				Dictionary<string, Func<IJavaStandIn>> found = new Dictionary<string, Func<IJavaStandIn>>();
				foreach (Type t in typeof(JavaStandIns).Assembly.GetTypes())
				{
					JavaClassAttribute a = t.GetCustomAttribute<JavaClassAttribute>();
					if (a != null && typeof(IJavaStandIn).IsAssignableFrom(t))
						found[a.Name] = () => (IJavaStandIn)Activator.CreateInstance(t, true);
				}
				s_Factories = found;
			}
			Func<IJavaStandIn> make;
			return s_Factories.TryGetValue(className, out make) ? make() : null;
		}
	}

	public class AndroidJavaObject
	{
		private readonly IJavaStandIn m_StandIn;

		internal AndroidJavaObject(string className)
		{
			m_StandIn = JavaStandIns.Create(className);
		}

		private object Invoke(string methodName, object[] args)
		{
			return m_StandIn != null ? m_StandIn.Call(methodName, args ?? new object[0]) : null;
		}

		private static ReturnType As<ReturnType>(object value)
		{
			if (value == null)
				return default(ReturnType);
			if (value is ReturnType r)
				return r;
			return (ReturnType)Convert.ChangeType(value, typeof(ReturnType), CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return As<ReturnType>(Invoke(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return As<ReturnType>(Invoke(methodName, args));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}
}
