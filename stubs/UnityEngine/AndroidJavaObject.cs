// Stands in for the Unity engine's AndroidJavaObject. There is no Java VM: the object keeps its Java
// class name, the arguments it was made with and every call made on it, and every object made is
// kept in order, so what a binding sent to Java can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// One call made on a Java object or class: the method (or static field) name, its
		/// arguments and, where the caller asked for one, the object handed back.
		/// </summary>
		public class JavaCall
		{
			public string methodName;
			public object[] args;
			public bool isStatic;
		}

		/// <summary>Every Java object and class made since the last Clear, in order.</summary>
		public static readonly List<AndroidJavaObject> created = new List<AndroidJavaObject>();

		public readonly string className;
		public readonly object[] args;
		/// <summary>The call on another Java object that handed this one back; null when made by new.</summary>
		public readonly JavaCall returnedBy;
		public readonly List<JavaCall> calls = new List<JavaCall>();

		public AndroidJavaObject(string className, params object[] args)
			: this(className, args, null)
		{
		}

		protected AndroidJavaObject(string className, object[] args, JavaCall returnedBy)
		{
			this.className = className;
			this.args = args ?? new object[0];
			this.returnedBy = returnedBy;
			lock (created) {
				created.Add(this);
			}
		}

		public static void Clear()
		{
			lock (created) {
				created.Clear();
			}
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args, false);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Answer<T>(Record(methodName, args, false));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args, true);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Answer<T>(Record(methodName, args, true));
		}

		public T GetStatic<T>(string fieldName)
		{
			return Answer<T>(Record(fieldName, null, true));
		}

		/// <summary>The calls made with the given method name, in order.</summary>
		public List<JavaCall> CallsTo(string methodName)
		{
			return calls.FindAll(c => c.methodName == methodName);
		}

		public void Dispose()
		{
		}

		private JavaCall Record(string methodName, object[] args, bool isStatic)
		{
			JavaCall call = new JavaCall();
			call.methodName = methodName;
			call.args = args ?? new object[0];
			call.isStatic = isStatic;
			calls.Add(call);
			return call;
		}

		/// <summary>
		/// A call that returns a Java object hands back a new one of this class, marked with the
		/// call that made it; any other return type gets its default, as nothing runs on the Java side.
		/// </summary>
		private T Answer<T>(JavaCall call)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) {
				return (T)(object)new AndroidJavaObject(className, call.args, call);
			}
			return default(T);
		}
	}
}
