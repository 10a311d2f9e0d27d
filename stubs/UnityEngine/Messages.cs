// Stand-in for Unity's message dispatch: finds a script's message methods by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The methods of that name declared by the script's own classes, most derived first.
		static MethodInfo[] Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] r;
			if (s_Cache.TryGetValue(key, out r)) return r;
			List<MethodInfo> found = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Messages).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) found.Add(m);
			r = found.ToArray();
			s_Cache[key] = r;
			return r;
		}

		public static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

		public static object Call(object target, string name) { return Call(target, name, null, false); }

		// Calls the message; a message written as a coroutine is started as one unless the caller asks for the routine.
		public static object Call(object target, string name, object value, bool wantRoutine)
		{
			MethodInfo[] ms = Find(target.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo pick = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (value != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) { pick = m; break; }
				if (ps.Length == 0 && pick == null) pick = m;
			}
			if (pick == null && value == null)
				foreach (MethodInfo m in ms)
					if (!m.GetParameters()[0].ParameterType.IsValueType) { pick = m; break; }
			if (pick == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": no overload takes the given argument");
				return null;
			}
			object result;
			try
			{
				result = pick.Invoke(target, pick.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (!wantRoutine && routine != null && mb != null && mb.gameObject != null && mb.gameObject.activeInHierarchy)
				FrameLoop.StartCoroutine(mb, routine, name);
			return result;
		}

		// SendMessage to every script on the object; true if any had the method.
		public static bool SendTo(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour) || !Has(c, name)) continue;
				any = true;
				Call(c, name, value, false);
			}
			return any;
		}
	}
}
