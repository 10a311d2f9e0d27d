/*
 * Shows a scrolling list of timed activities for the one activity kind passed when the UI opens.
 * On open, the activity table is filtered by server-open day, calendar range and kind, then
 * ordered by level, start time and weekday. SaveLastTime builds one ActivitySaveTime per id in
 * m_SaveTime, kept index-for-index parallel to m_ActivityIdList, and pooled rows created by
 * SlideGUI are filled from both lists. Update then ticks once per second: it counts the records
 * down, moves open and short-window activities to the front, refreshes the rows and uses
 * SlideGUI's change count to refill the row that scrolled into view. UIActivity_DrinkWineData only
 * stores a score and combo and sends one request packet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIActivity : UIController
{
	/// <summary>
	/// Update writes the running TimeSecond clock here each second as hour:minute:second.
	/// </summary>
	public UILabel m_Mail;//紀錄活動時間

	public GameObject m_SlideObj;
	public Transform m_SlidePanel;
	public UIGrid    m_InstantiateParent;
	public GameObject m_G01Instruction;//介紹拉!!!
	public UILabel m_ActivityInstruction;
	public Transform m_InstructionPanel;
	public List<UISprite> m_ActivityRewardItem;//獎勵物品欄位

	public GameObject m_Contents;//中間物
	public GameObject m_EndObj;//最後一顆是底下的線條

	public UILabel m_ActivityName;//顯示活動種類標題

	/// <summary>
	/// Width and height of the slide panel's clip region when the end line is shown.
	/// </summary>
	const int m_PanelClipX = 1026;
	const int m_PanelClipY = 472;
	/// <summary>
	/// For Guild and War the content is shifted right by this amount and the clip is narrowed by
	/// it.
	/// </summary>
	const int m_AdjustRangeX = 160;
	/// <summary>
	/// Hour (5) at which the daily data rolls over; it serves both as the weekday cutoff and as the
	/// reset threshold in Update.
	/// </summary>
	const byte m_ChangeDataTime = 5;
	
	SlideGUI m_NewObj;

	/// <summary>
	/// Pooled row objects returned by SlideGUI; an index here is a row slot, not a position in
	/// m_ActivityIdList.
	/// </summary>
	List<GameObject> m_GetInstantiateObj;//取得instantiate出來的Obj
	
	/// <summary>
	/// Scrolling is enabled only when there are more activities than this.
	/// </summary>
	int m_ReloadCount = 3; //開始時Reload產生幾個活動資料
	/// <summary>
	/// Upper bound on rows filled at open; Update picks the row to refill as the change count
	/// modulo this value.
	/// </summary>
	int m_InstantiateCount = 9;//要產生幾個活動

	byte m_SaveNowCount;
	/// <summary>
	/// SetActivityData overwrites this with the filtered count, cast to byte.
	/// </summary>
	byte m_DataTotalCount = 33;//放進去的活動資料數量
	/// <summary>
	/// Table years are stored as an offset, so a startYear of 24 is compared against 2024.
	/// </summary>
	ushort m_YearAdd = 2000;
	/// <summary>
	/// Same-day windows lasting 1 to 60 minutes are flagged m_isLimit.
	/// </summary>
	byte m_limitTime = 60;
	byte m_DayForHour = 24;
	byte m_HourForMinute = 60;
	byte m_MinuteForSecond = 60;
	/// <summary>
	/// 1-based position into m_ActivityIdList and m_SaveTime; ObjUpData reads it, so callers set it
	/// before each call.
	/// </summary>
	int m_DataIndex;//儲存判斷物件數量的位置
	/// <summary>
	/// Last change count read from SlideGUI; Update compares against it to tell which way the list
	/// scrolled.
	/// </summary>
	int m_DataIndexCount;
	bool m_SaveRightLaft;
	/// <summary>
	/// Gates the scroll refresh in Update; ResetUIData clears it while the pool resets.
	/// </summary>
	bool m_ResetUI;
	bool m_IsActivityClick = false;

	EActivityTag m_eSaveKind;

	/// <summary>
	/// After SetActivityData this refers to one of the five per-kind lists rather than a copy, so
	/// sorting it also reorders that cached list.
	/// </summary>
	List<byte> m_ActivityIdList;
	List<byte> m_ActivityIdListNormal;
	List<byte> m_ActivityIdListPVP;
	List<byte> m_ActivityIdListInterface;
	List<byte> m_ActivityIdListGuild;
	List<byte> m_ActivityIdListWar;
	/// <summary>
	/// Entry k describes activity m_ActivityIdList[k]; RuleSortForSecond swaps both lists together
	/// to keep them matched.
	/// </summary>
	List<ActivitySaveTime> m_SaveTime;//儲存活動時間

	/// <summary>
	/// Level at the last rebuild; a higher current level forces SetActivityData to rebuild.
	/// </summary>
	ushort m_SaveLevel;
	/// <summary>
	/// Seconds since midnight of server time, advanced by one each second in Update.
	/// </summary>
	int TimeSecond;//將時分秒儲存回秒
	/// <summary>
	/// The instruction panel's start position and clip offset, saved at load so OpenAvtivity can
	/// scroll it back to the top.
	/// </summary>
	Vector2 m_InstructionVector;
	Vector2 m_InstructionOffestVector;

	protected override void OnLoadComplete ()
	{
		m_InstructionVector = m_InstructionPanel.localPosition;
		m_InstructionOffestVector = m_InstructionPanel.GetComponent<UIPanel> ().clipOffset;

		base.OnLoadComplete ();
	}

	System.DateTime m_SystemTime;
	int m_ServerStartDay;
	/// <summary>
	/// paramList[0] is the kind, boxed as a byte. The order matters: the kind must be stored before
	/// ActivityKindStartDefaultSet and SetActivityData read it, m_SystemTime must be set before
	/// TimeYMDHMS, and SetActivityData must build m_SaveTime before RuleSortForSecond and OpenUISet
	/// use it.
	/// </summary>
	protected override void OnOpenUI (bool callByPrevius, object[] paramList)
	{
		base.OnOpenUI (callByPrevius, paramList);
		LoadTable ((EActivityTag)(byte)paramList [0]);//依照種類來使用不同參數值
		m_eSaveKind = (EActivityTag)(byte)paramList [0];
		m_ServerStartDay = Singleton<ActivityRedDot>.Inst.m_ServerStartDays;
		m_SystemTime = Role.Inst.serverDateTime;
		ActivityKindStartDefaultSet ();
		TimeYMDHMS ();
		SetActivityData ();
		RuleSortForSecond ();
		OpenUISet ();
		m_IsActivityClick = false;
		// Kind value 2 continues a guide lesson step.
		if ((byte)paramList [0] == 2) 
		{
			Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue ( RookieGuideMgr.ESpecailLessonID.Indiana_02_OpenActivityUI );
		}

		if (paramList.Length >= 1) 
		{
			Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson ( EUILink.UIActivity, (byte)paramList[0] );
		}
	}

	/// <summary>
	/// Level gates: PVP needs 16, Interface 18 and Normal 22, each failure showing a centered
	/// message formatted with that level; Guild, War and any other kind always pass.
	/// </summary>
	public override bool CanOpenUI (object[] paramList)
	{
		EActivityTag eActivityKind = (EActivityTag)(byte)paramList[0];

		switch (eActivityKind) 
		{
		case EActivityTag.PVP:

			if( Role.Inst.roleData.level < 16 )
			{
				UIs.AddCenterMessage(string.Format(Text.Get(2073), 16), false);
				return false;
			}

			break;

		case EActivityTag.Interface:

			if( Role.Inst.roleData.level < 18 )
			{
				UIs.AddCenterMessage(string.Format(Text.Get(2073), 18), false);
				return false;
			}

			break;

		case EActivityTag.Normal:

			if( Role.Inst.roleData.level < 22 )
			{
				UIs.AddCenterMessage(string.Format(Text.Get(2073), 22), false);
				return false;
			}

			break;
		}

		return true;
	}

	/// <summary>
	/// Runs on every open because the panel is reused. Guild and War move the content 160 right and
	/// use a clip starting at -80 with width 866, hiding the end line; every other kind restores
	/// the full 1026 by 472 clip and shows the line.
	/// </summary>
	void ActivityKindStartDefaultSet()//戰爭及公會項目
	{
		switch (m_eSaveKind)
		{
		case EActivityTag.Guild:
		case EActivityTag.War:
			m_Contents.transform.localPosition = new Vector2 (m_AdjustRangeX, 0);
			m_SlidePanel.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (-m_AdjustRangeX/2, m_SlidePanel.GetComponent<UIPanel> ().baseClipRegion.y, m_PanelClipX-m_AdjustRangeX/*866*/,m_PanelClipY);
			m_EndObj.SetActive (false);
			break;
			
		default:
			m_Contents.transform.localPosition = new Vector2 (0, 0);
			m_SlidePanel.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (0, m_SlidePanel.GetComponent<UIPanel> ().baseClipRegion.y, m_PanelClipX, m_PanelClipY);
			m_EndObj.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// For example, 13:05:09 gives (13*60+5)*60+9 = 47109.
	/// </summary>
	void TimeYMDHMS()//取得現在時間
    {
		TimeSecond = ((m_SystemTime.Hour * m_HourForMinute + m_SystemTime.Minute) * m_MinuteForSecond) + m_SystemTime.Second;
	}

	public int m_NowDay;
	public bool m_IsResetUI = false;
	/// <summary>
	/// Per-kind lists are rebuilt on the first open, after ReSetListData has nulled them, when the
	/// level has risen or when the calendar day has changed; otherwise the cached lists are reused
	/// and only the list for the current kind is picked.
	/// </summary>
	void SetActivityData()//設定目前應該顯示多少活動數量及限制
	{
		int iCount = Data.Inst.m_DactivityData.Count;

		if (!m_IsResetUI || m_ActivityIdListNormal == null || Role.Inst.roleData.level > m_SaveLevel || m_NowDay != m_SystemTime.Day) 
		{
			m_ActivityIdList = new List<byte> ();

			m_ActivityIdListNormal = new List<byte> ();
			m_ActivityIdListPVP = new List<byte> ();
			m_ActivityIdListInterface = new List<byte> ();
			m_ActivityIdListGuild = new List<byte> ();
			m_ActivityIdListWar = new List<byte> ();

			m_SaveLevel = Role.Inst.roleData.level;
			m_NowDay = m_SystemTime.Day;
			m_IsResetUI = true;

			// The table is keyed by byte id starting at 1, so ids run from 1 to Count.
			for (byte i = 1; i <= iCount; i++) {
				ActivityData ActivityChart = Data.Inst.m_DactivityData [i];

				if (ActivityChart.available == 0)
					continue;
				// A startDays of 0 means there is no server-age window; otherwise the server open
				// day must lie in [startDays, startDays+durationDays], so startDays 3 with
				// duration 4 accepts days 3 to 7.
				if (ActivityChart.startDays == 0 || (ActivityChart.startDays <= m_ServerStartDay
                    && ActivityChart.startDays + ActivityChart.durationDays >= m_ServerStartDay)) {
					// Passes when any weekday flag is set, or when the server-day window holds.
					if(ActivityChart.weekFlag.flag > 0 ||(ActivityChart.startDays <= m_ServerStartDay 
						&& ActivityChart.startDays + ActivityChart.durationDays >= m_ServerStartDay))
					{

						// Year, month and day bounds are each checked on their own field rather
						// than as a full date, and a 0 in any field turns that bound off.
						if ((ActivityChart.startYear + m_YearAdd <= m_SystemTime.Year || ActivityChart.startYear == 0) &&
							(ActivityChart.endYear + m_YearAdd >= m_SystemTime.Year || ActivityChart.endYear == 0) &&
							(ActivityChart.startMonth <= m_SystemTime.Month || ActivityChart.startMonth == 0) &&
							(ActivityChart.endMonth >= m_SystemTime.Month || ActivityChart.endMonth == 0) &&
							(ActivityChart.startDay <= m_SystemTime.Day || ActivityChart.startDay == 0) &&
							(ActivityChart.endDay >= m_SystemTime.Day || ActivityChart.endDay == 0)) {

							switch (ActivityChart.activityKind) {
							case EActivityTag.Normal:

								m_ActivityIdListNormal.Add (i);
								break;
								
							case EActivityTag.PVP:

								m_ActivityIdListPVP.Add (i);
								break;
								
							case EActivityTag.Interface:
	
								m_ActivityIdListInterface.Add (i);
								break;
								
							case EActivityTag.Guild:
	
								m_ActivityIdListGuild.Add (i);
								break;
								
							case EActivityTag.War:

								m_ActivityIdListWar.Add (i);
								break;

							default :
								break;
							}

							D.Log ("----------進來啦-------------");

						}
					}
				}
			}	
		}
		// Picks the cached list and title text for the kind; the list is assigned by reference,
		// not copied.
		switch (m_eSaveKind) 
		{
		case EActivityTag.Normal:
			m_ActivityIdList = m_ActivityIdListNormal;
			m_ActivityName.text = Text.Get (225);
			break;
			
		case EActivityTag.PVP:
			m_ActivityIdList = m_ActivityIdListPVP;
			m_ActivityName.text =Text.Get (226);
			break;
			
		case EActivityTag.Interface:
			m_ActivityIdList = m_ActivityIdListInterface;
			m_ActivityName.text = Text.Get (227);
			break;
			
		case EActivityTag.Guild:
			m_ActivityIdList = m_ActivityIdListGuild;
			m_ActivityName.text = Text.Get (228);
			break;
		case EActivityTag.War:
			m_ActivityIdList = m_ActivityIdListWar;
			m_ActivityName.text = Text.Get (510052);
			break;
		}

		// RuleSort must run before SaveLastTime so that m_SaveTime is built in the sorted id
		// order.
		RuleSort ();
		SaveLastTime ();
		m_DataTotalCount = (byte)m_ActivityIdList.Count;
	}
	
	/// <summary>
	/// Clears the pool, creates SlideGUI on the first open and records its change count as the
	/// baseline, then fills the first min(9, total) rows with data positions 1 to n. For example,
	/// with 5 activities rows 0 to 4 are filled and scrolling is enabled because 5 &gt; 3.
	/// </summary>
	void OpenUISet()
	{
		ResetUIData ();
		if (m_NewObj == null)
		{
			m_NewObj = new SlideGUI (m_InstantiateParent, m_SlideObj);
			m_DataIndexCount = m_NewObj.m_SendChangeTimes ();
		}

		m_NewObj.InPutObjData (m_SlidePanel, m_ReloadCount, m_InstantiateCount, m_DataTotalCount);
		m_GetInstantiateObj = m_NewObj.m_SendObjData ();
		for(int i = 0; i < m_InstantiateCount && i < m_DataTotalCount;i++)
			{
				m_DataIndex = i + 1;
				ObjUpData(i);
			}
		m_SlidePanel.GetComponent<UIScrollView>().enabled = m_DataTotalCount > m_ReloadCount ? true : false;
		m_DataIndex = m_NewObj.m_SendIndex ();
	}

	/// <summary>
	/// Only writes the kind to the log.
	/// </summary>
	void LoadTable(EActivityTag ieKind)
	{
		D.Log("目前類型 : " + ieKind.ToString());
	}

	/// <summary>
	/// Writes the value, waits one second, adds 2 and restarts itself while the value is at most
	/// 100; starting from 0 it shows 0, 2, ... up to 100.
	/// </summary>
	IEnumerator TimeManagement(UILabel iShowText,double iLastTime)
	{
		iShowText.text = iLastTime.ToString();
		yield return new WaitForSeconds(1f);
		iLastTime += 2;
		if(iLastTime <= 100)
			StartCoroutine(TimeManagement(iShowText,iLastTime));
	}

	float m_TimeCountfloat;
	int m_TimeCountint;
	/// <summary>
	/// m_TimeCountfloat accumulates real time, and m_TimeCountint trails its integer part, so the
	/// per-second block runs once for each whole second crossed; a frame that spans two seconds
	/// catches up one per frame.
	/// </summary>
	void Update(){
		m_TimeCountfloat += Time.deltaTime;
		if (m_TimeCountint < (int)m_TimeCountfloat) 
		{
			UpTime();
			ShowObjTime();
			m_TimeCountint++;
			TimeSecond ++;//保存秒數從凌晨
			// Once the clock passes 5:00 (18000 s) while m_IsResetUI is false, the UI reloads;
			// otherwise the clock wraps to 0 at 86400.
			if(TimeSecond >= m_HourForMinute * m_MinuteForSecond * m_ChangeDataTime && !m_IsResetUI)
			{
				UIActivityReset();
			}
			else if (TimeSecond >= m_DayForHour * m_HourForMinute * m_MinuteForSecond)
			{
				TimeSecond = 0;
			}
			
			// For example, 3725 gives 1:2:5; the fields are not zero-padded.
			int ihour = TimeSecond / 60/60;
			int imiute = TimeSecond % 3600/60;
			int idec = TimeSecond - (( ihour * 3600) + (imiute * 60));
			m_Mail.text = ihour +":"+imiute+":"+idec;
		}
		
		// When SlideGUI's change count rises, slot (count-1)%9 is refilled; when it falls, slot
		// count%9 is refilled. For example, 9 to 10 refills slot 0, and 10 to 9 also refills slot
		// 0.
		if (m_NewObj != null && m_ResetUI) 
		{
			m_NewObj.ReData();//讓已經生產出來的objection去吃新的index值
			m_DataIndex = m_NewObj.m_SendIndex ();
			if(m_NewObj.m_SendChangeTimes() > m_DataIndexCount)
			{
				ObjUpData((m_NewObj.m_SendChangeTimes() - 1) % m_InstantiateCount);
				m_DataIndexCount = m_NewObj.m_SendChangeTimes();
			}
			else if(m_NewObj.m_SendChangeTimes() < m_DataIndexCount)
			{
				ObjUpData(m_NewObj.m_SendChangeTimes() % m_InstantiateCount);
				m_DataIndexCount = m_NewObj.m_SendChangeTimes();
			}
		}
	}

	/// <summary>
	/// Nulls the cached lists so the next SetActivityData rebuilds them, then closes and reopens
	/// the same kind so the whole open path runs again.
	/// </summary>
	public void UIActivityReset()//當目前時間到凌晨5點及原本顯示時間是凌晨時所觸發
	{
		ReSetListData ();

		if (UIs.Visible<UIActivity> ())
		{
			OnClickBack();
			UIs.OpenUI<UIActivity> (m_eSaveKind);
		}
	}

	/// <summary>
	/// Three passes: an exchange sort by requireLv, a second exchange sort by start hour and then
	/// minute, and a final pass that moves activities not flagged for today to the end.
	/// </summary>
	void RuleSort()
	{
		for (byte i = 0; i < m_ActivityIdList.Count - 1; i++)
		{
			for (byte j = (byte)(i + 1); j < m_ActivityIdList.Count; j++) 
			{
				if(Data.Inst.m_DactivityData[m_ActivityIdList[i]].requireLv > Data.Inst.m_DactivityData[m_ActivityIdList[j]].requireLv)
				{
					byte As = 0;
					As = m_ActivityIdList[i];
					m_ActivityIdList[i] = m_ActivityIdList[j];
					m_ActivityIdList[j] = As;
				}
			}
		}

		for (byte i = 0; i < m_ActivityIdList.Count - 1; i++)
		{
			ActivityData BChart = Data.Inst.m_DactivityData[m_ActivityIdList[i]];
			for(byte j = (byte)(i + 1);j < m_ActivityIdList.Count; j++)
			{
				ActivityData AChart = Data.Inst.m_DactivityData[m_ActivityIdList[j]];
				if(BChart.startHour > AChart.startHour || (BChart.startHour == AChart.startHour && BChart.startMinute > AChart.startMinute))
				{
					byte As = 0;
					As = m_ActivityIdList[i];
					m_ActivityIdList[i] = m_ActivityIdList[j];
					m_ActivityIdList[j] = As;
				}
			}
		}

		// Weekday bit = DayOfWeek (Sunday 0) + 1 from 5:00 on; before 5:00 it is the previous
		// day's bit, with Sunday using 7. So Tuesday 06:00 checks bit 3, Tuesday 03:00 checks bit
		// 2 and Sunday 03:00 checks bit 7.
		int OneListCount = m_ActivityIdList.Count;//因需要移除資料，已使用for迴圈代變數
		for (byte i = 0; i < OneListCount - 1; i++) 
		{
			ActivityData ActivityListChart = Data.Inst.m_DactivityData[m_ActivityIdList[i]];
			int WeekDay = 0;

			if (m_SystemTime.Hour >= m_ChangeDataTime && m_SystemTime.Second >= 0) 
			{
				WeekDay = 1;
				m_IsResetUI = true;
			}
			else if (m_SystemTime.Hour < m_ChangeDataTime && m_SystemTime.DayOfWeek == System.DayOfWeek.Sunday) 
			{
				WeekDay = 7;
			}

			if(!Function.GetFlag(ActivityListChart.weekFlag.flag, (int)m_SystemTime.DayOfWeek + WeekDay))
			{
				// Add appends the id and Remove deletes its first occurrence, which is at i since
				// each id is added once. Shrinking OneListCount keeps moved entries from being
				// checked again, and --i rechecks the new occupant; at i 0 the byte wraps to 255
				// and the loop increment brings it back to 0.
				m_ActivityIdList.Add(m_ActivityIdList[i]);//重新儲存
				m_ActivityIdList.Remove(m_ActivityIdList[i]);//移除舊有的資料

				OneListCount--;//為了讓這個排序可以一次判斷完
				--i;
				D.Log(Text.Get(ActivityListChart.name) + ": 不是今天拉");
			}
		}
	}

	/// <summary>
	/// An exchange pass that brings open, limited entries to the front and then open entries ahead
	/// of closed ones, swapping ids and records in tandem. An entry at i that is already open and
	/// limited is never displaced.
	/// </summary>
	void RuleSortForSecond()
	{
		if (m_ActivityIdList == null || m_SaveTime==null)
			return;
		byte byteIndexData = 0;
		ActivitySaveTime classSaveTimeData;
		bool IsSort = false;
		for (byte i = 0; i < m_ActivityIdList.Count - 1; i++) 
		{
			for (int j = i + 1; j < m_ActivityIdList.Count; j++) 
			{
				if(m_SaveTime[i].m_isOnOff && m_SaveTime[i].m_isLimit)
					continue;
				if(m_SaveTime[j].m_isOnOff && m_SaveTime[j].m_isLimit)
				{
					classSaveTimeData = new ActivitySaveTime();//清空儲存資料的記姆體
					byteIndexData = m_ActivityIdList[i];
					classSaveTimeData = m_SaveTime[i];

					m_ActivityIdList[i] = m_ActivityIdList[j];
					m_SaveTime[i] = m_SaveTime[j];

					m_ActivityIdList[j] = byteIndexData;
					m_SaveTime[j] = classSaveTimeData;

					IsSort = true;
				}
				else if(!m_SaveTime[i].m_isOnOff && m_SaveTime[j].m_isOnOff)
				{
					classSaveTimeData = new ActivitySaveTime();
					byteIndexData = m_ActivityIdList[i];
					classSaveTimeData = m_SaveTime[i];
					
					m_ActivityIdList[i] = m_ActivityIdList[j];
					m_SaveTime[i] = m_SaveTime[j];
					
					m_ActivityIdList[j] = byteIndexData;
					m_SaveTime[j] = classSaveTimeData;

					IsSort = true;
				}
			}
		}

		// Rows keep the data position they already hold and are refilled, so they show whichever
		// activity now sits there.
		if (IsSort && m_GetInstantiateObj != null) {
			for(int i = 0; i < m_GetInstantiateObj.Count && i < m_DataTotalCount; i++)
			{
				m_DataIndex = m_GetInstantiateObj[i].GetComponent<MActivityGUI>().m_GetDataIndex;
				ObjUpData(i);
			}
		}
	}

	/// <summary>
	/// Rebuilds m_SaveTime with one record per id, in the same order.
	/// </summary>
	void SaveLastTime()
	{
		if (m_SaveTime == null) 
		{
			m_SaveTime = new List<ActivitySaveTime>();
		}
		m_SaveTime.Clear ();//清空原有的資料繼續填新的下去
		for (byte i = 0; i < m_ActivityIdList.Count; i++) 
		{
			ActivityData Loadactivity = Data.Inst.m_DactivityData[m_ActivityIdList[i]];
			ActivitySaveTime DataSaveTime = new ActivitySaveTime();

			DataSaveTime.m_TotalActivityTimes = Loadactivity.timesLimit;
			// Role.Inst.activityTimes is indexed by id-1, and the remaining count is clamped at 0;
			// for example, a limit of 3 with 1 used gives 2.
			if(DataSaveTime.m_TotalActivityTimes - Role.Inst.activityTimes[m_ActivityIdList[i]-1] <= 0)
				DataSaveTime.m_LastActivityTimes = 0;
			else
				DataSaveTime.m_LastActivityTimes = (byte)(DataSaveTime.m_TotalActivityTimes - Role.Inst.activityTimes[m_ActivityIdList[i]-1]);

			int WeekDay = 0;

			if (m_SystemTime.Hour >= m_ChangeDataTime && m_SystemTime.Second >= 0) {
				WeekDay = 1;
				m_IsResetUI = true;
			} 
			else if (m_SystemTime.Hour < m_ChangeDataTime && m_SystemTime.DayOfWeek == System.DayOfWeek.Sunday) 
			{
				WeekDay = 7;
			}

			// Checked in order: not open today, then below the required level, both giving closed;
			// a window with every time field 0 is open with no countdown.
			if(!Function.GetFlag(Loadactivity.weekFlag.flag, (int)m_SystemTime.DayOfWeek + WeekDay))//判斷星期是否為今天有開放的活動
			{
				DataSaveTime.m_isOnOff = false;
				DataSaveTime.m_LastTime = 0;
				m_SaveTime.Add(DataSaveTime);
			}
			else if(Role.Inst.roleData.level < Loadactivity.requireLv)//判斷要開放的活動等級是否到達
			{
				DataSaveTime.m_isOnOff = false;
				DataSaveTime.m_LastTime = 0;
				m_SaveTime.Add(DataSaveTime);
			}
			else if (Loadactivity.startHour == 0 && Loadactivity.startMinute == 0 && Loadactivity.endHour == 0 && Loadactivity.endMinute == 0)//如果沒有設定時間就開啟活動
			{
				DataSaveTime.m_isOnOff = true;
				DataSaveTime.m_LastTime = 0;
				m_SaveTime.Add(DataSaveTime);
			}
			else
			{
				// Times are converted to minutes since midnight, and an end of 0:00 is treated as
				// 1440.
				int iEndTime = Loadactivity.endHour * 60 + Loadactivity.endMinute;
				int iStartTime = Loadactivity.startHour * 60 + Loadactivity.startMinute;
				if(iEndTime == 0)
				{
					iEndTime = m_DayForHour * m_HourForMinute;
				}

				// The window crosses midnight. For 22:00–02:00 (start 1320, end 120) at 01:00
				// (60), it is open and CloseTime = 3600 s. At 23:00 (1380) it is open, the end
				// moves to 1560, DurationTime = 10800 and LastTime = -3600.
				if(iStartTime > iEndTime)
				{
					if(iStartTime >= Role.Inst.serverDateTime.Hour * 60 + Role.Inst.serverDateTime.Minute && iEndTime <= Role.Inst.serverDateTime.Hour * 60 + Role.Inst.serverDateTime.Minute)
					{
						DataSaveTime.m_isOnOff = false;
					}
					else
					{
						DataSaveTime.m_isOnOff = true;
						DataSaveTime.m_CloseTime = (iEndTime - Role.Inst.serverDateTime.Hour * 60 - Role.Inst.serverDateTime.Minute) * 60 - Role.Inst.serverDateTime.Second;
					}
					iEndTime = (m_DayForHour + Loadactivity.endHour) * 60 + Loadactivity.endMinute;
					DataSaveTime.m_isOverDay = true;
					
					DataSaveTime.m_DurationTime = (iEndTime - Role.Inst.serverDateTime.Hour * 60 - Role.Inst.serverDateTime.Minute) * 60 - Role.Inst.serverDateTime.Second;
					DataSaveTime.m_LastTime = (iStartTime - Role.Inst.serverDateTime.Hour * 60 - Role.Inst.serverDateTime.Minute) * 60 - Role.Inst.serverDateTime.Second;

					m_SaveTime.Add(DataSaveTime);
				}
				else
				{
					// A same-day window lasting 1 to 60 minutes gets m_isLimit, which
					// RuleSortForSecond uses to move it to the front.
					if(iEndTime - iStartTime <= m_limitTime && iEndTime - iStartTime > 0)
					{
						DataSaveTime.m_isLimit = true;
					}

					// For 12:00–12:30 at 11:50:10: DurationTime = (750-710)*60-10 = 2390, and
					// since the start is still ahead the record is closed with LastTime = 590.
					// Once the end has passed it is closed with no countdown.
					if(iEndTime - Role.Inst.serverDateTime.Hour * 60 - Role.Inst.serverDateTime.Minute > 0)
					{
						DataSaveTime.m_isOnOff = true;
						DataSaveTime.m_LastTime = 0;
						DataSaveTime.m_DurationTime = (iEndTime - Role.Inst.serverDateTime.Hour * 60 - Role.Inst.serverDateTime.Minute) * 60 - Role.Inst.serverDateTime.Second;
						if(iStartTime - Role.Inst.serverDateTime.Hour * 60 - Role.Inst.serverDateTime.Minute > 0)
						{
							DataSaveTime.m_isOnOff = false;
							DataSaveTime.m_LastTime = (iStartTime - Role.Inst.serverDateTime.Hour * 60 - Role.Inst.serverDateTime.Minute) * 60 - Role.Inst.serverDateTime.Second;
						}

						m_SaveTime.Add(DataSaveTime);
					}
					else
					{
						DataSaveTime.m_isOnOff = false;
						m_SaveTime.Add(DataSaveTime);
					}

				}
			}
		}
	}

	/// <summary>
	/// Fills row slot iIndex from the activity at 1-based m_DataIndex. The usage text is empty when
	/// timesLimit is 0; when no uses remain and the activity has a sell id, it shows remaining
	/// purchases out of buyLimit; otherwise it shows remaining uses out of timesLimit.
	/// </summary>
	void ObjUpData(int iIndex)
	{
		//確認目前選單位置m_DataIndex;
		byte BytechartIndex = m_ActivityIdList [m_DataIndex-1];
		ActivityData Chart = Data.Inst.m_DactivityData [BytechartIndex];
		string startString = Text.Get (Chart.name);

		//時間顯示
		string timeInterval = string.Format (Text.Get(550001), Chart.startHour, Chart.startMinute, Chart.endHour, Chart.endMinute);

		//活動次數限制 
		string actionString;

		//確認消費限制
		MActivityGUI MActivityChange = m_GetInstantiateObj[iIndex].GetComponent<MActivityGUI>();
		if(Chart.timesLimit == 0)
		{
			actionString = string.Empty;
		}
		else if (m_SaveTime[m_DataIndex-1].m_LastActivityTimes <= 0 && Chart.UiSellId > 0)
        {
			UISellData uiSellData = Data.Inst.uiSellData[(EUISell)Chart.UiSellId];
			Mall.UIConsumerData uiConsumer = Mall.Inst.uiConsumer[(EUISell)Chart.UiSellId];
			actionString = string.Format(Text.Get(550021), uiSellData.buyLimit - uiConsumer.count, uiSellData.buyLimit);
		}
		else if(Chart.timesLimit > 0)
		{
			actionString = string.Format (Text.Get(550002), m_SaveTime [m_DataIndex-1].m_LastActivityTimes, Chart.timesLimit);
		}
		else
		{
			actionString = string.Empty;
		}

		//轉換我們所顯示的文字
		MActivityChange.m_ActivityName.text = startString;

		UIActivity.EActivityNeed eAddChart = (UIActivity.EActivityNeed)(byte)Chart.ShowInfo;

		// Clears any item requirement first so that cases which set none show none.
		MActivityChange.ActivityNeed (false, 0, 0);

		// A window crossing midnight replaces the time text with string 550051; the default branch
		// below can still override it.
		if (Chart.startHour > Chart.endHour)
		{
			timeInterval = Text.Get (550051);
		}


		switch (eAddChart) 
		{
		case UIActivity.EActivityNeed.ActivityTime:
			actionString = Text.Get(550050);
			break;
		case UIActivity.EActivityNeed.ActivityTimeAndTimes:
			break;
		case UIActivity.EActivityNeed.ActivityTimeTimesItem:
			MActivityChange.ActivityNeed(true, Chart.ActivityNeed.itemId, Chart.ActivityNeed.parameters[1]);
			break;
		case UIActivity.EActivityNeed.ActivityItem:
			actionString = Text.Get(550116);
			MActivityChange.ActivityNeed(true, Chart.ActivityNeed.itemId, Chart.ActivityNeed.parameters[1]);
			break;

		default:
			//範圍內的字串是Show Time To Day
			if(Chart.ShowInfo >= 551001 && Chart.ShowInfo <= 551100)
			{
				timeInterval = Text.Get(Chart.ShowInfo);
				actionString = string.Empty;
				MActivityChange.ActivityNeed (true, 0, 0);
			}
			else
			{
				MActivityChange.ActivityNeed (false, 0, 0);
			}
			break;
		}

		MActivityChange.ShowLevelLabel (Role.Inst.roleData.level < Chart.requireLv, Chart.requireLv);

		MActivityChange.m_ActivityInfo.text = timeInterval + "\n" + actionString;
		TextureManager.Load (Chart.PicID, MActivityChange.m_ActivePicBG);
		MActivityChange.m_GetDataIndex = m_DataIndex;
		// ActivitySaveTime is a class, so the row holds the same record that UpTime counts down.
		MActivityChange.m_GetDataTime = m_SaveTime[m_DataIndex-1];
		MActivityChange.SetItemPic (BytechartIndex);
		MActivityChange.IsOpenActivity ();
		MActivityChange.ShowTime ();
		MActivityChange.ShowRedDot ();
		// The tip is hidden for Guild and War.
		MActivityChange.m_Tip.SetActive (Chart.activityKind != EActivityTag.Guild && Chart.activityKind != EActivityTag.War);

	}

	/// <summary>
	/// For each record with a pending countdown, LastTime and DurationTime drop by one; reaching
	/// the start opens it, and reaching the end, checked after, closes it. For example, LastTime 1
	/// with DurationTime 100 becomes open with 99 left. CloseTime closes cross-midnight windows
	/// when it reaches zero.
	/// </summary>
	void UpTime()
	{
		if (m_SaveTime == null) 
		{
			return;
		}
		for (byte i = 0; i < m_SaveTime.Count; i++) 
		{
			if(m_SaveTime[i].m_LastTime > 0 || m_SaveTime[i].m_DurationTime > 0)
			{
				int iCloseAllTime = 0;
				m_SaveTime[i].m_LastTime--;
				m_SaveTime[i].m_DurationTime--;
				if(m_SaveTime[i].m_LastTime <= iCloseAllTime)
				{
					m_SaveTime[i].m_isOnOff = true;
				}
				if(m_SaveTime[i].m_DurationTime <= iCloseAllTime)
				{
					m_SaveTime[i].m_isOnOff = false;
				}
				if(m_SaveTime[i].m_CloseTime > iCloseAllTime)
				{
					m_SaveTime[i].m_CloseTime--;
					if(m_SaveTime[i].m_CloseTime <= iCloseAllTime && m_SaveTime[i].m_isOverDay)
					{
						m_SaveTime[i].m_isOnOff = false;
					}
				}
			}
			// Rows and records are paired by index only up to the pool size.
			if (i < m_GetInstantiateObj.Count)
			{
				m_GetInstantiateObj [i].GetComponent<MActivityGUI> ().ShowRedDot ();
				m_GetInstantiateObj[i].GetComponent<MActivityGUI>().IsOpenActivity();
			}
		}
		RuleSortForSecond();
	}

	void ShowObjTime()
	{
		if (m_GetInstantiateObj == null)
			return;
		for (byte i = 0; i < m_GetInstantiateObj.Count; i++) 
		{
			m_GetInstantiateObj [i].GetComponent<MActivityGUI> ().ShowTime ();
		}
	}

	/// <summary>
	/// Clears the pool before closing so the next open starts with fresh rows.
	/// </summary>
	public void OnClickBack()
	{
		ResetUIData ();
		m_IsActivityClick = false;
		UIs.CloseUI<UIActivity>();
	}

	public void OnClickInstructionBg()
	{
		m_G01Instruction.SetActive (false);
	}

	/// <summary>
	/// m_ResetUI is held false while SlideGUI resets, pausing the scroll refresh in Update, and set
	/// true afterwards.
	/// </summary>
	public void ResetUIData()
	{
		m_DataIndex = 0;
		m_DataIndexCount = 0;
		if(m_NewObj!=null)
		{
			m_ResetUI = false;
			m_NewObj.ResetData();
			m_NewObj.ResetUI();
		}
		m_ResetUI = true;
	}

	/// <summary>
	/// iIndex is 0-based into m_ActivityIdList, unlike m_DataIndex. Four item frames are created
	/// once and reused; each is moved to its reward slot's parent and position, then shows reward
	/// i. The instruction panel is then scrolled back to the position saved at load.
	/// </summary>
	public void OpenAvtivity(int iIndex)
	{
		m_ActivityInstruction.text = Text.Get(Data.Inst.m_DactivityData[m_ActivityIdList[iIndex]].descriptionText);
		
		if (m_ItemFrameObj == null) 
		{
			m_ItemFrameObj = new GameObject[4];
		}

		for(byte i = 0; i < m_ActivityRewardItem.Count; i++)
		{
			if(m_ItemFrameObj[i] == null)
			{
				m_ItemFrameObj[i] = UIs.GetUI<UIFrame> ().GetItemFrameObj ();
			}
			m_ItemFrameObj[i].transform.parent = m_ActivityRewardItem[i].transform.parent;
			m_ItemFrameObj[i].transform.localScale = Vector3.one;
			m_ItemFrameObj[i].transform.localPosition = m_ActivityRewardItem[i].transform.localPosition;
			m_ItemFrameObj[i].GetComponent<UIItemFrame> ().SetCommonInfoItem (Data.Inst.m_DactivityData [m_ActivityIdList[iIndex]].rewards [i].itemId, false, 1);
			m_ItemFrameObj[i].SetActive(true);
		}

		m_G01Instruction.SetActive (true);

		if (m_InstructionPanel.GetComponent<SpringPanel> () != null) {
			m_InstructionPanel.GetComponent<SpringPanel> ().enabled = true;
			m_InstructionPanel.localPosition = m_InstructionVector;
			m_InstructionPanel.GetComponent<UIPanel> ().clipOffset = m_InstructionOffestVector;
			m_InstructionPanel.GetComponent<SpringPanel> ().enabled = false;
		} 
	}

	void ReSetListData()
	{
		m_ActivityIdList = null;
		m_ActivityIdListNormal = null;
		m_ActivityIdListPVP = null;
		m_ActivityIdListInterface = null;
		m_ActivityIdListGuild = null;
		m_ActivityIdListWar = null;
	}

	/// <summary>
	/// StartCoroutine runs WaitActivityClick up to its first yield immediately, so the first read
	/// returns true and any read during the next 1.5 s returns false.
	/// </summary>
	public bool m_IsActivityStop
	{
		get
		{
			if(!m_IsActivityClick)
			{
				StartCoroutine(WaitActivityClick());
				return m_IsActivityClick;
			}

			return !m_IsActivityClick;
		}
	}

	IEnumerator WaitActivityClick()
	{
		m_IsActivityClick = true;

		yield return new WaitForSeconds(1.5f);

		m_IsActivityClick = false;
	}

    /// <summary>
    /// Clicks the first pooled row; rows must already exist.
    /// </summary>
    public void IndianaGuide()
    {
        m_GetInstantiateObj[0].GetComponent<MActivityGUI>().OnClickBtn();
    }

	/// <summary>
	/// Values of ActivityData.ShowInfo that ObjUpData treats specially.
	/// </summary>
	enum EActivityNeed : byte
	{
		ActivityTime 				= 1,
		ActivityTimeAndTimes 		= 2,
		ActivityTimeTimesItem 		= 3,
		ActivityItem 				= 4,
	}

	GameObject[] m_ItemFrameObj;
}
	#region class SaveTime
/// <summary>
/// Countdown state for one activity in seconds, plus open, limit and over-midnight flags and the
/// use counts; UIActivity and its row share each instance.
/// </summary>
public class ActivitySaveTime
{
	private const byte m_ChangeDataTime = 5;

	public int m_DurationTime;
	public int m_LastTime;
	public int m_CloseTime;
	public bool m_isOnOff;
	public bool m_isLimit;
	public bool m_isOverDay;
	public byte m_LastActivityTimes;
	public byte m_TotalActivityTimes;

	/// <summary>
	/// Returns 1 from 5:00 on, 6 before 5:00 on a Sunday and 0 otherwise.
	/// </summary>
	public int m_GetFourAdd1
    {
        get {
			int WeekDay = 0;
			if (Role.Inst.serverDateTime.Hour >= m_ChangeDataTime && Role.Inst.serverDateTime.Second >= 0) 
			{
				WeekDay = 1;
			}
			else if (Role.Inst.serverDateTime.Hour < m_ChangeDataTime && Role.Inst.serverDateTime.DayOfWeek == System.DayOfWeek.Sunday) 
			{
				WeekDay = 6;
			}
			return WeekDay;
		}
    }
}
#endregion

/// <summary>
/// Init stores the best score and combo; GetPinJinData sends the Id of table activity 3 as a ushort
/// in a packet with codes 22 and 16.
/// </summary>
public class UIActivity_DrinkWineData
{
	public uint m_ComboRecord;
    public uint m_MaxHeightScore;
	private System.TimeSpan m_TimeSpan;
	public void Init(uint iScore, uint iCombo)
	{
		m_MaxHeightScore = iScore;
		m_ComboRecord = iCombo;
	}
	
	public void GetPinJinData()
	{
		Packet pkt = Packet.GetTemp ();
		pkt.Add ((ushort)Data.Inst.m_DactivityData[(byte)3].Id);
		ClientSocket.Send ((byte)22, (byte)16, pkt);
    }
}
