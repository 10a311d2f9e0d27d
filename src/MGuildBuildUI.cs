/*
 * Drives a guild building upgrade panel. A tab loads a list of server building records from the
 * Society singleton, and a recycled scroll view (m_BuildLoop) shows them through OnSetData.
 * Selecting an entry highlights it and fills the detail labels from table rows for the current
 * level, the next level and level 10. UpdateConsumeInfo then refreshes the daily count, prices and
 * rewards. The two upgrade handlers check the count, the currency and the lock state before
 * sending a consume request. m_CurBuildList must be loaded before InitLoop, and m_RecoreBuildData
 * must be set before either upgrade handler runs, since both read its kind and lock flag.
 */
using UnityEngine;

using System.Collections.Generic;
public class MGuildBuildUI : MonoBehaviour
{
	public UILabel m_LabAttributes;
	public UILabel m_LabKind;
	public UILabel m_LabCurLevel;
	public UILabel m_LabNextLevel;
	public UILabel m_LabCurEffect;
	public UILabel m_LabNrxtEffect;
	public UISprite m_SpriteIcon;
	public UILabel m_LabTodayLastCount;
	public UILabel m_LabNeedExp;
	public UILabel m_LabSpendMoney;
	public UILabel m_LabSpendGoldLeaf;
	public UILabel m_LabGetLeft;
	public UILabel m_LabGetRight;
	public GameObject m_LockObj;
	public GameObject m_ConsumeObj;
	public UILabel m_LabMaxEffect;
	public UISlider m_ExpSlider;
	public UILabel m_LabTip;

	public UIButton[] m_TabBtnAry;
	public UILabel[] m_TabLabelAry;
	public int MAX_TABLE_H;
	public int MAX_TABLE_W;

	public GameObject m_BuildTable;
	public UISprite m_SpriteTable;
	public UIScrollViewEx m_BuildLoop;
	public EBuildTab m_CurTab;
	public UIScrollView m_LoopScrollview;
	/// <summary>
	/// Item components created by the scroll view, passed to it by ref in InitLoop and later
	/// scanned by SetTargetIcon and GetFirstBuildData.
	/// </summary>
	public List<MBuildData> m_Build_List = new List<MBuildData>();
	/// <summary>
	/// Server records for the current tab; OnSetData maps data indices into it, and its count sizes
	/// the scroll view.
	/// </summary>
	public List<ServerBuildData> m_CurBuildList = new List<ServerBuildData>();
	/// <summary>
	/// The selected entry, read by both upgrade handlers for its kind number and lock flag.
	/// </summary>
	public MBuildData m_RecoreBuildData;
	private BuildData m_CurBuildData;
	private BuildData m_NextBuildData;
	private BuildData m_CurBuildMaxLvData;
	/// <summary>
	/// Values shown in the current and next effect labels; for percent-type buildings they are the
	/// table value divided by 100 (see UpdateContent).
	/// </summary>
	private ushort m_CurVaule;
	private ushort m_NextVaule;
	/// <summary>
	/// Today's used upgrade count, taken from the role's action flags; both upgrade handlers refuse
	/// at 5 or more.
	/// </summary>
	private uint m_TodayCount;
	private uint m_SpendMonry;
	private uint m_SpendGoldLeaf;

	public void SetTabBtnState( EBuildTab iTab )
	{
		for( int i = 0; i < m_TabBtnAry.Length; ++i )
		{
			// Tab enum values start at 1 while buttons start at index 0, so tab value 1 highlights
			// button 0. Every other button gets a transparent default color and the brown label
			// color.
			if( i == (int)iTab - 1 )
			{
				m_TabBtnAry[i].defaultColor = new Color(1.0f,1.0f,1.0f,1.0f);
				m_TabLabelAry[i].color = Color.white;
			}
			else
			{
				m_TabBtnAry[i].defaultColor = new Color(1.0f,1.0f,1.0f,0.0f);
				m_TabLabelAry[i].color = new Color32(139,109,79,255);
			}
		}
	}

	public void InitLoop()
	{
		// The cell size is the table sprite size plus padding, 8 vertically and 35 horizontally;
		// for example, a 200x100 sprite gives a 235x108 cell.
		MAX_TABLE_H = (m_SpriteTable.height + 8);
		MAX_TABLE_W = (m_SpriteTable.width + 35);

		Vector2 iItemSize = new Vector2(MAX_TABLE_W,MAX_TABLE_H);//每一个item的大小
		Vector3 iStartPos = m_BuildTable.transform.localPosition;//创建第一个item的位置
		// The cell size, the start position and the record count configure the recycled list, and
		// OnSetData is passed as the callback that binds each item.
		m_BuildLoop.InitGetComponent<MBuildData>( 2, 10, iItemSize, iStartPos , m_CurBuildList.Count, m_BuildTable.transform, OnSetData , ref m_Build_List );
	}

	/// <summary>
	/// Binds pooled item iAyID to data row iIndex. Slots past the end of m_CurBuildList are hidden
	/// instead of filled, so a partial last row stays blank.
	/// </summary>
	public void OnSetData( int iIndex , int iAyID )
	{
		MBuildData iMBuildData = m_BuildLoop.GetObject( iAyID ).GetComponent<MBuildData>();

		if( iIndex < m_CurBuildList.Count )
		{
			ServerBuildData iLreoseData = m_CurBuildList[ iIndex ];
			iMBuildData.SetData( iLreoseData );
			iMBuildData.gameObject.SetActive( true );
		}
		else
		{
			iMBuildData.gameObject.SetActive( false );
		}
	}

	public void OnClick_Build( GameObject iObj)
	{
		// Records the clicked item, moves the highlight to its kind, then refreshes the details
		// and the cost panel.
		MBuildData Ck_obj = iObj.GetComponent<MBuildData>();
		m_RecoreBuildData = Ck_obj;
		SetTargetIcon( Ck_obj.m_KindNum );
		UpdateContent( Ck_obj.m_ServerBuildData );
		UpdateConsumeInfo();
	}

	public void SetTargetIcon( byte iKindNum )
	{
		// The highlight matches by kind number, so if two items share a kind, both frames show.
		for( int i = 0; i < m_Build_List.Count; ++i )
		{
			if( m_Build_List[i].m_KindNum == iKindNum )
			{
				m_Build_List[i].m_TargetFrame.SetActive(true);
			}
			else
			{
				m_Build_List[i].m_TargetFrame.SetActive(false);
			}
		}
	}

	public MBuildData GetFirstBuildData()
	{
		// Index 0 is read directly, so m_Build_List must hold at least one item; a null first item
		// yields null.
		return m_Build_List[0]!=null?m_Build_List[0]:null;
	}

	public void CloseAllTargetIcon()
	{
		for( int i = 0; i < m_Build_List.Count; ++i )
		{
			m_Build_List[i].m_TargetFrame.SetActive(false);
		} 
	}

	/// <summary>
	/// Empty overload; the detail labels are filled only by the ServerBuildData overload.
	/// </summary>
	public void UpdateContent( MBuildData iData )
	{

	}

	public void UpdateContent( ServerBuildData iData )
	{
		// Looks up three table rows for this kind: the current level, the next level, and level 10
		// for the MAX label.
		m_CurBuildData = Singleton<Society>.Inst.GetBuildData( iData.m_eBuildKind , iData.m_Level );
		m_NextBuildData = Singleton<Society>.Inst.GetBuildData( iData.m_eBuildKind , (byte)(iData.m_Level+1) );
		m_CurBuildMaxLvData = Singleton<Society>.Inst.GetBuildData( iData.m_eBuildKind , 10 );

		m_LabAttributes.text = Text.Get(m_CurBuildData.MainAttribStr);
		m_LabKind.text = Text.Get(m_CurBuildData.SecAttribStr);
		// Kinds 31 and 32 get their own tip text; all other kinds format the generic tip with the
		// secondary attribute name.
		if (m_CurBuildData.Kind == 31)
			m_LabTip.text = Text.Get(517037);
		else if (m_CurBuildData.Kind == 32)
			m_LabTip.text = Text.Get(517038);
		else
			m_LabTip.text = string.Format(Text.Get(517036), Text.Get(m_CurBuildData.SecAttribStr)); ;

		// Levels are zero-padded to two digits; for example, level 5 shows as 05.
		m_LabCurLevel.text = string.Format( Text.Get(517017) , m_CurBuildData.BuildLv.ToString("00") );
		m_LabNextLevel.text = string.Format( Text.Get(517017) , m_NextBuildData.BuildLv.ToString("00") );

		// Tab 2 and guild PvP buildings divide the stored value by 100 and show it as a
		// percentage. Integer division truncates, so 1250 becomes 12, and a max value of 3000
		// shows as (MAX+30%). Other buildings show the raw values.
		if (iData.m_Tab == 2 || iData.m_eBuildKind == EBuildKind.GuildPvp)
		{
			m_CurVaule = (ushort)(m_CurBuildData.BuildValue / 100);
			m_NextVaule = (ushort)(m_NextBuildData.BuildValue / 100);
			m_LabMaxEffect.text = "(MAX+" + m_CurBuildMaxLvData.BuildValue / 100 + "%)";
		}
		else
		{
			m_CurVaule = m_CurBuildData.BuildValue;
			m_NextVaule = m_NextBuildData.BuildValue;
			m_LabMaxEffect.text = "(MAX+" + m_CurBuildMaxLvData.BuildValue + ")";
		}

		m_LabCurEffect.text = string.Format( Text.Get(m_CurBuildData.BuildStr) , m_CurVaule );
		m_LabNrxtEffect.text = string.Format( Text.Get(m_NextBuildData.BuildStr) , m_NextVaule );
		m_SpriteIcon.spriteName = m_CurBuildData.BuildPicId.ToString();
		m_LabNeedExp.text = string.Format( Text.Get(517010) , iData.m_Exp , m_NextBuildData.NeedExp );

		// The cast to float avoids integer division; for example, 30 exp of 120 needed gives 0.25.
		m_ExpSlider.value = iData.m_Exp / (float)m_NextBuildData.NeedExp;

		// The lock overlay shows when the guild level is below the guild level that the next
		// building level requires.
		if( Singleton<Society>.Inst.GetGuildlvToNum() < m_NextBuildData.LimitLv )
		{
			m_LockObj.SetActive( true );
		}
		else
		{
			m_LockObj.SetActive( false );
		}

		// Level 10 is treated as the cap, so the cost panel is hidden there.
		if( iData.m_Level == 10 )
		{
			m_ConsumeObj.SetActive( false );
		}
		else
		{
			m_ConsumeObj.SetActive( true );
		}

	}

	public void UpdateUI()
	{
		SetOpenTab(EBuildTab.Main);
	}

	/// <summary>
	/// Stores the tab in Society and locally, springs the scroll view back to its start offset,
	/// reloads the records and reinitializes the loop. Only then does it select the first item and
	/// refresh the details and cost.
	/// </summary>
	public void SetOpenTab( EBuildTab iTab )
	{
		Singleton<Society>.Inst.m_CurBuildTab = iTab;
		m_CurTab = iTab;
		SetTabBtnState(iTab);
		SpringPanel.Begin(m_BuildLoop.gameObject, new Vector3(0,3,0), 6f);
		m_CurBuildList = Singleton<Society>.Inst.GetBuildTabData( iTab );
		m_BuildLoop.RsInit(m_CurBuildList.Count);
		
		MBuildData Ck_First = GetFirstBuildData();
		Singleton<Society>.Inst.m_RecoreBuildData = Ck_First;
		m_RecoreBuildData = Ck_First;
		SetTargetIcon(Ck_First.m_KindNum);
		UpdateContent(Ck_First.m_ServerBuildData);
		UpdateConsumeInfo();
	}

	/// <summary>
	/// Unlike SetOpenTab, this neither resets the scroll position nor reinitializes the loop; it
	/// only updates the data count.
	/// </summary>
	public void UpdateLoopData(EBuildTab iTab)
	{
		m_CurBuildList = Singleton<Society>.Inst.GetBuildTabData(iTab);
		m_BuildLoop.ReSetDataCount(m_CurBuildList.Count);
	}

	/// <summary>
	/// Refreshes the tab in place without a scroll reset, then reselects the first item the same
	/// way SetOpenTab does.
	/// </summary>
	public void UpdateNewData(EBuildTab iTab)
	{
		Singleton<Society>.Inst.m_CurBuildTab  = iTab;
		m_CurTab  = iTab;
		SetTabBtnState(iTab);
		UpdateLoopData(iTab);
		
		MBuildData Ck_First = GetFirstBuildData();
		Singleton<Society>.Inst.m_RecoreBuildData = Ck_First;
		m_RecoreBuildData = Ck_First;
		SetTargetIcon(Ck_First.m_KindNum);
		UpdateContent(Ck_First.m_ServerBuildData);
		UpdateConsumeInfo();
	}

	public void UpdateConsumeInfo()
	{
		UISellData iData = Singleton<Data>.Inst.uiSellData[ EUISell.BuildByMoney ];
		GuildActivityRewardData iDataAward = Singleton<Data>.Inst.guildActivityRewardData[39];
		GuildActivityRewardData iDataAward2 = Singleton<Data>.Inst.guildActivityRewardData[40];
		
		// The count is read from the role's action flags under key 10457 and shown against the
		// money sell entry's buy limit.
		m_TodayCount = Function.GetFlag( Singleton<Role>.Inst.m_DicActionFlag  , (ushort)10457 );
		m_LabTodayLastCount.text = string.Format( Text.Get(517005) , m_TodayCount , iData.buyLimit );
		
		m_SpendMonry = Singleton<Mall>.Inst.GetUISellPrice( EUISell.BuildByMoney , 1 );
		m_LabSpendMoney.text = m_SpendMonry.ToString();
		m_SpendGoldLeaf = Singleton<Mall>.Inst.GetUISellPrice( EUISell.BuildByCash , 1 );
		// Once the cash purchase count reaches the money entry's buy limit, the shown gold-leaf
		// price is replaced by 80.
		byte PrecentNum = Singleton<Mall>.Inst.uiConsumer[EUISell.BuildByCash].count;
		if (PrecentNum >= iData.buyLimit)
		{
			m_SpendGoldLeaf = 80;
		}
		m_LabSpendGoldLeaf.text = m_SpendGoldLeaf.ToString();
		// The reward amounts come from the first reward entry of activity reward rows 39 and 40.
		m_LabGetLeft.text = "古錢 + " + iDataAward.rewardData[0].stackCount;
		m_LabGetRight.text = "古錢 + " + iDataAward2.rewardData[0].stackCount;

		// The society window's red dot is refreshed only when that window exists and is visible.
		UISociety iUi = UIs.GetUI<UISociety>();
		if (iUi != null && iUi.isVisible)
		{
			iUi.UpdateBuildTabRedDot();
		}
	}

	/// <summary>
	/// Checks run in order: daily count (5), money balance, building lock. Only if all pass does it
	/// record 40 on Society and send a consume request for one unit with the selected kind.
	/// </summary>
	public void OnClick_MonryUpgrad()
	{
		uint iNeedMoney = Singleton<Mall>.Inst.GetUISellPrice( EUISell.BuildByMoney , 1 );
		if( m_TodayCount >= 5 )
		{
			UIs.AddCenterMessage( Text.Get(517015) , false );
			return;
		}
		if( Singleton<Role>.Inst.CheckPrice( ECurrency.Money , iNeedMoney , true ) == false )
			return;
		if( m_RecoreBuildData.m_IsLock == true )
		{
			UIs.AddCenterMessage( Text.Get(517035) , false );
			return;
		}

		Singleton<Society>.Inst.RecordUpgradTypeId = 40;
		UIConsumerParams[] Param = new UIConsumerParams[1];
		Param[0] = new UIConsumerParams( m_RecoreBuildData.m_KindNum , 0 );
		Singleton<Mall>.Inst.Send_UIConsume( EUISell.BuildByMoney , 1 , 0 , Param );
	}

	/// <summary>
	/// Same sequence as OnClick_MonryUpgrad, but it checks the cash balance, records 41 and sends
	/// the cash sell type.
	/// </summary>
	public void OnClick_GoldLeafUpgrad()
	{
		uint iNeedGoldLeaf = Singleton<Mall>.Inst.GetUISellPrice( EUISell.BuildByCash , 1 );
		if( m_TodayCount >= 5 )
		{
			UIs.AddCenterMessage( Text.Get(517015) , false );
			return;
		}
		if( Singleton<Role>.Inst.CheckPrice( ECurrency.Cash , iNeedGoldLeaf , true ) == false )
			return;
		if( m_RecoreBuildData.m_IsLock == true )
		{
			UIs.AddCenterMessage( Text.Get(517035) , false );
			return;
		}
		Singleton<Society>.Inst.RecordUpgradTypeId = 41;
		UIConsumerParams[] Param = new UIConsumerParams[1];
		Param[0] = new UIConsumerParams( m_RecoreBuildData.m_KindNum , 0 );
		Singleton<Mall>.Inst.Send_UIConsume( EUISell.BuildByCash , 1 , 0 , Param );
	}

	/// <summary>
	/// Clears every highlight before SetOpenTab reselects the first item of the new tab.
	/// </summary>
	public void OnClick_MainTab()
	{
		CloseAllTargetIcon();
		m_CurTab = EBuildTab.Main;
		SetOpenTab(m_CurTab);
	}

	public void OnClick_SecTab()
	{
		CloseAllTargetIcon();
		m_CurTab = EBuildTab.Sec;
		SetOpenTab(m_CurTab);
	}

	public void OnClick_BuildTab()
	{
		CloseAllTargetIcon();
		m_CurTab = EBuildTab.Build;
		SetOpenTab(m_CurTab);
	}


}
