/*
 * Provides one row of another welfare list, with up to six reward frames. Init builds the frames
 * from a hidden template and finds the title, target label and button by child path. SetData does
 * nothing when iData.Open is false, so the row keeps what it showed before. When Open is true,
 * SetData picks the title from MainKind, sets the button state from Welfare_GetTag and
 * Welfare_GetTarget, and fills the reward frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MWelfare_SurpriseData : MonoBehaviour
{
	public UInt16 m_WelfareID;
	public byte m_MainKind;

	UILabel m_Lab_Traget;
	UILabel m_Lab_Title;
	UIButton m_Btn_Receive;
	UIItemFrame m_TotalItemFrame;
	BoxCollider m_Box_Recveive;

	bool m_IsInit = false;

	List<UIItemFrame> m_ItemFreamList = new List<UIItemFrame>();
	List<ItemSaveData> m_ItemDataList = new List<ItemSaveData>();

	public void Init()
	{
		if(!m_IsInit)
		{
			UIFrame _instance = UIs.GetUI<UIFrame>();
			GameObject _SmallItm = _instance.GetItemFrameObj(true, false, false, false, false, false, false);
			_SmallItm.transform.parent = this.FindChild("Animation/Object").transform;
			_SmallItm.transform.localScale = new Vector3(1, 1, 1);
			_SmallItm.transform.localPosition = new Vector3(445,6.4f,0);
			_SmallItm.SetActive(true);
			m_TotalItemFrame = _SmallItm.GetComponent<UIItemFrame>();
			m_TotalItemFrame.SetActive(false);

			// Six frames at x = 5, 71, 137, 203, 269 and 335, scaled 0.7.
			for(int i = 0; i < 6; i++)
			{
				GameObject _ScrollViewItem = Instantiate(m_TotalItemFrame.gameObject) as GameObject;
				_ScrollViewItem.transform.parent = this.FindChild("Animation/Object").transform;
				_ScrollViewItem.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
				_ScrollViewItem.transform.localPosition = new Vector3(5 + 66*i,0,0);
				_ScrollViewItem.name = "TotalPay"+i;
				_ScrollViewItem.SetActive(true);
				// m_TotalItemFrame ends up as the last clone; the list holds all six.
				m_TotalItemFrame = _ScrollViewItem.GetComponent<UIItemFrame>();
				m_ItemFreamList.Add(m_TotalItemFrame);
			}


			// These lookups need children at these exact paths under the row, or the call to
			// GetComponent will fail.
			m_Lab_Traget = this.FindChild("Animation/Label_1").GetComponent<UILabel>();

			m_Lab_Title = this.FindChild("Animation/Label_2").GetComponent<UILabel>();
			m_Btn_Receive = this.FindChild("Animation/Btn").GetComponent<UIButton>();
			m_Box_Recveive = m_Btn_Receive.GetComponent<BoxCollider>();
			m_Lab_Traget.SetActive(false);
			m_IsInit = true;
		}
	}

	public void SetData(MallEventData iData,int iDataIndex)
	{
		if(iData.Open == true)
		{
			m_WelfareID = iData.Id;
			m_MainKind = iData.MainKind;

			// The title text id depends on MainKind. Kinds 2 and 3 use 611156 + kind (611158,
			// 611159), and kinds 4 and 5 use 611157 + kind (611161, 611162). Any other kind leaves
			// the title unchanged.
			for(int i = 2 ; i < 6 ; i++)
			{
				if(i < 4)
				{
					if(iData.MainKind == i)
					{
						m_Lab_Title.text = string.Format(Text.Get((uint)(611156 + i)),iData.TargetNum);
					}
				}
				else
				{
					if(iData.MainKind == i)
					{
						m_Lab_Title.text = string.Format(Text.Get((uint)(611157 + i)),iData.TargetNum);
					}
				}
			}

			// When Welfare_GetTag is true the button is disabled with text 114, whatever the
			// target state.
			if(Singleton<Welfare_Surprise>.Inst.Welfare_GetTag(iData))
			{
				m_Box_Recveive.enabled = false;
				m_Btn_Receive.gameObject.GetComponent<UIButton>().normalSprite = "button_002_D";
				m_Btn_Receive.gameObject.GetComponent<UIButton>().hoverSprite = "button_002_D";
				m_Btn_Receive.gameObject.GetComponent<UIButton>().disabledSprite = "button_002_D";
				m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(114);
				m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_NotReceiveColor;
			}
			else
			{
				// Otherwise Welfare_GetTarget alone decides between clickable and locked, and both
				// cases use text 113.
				if(Singleton<Welfare_Surprise>.Inst.Welfare_GetTarget(iData))
				{
					m_Box_Recveive.enabled = true;
					m_Btn_Receive.gameObject.GetComponent<UIButton>().normalSprite = "button_002_N";
					m_Btn_Receive.gameObject.GetComponent<UIButton>().hoverSprite = "button_002_N";
					m_Btn_Receive.gameObject.GetComponent<UIButton>().pressedSprite = "button_002_D";
					m_Btn_Receive.gameObject.GetComponent<UIButton>().disabledSprite = "button_002_N";
					m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_ReceiveColor;
				}
				else
				{
					m_Box_Recveive.enabled = false;
					m_Btn_Receive.gameObject.GetComponent<UIButton>().normalSprite = "button_002_D";
					m_Btn_Receive.gameObject.GetComponent<UIButton>().hoverSprite = "button_002_D";
					m_Btn_Receive.gameObject.GetComponent<UIButton>().disabledSprite = "button_002_D";
					m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_NotReceiveColor;
				}
				m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
			}
			m_Btn_Receive.defaultColor = new Color(1,1,1,1);
			m_Btn_Receive.disabledColor = new Color(1,1,1,1);

			// The index runs up to welfaredata.Length, so there must be at most six entries.
			// Frames past the last entry keep their previous state.
			for(int i = 0 ; i < iData.welfaredata.Length ; i++)
			{
				if(iData.welfaredata[i].Item_ID > 0)
				{
					m_ItemFreamList[i].SetActive(true);
					m_ItemFreamList[i].SetWelfare(iData.welfaredata[i].Item_ID,iData.welfaredata[i].Item_Count);
				}
				else
					m_ItemFreamList[i].SetActive(false);
			}
		}
	}
}
