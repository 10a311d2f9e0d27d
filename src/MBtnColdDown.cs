using UnityEngine;

/// <summary>
/// Click cooldown of a UIButton (set up by UIButton.InitColdDown): after a click the button takes
/// no further click until m_ColdDownTime seconds have passed.
/// </summary>
public class MBtnColdDown : MonoBehaviour
{
	public float m_ColdDownTime;
	float m_ReadyTime = -1f;

	public bool IsReady { get { return Time.unscaledTime >= m_ReadyTime; } }

	public void ColdDown()
	{
		m_ReadyTime = Time.unscaledTime + m_ColdDownTime;
	}
}
