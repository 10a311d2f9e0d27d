// Stand-in for UnityEngine.MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return FrameLoop.StartCoroutine(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.Call(this, methodName, value, true) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!gameObject.activeInHierarchy) return null;
			return FrameLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { FrameLoop.StopCoroutine(this, null, routine, null); }
		public void StopCoroutine(Coroutine routine) { FrameLoop.StopCoroutine(this, null, null, routine); }

		public void Invoke(string methodName, float time) { FrameLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { FrameLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { FrameLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { FrameLoop.CancelInvoke(this, methodName); }

		public bool IsInvoking(string methodName) { return FrameLoop.IsInvoking(this, methodName); }
	}
}
