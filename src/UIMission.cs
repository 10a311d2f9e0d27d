/*
 * Runs the daily mission panel. OnLoadComplete builds ten mission rows and eight score-milestone
 * slots from template objects, wires their click handlers, caches text and fills Mission's
 * announce list. Each open calls UpUIMissionData, which reorders the daily missions, decides
 * whether to spring the list back to the top, and repaints rows, milestone slots, the special
 * mission list and the progress bar. The button handlers either send a Mission packet through
 * ClientSocket or open another UI; a refresh can pass through a confirmation box before StartReset
 * runs. Across calls, m_SaveAward keeps the last reward states and m_Index keeps the mission
 * awaiting confirmation, while CheckWaiting gates reward hints for 0.3 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMission : UIController
{
	#region Inspector
	[SerializeField] private bool TestButton;
	/// <summary>
	/// One label and one sprite per entry of GetSpecialMission._Data, matched by index in the
	/// three-step loop of UpUIMissionData; the sprite is shown only when that entry's Result is 2.
	/// </summary>
	[SerializeField] private UILabel[] m_Label_SpecialMission = new UILabel[3];
	[SerializeField] private UISprite[] m_Sprite_SpecialMission = new UISprite[3];
	
	[SerializeField] private GameObject m_Object_Mission;
	[SerializeField] private GameObject m_Object_SpecialReward;
	
	[SerializeField] private UIGrid m_Grid_MissionObj;
	[SerializeField] private UIGrid m_Grid_SpecialRewardObj;
	
	[SerializeField] private UILabel m_Label_SpecialFraction;
	[SerializeField] private UILabel m_Label_TotalFraction;
	[SerializeField] private UILabel m_Label_Title;
	[SerializeField] private UILabel m_Label_prompt;
	[SerializeField] private UISprite m_Sprite_RedLine;
	[SerializeField] private UILabel m_Label_Surplus;
	[SerializeField] private UILabel m_Label_Cost;
	[SerializeField] private UIPanel m_Panel_Mission;
	[SerializeField] private GameObject m_Object_Backplane;
	[SerializeField] private UISprite m_UISprite_Receive;
	[SerializeField] private UIButton m_UIButton_Receive;
	#endregion
	
	#region Extension Span
	private MMissionElement[] m_MissionObj;
	private MMissionSpecialElement[] m_SpecialObj;
	
	/// <summary>
	/// Reward state of each daily mission at the last snapshot, by the same position as
	/// GetDailyMissionData; CheckPaneltoTop compares against it, so the array length of ten caps
	/// how many daily missions can be tracked.
	/// </summary>
	private byte[] m_SaveAward = new byte[10];
	/// <summary>
	/// Read-only after OnLoadComplete; UpUIMissionData passes this and m_ResetCont to string.Format
	/// with a count as the argument, while m_ResetPrice already has nextPrice filled in at load.
	/// </summary>
	private string m_MissionSurplus;
	private string m_ResetPrice;
	private string m_ResetCont;
	/// <summary>
	/// Mission index held between OnClickReset opening the confirmation box and the Reset callback
	/// passing it on to StartReset.
	/// </summary>
	private int m_Index;
	
	/// <summary>
	/// When true, the next CheckPaneltoTop takes a fresh snapshot and springs the grid without
	/// comparing, then clears this; load sets it and OnOpenUI can override it.
	/// </summary>
	public bool m_PanelToTop;
	/// <summary>
	/// True from a special reward hint click until WaitTime clears it 0.3 s later; OnClickShowHint
	/// ignores clicks while it is set.
	/// </summary>
	private bool CheckWaiting;
	#endregion
	
	#region MonoBehaviour
	/// <summary>
	/// Runs once at load, before any OnOpenUI, because UpUIMissionData and every click handler
	/// index into the arrays built here.
	/// </summary>
	protected override void OnLoadComplete() 
	{
		m_PanelToTop = true;
		
		//ItemFrame
		GameObject _Frame = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, false, false, false, false, false, false);
		_Frame.transform.parent = m_Object_Mission.GetComponent<MMissionElement>().Sprite_RewardIcon.transform.parent;
		_Frame.transform.localPosition = m_Object_Mission.GetComponent<MMissionElement>().Sprite_RewardIcon.transform.localPosition;
		_Frame.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		_Frame.SetActive(true);
		m_Object_Mission.GetComponent<MMissionElement>().ItemFrame_Reward = _Frame.GetComponent<UIItemFrame>();
		m_Object_Mission.GetComponent<MMissionElement>().Sprite_RewardIcon.SetActive(false);
		
		//MissionObj
		m_MissionObj = new MMissionElement[10];
		for(int i = 0; i < m_MissionObj.Length; ++i)
		{
			// Each clone takes the template's parent and local transform; enabling the grid
			// afterwards lets it lay out the clones.
			GameObject tempObj = (GameObject)UnityEngine.Object.Instantiate(m_Object_Mission, m_Object_Mission.transform.position, m_Object_Mission.transform.rotation);
			tempObj.transform.parent = m_Object_Mission.transform.parent;
			tempObj.transform.localPosition =  m_Object_Mission.transform.localPosition;
			tempObj.transform.localScale = m_Object_Mission.transform.localScale;
			tempObj.name = "Bin_" + i;
			
			//取得腳本
			m_MissionObj[i] = tempObj.GetComponent<MMissionElement>();
			
			//添加按鈕事件
			UIEventListener listener;
			
			// The click handlers find the row by comparing the sender with each row's button, so
			// every row must have its own button objects.
			listener = UIEventListener.Get(m_MissionObj[i].Button_Reset);
			listener.onClick = OnClickReset;
			
			listener = UIEventListener.Get(m_MissionObj[i].Butto_LinkOrReward);
			listener.onClick = OnClickLinkOrReward;
			
			// The existing UIEventListener is fetched rather than added through
			// UIEventListener.Get, so the hint icon on the template must already carry one.
			m_MissionObj[i].Hint_RewqrdIcon.GetComponent<UIEventListener>().onClick = OnClickShowHint;
		}
		// The template is hidden only after cloning, so the clones, made while it was active, stay
		// visible.
		m_Object_Mission.SetActive(false);
		m_Grid_MissionObj.enabled = true;
		
		//SpecialReward
		m_SpecialObj = new MMissionSpecialElement[8];
		for(int i = 0; i < m_SpecialObj.Length; ++i)
		{
			GameObject tempObj = (GameObject)UnityEngine.Object.Instantiate(m_Object_SpecialReward, m_Object_SpecialReward.transform.position, m_Object_SpecialReward.transform.rotation);
			tempObj.transform.parent = m_Object_SpecialReward.transform.parent;
			tempObj.transform.localPosition =  m_Object_SpecialReward.transform.localPosition;
			tempObj.transform.localScale = m_Object_SpecialReward.transform.localScale;
			tempObj.name = "ranking_" + i;
			
			//取得腳本
			m_SpecialObj[i] = tempObj.GetComponent<MMissionSpecialElement>();
		}
		// Unity's Destroy takes effect at the end of the frame, so the SetActive on the next line
		// still reaches the template.
		Destroy(m_Object_SpecialReward);
		m_Object_SpecialReward.SetActive(false);
		m_Grid_SpecialRewardObj.enabled = true;
		
		//設定玩家自訂布局
		Mall.UIConsumerData tempData;
		Singleton<Mall>.Inst.uiConsumer.TryGetValue(EUISell.BuyMissionReset, out tempData);
		m_ResetPrice = string.Format(Text.Get(550044U),tempData.nextPrice);
		m_ResetCont = Text.Get(550048U);
		
		m_MissionSurplus = Text.Get(550045U);
		
		// j counts stored announce entries and stops the scan once
		// Consts.Mission_RewardFlagId.Length are filled; entries follow the dictionary's
		// enumeration order, and each carries the reward's parameters[0] and the mission's
		// Fraction.
		byte j = 0;
		foreach(MissionData i_md in Singleton<Data>.Inst.missionData.Values)
		{
			if(j >= Consts.Mission_RewardFlagId.Length)
				break;
			
			// The inner loop does not stop on a match, so a flag id listed twice in
			// Consts.Mission_RewardFlagId stores the same mission twice.
			for(byte i = 0; i < Consts.Mission_RewardFlagId.Length; ++i)
			{
				if(i_md.FlagId == Consts.Mission_RewardFlagId[i])
				{
					Mission.AnnounceData tempData1 = new Mission.AnnounceData();
					tempData1.RewardID = i_md.Reward.parameters[0];
					tempData1.Fraction = i_md.Fraction;
					Singleton<Mission>.Inst.GetAnnounceData[j] = tempData1;
					++j;
				}
			}
		}
		
	}
	
	/// <summary>
	/// A first parameter, when given, must be a bool; it decides whether this open forces the list
	/// back to the top.
	/// </summary>
	protected override void OnOpenUI(bool callByPrevius, object[] paramList)
	{
		base.OnOpenUI(callByPrevius, paramList);
		
		D.Log ("開啟每日任務介面");
		
		if(paramList.Length > 0)
		{
			m_PanelToTop = (bool)paramList[0];
		}
		
		UpUIMissionData();

        //開啟Mission時檢查是否需要Lesson
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(42);
	}
	
	/// <summary>
	/// If the panel was not opened from the Mission guild entry and the linked UI was UIPuzzle, the
	/// link is cleared, and UIPuzzle is reopened only when the previous UI stack holds at most one
	/// entry.
	/// </summary>
	protected override bool OnCloseUI(object[] paramList)
	{
		if(Singleton<Mission>.Inst.M_INUIName != EWhereToGuild.Mission)
		{
			switch (Singleton<Mission>.Inst.m_UIName)
			{
			case ELinkUIName.UIPuzzle:
				Singleton<Mission>.Inst.m_UIName = ELinkUIName.None;
				if(UIs.prevUIStackNum <= 1)
				{
					UIs.OpenUI<UIPuzzle>(true);
				}
				break;
			}
		}		
		
		D.Log ("關閉每日任務物務");
		return base.OnCloseUI(paramList);
	}
	#endregion
	
	#region private Function 
	/// <summary>
	/// Marks each daily mission Conform when its progress Number reaches GetConditionNumber and
	/// Undone otherwise, then moves completed missions forward by swapping them with earlier ones
	/// that are not Conform. Example with states U,U,C: at i=2 the swap with j=0 gives
	/// C,U(old1),U(old0), and the swap with j=1 gives C,U(old0),U(old1), so the incomplete ones
	/// keep their order.
	/// </summary>
	private void Sequence()
	{
		MissionData missionData;
		Mission.DailyMissionData tempData;
		for(int i = 0; i < Singleton<Mission>.Inst.GetDailyMissionData.Length; ++i)
		{		
			Singleton<Data>.Inst.missionData.TryGetValue(Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Id, out missionData);
			if(Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Number >= Singleton<Mission>.Inst.GetConditionNumber(missionData.Condition, missionData.Parametric))
			{
				Singleton<Mission>.Inst.GetDailyMissionData[i].Reward = Mission.EMissionResult.Conform;
				for(int j = 0; j < i; ++j)
				{
					//完成後排序
					if(Singleton<Mission>.Inst.GetDailyMissionData[j].Reward != Mission.EMissionResult.Conform)
					{
						tempData = Singleton<Mission>.Inst.GetDailyMissionData[j];
						Singleton<Mission>.Inst.GetDailyMissionData[j] = Singleton<Mission>.Inst.GetDailyMissionData[i];
						Singleton<Mission>.Inst.GetDailyMissionData[i] = tempData;
					}
				}			
			}
			else
			{
				Singleton<Mission>.Inst.GetDailyMissionData[i].Reward = Mission.EMissionResult.Undone;
			}
		}
		
	}


    /// <summary>
    /// Springs the mission grid to local y 6, keeping x and z. A forced call records the states and
    /// always springs; otherwise it springs only when the reward state at some position differs
    /// from the snapshot, and the snapshot is updated either way.
    /// </summary>
    private void CheckPaneltoTop()
    {
        SpringPanel panelSpring = m_Grid_MissionObj.GetComponent<SpringPanel>();
		
		if(m_PanelToTop)
		{
			for(int i = 0; i < Singleton<Mission>.Inst.GetDailyMissionData.Length; ++i)
			{
				m_SaveAward[i] = (byte)Singleton<Mission>.Inst.GetDailyMissionData[i].Reward;
			}
			
			panelSpring.target.Set(m_Grid_MissionObj.transform.localPosition.x, 6, m_Grid_MissionObj.transform.localPosition.z);
			panelSpring.enabled = true;
			
			m_PanelToTop = false;
		}
		else
		{
			// tempArray holds only this call's states for the comparison; m_SaveAward is updated
			// entry by entry as differences are found.
			byte[] tempArray  = new byte[10];
			bool tempBool = false;
			for(int i = 0; i < Singleton<Mission>.Inst.GetDailyMissionData.Length; ++i)
			{
				tempArray[i] = (byte)Singleton<Mission>.Inst.GetDailyMissionData[i].Reward;
				
				if(tempArray[i] != m_SaveAward[i])
				{
					m_SaveAward[i] = tempArray[i];
					tempBool = true;
				}
			}
			if(tempBool)
			{
				panelSpring.target.Set(m_Grid_MissionObj.transform.localPosition.x, 6, m_Grid_MissionObj.transform.localPosition.z);
				panelSpring.enabled = true;
			}
		}
	}
	#endregion
	
	#region Function
	/// <summary>
	/// Sequence has to run first, because CheckPaneltoTop and the row fill below both read the
	/// reordered GetDailyMissionData.
	/// </summary>
	public void UpUIMissionData()
	{
		//1.播放順序
		Sequence();
		
		//2.刷新後主控面板的置頂
        CheckPaneltoTop();		
		
		// Reset to Undone and raised to Conform below only when a reached milestone is still
		// unclaimed; the receive button sprite and OnClickSpecialReward both read the result.
		Singleton<Mission>.Inst.SetSpecialReward = Mission.EMissionResult.Undone;
		MissionData missionData;
		uint tempNum;
		//取得Mission數
		byte tempByte = (byte)(10 - Singleton<Mission>.Inst.GetCompleteCount);
		bool tempBool = tempByte > 0 ? false : true;
		//0.設置彩色積分,剩餘任務,刷新價格
		m_Label_TotalFraction.text = Singleton<Mission>.Inst.GetScore.ToString();
		m_Label_Surplus.text = string.Format(Singleton<Mission>.Inst.InsertColorcode(m_MissionSurplus, EColorcode.Beige), Singleton<Mission>.Inst.InsertColorcode(tempByte.ToString(), EColorcode.Blue_green));
		
		// With no refreshes left the label shows the price, otherwise the count; StartReset
		// applies the same GetRefreshCount < 1 test to decide whether to charge.
		if(Singleton<Mission>.Inst.GetRefreshCount < 1)
		{
			m_Label_Cost.text = Singleton<Mission>.Inst.InsertColorcode(m_ResetPrice, EColorcode.Beige);
		}
		else
		{
			m_Label_Cost.text = string.Format(Singleton<Mission>.Inst.InsertColorcode(m_ResetCont, EColorcode.Beige), Singleton<Mission>.Inst.InsertColorcode(Singleton<Mission>.Inst.GetRefreshCount.ToString(), EColorcode.Blue_green));
		}
		
		//防止重複獲得
		if(!tempBool)
		{
			m_Panel_Mission.sortingOrder = 11;
			m_Object_Backplane.SetActive(false);
			
			m_Label_prompt.text = Text.Get(550023U);
		}
		else
		{
			m_Panel_Mission.sortingOrder = 9;
			m_Object_Backplane.SetActive(true);
			
			m_Label_prompt.text = Text.Get(550057U);
		}
		
		
		//1.每日任務獎勵的板塊
		for(int i = 0; i < Singleton<Mission>.Inst.GetDailyMissionData.Length; ++i)
		{
			Singleton<Data>.Inst.missionData.TryGetValue(Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Id, out missionData);
			m_MissionObj[i].Sprite_MissionIcon.spriteName = missionData.ICon;
			m_MissionObj[i].Label_Fraction.text = missionData.Fraction.ToString();
			tempNum = Singleton<Mission>.Inst.GetConditionNumber(missionData.Condition, missionData.Parametric);
			// Progress shown as current/target, for example "3/5".
			m_MissionObj[i].Label_MissionCount.text = string.Format("{0}/{1}", Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Number, tempNum);
			// The mission's Explanation text is the format string, with the target count as
			// argument 0 and GetSpecialCont as argument 1.
			m_MissionObj[i].Label_MissionProject.text = 
				string.Format(
				Singleton<Mission>.Inst.InsertColorcode(Text.Get(missionData.Explanation), EColorcode.Beige), 
				Singleton<Mission>.Inst.InsertColorcode(tempNum.ToString(), EColorcode.Blue_green),
				Singleton<Mission>.Inst.InsertColorcode(Singleton<Mission>.Inst.GetSpecialCont.ToString(), EColorcode.Blue_green));
			m_MissionObj[i].Label_Reset.text = Text.Get(610008U);
			// Completed rows use the text 349 in Green while missions remain and Beige once all
			// are done; rows not yet completed use the text 346.
			m_MissionObj[i].Label_LinkOrReward.text =
				Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Number >= Singleton<Mission>.Inst.GetConditionNumber(missionData.Condition, missionData.Parametric) ?
				Singleton<Mission>.Inst.InsertColorcode(Text.Get(349U), !tempBool ? EColorcode.Green : EColorcode.Beige) : Singleton<Mission>.Inst.InsertColorcode(Text.Get(346U), EColorcode.Beige);
				
			// The backplane sprite and the active state of its first child use the same completion
			// test as Sequence.
			m_MissionObj[i].UISprite_Backplane.spriteName = Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Number >= Singleton<Mission>.Inst.GetConditionNumber(missionData.Condition, missionData.Parametric) ?
			"button_007_D" : "button_007_N";
			
			m_MissionObj[i].UISprite_Backplane.gameObject.transform.GetChild(0).SetActive(Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Number >= Singleton<Mission>.Inst.GetConditionNumber(missionData.Condition, missionData.Parametric) ? true : false);
			
			//獎勵道具
			m_MissionObj[i].ItemFrame_Reward.SetCommonInfoItem((missionData.Reward.itemId), true, 1);
			
            //獎勵的數量
			m_MissionObj[i].Label_Rewardnumber.text = string.Format("{0}{1}", Singleton<Mission>.Inst.InsertColorcode("x", EColorcode.Beige), Singleton<Mission>.Inst.InsertColorcode(missionData.Reward.parameters[1].ToString(), EColorcode.Blue_green));
            // The NEW mark shows only while the mission has no progress at all.
            if (Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Number != 0)
            {
                m_MissionObj[i].UISprite_NEWMark.SetActive(false);
            }
            else
            {
                m_MissionObj[i].UISprite_NEWMark.SetActive(true);
            }
            // A reward kind of None hides both the item frame and the count label for that row.
            if (missionData.Reward.kind != EMissionWard.None)
			{
				m_MissionObj[i].ItemFrame_Reward.SetActive(true);
				m_MissionObj[i].Label_Rewardnumber.enabled = true;
			}
			else
			{
				m_MissionObj[i].ItemFrame_Reward.SetActive(false);
				m_MissionObj[i].Label_Rewardnumber.enabled = false;
			}
		}
		
		// j steps through m_SpecialObj in the order the Reward-sort entries come out of
		// missionData, so slot order follows dictionary order; the progress bar below expects
		// their Fraction values to rise slot by slot.
		int j = 0;
		//2.積分獎勵的版塊
		foreach(MissionData i_md in Singleton<Data>.Inst.missionData.Values) 
		{
			if(i_md.Sort == EMissionSort.Reward)
			{
				if(m_SpecialObj[j] != null)
				{
					m_SpecialObj[j].RewardData = i_md.Reward;
					m_SpecialObj[j].Sprite_ObjIcon.spriteName = Singleton<Data>.Inst.itemData[i_md.Reward.itemId].icon.ToString();
					m_SpecialObj[j].Label_ObjName.text = 
					string.Format("{0}{1}{2}", 
					              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward), 
					              Singleton<Mission>.Inst.InsertColorcode("x", EColorcode.Beige),
					              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward.parameters[1].ToString(), EColorcode.Blue_green));
					m_SpecialObj[j].Label_Fraction.text = i_md.Fraction.ToString();
					
					//是否可以領取
					if(i_md.Fraction <= Singleton<Mission>.Inst.GetScore)
					{
						if(Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)i_md.FlagId))
						{
							m_SpecialObj[j].Label_ObjName.text = 
							string.Format("{0}{1}{2}", 
							              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward), 
							              Singleton<Mission>.Inst.InsertColorcode("x", EColorcode.Beige),
							              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward.parameters[1].ToString(), EColorcode.Blue_green));
							m_SpecialObj[j].Label_Fraction.color = new Color(115 / 255.0f, 115 / 255.0f, 113 / 255.0f, 255 / 255.0f);
							m_SpecialObj[j].Sprite_BackgroundColor_1.color = new Color(20 / 255.0f, 15 / 255.0f, 9 / 255.0f, 255 / 255.0f);
							m_SpecialObj[j].Sprite_BackgroundColor_2.color = new Color(20 / 255.0f, 15 / 255.0f, 9 / 255.0f, 255 / 255.0f);
							m_SpecialObj[j].Status = MMissionSpecialElement.RewardStatus.Complete;
						}
						else
						{
							m_SpecialObj[j].Label_ObjName.text = 
							string.Format("{0}{1}{2}", 
							              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward), 
							              Singleton<Mission>.Inst.InsertColorcode("x", EColorcode.Beige),
							              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward.parameters[1].ToString(), EColorcode.Red));
							m_SpecialObj[j].Label_Fraction.color = new Color(23 / 255.0f, 20 / 255.0f, 12 / 255.0f, 255 / 255.0f);
							m_SpecialObj[j].Sprite_BackgroundColor_1.color = new Color(73 / 255.0f, 157 / 255.0f, 142 / 255.0f, 255 / 255.0f);
							m_SpecialObj[j].Sprite_BackgroundColor_2.color = new Color(73 / 255.0f, 157 / 255.0f, 142 / 255.0f, 255 / 255.0f);
							//可以領取
							Singleton<Mission>.Inst.SetSpecialReward = Mission.EMissionResult.Conform;
							m_SpecialObj[j].Status = MMissionSpecialElement.RewardStatus.Conform;
						}
					}
					else 
					{
						m_SpecialObj[j].Label_ObjName.text = 
						string.Format("{0}{1}{2}", 
						              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward), 
						              Singleton<Mission>.Inst.InsertColorcode("x", EColorcode.Beige),
						              Singleton<Mission>.Inst.InsertColorcode(i_md.Reward.parameters[1].ToString(), EColorcode.Blue_green));
						m_SpecialObj[j].Label_Fraction.color = new Color(23 / 255.0f, 20 / 255.0f, 12 / 255.0f, 255 / 255.0f);
						m_SpecialObj[j].Sprite_BackgroundColor_1.color = new Color(68 / 255.0f, 55 / 255.0f, 32 / 255.0f, 255 / 255.0f);
						m_SpecialObj[j].Sprite_BackgroundColor_2.color = new Color(68 / 255.0f, 55 / 255.0f, 32 / 255.0f, 255 / 255.0f);
						m_SpecialObj[j].Status = MMissionSpecialElement.RewardStatus.Undone;
					}
					
					//設定按鈕顏色
					if(m_SpecialObj[j].Sprite_BackgroundColor_1.GetComponent<TweenColor>())
					{
						m_SpecialObj[j].Sprite_BackgroundColor_1.GetComponent<UIButton>().defaultColor = m_SpecialObj[j].Sprite_BackgroundColor_1.GetComponent<UISprite>().color;
					}
				}
				else
				{
					D.Log("Error:積分獎勵的物件 小於 資料筆數");
				}
				++j;
			}
			else
			{
				continue;
			}
		}
		j = 0;
		//戰蹟領取比較
		if(Singleton<Mission>.Inst.GetSpecialReward == Mission.EMissionResult.Conform)
		{
			m_UISprite_Receive.spriteName = "button_005_N";
		}
		else
		{
			m_UISprite_Receive.spriteName = "button_4or5_D";
		}
		m_UIButton_Receive.hoverSprite = m_UISprite_Receive.spriteName;
		m_UIButton_Receive.normalSprite = m_UISprite_Receive.spriteName;
		
		//取得特殊任務次數獎勵的資料
		Singleton<Data>.Inst.missionData.TryGetValue(Singleton<Mission>.Inst.GetSpecialMission.Id, out missionData);
		//設置達標數的資料
		m_Label_SpecialFraction.text = missionData.Fraction.ToString();
		
		//3.特殊任務
		for(int i = 0; i < 3; ++i)
		{
			if(Singleton<Mission>.Inst.GetSpecialMission._Data[i].Type != 0)
			{
				foreach(MissionData i_md in Singleton<Data>.Inst.missionData.Values)
				{
					if(Singleton<Mission>.Inst.GetSpecialMission._Data[i].Type != i_md.Type)
					{
						continue;
					}
					else
					{
						m_Label_SpecialMission[i].text = string.Format("{0}.{1}", (i+1).ToString(), Text.Get(i_md.Name));
						
						switch(Singleton<Mission>.Inst.GetSpecialMission._Data[i].Result)
						{
						// Result 2 gets the highlight color and its sprite, 0 gets the grey color
						// with no sprite, and any other value gets the highlight color with no
						// sprite.
						case 2:
							m_Label_SpecialMission[i].color = new Color(248 / 255.0f, 236 / 255.0f, 102 / 255.0f, 255 / 255.0f);
							m_Sprite_SpecialMission[i].SetActive(true);
							break;
						case 0:
							m_Label_SpecialMission[i].color = new Color(115 / 255.0f, 115 / 255.0f, 113 / 255.0f, 255 / 255.0f);
							m_Sprite_SpecialMission[i].SetActive(false);
							break;
						default:
							m_Label_SpecialMission[i].color = new Color(248 / 255.0f, 236 / 255.0f, 102 / 255.0f, 255 / 255.0f);
							m_Sprite_SpecialMission[i].SetActive(false);
							break;
						}
						
						m_Label_SpecialMission[i].SetActive(true);
						break;
					}
				}
				
			}
			else
			{
				m_Label_SpecialMission[i].SetActive(false);
			}
		}
		
		// Each slot owns an equal share of the fill, so slot i's milestone sits at (i+1)/8. The
		// loop walks down from the last slot to the highest milestone the score has reached and
		// adds the share covered toward the next one. Example with milestones 10,20,…,80 and a
		// score of 25: at i=1 t_Pound is 10, t_fraction is 0.0125 and the fill is
		// 0.25+0.0625=0.3125.
		float t_Initial = 1.0f / m_SpecialObj.Length;

        for(int i = m_SpecialObj.Length - 1; i >= 0; --i)
		{
			//每一格的百分比
			ushort t_Pound;
			// The score range of each slot below the last is the gap to the next milestone. The
			// last slot, and slot 0 while its milestone is unreached, use their own milestone value
			// as the range, so below it slot 0 is measured from a score of zero.
			if(i < m_SpecialObj.Length - 1 && (i != 0 || Singleton<Mission>.Inst.GetScore >= (ushort)StringUtil.ToInt(m_SpecialObj[0].Label_Fraction.text)))
			{
				t_Pound = (ushort)(StringUtil.ToInt(m_SpecialObj[i+1].Label_Fraction.text) - StringUtil.ToInt(m_SpecialObj[i].Label_Fraction.text));
			}
			else
			{
				t_Pound =  (ushort)(StringUtil.ToInt(m_SpecialObj[i].Label_Fraction.text));
			}
			// The slot's share spread over its score range gives the fill gained per point of
			// score.
			float t_fraction = t_Initial / (ushort)t_Pound;
			
			//在進度條裡面
			if(Singleton<Mission>.Inst.GetScore >= (ushort)StringUtil.ToInt(m_SpecialObj[i].Label_Fraction.text))
			{
				// Full shares up to and including slot i, plus the part of the next range already
				// covered; break keeps this result.
				m_Sprite_RedLine.fillAmount = t_Initial * (i + 1) + t_fraction * (Singleton<Mission>.Inst.GetScore - (ushort)StringUtil.ToInt(m_SpecialObj[i].Label_Fraction.text));
				break;
			}
			else
			{
				// Provisional fill, replaced by a lower slot unless i is 0. With a score of 5 and
				// a first milestone of 10, the loop ends here with 0.0125*5=0.0625.
				m_Sprite_RedLine.fillAmount = t_fraction * Singleton<Mission>.Inst.GetScore;
			}
		}
	}
	#endregion
	
	#region Button
	public void OnClickCloseUI()
    {
		UIs.CloseUI<UIMission>();
	}
	
	/// <summary>
	/// Finds the clicked row. An Undone mission opens its GoUI through UILink, tagged with
	/// EWhereToGuild.Mission, which OnCloseUI checks. Any other state sends code 51 with the
	/// mission's own index as one byte, not the row position, because Sequence reorders rows.
	/// </summary>
	public void OnClickLinkOrReward(GameObject iGo)
	{
		D.Log("前往/領獎");
		
		for(int i = 0; i < m_MissionObj.Length; ++i)
		{
			if(iGo == m_MissionObj[i].Butto_LinkOrReward)
			{
				//連接到指定界面
				if(Singleton<Mission>.Inst.GetDailyMissionData[i].Reward == Mission.EMissionResult.Undone)
				{
					MissionData missionData;
					Singleton<Data>.Inst.missionData.TryGetValue(Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Id, out missionData);
					Singleton<UILink>.Inst.OpenUI(missionData.GoUI, false, EWhereToGuild.Mission);
				}
				else
				{
					D.Log("這是第[" + i + "]個前往/領獎按鈕 , 領獎的任務索引:" + Singleton<Mission>.Inst.GetDailyMissionData[i].index);
					Packet packet = new Packet();
					packet.Add((byte)(Singleton<Mission>.Inst.GetDailyMissionData[i].index));
					ClientSocket.Send((byte)ECSType.Mission, 51, packet);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// A mission with progress asks for confirmation and keeps its index in m_Index for the Reset
	/// callback; one with no progress goes straight to StartReset.
	/// </summary>
	public void OnClickReset(GameObject iGo)
	{
		D.Log("刷新任務");
		
		for(int i = 0; i < m_MissionObj.Length; ++i)
		{
			if(iGo == m_MissionObj[i].Button_Reset)
			{
				D.Log("這是第[" + i + "]個刷新按鈕 , C:11_52 刷新的任務索引:[" + Singleton<Mission>.Inst.GetDailyMissionData[i].index + "]");				
				if(Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Number > 0)
				{
					m_Index = Singleton<Mission>.Inst.GetDailyMissionData[i].index;
					UIs.OpenUI<UICheckBox>(Text.Get(550052U), Text.Get(550053U), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(Reset));
				}
				else
				{
					StartReset(Singleton<Mission>.Inst.GetDailyMissionData[i].index);
				}
			}
		}
	}
	
	/// <summary>
	/// Without free refreshes, a balance below 5 cash offers the deposit store through Store, and 5
	/// or more sends a BuyMissionReset consume request with the index as its parameter. With free
	/// refreshes left, code 52 is sent with the index, so the index must fit in a byte.
	/// </summary>
	private void StartReset(int iIndex)
	{
		if(Singleton<Mission>.Inst.GetRefreshCount < 1)
		{
			//如果剩餘仙晶 < 5
			if(Singleton<Role>.Inst.roleData.cash < 5)
			{
				UIs.OpenUI<UICheckBox>(
				Text.Get(348), Text.Get(550007U), Text.Get(139), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(Store));
				return;
			}
			else
			{
				//如果剩餘仙晶 >= 5
				//計費
				UIConsumerParams[] Params = new UIConsumerParams[]{new UIConsumerParams((uint)iIndex, 0)};
				Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyMissionReset, 1, 0, Params);
			}
		}
		else
		{
			Packet packet = new Packet();
			packet.Add((byte)(iIndex));
			ClientSocket.Send((byte)ECSType.Mission, 52, packet);
		}
	}
	
	/// <summary>
	/// Code 53 is sent with no payload, and only when the last UpUIMissionData found a claimable
	/// milestone.
	/// </summary>
	public void OnClickSpecialReward()
	{
		D.Log("領取積分");
		
		if(Singleton<Mission>.Inst.GetSpecialReward == Mission.EMissionResult.Conform)
		{
			ClientSocket.Send((byte)ECSType.Mission, 53);
			D.Log("Client Send[11,53] To Server");
		}
	}
	
	/// <summary>
	/// Highlights the clicked slot and returns every other slot to its status color; these three
	/// colors match the status branches in UpUIMissionData, so they must change together.
	/// </summary>
	public void ChangeColor(GameObject iGo)
	{
		for(int i = 0; i < m_SpecialObj.Length; ++i)
		{
			if(iGo == m_SpecialObj[i].Obj)
			{
				m_SpecialObj[i].Sprite_BackgroundColor_1.GetComponent<UISprite>().color = new Color(183 / 255.0f, 163 / 255.0f, 123 / 255.0f, 255 / 255.0f);
			}
			else 
			{
				if(m_SpecialObj[i].Status == MMissionSpecialElement.RewardStatus.Conform)
                {
                    m_SpecialObj[i].Sprite_BackgroundColor_1.GetComponent<UISprite>().color = new Color(73 / 255.0f, 157 / 255.0f, 142 / 255.0f, 255 / 255.0f);
                }
				else if(m_SpecialObj[i].Status == MMissionSpecialElement.RewardStatus.Complete)
				{
					m_SpecialObj[i].Sprite_BackgroundColor_1.GetComponent<UISprite>().color = new Color(20 / 255.0f, 15 / 255.0f, 9 / 255.0f, 255 / 255.0f);
				}
				else
				{
					m_SpecialObj[i].Sprite_BackgroundColor_1.GetComponent<UISprite>().color = new Color(68 / 255.0f, 55 / 255.0f, 32 / 255.0f, 255 / 255.0f);
				}
			}
		}	
	}
	
	/// <summary>
	/// A daily row hint opens at once. A milestone hint sets CheckWaiting, disables every slot
	/// collider and opens the hint on the clicked slot, and two 0.3 s coroutines then lift the
	/// block and turn the colliders back on.
	/// </summary>
	public void OnClickShowHint(GameObject iGo)
	{
		D.Log("顯示獎勵Hint");
		
		BoxCollider[] tempArray = new BoxCollider[m_SpecialObj.Length];
		if(!CheckWaiting)
		{
	        if (iGo.GetComponent<MMissionElement>()) 
			{
	        	D.Log("MMissionElement");
	        	for (int i = 0; i < m_MissionObj.Length; ++i) 
				{
	        		if (iGo == m_MissionObj[i].Hint_RewqrdIcon) 
					{
						MissionData missionData;
	        			Singleton<Data>.Inst.missionData.TryGetValue(Singleton<Mission>.Inst.GetDailyMissionData[i].DailyMission.Id, out missionData);
						D.Log("這是第[" + i + "]個Icon , RewardID[" + missionData.Reward.itemId + "]");
						UIs.current.OpenPropsHint(iGo, missionData.Reward.itemId);
	        		}
	        	}
	        }
			
			if(iGo.GetComponent<MMissionSpecialElement>())
  			{
  				D.Log("MMissionSpecialElement");
  				for(int i = 0; i < m_SpecialObj.Length; ++i)
  				{
  					// Every slot collider is collected, not only the clicked one, so that
  					// SwitchCollider can re-enable all that were disabled.
  					CheckWaiting = true;
  					m_SpecialObj[i].Collider.enabled = false;
  					tempArray[i] = m_SpecialObj[i].Collider;
  					if(iGo == m_SpecialObj[i].Obj)
  					{
  						D.Log("這是第[" + i + "]個獎勵 , ItemID[" + m_SpecialObj[i].RewardData.itemId + "]");
  						UIs.current.OpenPropsHint(m_SpecialObj[i].Sprite_BackgroundColor_1.gameObject, m_SpecialObj[i].RewardData.itemId);
  					}
  				}
  					CoroutineMgr.StartCoroutineEx(WaitTime());
					CoroutineMgr.StartCoroutineEx(SwitchCollider(tempArray));
			
			}
		}
		else
		{
			D.Log("Click_CDing...");
		}
	}
	
	private IEnumerator WaitTime()
	{
		yield return new WaitForSeconds(.3f);
		CheckWaiting = false;
	}
	
	/// <summary>
	/// Receives the colliders gathered in OnClickShowHint and turns them all back on after the same
	/// 0.3 s delay as WaitTime.
	/// </summary>
	private IEnumerator SwitchCollider(BoxCollider[] Collider)
	{
		yield return new WaitForSeconds(.3f);
		for(byte i = 0; i < Collider.Length; ++i) 
		{
			Collider[i].enabled = true;
		}
	}
	#endregion
	
	#region local Function
    /// <summary>
    /// Check box callback for the low-cash case: confirming opens UIDeposit, cancelling just closes
    /// the box, and any other result is ignored.
    /// </summary>
    public void Store(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                UIs.CloseUI<UICheckBox>();
            	UIs.OpenUI<UIDeposit>();
                break;

            case UICheckBox.ECheckResult.False:
                UIs.CloseUI<UICheckBox>();
                break;
        }
    }
	
	/// <summary>
	/// Check box callback for the refresh confirmation; on confirm it resets the mission saved in
	/// m_Index by OnClickReset.
	/// </summary>
	public void Reset(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                UIs.CloseUI<UICheckBox>();
				StartReset(m_Index);
                break;

            case UICheckBox.ECheckResult.False:
                UIs.CloseUI<UICheckBox>();
                break;
        }
    }
    #endregion
	
	#region Local Function2
	/// <summary>
	/// Takes a 1-based row number and clicks that row's link or reward button. For example 3
	/// selects row 2, while 0 wraps to 255 as a byte and reaches the error log.
	/// </summary>
	public void TeachAward(byte iIndex)
	{
		byte tempByte = (byte)(iIndex - 1);
		if((tempByte >= 0) && (tempByte <= m_MissionObj.Length - 1))
		{
			OnClickLinkOrReward(m_MissionObj[tempByte].Butto_LinkOrReward);
		}
		else
		{
			D.Log("Error!! Out Range!, Enter 1~10");
		}
	}
	#endregion
	
	byte test = 1;
	public string m_str = "輸入數值";
}
