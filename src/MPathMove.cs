using System.Collections;
using UnityEngine;

/// <summary>
/// Moves its object once along a path: after a delay it goes from one local place to another
/// over the duration, then after a wait calls back with the parameters given and removes itself.
/// </summary>
public class MPathMove : MonoBehaviour
{
	public enum EMoveType
	{
		/// <summary> A curve drawn towards a middle point. </summary>
		BezierCurve,
	}

	public delegate void CallBack(object[] iParams);

	public void Play(EMoveType iType, Vector3 iFrom, Vector3 iTo, Vector3 iMiddle, float iDelay, float iDuration, float iEndWait, object[] iParams, CallBack iCallBack)
	{
		StartCoroutine(Move(iFrom, iTo, iMiddle, iDelay, iDuration, iEndWait, iParams, iCallBack));
	}

	private IEnumerator Move(Vector3 iFrom, Vector3 iTo, Vector3 iMiddle, float iDelay, float iDuration, float iEndWait, object[] iParams, CallBack iCallBack)
	{
		Bezier bezier = new Bezier();
		bezier.startNode = iFrom;
		bezier.endNode = iTo;
		bezier.middleNode = iMiddle;

		if (iDelay > 0f)
			yield return new WaitForSeconds(iDelay);

		float time = 0f;
		while (time < iDuration)
		{
			transform.localPosition = bezier.PointOnBezier(time / iDuration);
			yield return null;
			time += Time.deltaTime;
		}
		transform.localPosition = iTo;

		if (iEndWait > 0f)
			yield return new WaitForSeconds(iEndWait);

		if (iCallBack != null)
			iCallBack(iParams);
		Destroy(this);
	}
}
