// Stand-in for Unity's Android bridge (engine stand-in): AndroidJNI, AndroidJavaObject and
// AndroidJavaClass call plain .NET stand-ins registered under their Java class names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly object target;

		internal AndroidJavaObject(object target)
		{
			this.target = target;
		}

		// The public method of that name and argument count on type, as a missing Java method throws.
		internal static object Invoke(Type type, object target, string methodName, object[] args)
		{
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo method = type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null)
				throw new Exception("no method " + methodName + " in " + type.Name);
			return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static T As<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && result != null && !(result is AndroidJavaObject))
				result = new AndroidJavaObject(result);
			return result == null ? default(T) : (T)result;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return As<T>(Invoke(target.GetType(), target, methodName, args));
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, Type> registry = new Dictionary<string, Type>();
		readonly string javaClassName;
		readonly Type standIn;

		// Makes a .NET type answer for the Java class of that name.
		public static void Register(string javaClassName, Type standIn)
		{
			registry[javaClassName] = standIn;
		}

		public AndroidJavaClass(string javaClassName) : base(null)
		{
			this.javaClassName = javaClassName;
			registry.TryGetValue(javaClassName, out standIn);
		}

		Type StandIn
		{
			get
			{
				if (standIn == null)
					throw new Exception("java class not found: " + javaClassName);
				return standIn;
			}
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(StandIn, null, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return As<T>(Invoke(StandIn, null, methodName, args));
		}
	}
}
