// Stand-in for UnityEngine.Object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal static readonly List<Object> s_Loose = new List<Object>();
		int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_DontDestroy;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? ""; }

		public int GetInstanceID()
		{
			if (m_InstanceID == 0) m_InstanceID = --s_NextId;
			return m_InstanceID;
		}

		public override int GetHashCode() { return GetInstanceID(); }
		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsDead(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xd = IsDead(x), yd = IsDead(y);
			if (xd || yd) return xd && yd;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsDead(exists); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsDead(obj)) return;
			FrameLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsDead(obj)) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			m_Destroyed = true;
			s_Loose.Remove(this);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsDead(target)) return;
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
			else target.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
			}
			foreach (Object o in s_Loose)
				if (!o.m_Destroyed && type.IsInstanceOfType(o)) result.Add(o);
			return result.ToArray();
		}
	}
}
