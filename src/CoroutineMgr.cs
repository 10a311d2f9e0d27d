using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a behaviour itself. Each one is handed back as a
/// CoroutineEx: a handle that can be stopped, tells whether it still runs, calls back when it ends
/// and can be waited on through its coroutine. Coroutines started for an owner can be stopped
/// together. A CoroutineEvent yielded inside one holds it until the event is triggered.
/// </summary>
public class CoroutineMgr : MonoSingleton<CoroutineMgr>
{
	public enum CrNotifyKind
	{
		Finished,
		Stopped,
	}

	public delegate void NotifyCallback(CoroutineEx crex, CrNotifyKind ntkind);

	public class CoroutineEx
	{
		public Coroutine coroutine;
		public object owner;

		internal IEnumerator routine;
		internal NotifyCallback callback;
		internal bool running;

		public bool IsRunning
		{
			get { return running; }
		}

		public void Stop()
		{
			if (!running)
				return;
			if (coroutine != null && IsExist)
				Inst.StopCoroutine(coroutine);
			End(this, CrNotifyKind.Stopped);
		}
	}

	/// <summary>
	/// Something to wait on: every coroutine of this manager that yields the event waits until
	/// TriggerAll is called, even when the event is Reset at once for reuse.
	/// </summary>
	public class CoroutineEvent : ResourceManagement.IResetable
	{
		private int triggered;

		internal int triggerCount
		{
			get { return triggered; }
		}

		public void TriggerAll()
		{
			triggered++;
		}

		/// <summary> Readies the event for reuse; nothing to clear, as a waiter looks for a new trigger. </summary>
		public void Reset()
		{
		}
	}

	private static List<CoroutineEx> runnings = new List<CoroutineEx>();

	public static CoroutineEx StartCoroutineEx(IEnumerator routine, NotifyCallback callback = null, object owner = null)
	{
		CoroutineEx crex = new CoroutineEx();
		crex.routine = routine;
		crex.callback = callback;
		crex.owner = owner;
		crex.running = true;
		runnings.Add(crex);
		crex.coroutine = Inst.StartCoroutine(Run(crex));
		return crex;
	}

	public IEnumerator LoadLevelAsync(string name)
	{
		yield return Application.LoadLevelAsync(name);
	}

	public static void StopAllCustomCoroutineEx(object owner)
	{
		CoroutineEx[] list = runnings.ToArray();
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].owner == owner)
				list[i].Stop();
		}
	}

	private static void End(CoroutineEx crex, CrNotifyKind kind)
	{
		crex.running = false;
		runnings.Remove(crex);
		if (crex.callback != null)
			crex.callback(crex, kind);
	}

	/// <summary>
	/// Steps the routine and the routines it yields itself, so that an event yielded at any depth
	/// is seen here; everything else yielded goes on to the engine.
	/// </summary>
	private static IEnumerator Run(CoroutineEx crex)
	{
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		stack.Push(crex.routine);
		while (stack.Count > 0 && crex.running)
		{
			IEnumerator top = stack.Peek();
			if (!top.MoveNext())
			{
				stack.Pop();
				continue;
			}

			object current = top.Current;
			CoroutineEvent evt = current as CoroutineEvent;
			if (evt != null)
			{
				int count = evt.triggerCount;
				while (evt.triggerCount == count && crex.running)
					yield return null;
				continue;
			}

			IEnumerator nested = current as IEnumerator;
			if (nested != null)
			{
				stack.Push(nested);
				continue;
			}

			yield return current;
		}

		if (crex.running)
			End(crex, CrNotifyKind.Finished);
	}
}
