// Stand-in for Unity's AndroidJavaObject: there is no Java machine, so the class name picks a C#
// stand-in of the same full name in this assembly (com.unity.bridge.AndroidVKBridge...), and Call
// invokes its method of that name by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly object _target;

		public AndroidJavaObject(string className, params object[] args)
		{
			var type = typeof(AndroidJavaObject).Assembly.GetType(className);
			if (type == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			_target = Activator.CreateInstance(type, args);
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)Invoke(methodName, args);
		}

		private object Invoke(string methodName, object[] args)
		{
			var method = _target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
			if (method == null)
				throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			try
			{
				return method.Invoke(_target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public void Dispose()
		{
		}
	}
}
