/*
 * Drives one scrolling line: Init parents it and sets its start x, and PlayDanMu shows the text,
 * holds the tween on one row by giving from and to the same y, and replays it.
 */
using UnityEngine;

public class MDanMU : MonoBehaviour {

	public UILabel m_Lab;

	public TweenPosition m_Tween;

	public void SetTweenPosY(float iY)
	{
		m_Tween.from.y=iY;
		m_Tween.to.y=iY;
	}

	public void Init(float iPosX,Transform iparent)
	{
		iparent.AddChild(this.transform);
		this.LocalScale(Vector3.one);
		this.LocalPostion(new Vector3(iPosX,0,0));
	}

	public void PlayDanMu(string iString,float iPosy,float iduration)
	{
		this.gameObject.SetActive(true);
		m_Lab.text=iString;
		SetTweenPosY(iPosy);
		m_Tween.duration=iduration;
		m_Tween.enabled=true;
		m_Tween.ResetToBeginning();
		m_Tween.PlayForward();


	}
}
