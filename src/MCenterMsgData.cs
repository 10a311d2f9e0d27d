/*
 * Shows one centre message: it sets the text, layers the label and its backing sprite by slot
 * order, widens the sprite to fit, and restarts its five tweens from the beginning. End hides it,
 * and GetAlpahTime reports how long the alpha tween runs.
 */
using UnityEngine;

public class MCenterMsgData : MonoBehaviour {
	[SerializeField]
	UILabel m_Label;
	[SerializeField]
	UISprite m_Sprite;
	[SerializeField]
	TweenAlpha m_TweenAlpha;
	[SerializeField]
	TweenScale m_TweenScale;
	[SerializeField]
	TweenPosition m_TweenPosition;
	[SerializeField]
	TweenAlpha m_BGTweenAlpha;
	[SerializeField]
	TweenPosition m_BGTweenPosition;

	byte BaseDepth = 12;

	public void Show(string iStr, int iIndex)
	{
		gameObject.SetActive(true);

		m_Label.text = iStr;
		m_Label.gameObject.SetActive(true);
		// Each later index draws two layers higher, with the sprite one layer below its label;
		// index 3 gives the label 12+6=18 and the sprite 17.
		m_Label.depth = BaseDepth + iIndex * 2;
		if(m_Sprite == null) m_Sprite = m_Label.GetComponentInChildren<UISprite>();
		m_Sprite.SetActive(true);
		m_Sprite.width = m_Label.width + 30;
		m_Sprite.depth = m_Label.depth - 1;


		m_TweenAlpha.ResetToBeginning();
		m_TweenAlpha.PlayForward();
		
		m_TweenScale.ResetToBeginning();
		m_TweenScale.PlayForward();
		
		m_TweenPosition.ResetToBeginning();
		m_TweenPosition.PlayForward();
		
		m_BGTweenAlpha.ResetToBeginning();
		m_BGTweenAlpha.PlayForward();
		
		m_BGTweenPosition.ResetToBeginning();
		m_BGTweenPosition.PlayForward();
	}

	public void End()
	{
		m_Label.gameObject.SetActive(false);
		m_Sprite.SetActive(false);
		gameObject.SetActive(false);
	}

	public float GetAlpahTime()
	{
		return m_TweenAlpha.duration;
	}
}
