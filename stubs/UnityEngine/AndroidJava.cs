// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java VM, so calls do nothing and return nothing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void CallStatic(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
