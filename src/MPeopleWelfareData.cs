/*
 * Provides one pooled row of the welfare list. Init, run once, takes an item frame from UIFrame as
 * a hidden template and clones m_ItemFrameCount reward frames from it at 0.7 scale. SetData binds
 * a MallEventData to the row. It stores the id that MPeopleWelfare.GetRecive later reads, fills
 * the reward frames, and sets the receive button to one of three states. Init must run before
 * SetData, or the frame list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MPeopleWelfareData : MonoBehaviour
{
	public UInt16 m_WelfareID;
	public UIButton m_Btn_Revice;
	public UILabel m_Lab_Buy;
	public UILabel m_Lab_BuyCount;
	public GameObject m_ItemObj;
	public BoxCollider m_BoxCollider;

	UIItemFrame m_ItemFrame;
	bool m_IsInit = false;
	int m_ItemFrameCount = 2;

	List<UIItemFrame> m_ItemFrameList = new List<UIItemFrame>();

	public void Init()
	{
		if(!m_IsInit)
		{
			UIFrame _instance = UIs.GetUI<UIFrame>();
			GameObject _SmallItm = _instance.GetItemFrameObj(true, false, false, false, false, false, false);
			_SmallItm.transform.parent = m_ItemObj.transform;
			_SmallItm.transform.localScale = new Vector3(1, 1, 1);
			_SmallItm.transform.localPosition = new Vector3(445,6.4f,0);
			// The template stays hidden; only its clones are shown.
			_SmallItm.SetActive(false);
			m_ItemFrame = _SmallItm.GetComponent<UIItemFrame>();
			m_ItemFrame.SetActive(false);

			for(int i = 0; i < m_ItemFrameCount; i++)
			{
				GameObject _ScrollViewItem = Instantiate(m_ItemFrame.gameObject) as GameObject;
				_ScrollViewItem.transform.parent = m_ItemObj.transform;
				_ScrollViewItem.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
				// With two frames the clones sit at x = -185 and -119.
				_ScrollViewItem.transform.localPosition = new Vector3(-185 + 66*i,0,0);
				_ScrollViewItem.name = "ItemFrame"+i;
				_ScrollViewItem.SetActive(true);
				// After the loop m_ItemFrame points at the last clone, not the template.
				m_ItemFrame = _ScrollViewItem.GetComponent<UIItemFrame>();
				m_ItemFrameList.Add(m_ItemFrame);
			}

			m_IsInit = true;
		}
	}

	public void SetData(MallEventData iData,int iDataIndex)
	{
		m_WelfareID = iData.Id;
		m_Lab_Buy.text = string.Format(Text.Get(611193),iData.TargetNum);

		for(int i = 0 ; i < m_ItemFrameList.Count ; i++)
		{
			// Reads welfaredata[i] for every frame, so welfaredata needs at least two entries; an
			// Item_ID of 0 hides that frame.
			if(iData.welfaredata[i].Item_ID > 0)
				m_ItemFrameList[i].SetWelfare(iData.welfaredata[i].Item_ID,iData.welfaredata[i].Item_Count);
			else
				m_ItemFrameList[i].SetActive(false);
		}

		// A set role flag at TagID takes precedence over the buy count: the collider is disabled
		// and label text 114 is used.
		if(Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray,(int)iData.TagID))
		{
			m_BoxCollider.enabled = false;
			m_Btn_Revice.gameObject.GetComponent<UIButton>().normalSprite = "button_002_D";
			m_Btn_Revice.gameObject.GetComponent<UIButton>().hoverSprite = "button_002_D";
			m_Btn_Revice.gameObject.GetComponent<UIButton>().disabledSprite = "button_002_D";
			m_Btn_Revice.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(114);
		}
		else if(Singleton<Welfare_Surprise>.Inst.m_BuyCount >= iData.TargetNum)
		{
			m_BoxCollider.enabled = true;
			m_Btn_Revice.normalSprite = "button_002_N";
			m_Btn_Revice.hoverSprite = "button_002_N";
			m_Btn_Revice.pressedSprite = "button_002_D";
			m_Btn_Revice.disabledSprite = "button_002_N";
			m_Btn_Revice.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
			m_Btn_Revice.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_ReceiveColor;
		}
		else
		{
			m_BoxCollider.enabled = false;
			m_Btn_Revice.normalSprite = "button_002_D";
			m_Btn_Revice.hoverSprite = "button_002_D";
			m_Btn_Revice.pressedSprite = "button_002_D";
			m_Btn_Revice.disabledSprite = "button_002_D";
			m_Btn_Revice.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
			m_Btn_Revice.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_NotReceiveColor;
		}
		// The white tint is applied in every branch, so the sprite alone marks the state.
		m_Btn_Revice.defaultColor = new Color(1,1,1,1);
		m_Btn_Revice.disabledColor = new Color(1,1,1,1);
	}
}
