// Stand-in for UnityEngine.ScriptableObject.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in asm.GetTypes())
					if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			return null;
		}
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			s_Loose.Add(so);
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			Messages.Call(this, "OnDisable");
			Messages.Call(this, "OnDestroy");
			base.DestroyNow();
		}
	}
}
