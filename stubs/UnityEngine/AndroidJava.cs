// Stand-in for the Unity engine's bridge to Java: calls go to the device's Java-side stand-ins (namespace AndroidDevice) by class name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly Type javaSide;
		readonly object instance;

		/// <summary>
		/// The constructor arguments are ignored; Unity passes them on to the Java constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) : this(className, (object)null) { }
		internal AndroidJavaObject(string className, object instance)
		{
			string shortName = className.Substring(className.LastIndexOf('.') + 1);
			javaSide = typeof(AndroidJavaObject).Assembly.GetType("AndroidDevice." + shortName);
			this.instance = instance;
			// A missing class, like a missing method below, is only logged; Unity throws
			// AndroidJavaException.
			if (javaSide == null) Debug.LogError("AndroidJavaException: java.lang.ClassNotFoundException: " + className);
		}

		object Invoke(string method, object[] args)
		{
			if (javaSide == null) return null;
			foreach (MethodInfo m in javaSide.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
				if (m.Name == method && m.GetParameters().Length == args.Length)
					return m.Invoke(m.IsStatic ? null : instance, args);
			Debug.LogError("AndroidJavaException: java.lang.NoSuchMethodError: " + method);
			return null;
		}
		static object Wrap(object result)
		{
			if (result == null || result is string || result.GetType().IsPrimitive) return result;
			return new AndroidJavaObject(result.GetType().Name, result);
		}

		public T Call<T>(string method, params object[] args) { return (T)Wrap(Invoke(method, args)); }
		public void CallStatic(string method, params object[] args) { Invoke(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return (T)Wrap(Invoke(method, args)); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
