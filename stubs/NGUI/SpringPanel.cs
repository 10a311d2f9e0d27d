// Stand-in for NGUI's SpringPanel: springs a panel's local position to a target over the frames, keeping its clip region in place.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;

	void Start() { mPanel = GetComponent<UIPanel>(); }

	void Update() { AdvanceTowardsPosition(); }

	protected virtual void AdvanceTowardsPosition()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		// This uses Time.deltaTime, so a timeScale of 0 stops the spring; NGUI's SpringPanel uses
		// RealTime.deltaTime and keeps moving.
		float t = 1f - Mathf.Exp(-strength * Time.deltaTime);
		Vector3 after = Vector3.Lerp(before, target, t);
		bool trigger = false;
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
			trigger = true;
		}
		trans.localPosition = after;

		Vector3 offset = after - before;
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			mPanel.clipOffset = co;
		}

		if (trigger && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
