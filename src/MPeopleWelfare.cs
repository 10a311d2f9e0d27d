/*
 * Runs a welfare panel with three parts: a pooled scroll list of reward rows backed by
 * Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList, a row of digit slots showing the shared
 * buy count, and a buy-fund button. SetInit builds the pooled rows and digit slots once, then on
 * every call refreshes the list, the digits and the button. The scroll view calls OnSetData to
 * bind a list index to a pooled row. GetRecive stores the clicked row's id in m_WelfareID and
 * sends a fetch request, and ReSetScrollViewData removes that id from the list on the next
 * SetInit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MPeopleWelfare : MonoBehaviour
{
	public UILabel m_Lab_Title;
	public UILabel m_Lab_Title2;
	public UIButton m_Btn_BuyFund;
	public UIItemFrame m_ItemFrame;
	public GameObject m_FundCountObj;
	public GameObject m_ShowCountObj;
	public GameObject m_BuyCountTmp;

	public UILabel m_Lab_BuyCount;
	public UILabel m_Lab_BuyCount2;

	public UILabel m_Lab_Explain;
	public UILabel m_Lab_GetOver;

	private bool m_IsInit = false;
	private GameObject m_BtnColor;
	/// <summary>
	/// Id of the last reward requested by GetRecive; ReSetScrollViewData removes the list entry
	/// with this id.
	/// </summary>
	private UInt16 m_WelfareID;

	public UIScrollViewEx m_ScrollView;
	public GameObject m_ScrollViewObj;
	public GameObject m_ScrollViewTmp;

	public UITexture m_Texture;

	private bool m_IsScrollViewInit = false;
	private const int m_TmpCount = 6;
	private const int m_BuyCountNum = 4;

	List<MPeopleWelfareData> m_PeopleWelfareScrollViewList = new List<MPeopleWelfareData>();
	List<GameObject> m_ItemObjList = new List<GameObject>();
	List<GameObject> m_BuyCountList = new List<GameObject>();

	public void SetInit()
	{
		//全民福利的初始化設定與預製物設定
		if(!m_IsInit)
		{
			m_Lab_Explain.text = Text.Get(611189);

			// Fills m_PeopleWelfareScrollViewList through the ref argument with the pooled row
			// components, sized by m_TmpCount and the list count, and registers OnSetData as the
			// binding callback.
			m_ScrollView.InitGetComponent<MPeopleWelfareData>(1,m_TmpCount,new Vector2(0,82)
			                                       ,new Vector3(0,95,0),Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.Count
			                                       ,m_ScrollViewTmp.transform,OnSetData,
			                                       ref m_PeopleWelfareScrollViewList);

			// Each row must run Init before any SetData, because SetData walks the item frames
			// that Init creates.
			for(int i = 0; i < m_PeopleWelfareScrollViewList.Count; i++)
			{
				m_PeopleWelfareScrollViewList[i].Init();
				m_PeopleWelfareScrollViewList[i].gameObject.SetActive(true);
			}

			// Four digit slots at x = 335, 370, 405, 440 (y 115), matching the four-digit padding
			// in FundBuyCount.
			for(int i = 0 ; i < m_BuyCountNum ; i++)
			{
				GameObject Buy_Count = Instantiate(m_BuyCountTmp.gameObject) as GameObject;
				Buy_Count.transform.parent = m_ShowCountObj.transform;
				Buy_Count.transform.localScale = new Vector3(1,1,1);
				Buy_Count.transform.localPosition = new Vector3(335 + 35*i,115,0);
				Buy_Count.name = "BuyCount"+i;
				m_BuyCountList.Add(Buy_Count);
			}

			m_BuyCountTmp.SetActive(false);
			// Puts the trailing label 20 units right of the last slot, at x = 460 with the four
			// initial slots.
			m_Lab_BuyCount2.transform.localPosition = new Vector3(m_BuyCountList[m_BuyCountList.Count - 1].transform.localPosition.x + 20,m_Lab_BuyCount.transform.localPosition.y,0);
			m_Lab_BuyCount.text = Text.Get(611191);

			ScrollViewLabel_Check();

			m_ScrollView.WelfareInit(Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.Count);
			m_ScrollViewObj.SetActive(true);
			// OnSetData ignores callbacks until this flag is set, so any binding fired during the
			// setup calls above does nothing.
			m_IsScrollViewInit = true;
			m_IsInit = true;
		}

		// These refreshes run on every call, including the first.
		ReSetScrollViewData();
		FundBuyCount();
		TestBtn();
	}

	/// <summary>
	/// iObjIndex picks the pooled row and iDataIndex picks the list entry; an index past the end of
	/// the list hides that row.
	/// </summary>
	public void OnSetData(int iDataIndex,int iObjIndex)
	{
		if(!m_IsScrollViewInit)
			return;

		if(iDataIndex < Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.Count)
		{
			m_PeopleWelfareScrollViewList[iObjIndex].SetData(Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList[iDataIndex],iDataIndex);
			m_PeopleWelfareScrollViewList[iObjIndex].gameObject.SetActive(true);
		}
		else
		{
			m_PeopleWelfareScrollViewList[iObjIndex].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Pads the buy count with leading zeros to m_BuyCountNum digits (37 becomes "0037") and adds
	/// slots when the count has more digits than there are slots.
	/// </summary>
	public void FundBuyCount()
	{
		string _BuyStr = Singleton<Welfare_Surprise>.Inst.m_BuyCount.ToString();
		int _Length = m_BuyCountNum - _BuyStr.Length;

		if(_Length > 0)
		{
			for(int i = 0 ; i < _Length ; i++)
			{
				_BuyStr = "0" + _BuyStr;
				D.Log("BuyCount = " + _BuyStr);
			}
		}

		int _len;
		char[] _Str;
		_len = _BuyStr.Length;
		_Str = new char[_len];
		_Str = _BuyStr.ToCharArray();

		// For a count like 12345, five chars exceed four slots, so one slot is added and every
		// slot is laid out again.
		if(_Str.Length > m_BuyCountList.Count)
		{
			for(int i = m_BuyCountList.Count ; i < _Str.Length ; i++)
			{
				GameObject Buy_Count = Instantiate(m_BuyCountTmp.gameObject) as GameObject;
				Buy_Count.transform.parent = m_ShowCountObj.transform;
				Buy_Count.transform.localScale = new Vector3(1,1,1);
				Buy_Count.name = "BuyCount"+m_BuyCountList.Count;
				Buy_Count.SetActive(true);
				m_BuyCountList.Add(Buy_Count);
			}
			m_BuyCountTmp.SetActive(false);
			ReSetBuyCountPos();
		}

		Check_BtnBuyFund();
		SetBuyCount(_Str);
	}

	/// <summary>
	/// After growth the layout changes to x = 197 + 34*i at y 128; with five slots that gives x =
	/// 197 to 333, and the label goes to x = 353, y 116.
	/// </summary>
	void ReSetBuyCountPos()
	{
		for(int i = 0 ; i < m_BuyCountList.Count ; i++)
		{
			m_BuyCountList[i].transform.localPosition = new Vector3(197 + 34*i,128,0);
		}
		m_Lab_BuyCount2.transform.localPosition = new Vector3(m_BuyCountList[m_BuyCountList.Count - 1].transform.localPosition.x + 20,116,0);
	}

	/// <summary>
	/// Slot i shows char i, so iAy needs at least one char per slot.
	/// </summary>
	void SetBuyCount(char[] iAy)
	{
		for(int i = 0 ; i < m_BuyCountList.Count ; i++)
		{
			m_BuyCountList[i].FindChild("Label").GetComponent<UILabel>().text = iAy[i].ToString();
		}
	}

	void Check_BtnBuyFund()
	{
		// The button is disabled and greyed only when both the primary and the advanced flags are
		// set; otherwise it stays clickable.
		if(Singleton<Welfare_Surprise>.Inst.IsPrimaryDataFlag() && Singleton<Welfare_Surprise>.Inst.IsAdvancedDataFlag())
		{
			m_Btn_BuyFund.gameObject.GetComponent<BoxCollider>().enabled = false;
			m_Btn_BuyFund.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_4or5_D";
			m_Btn_BuyFund.normalSprite = "button_4or5_D";
			m_Btn_BuyFund.hoverSprite = "button_4or5_D";
			m_Btn_BuyFund.disabledSprite = "button_4or5_D";
		}
		else
		{
			m_Btn_BuyFund.gameObject.GetComponent<BoxCollider>().enabled = true;
			m_Btn_BuyFund.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_004_N";
			m_Btn_BuyFund.normalSprite = "button_004_N";
			m_Btn_BuyFund.hoverSprite = "button_004_N";
			m_Btn_BuyFund.pressedSprite = "button_004_N";
			m_Btn_BuyFund.disabledSprite = "button_004_N";
		}
	}

	/// <summary>
	/// Opens the growth-fund view. If the primary flag is unset it opens the Growup view.
	/// Otherwise, if the advanced flag is unset and VIP is at least 5, it opens the GrowupEX view.
	/// </summary>
	public void BuyFund_OnClick()
	{
		UIWelfare_Surprise _instance = UIs.GetUI<UIWelfare_Surprise>();

		if(!Singleton<Welfare_Surprise>.Inst.IsPrimaryDataFlag())
		{
			_instance.m_GrowingUpObj.SetActive(true);
			Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.OpenUI(true);
			Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.m_CurrentType = EMallEventType.Growup;
			_instance.m_CurrentType = EMallEventType.Growup;
			m_BtnColor = _instance.m_MainDragUI.FindChild("Btn_7").gameObject;
		}
		else if(!Singleton<Welfare_Surprise>.Inst.IsAdvancedDataFlag() && Singleton<Role>.Inst.roleData.vip >= 5)
		{
			_instance.m_GrowingUpObj.SetActive(true);
			Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.OpenUI(false);
			Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.m_CurrentType = EMallEventType.GrowupEX;
			_instance.m_CurrentType = EMallEventType.GrowupEX;
			m_BtnColor = _instance.m_MainDragUI.FindChild("Btn_8").gameObject;
		}

		// Runs even when neither branch matched, in which case m_BtnColor keeps the value from an
		// earlier click, or null if there was none.
		_instance.m_PeopleWelfareObj.SetActive(false);
		Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.Change_Texture();
		Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.UpDateUI();
		_instance.UpdateColor(m_BtnColor);
	}

	/// <summary>
	/// Reads the id from the clicked row's MPeopleWelfareData and sends it as a UInt16 in the
	/// request; the list itself is only changed later by ReSetScrollViewData.
	/// </summary>
	public void GetRecive(GameObject iObj)
	{
		m_WelfareID = iObj.GetComponent<MPeopleWelfareData>().m_WelfareID;
		Packet _pack = Packet.GetTemp();
		_pack.Add(m_WelfareID);
		ClientSocket.Send((byte)Protocol.WELFARE_REQUEST, (byte)WELFARE_REQ.WELFARE_FETCH_REWARD, _pack, true);
	}

	void ReSetScrollViewData()
	{
		// Removes only the first entry whose Id matches, then re-sizes the scroll view to the
		// shorter list.
		for(int i = 0; i < Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.Count ;i++)
		{
			if(Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList[i].Id == m_WelfareID)
			{
				Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.RemoveAt(i);
				break;
			}
		}

		m_ScrollView.RsInit(Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.Count);
		ScrollViewLabel_Check();
	}

	void ScrollViewLabel_Check()
	{
		// The "nothing left" label shows only when the list is empty.
		if(Singleton<Welfare_Surprise>.Inst.m_PeopleWelfareList.Count == 0)
		{
			m_Lab_GetOver.SetActive(true);
			m_Lab_GetOver.text = Text.Get(611020);
		}
		else
			m_Lab_GetOver.SetActive(false);
	}

	void TestBtn()
	{
		// The buy button is visible only while the primary flag is unset.
		if(!Singleton<Welfare_Surprise>.Inst.IsPrimaryDataFlag())
			m_Btn_BuyFund.SetActive(true);
		else
			m_Btn_BuyFund.SetActive(false);
	}

	public void PeopleWelfare_Texture()
	{
		TextureManager.Load("BG_8013",m_Texture);
	}

	public void ForCheck_RedDot()
	{
		if(Singleton<Welfare_Surprise>.Inst.PeopleWelfare_RedDot())
		{
			UIWelfare_Surprise _instance = UIs.GetUI<UIWelfare_Surprise>();
		}
	}
}
