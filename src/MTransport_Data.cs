/*
 * Drives one row of a transport list UI: it fills labels, hero frames and reward frames from the
 * transport table, and toggles child groups by tab. SetData fills rows that come straight from a
 * table id (accept, robbery and revenge tabs). SetTeamData fills rows from a team record (in
 * progress or finished). Before either, GetFrame or GetFinishFrame must run: they look up the
 * child frames and record the full bar width that InitBar and BarRun scale from. While the row's
 * tab is Tansporting, Update counts down to the team's finish time and shrinks a bar that restarts
 * with a new random word each cycle.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MTransportData : MonoBehaviourEx
{
    #region 物件欄位
    /// <summary>
    /// Set by SetTeamData and SetData. Update does its per-frame bar and timer work only while this
    /// equals Tansporting.
    /// </summary>
    public ETansporTopTab m_eTansporType;
    public GameObject m_HeadParent;
    public GameObject m_RewardParent;
    public GameObject m_MemberParent;
    /// <summary>
    /// Set only by SetTeamData and sent to the server by OnClick_GetReward.
    /// </summary>
    public byte m_Index;//委託隊索引
    public ushort m_Id;//委託串檔ID

    public UILabel m_LabMissionName;
    public UILabel m_LabTime;
    public UILabel m_LabFightPoint;
    public UIHeroFrame m_HeroFrame;
    public UILabel m_LabRandomWord;
    public GameObject m_MissionInfoObj;
    public GameObject m_BarInfoObj;

    public GameObject m_FightPointObj;
    public GameObject m_ResultObj;
    public GameObject m_SuccessIconObj;
    public GameObject m_FailIconObj;
    public GameObject m_ReceiveObj;

    /// <summary>
    /// Finish time copied from the team record; TimeRun subtracts the server clock from it every
    /// frame.
    /// </summary>
    private DateTime m_EndTime;
    bool m_IsInitBar = false;

    /// <summary>
    /// Both arrays keep fixed lengths, and the fill loops run over these lengths rather than the
    /// input's. Reward input therefore needs at least 5 entries, and member input at least 4, since
    /// SetMemberData reads indices 1 to 3.
    /// </summary>
    public UIItemFrame[] m_ItemFrames = new UIItemFrame[5];
    public UIHeroFrame[] m_MemberHeroFrames = new UIHeroFrame[3];

    public UISprite m_SpriteBar;
    /// <summary>
    /// Full bar width, read from the sprite in GetFinishFrame or GetFrame. Every later width is a
    /// fraction of this value.
    /// </summary>
    private float m_TimeBarLong;
    /// <summary>
    /// Seconds elapsed in the current bar cycle, and that cycle's length as taken from the random
    /// word.
    /// </summary>
    private float m_TimeCount = 0.0f;
    private float m_NextTime = 0.0f;
    #endregion

    #region 取得 & 設定資訊
    /// <summary>
    /// Looks up only the head hero frame and the reward frames. It leaves m_MemberHeroFrames and
    /// m_TimeBarLong unset, though SetMemberData and InitBar rely on them.
    /// </summary>
    public void GetTransportFrame()
    {
        m_HeroFrame = m_HeadParent.FindChild("HeroIcon").GetComponent<UIHeroFrame>();
        for (int i = 0; i < m_ItemFrames.Length; ++i)
        {
            m_ItemFrames[i] = m_RewardParent.FindChild("ItemIcon" + i).GetComponent<UIItemFrame>();
        }
    }

    /// <summary>
    /// Reads the bar width while the sprite is still at full length, so it must run before any
    /// BarRun call shrinks it.
    /// </summary>
    public void GetFinishFrame()
    {
        m_HeroFrame = m_HeadParent.FindChild("HeroIcon").GetComponent<UIHeroFrame>();
        for (int i = 0; i < m_MemberHeroFrames.Length; ++i)
        {
            m_MemberHeroFrames[i] = m_MemberParent.FindChild("MemberIcon" + i).GetComponent<UIHeroFrame>();
        }
        for (int i = 0; i < m_ItemFrames.Length; ++i)
        {
            m_ItemFrames[i] = m_RewardParent.FindChild("ItemIcon" + i).GetComponent<UIItemFrame>();
        }
        m_TimeBarLong = m_SpriteBar.width;
    }

    /// <summary>
    /// Same lookups as GetFinishFrame: head hero, three member frames, five reward frames and the
    /// full bar width.
    /// </summary>
    public void GetFrame()
    {
        m_HeroFrame = m_HeadParent.FindChild("HeroIcon").GetComponent<UIHeroFrame>();
        for (int i = 0; i < m_MemberHeroFrames.Length; ++i)
        {
            m_MemberHeroFrames[i] = m_MemberParent.FindChild("MemberIcon" + i).GetComponent<UIHeroFrame>();
        }
        for (int i = 0; i < m_ItemFrames.Length; ++i)
        {
            m_ItemFrames[i] = m_RewardParent.FindChild("ItemIcon" + i).GetComponent<UIItemFrame>();
        }
        m_TimeBarLong = m_SpriteBar.width;
    }

    /// <summary>
    /// Clears all five frames first, then fills each slot i from iRewardData[i] with its item id
    /// and stack count.
    /// </summary>
    public void SetRewrdData(RewardData[] iRewardData)
    {
        for (int i = 0; i < m_ItemFrames.Length; i++)
            m_ItemFrames[i].SetEmpty();

        for (int i = 0; i < m_ItemFrames.Length; i++)
            m_ItemFrames[i].SetCommonInfoItem(iRewardData[i].itemId, true,iRewardData[i].stackCount);

    }
    /// <summary>
    /// Slot 0 of the team array is the leader, shown by SetTeamData in the head frame. Slots 1 to 3
    /// map to member frames 0 to 2. Each id is cast to byte, so values above 255 wrap.
    /// </summary>
    public void SetMemberData(UInt16[] iMemberAry)
    {
        for (int i = 0; i < m_MemberHeroFrames.Length; i++)
            m_MemberHeroFrames[i].SetEmpty();

        for (int i = 0; i < m_MemberHeroFrames.Length; i++)
            m_MemberHeroFrames[i].SetTransportPointHero((byte)iMemberAry[i + 1], true);
    }

    #region 使用表格資料設定資訊_委託隊相關
    /// <summary>
    /// Fills the row from a team record plus its table entry. If the transport id is not in the
    /// table, nothing changes, not even the layout. The tab is still stored, so Update will run the
    /// timer for a Tansporting tab.
    /// </summary>
    public void SetTeamData(ETansporTopTab iTopTab, TransportTeamData iTeamData)
    {
        m_eTansporType = iTopTab;
        TransportData TansportTmpData;
        if (Data.Inst.m_TansportData.TryGetValue(iTeamData.TransportId, out TansportTmpData))
        {
            // Layout is applied before the fields so the groups filled below are the visible ones
            // for this tab.
            SetLayout(iTopTab);

            m_Index = iTeamData.Index;
            m_Id = iTeamData.TransportId;
            m_LabMissionName.text = Text.Get(TansportTmpData.MissionSrtId);
            switch (iTopTab)
            {
                case ETansporTopTab.Tansporting:

                    m_HeroFrame.SetEmpty();
                    m_HeroFrame.SetTransportPointHero((byte)iTeamData.TeamAry[0], true);

                    SetMemberData(iTeamData.TeamAry);

                    // Restarts the bar cycle with a fresh random word before the countdown target
                    // is set.
                    InitBar();

                    m_EndTime = iTeamData.FinishTime;
                    m_LabTime.SetActive(true);

                    break;

                case ETansporTopTab.TansportFinish:
                    m_LabTime.text = "被劫次數";
                    SetRewrdData(TansportTmpData.RewardDataAry);
                    SetResultState(iTeamData.eState);
                    // Moves the reward row to x = -150 and keeps its y and z. SetData puts the
                    // same row at x = 5, so each path sets its own position.
                    m_RewardParent.transform.localPosition = new Vector3(-150f, m_RewardParent.transform.localPosition.y, m_RewardParent.transform.localPosition.z);
                    m_LabTime.SetActive(false);
                    break;

                // These tabs get no data here, and SetLayout's default branch leaves their
                // visibility unchanged.
                case ETansporTopTab.Robberying:
                    break;

                case ETansporTopTab.RobberyFinish:
                    break;
                default:
                    break;
            }
        }

        
    }
    #endregion

    #region 設定運送/劫鏢 任務清單資訊
    /// <summary>
    /// Fills a row straight from a table id. A missing id only logs a warning and leaves the row as
    /// it was. Tabs other than the three cases below keep the previous time text, but still get the
    /// shared head, fight point and reward fill.
    /// </summary>
    public void SetData(ETansporTopTab iTopTab, UInt16 iTansportId)
    {
        m_eTansporType = iTopTab;
        TransportData TansportTmpData;
        if (Data.Inst.m_TansportData.TryGetValue(iTansportId, out TansportTmpData))
        {
            SetLayout(iTopTab);
            m_Id = iTansportId;
            m_LabMissionName.text = Text.Get(TansportTmpData.MissionSrtId);
            switch (iTopTab)
            {
                case ETansporTopTab.CanAccept:
                    // Formats the table's transport hours and minutes into a localized template.
                    m_LabTime.text = string.Format(Text.Get(550117), TansportTmpData.TansportHour.ToString(), TansportTmpData.TansportMin.ToString());
                    break;

                case ETansporTopTab.CanRobbery:
                    m_LabTime.text = "讀串檔劫鏢時間";
                    break;

                case ETansporTopTab.CanRevenge:
                    m_LabTime.text = "讀串檔劫鏢時間";
                    break;
            }

            // Shared fill for every tab that found table data: the point hero, the NPC total fight
            // power and the reward list.
            m_HeroFrame.SetTransportPointHero((byte)TansportTmpData.PointHeroId, true);
            m_LabFightPoint.text = TansportTmpData.NpcTotalFP.ToString();
            SetRewrdData(TansportTmpData.RewardDataAry);
            m_RewardParent.transform.localPosition = new Vector3(5f, m_RewardParent.transform.localPosition.y, m_RewardParent.transform.localPosition.z);
        }
        else
        {
            D.LogWarning("查無運標串檔資料 id = " + iTansportId);
        }
    }
    #endregion
    /// <summary>
    /// Each listed state shows exactly one of the three icons. Any other state leaves all three as
    /// they were.
    /// </summary>
    public void SetResultState(ETransportState iState)
    {
        switch (iState)
        {
            case ETransportState.SuccessNotGain:
                m_SuccessIconObj.SetActive(false);
                m_FailIconObj.SetActive(false);
                m_ReceiveObj.SetActive(true);
                break;

            case ETransportState.Fail:
                m_SuccessIconObj.SetActive(false);
                m_FailIconObj.SetActive(true);
                m_ReceiveObj.SetActive(false);
                break;

            case ETransportState.GainEnd:
                m_SuccessIconObj.SetActive(true);
                m_FailIconObj.SetActive(false);
                m_ReceiveObj.SetActive(false);
                break;
        }
    }
    #endregion

    #region BarAni更新
    /// <summary>
    /// Starts a bar cycle: full width, zero elapsed, and a random word whose seconds become the
    /// cycle length.
    /// </summary>
    public void InitBar()
    {
        m_SpriteBar.width = (int)m_TimeBarLong;
        m_TimeCount = 0.0f;
        RandomWordData tmpRandomData = Transport.Inst.GetRandomDataWOO();
        m_LabRandomWord.text = Text.Get(tmpRandomData.m_StrId);
        m_NextTime = tmpRandomData.m_Sec;
    }

    /// <summary>
    /// Does the same as InitBar, step for step.
    /// </summary>
    public void SetBarData()
    {
        m_SpriteBar.width = (int)m_TimeBarLong;
        m_TimeCount = 0.0f;
        RandomWordData tmpRandomData = Transport.Inst.GetRandomDataWOO();
        m_LabRandomWord.text = Text.Get(tmpRandomData.m_StrId);
        m_NextTime = tmpRandomData.m_Sec;
    }

    /// <summary>
    /// Remaining = end time minus server time. Only the Hours, Minutes and Seconds components are
    /// shown, so days drop out: 1 day 2 h 5 min shows as 02:05:xx. Once remaining reaches zero, the
    /// transport UI is asked to refresh that tab and its red dot. This repeats every frame while
    /// the row stays Tansporting.
    /// </summary>
    private void TimeRun()
    {
        TimeSpan tmpTimeSpan = m_EndTime.Subtract(Singleton<Role>.Inst.serverDateTime);

        m_LabTime.text = string.Format(Text.Get(550123), tmpTimeSpan.Hours.ToString("00"), tmpTimeSpan.Minutes.ToString("00"), tmpTimeSpan.Seconds.ToString("00"));

        if (tmpTimeSpan.TotalSeconds <= 0)
        {
            UIs.GetUI<UITransport>().UpdateLoop(ETansporTopTab.Tansporting);
            UIs.GetUI<UITransport>().UpdateRedDot();
        }
    }

    /// <summary>
    /// Width is the remaining share of the cycle. With iNextTime 10, iTimeCount 4 and a full width
    /// of 200: (10 - 4) / 10 × 200 = 120. Reaching the cycle length restarts via InitBar.
    /// </summary>
    public void BarRun(float iTimeCount, float iNextTime)
    {
        if (iTimeCount >= iNextTime)
        {
            InitBar();
        }
        else
        {
            m_SpriteBar.width = (int)((iNextTime - iTimeCount) / iNextTime * m_TimeBarLong);
        }
    }

    /// <summary>
    /// Per-frame version that keeps its own count with deltaTime. A cycle length of 0 restarts on
    /// the first frame, because count ≥ 0, so the division is never reached.
    /// </summary>
    private void BarRun()
    {

        m_TimeCount += Time.deltaTime;
        if (m_TimeCount >= m_NextTime)
        {
            InitBar();
        }
        else
        {
            m_SpriteBar.width = (int)((m_NextTime - m_TimeCount) / m_NextTime * m_TimeBarLong);
        }
    }
    #endregion

    #region 版面狀態設定
    /// <summary>
    /// Shows or hides the child groups for three tabs. Every other tab leaves visibility as it was.
    /// </summary>
    public void SetLayout(ETansporTopTab iTopTab)
    {
        bool tmpBool = true;
        switch (iTopTab)
        {
            case ETansporTopTab.CanAccept:
                m_HeadParent.SetActive(tmpBool);
                m_FightPointObj.SetActive(tmpBool);
                m_RewardParent.SetActive(tmpBool);

                m_BarInfoObj.SetActive(!tmpBool);
                m_ResultObj.SetActive(!tmpBool);
                m_MemberParent.SetActive(!tmpBool);
                m_ReceiveObj.SetActive(!tmpBool);
                break;

            case ETansporTopTab.Tansporting:
                m_HeadParent.SetActive(tmpBool);
                m_MemberParent.SetActive(tmpBool);
                m_BarInfoObj.SetActive(tmpBool);

                m_FightPointObj.SetActive(!tmpBool);
                m_RewardParent.SetActive(!tmpBool);
                m_ResultObj.SetActive(!tmpBool);
                m_ReceiveObj.SetActive(!tmpBool);
                break;

            case ETansporTopTab.TansportFinish:
                m_RewardParent.SetActive(tmpBool);
                m_ResultObj.SetActive(tmpBool);
                m_ReceiveObj.SetActive(tmpBool);

                m_HeadParent.SetActive(!tmpBool);
                m_MemberParent.SetActive(!tmpBool);
                m_BarInfoObj.SetActive(!tmpBool);
                m_FightPointObj.SetActive(!tmpBool);
                break;

            default:
                break;
        }
    }
    #endregion

    #region 按鈕功能
    /// <summary>
    /// Sends this row's team index and stores the row's transport id in Transport.Inst.m_RecordId.
    /// </summary>
    public void OnClick_GetReward()
    {
        Transport.Inst.Send_GetReward(m_Index);
        Transport.Inst.m_RecordId = m_Id;
    }
    #endregion 

    #region Update更新
    /// <summary>
    /// Bar first, then the countdown. Both need GetFrame or GetFinishFrame to have run.
    /// </summary>
    void Update()
    {
        if (m_eTansporType != ETansporTopTab.Tansporting)
            return;
        BarRun();
        TimeRun();
    }
    #endregion
}

#region 隨機台詞資料
/// <summary>
/// One random line for the transport bar: a text id and the seconds the bar takes before the next
/// line is picked.
/// </summary>
public class RandomWordData
{
    public uint m_StrId;
    public float m_Sec;
}
#endregion
