// Stand-in for UnityEngine.Coroutine, YieldInstruction and the wait instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Waiting;
		internal float m_WakeTime;
		internal int m_ReadyFrame;
		internal bool m_Done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		/// <summary>
		/// This is ignored here: a false value does not hold back a level load, as it does in Unity
		/// at progress 0.9.
		/// </summary>
		public bool allowSceneActivation { get; set; }

		public AsyncOperation() : this(true) { }
		internal AsyncOperation(bool done) { isDone = done; progress = done ? 1f : 0f; allowSceneActivation = true; }
	}
}
