/*
 * Pops up a "+score" label with a rising position tween, an optional scale tween and optional
 * particles, then hides it and reports back to the UIMatching script. ShowScore starts the effect.
 * TweenOver and TweenTopOver end it the same way, except that the first calls UpdateScore and the
 * second calls ADD_DelayScore.
 */
using UnityEngine;

public class Eye_ScoreAni:MonoBehaviour {
	[SerializeField]
	private UILabel m_Score_Lable;
	[SerializeField]
	private TweenPosition m_Tween_Pos;
	[SerializeField]
	private TweenScale m_Tween_Scale;
	[SerializeField]
	private ParticleSystem m_Explosives;
	[SerializeField]
	private UIMatching m_GameScript;

	readonly Color m_Color_Green = new Color32 (146, 253, 84, 255);
	readonly Color m_Color_LightBlue = new Color32 (0, 255, 253, 255);
	
	/// <summary>
	/// Without i_Trans the object stays where it is, and the position tween keeps whatever from and
	/// to values it already had.
	/// </summary>
	public void ShowScore (uint i_Score, Transform i_Trans = null, bool i_Godden = false) {
		m_Score_Lable.text = "+" + i_Score;
		if (i_Godden)
			m_Score_Lable.color = m_Color_LightBlue;
		else
			m_Score_Lable.color = m_Color_Green;
		if (i_Trans) {
			transform.localPosition = new Vector3 (i_Trans.localPosition.x, i_Trans.localPosition.y, i_Trans.localPosition.z);
			m_Tween_Pos.from = Vector3.zero;
			m_Tween_Pos.to = new Vector3(0, 40, 0);
		}
		m_Score_Lable.enabled = true;
		// Resetting before enabling makes each call restart from the from value instead of
		// carrying on from a previous run.
		m_Tween_Pos.ResetToBeginning ();
		m_Tween_Pos.enabled = true;
		if (m_Explosives)
			m_Explosives.Play ();
		m_Tween_Pos.PlayForward ();
		if (m_Tween_Scale) {
			m_Tween_Scale.ResetToBeginning ();
			m_Tween_Scale.PlayForward ();
		}
	}
	public void TweenOver () {
		m_Score_Lable.enabled = false;
		m_Tween_Pos.ResetToBeginning ();
		m_Tween_Pos.enabled = false;
		if (m_Tween_Scale) {
			m_Tween_Scale.enabled = false;
			m_Tween_Scale.ResetToBeginning ();
		}
		if (m_GameScript) {
			m_GameScript.UpdateScore();	
		}
	}
	public void TweenTopOver () {
		m_Score_Lable.enabled = false;
		m_Tween_Pos.ResetToBeginning ();
		m_Tween_Pos.enabled = false;
		if (m_Tween_Scale) {
			m_Tween_Scale.enabled = false;
			m_Tween_Scale.ResetToBeginning ();
		}
		if (m_GameScript) {
			m_GameScript.ADD_DelayScore();
		}
	}
}
