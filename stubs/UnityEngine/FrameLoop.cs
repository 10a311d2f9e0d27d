// Stand-in for Unity's player loop: the host (stubs/Player) and the tests call RunFrame to run one frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class FrameLoop
	{
		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static bool s_EndOfFramePhase;
		static HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static float s_FixedAccumulator;
		static string s_LevelToLoad;
		static AsyncOperation s_LevelOperation;

		// Called by the host to build a scene's objects once its old objects are gone (Application.LoadLevel).
		public static Action<string> SceneLoader;
		// Set by Application.Quit; the host stops running frames and calls Quit.
		public static bool QuitRequested { get; internal set; }
		// Set by the host: the fingers on the screen now (Input's touches), and the object under the first,
		// which a ray from the camera through it hits (Physics.Raycast, UICamera.Raycast).
		public static Touch[] Touches = new Touch[0];
		public static GameObject Pointed;

		// Runs one frame, timed by the real clock.
		public static void RunFrame()
		{
			float dt = Time.s_FirstFrame ? Time.fixedDeltaTime : Math.Min(Time.NowRealtime() - Time.s_LastFrameRealtime, Time.maximumDeltaTime);
			RunFrame(dt);
		}

		// Runs one frame that lasted the given unscaled seconds.
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);

			s_FixedAccumulator += Time.deltaTime;
			int steps = 0;
			// Within the fixed steps deltaTime is the fixed step's time, as the engine gives it there.
			float frameDelta = Time.deltaTime;
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 5)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				s_FixedAccumulator -= Time.fixedDeltaTime;
				steps++;
				Time.fixedTime += Time.fixedDeltaTime;
				ForLive("FixedUpdate", true);
				RunTriggers();
				ResumeCoroutines(typeof(WaitForFixedUpdate));
			}
			if (steps == 5) s_FixedAccumulator = 0f;
			Time.deltaTime = frameDelta;

			RunStarts();
			ForLive("Update", true);
			RunInvokes();
			ResumeCoroutines(null);
			RunStarts();
			ForLive("LateUpdate", true);
			RunDestroys();
			if (s_LevelToLoad != null) LoadPendingLevel();
			s_EndOfFramePhase = true;
			ResumeCoroutines(typeof(WaitForEndOfFrame));
			s_EndOfFramePhase = false;
		}

		// The physics step's trigger messages, and no more physics: each pair of enabled colliders on active objects whose
		// world boxes overlap, one of them a trigger and one with a body (a Rigidbody on it or above it, or a character
		// controller), gets OnTriggerEnter the first step, OnTriggerStay while it lasts, OnTriggerExit when it ends.
		static void RunTriggers()
		{
			List<Collider> all = LiveColliders();
			Vector3[] min = new Vector3[all.Count], max = new Vector3[all.Count];
			Component[] body = new Component[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				all[i].WorldBox(out min[i], out max[i]);
				body[i] = all[i] is CharacterController ? all[i] : (Component)all[i].GetComponentInParent<Rigidbody>();
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((body[i] != null || body[j] != null) && body[i] != body[j] && (all[i].isTrigger || all[j].isTrigger)
						&& min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y && min[i].z <= max[j].z && min[j].z <= max[i].z)
						now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
			foreach (KeyValuePair<Collider, Collider> p in now)
				Trigger(p, s_Touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in s_Touching)
				if (!now.Contains(p)) Trigger(p, "OnTriggerExit");
			s_Touching = now;
		}

		// The enabled colliders of the active objects.
		internal static List<Collider> LiveColliders()
		{
			return Collider.s_All.FindAll(c => c.enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy);
		}

		static void Trigger(KeyValuePair<Collider, Collider> pair, string message)
		{
			if (!pair.Key.m_Destroyed && !pair.Value.m_Destroyed) Messages.SendTo(pair.Key.gameObject, message, pair.Value);
			if (!pair.Key.m_Destroyed && !pair.Value.m_Destroyed) Messages.SendTo(pair.Value.gameObject, message, pair.Key);
		}

		static void RunStarts()
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started || !b.m_Live || b.m_Destroyed) continue;
				b.m_Started = true;
				Messages.Call(b, "Start");
			}
		}

		static void ForLive(string message, bool startedOnly)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b.m_Live && !b.m_Destroyed && (b.m_Started || !startedOnly)) Messages.Call(b, message);
		}

		// Sends a message to every script of every active object (e.g. OnApplicationPause from the host).
		public static void SendToAll(string message, object value)
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy) Messages.SendTo(go, message, value);
		}

		// Sends a message to every script of one object (the host's input: a tap, a drag).
		public static void SendTo(GameObject go, string message, object value) { Messages.SendTo(go, message, value); }

		// The host's start: names the first level, then builds its objects.
		public static void LoadFirstLevel(string name)
		{
			Application.s_LoadedLevelName = name;
			if (SceneLoader != null) SceneLoader(name);
		}

		// Calls OnApplicationQuit on every script, then destroys every object.
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null) go.DestroyNow();
			foreach (Object o in Object.s_Loose.ToArray()) o.DestroyNow();
		}

		internal static void Register(Behaviour b)
		{
			if (!s_Behaviours.Contains(b)) s_Behaviours.Add(b);
		}

		internal static void Unregister(Behaviour b)
		{
			s_Behaviours.Remove(b);
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			StopCoroutine(mb, null, null, null);
			s_Invokes.RemoveAll(e => e.target == mb);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(p => p.Value <= Time.time);
			s_Destroys.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due)
				if (!p.Key.m_Destroyed) p.Key.DestroyNow();
		}

		// The level loads at the end of this frame; the operation is done then.
		internal static AsyncOperation LoadLevel(string name)
		{
			s_LevelToLoad = name;
			if (s_LevelOperation == null) s_LevelOperation = new AsyncOperation(false);
			Application.isLoadingLevel = true;
			return s_LevelOperation;
		}

		static void LoadPendingLevel()
		{
			string level = s_LevelToLoad;
			AsyncOperation op = s_LevelOperation;
			s_LevelToLoad = null;
			s_LevelOperation = null;
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) go.DestroyNow();
			Application.s_LoadedLevelName = level;
			Time.s_LevelLoadTime = Time.time;
			if (SceneLoader != null) SceneLoader(level);
			Application.isLoadingLevel = false;
			op.isDone = true;
			op.progress = 1f;
			SendToAll("OnLevelWasLoaded", Application.loadedLevel);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string methodName, IEnumerator routine, Coroutine handle)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner != owner) continue;
				if (methodName != null && co.m_MethodName != methodName) continue;
				if (routine != null && co.m_Routine != routine) continue;
				if (handle != null && co != handle) continue;
				Finish(co);
			}
		}

		internal static void StopCoroutinesOf(GameObject go)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner.m_GameObject == go) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		// Moves the coroutine on to its next wait, or to its end.
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { Finish(co); return; }
				IEnumerator e = co.m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogException(ex);
					Finish(co);
					return;
				}
				if (co.m_Done) return;
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = e.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.m_Stack.Push(nested); continue; }
				co.m_Waiting = y;
				co.m_ReadyFrame = Time.frameCount + 1;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.m_WakeTime = Time.time + ws.m_Seconds;
				if (y is WaitForEndOfFrame && !s_EndOfFramePhase) co.m_ReadyFrame = Time.frameCount;
				return;
			}
		}

		static bool Ready(Coroutine co, Type phase)
		{
			object w = co.m_Waiting;
			if (Time.frameCount < co.m_ReadyFrame) return false;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return w.GetType() == phase;
			if (phase != null) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WakeTime;
			Coroutine other = w as Coroutine;
			if (other != null) return other.m_Done;
			AsyncOperation op = w as AsyncOperation;
			if (op != null) return op.isDone;
			WWW www = w as WWW;
			if (www != null) return www.isDone;
			return true;
		}

		static void ResumeCoroutines(Type phase)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && Ready(co, phase)) Step(co);
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.target = target;
			e.method = method;
			e.due = Time.time + Math.Max(0f, time);
			e.repeat = repeat;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(e => e.target == target && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_Invokes.Exists(e => e.target == target && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.due > Time.time || !s_Invokes.Contains(e)) continue;
				if (e.target.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (e.repeat > 0f) e.due += e.repeat;
				else s_Invokes.Remove(e);
				if (!Messages.Has(e.target, e.method))
				{
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
					continue;
				}
				Messages.Call(e.target, e.method, null, true);
			}
		}
	}
}
