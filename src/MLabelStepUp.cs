/*
 * Counts a UILabel up from 0 to a target, shown as "+N", over about 1.8 seconds. Init sets the
 * target and finds the label, so it must run before Show starts counting.
 */
using UnityEngine;

public class MLabelStepUp : MonoBehaviour {
	UILabel		m_Label;
	float		m_Num_Cur;
	float		m_Num_End;
	bool		m_IsShow;
	float		m_TurnPercent;			//每次的計算比例
	float		m_Add;					//每次的增量
	
	void Update () {
		if (m_IsShow)
		{
			m_TurnPercent = Time.deltaTime / 1.8f;
			// The step is a fixed share of the target: at 60 fps each frame adds End/108.
			m_Add = m_Num_End * m_TurnPercent;
			m_Num_Cur += m_Add;
			if (m_Num_Cur >= m_Num_End)
			{
				m_Num_Cur = m_Num_End;
				m_IsShow = false;
			}
			SetLabel();
		}
	}
	
	/// <summary>
	/// 設定初始內容
	/// </summary>
	public void Init(uint iEnd, bool iIsSHow = false)
	{
		m_Num_Cur = 0;
		m_Num_End = (float)iEnd;
		m_IsShow = iIsSHow;
		if (m_Label == null)
		{
			m_Label = gameObject.GetComponent<UILabel>();
		}
		SetLabel();
	}
	
	/// <summary>
	/// 要不要跳動的測試用
	/// </summary>
	public void Show(bool iActive)
	{
		m_IsShow = iActive;
	}
	
	private void SetLabel()
	{
		if (m_Num_End != 0)
		{
			m_Label.text = "+" + m_Num_Cur.ToString("F0");
		}
		else
		{
			m_Label.text = string.Empty;
		}
	}
}
