// Stand-in for NGUI's EventDelegate: a callback kept in a list and called when the list is executed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// What a prefab or a copy keeps: the script and its method's name (a copy points at the copied script).
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	// An argument the prefab gives the method: the object it names (NGUI's parameters, as the scripts take them: one GameObject).
	[Serializable] public class Parameter { public UnityEngine.Object obj; }
	[SerializeField] List<Parameter> mParameters;
	Callback mCallback;

	EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	// Calls the target's parameterless method of that name.
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		Resolve();
	}

	// The method of that name on the target, or on another script of its object (a prefab names the object):
	// with one argument, a GameObject or Transform one; without, one whose parameters all have defaults.
	void Resolve()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		bool arg = mParameters != null && mParameters.Count == 1;
		foreach (MonoBehaviour mb in new MonoBehaviour[] { mTarget }.Concat(mTarget.GetComponents<MonoBehaviour>()))
			foreach (MethodInfo mi in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (mi.Name != mMethodName || mi.ReturnType != typeof(void)) continue;
				if (arg ? ps.Length != 1 || (ps[0].ParameterType != typeof(GameObject) && ps[0].ParameterType != typeof(Transform)) : ps.Any(p => !p.IsOptional)) continue;
				object[] args = ps.Select(p => p.DefaultValue).ToArray();
				if (arg)
				{
					Component c = mParameters[0].obj as Component;
					GameObject go = c != null ? c.gameObject : mParameters[0].obj as GameObject;
					args[0] = ps[0].ParameterType == typeof(Transform) ? (object)(go != null ? go.transform : null) : go;
				}
				MonoBehaviour self = mb;
				mCallback = ps.Length == 0 ? (Callback)Delegate.CreateDelegate(typeof(Callback), mb, mi) : () => mi.Invoke(self, args);
				return;
			}
	}

	public bool Execute()
	{
		if (mCallback == null) Resolve();
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return mCallback == null;
		if (obj is Callback) return object.Equals(mCallback, obj);
		EventDelegate other = obj as EventDelegate;
		return other != null && object.Equals(mCallback, other.mCallback);
	}

	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }

	// Calls every delegate of the list; a callback may change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
			if (copy[i] != null) copy[i].Execute();
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	// Adds the callback unless the list has it already.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(callback)) return list[i];
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null || del == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (del.Equals(list[i]))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
