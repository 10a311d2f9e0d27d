/*
 * Controls the arena screen. On open it derives a 0-based arena index from the mode parameter,
 * loads the cooldown lengths and title from the activity table, and asks CArenaData for the
 * player's and the opponents' data (protocols 31/006 and 31/004). The replies are applied through
 * IntoEnemyData, which fills the three opponent cards, and TeamSet, which shows the player's icon,
 * power and rank and then works out both cooldowns. Update counts the challenge and reset
 * cooldowns down about once a second and refreshes the state when either reaches zero. Button
 * handlers open dialogs that buy a cooldown skip, more attempts or a new batch of opponents
 * through Mall.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIArena : UIController
{
    const byte m_ShowEnemy = 3; // 顯示對手數量
    const ushort m_EnemyXDistance = 260;  //對手物件X距離
    const ushort m_RankMax = 10000;

    public UILabel m_Title;
    //自己資料
    public GameObject m_PlayerIcon;
    public UILabel m_PlayerFire;
    public UILabel m_PlayerRank;
    
    /// <summary>
    /// The player's head frame, fetched once in SetHaedPic and reused afterwards.
    /// </summary>
    GameObject m_SaveICON;

    // 返回時間按鈕控制
    public UILabel m_LastTimes;
    public UILabel m_ShowLastTimeWord;
    public UILabel m_ChangeEnemyWord;

    //對手物件
    public GameObject m_EnemyObj;
    /// <summary>
    /// Three clones of m_EnemyObj made in OnLoadComplete. Every loop over cards assumes they exist.
    /// </summary>
    GameObject[] m_EnemyArray;

	// 目前競技場種類
	int m_ArenaMode;

    /// <summary>
    /// A snapshot of all warriors, taken on the first TeamSet and cleared by Click_Back so the next
    /// open takes a fresh copy.
    /// </summary>
    WarriorSaveData[] m_HeroDataList = null;

    // 活動類型保存起來 (目前針對道道使用)
    EActivityType m_eSaveActivityKind;

    //這次挑戰還剩下N次
    byte m_LastTotalTimes = 0;
    //挑戰CD時間
    TimeSpan m_ChallengeTS;
    //是否是挑戰CD開啟狀態
    bool m_IsChallengeCDSW = false;
    //挑戰CD計算分 = 目前秒數
    int m_CDChallengeMin;
    int m_CDChallengeSec;
    //換人CD時間
    TimeSpan m_ResetTS;
    //是否是換人CD開啟狀態
    bool m_IsResetCDSW = false;
    //換人CD計算分 = 目前秒數
    int m_CDResetMin;
    int m_CDResetSec;


    EArenaTeamIndex m_eSaveKind;
    /// <summary>
    /// Dialog texts (title, message, two button labels), rebuilt by CatchStr before each purchase
    /// dialog so prices stay current.
    /// </summary>
    string[] m_BuyCDSTR;
    string[] m_BuyTimes;
    /// <summary>
    /// Identifies the arena as m_ArenaIndex + 1 on purchase requests.
    /// </summary>
    UIConsumerParams m_BuyParams;

    ActivityData m_Data;
    //重新挑戰CD
    byte m_ChallengeCDTimeM = 15;
    //更換對象CD
    byte m_ResetCDTimeS = 30;
    public GameObject m_ResetCDTimesBtn;
    public GameObject m_ChangeEnemyBtn;
    public UISprite m_ResetCDTimesPic;
    public UISprite m_ChangeEnemyPic;

    /// <summary>
    /// Grey tints the change-opponent button while locked; white restores it.
    /// </summary>
    Color m_BtnColorLock = (Color)new Color32(100, 100, 100, 255);
    Color m_BtnColorOpen = new Color(1, 1, 1, 1);

    int m_ArenaIndex
    {
        // Mode 3 gives index 0, mode 6 gives 1, mode 9 gives 2. This 0-based value indexes
        // m_RankData and m_EnemyData.
        get { return (m_ArenaMode / m_ShowEnemy) - 1; }
    }

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        // Exactly three cards are created; opponent data beyond three has no card to go to.
        m_EnemyArray = new GameObject[3];
        EnemyObjIns(m_EnemyObj, 3);
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        m_PlayerRank.text = string.Empty;
        m_PlayerRank.SetActive(true);
        m_PlayerFire.text = string.Empty;
        m_PlayerFire.SetActive(true);
        // With missing or wrongly typed parameters only the labels are cleared. m_ArenaMode keeps
        // its previous value and base.OnOpenUI is not called.
        if (paramList.Length < 1) return;
        if (paramList.Length < 2 || !(paramList[1] is EActivityType)) return;
        m_ArenaMode = (int)paramList[0];
        //判斷為那種活動
        m_eSaveActivityKind = (EActivityType)(byte)paramList[1];
        // eKind also loads m_Data and the cooldown lengths, so it must run before CatchStr,
        // LastTimes or any purchase handler reads them.
        m_eSaveKind = eKind(m_ArenaIndex + 1);
        //展開你Info資料
        NewInfoData();
        //展開敵人Info資料
        NewEnemyData();

        m_BuyParams = new UIConsumerParams((uint)m_ArenaIndex + 1, 0);

        UIs.GetUI<UIMain_interface>().TopStatus(4);
        base.OnOpenUI(callByPrevius, paramList);

        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoDaDou_04_Select3PVP);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoDaDou_07_Confrim);
    }


    EArenaTeamIndex eKind(int iIndex)
    {
        if (!Singleton<Data>.Inst.m_DactivityData.ContainsKey((byte)m_eSaveActivityKind))
        {
            D.LogError("沒串表資料");
            return EArenaTeamIndex.Non;
        }

        m_Data = Singleton<Data>.Inst.m_DactivityData[(byte)m_eSaveActivityKind];

        // parameter[0] is in seconds and is split into minutes plus leftover seconds. For example,
        // 930 gives 15 minutes, with 30 stored in m_CDChallengeSec as the seed for LastTimes.
        // parameter[1] is the reset cooldown in seconds.
        m_ChallengeCDTimeM = (byte)(m_Data.parameter[0] / 60);
        m_ResetCDTimeS = (byte)m_Data.parameter[1];
        m_CDChallengeSec = m_Data.parameter[0] % 60;
        m_Title.text = Text.Get(m_Data.name);
        
        // The 1-based arena number maps 1, 2, 3 to Arena3, Arena6, Arena9; any other value gives
        // Non.
        switch (iIndex)
        {
            case 1:
                return EArenaTeamIndex.Arena3;
            case 2:
                return EArenaTeamIndex.Arena6;
            case 3:
                return EArenaTeamIndex.Arena9;
            default:break;
        }
        return EArenaTeamIndex.Non;
    }

    //展開你Info資料
    public void NewInfoData()
    {
        // Sends the mode divided by the number of activity table rows; with three rows, mode 6
        // sends 2.
        Singleton<CArenaData>.Inst.SendProtocol_31_006((byte)(m_ArenaMode / Singleton<CArenaData>.Inst.CatchTableData().Count)); // 3或6或9 = m_ShowEnemy * (i+1)
    }

    //展開敵人Info資料
    public void NewEnemyData()
    {
        Singleton<CArenaData>.Inst.SendProtocol_31_004((byte)(m_ArenaMode / Singleton<CArenaData>.Inst.CatchTableData().Count)); // 3或6或9 = m_ShowEnemy * (i+1)
    }

    void CatchStr()
    {
        //換CD價格
        uint ass01 = Singleton<Mall>.Inst.GetUISellPrice(EUISell.ArenaResetCDTime, 1);
        m_BuyCDSTR = new string[] { Text.Get(80001), string.Format(Text.Get(80002), ass01), Text.Get(700052), Text.Get(700053) };

        //重置次數
        uint ass02 = Singleton<Mall>.Inst.GetUISellPrice((EUISell)m_Data.UiSellId, 1);

        UISellData uiData = Singleton<Data>.Inst.uiSellData[(EUISell)m_Data.UiSellId];
        Mall.UIConsumerData uiConsumer = Singleton<Mall>.Inst.uiConsumer[(EUISell)m_Data.UiSellId];

        //剩餘可購買次數
        int ResetTimes = m_ResetTimes();
        string str01;
        string str02;
        //次數有剩
        if (ResetTimes > 0)
        {
            str01 = string.Format(Text.Get(80006), ass02, ResetTimes, uiData.buyLimit);
            str02 = Text.Get(700053);
        }
        else
        {
            str01 = string.Format(Text.Get(80043), ResetTimes, uiData.buyLimit);
            str02 = string.Empty;
        }
        m_BuyTimes = new string[] { Text.Get(80005), str01, Text.Get(700052), str02 };
    }

    int m_ResetTimes()
    {
        UISellData uiData = Singleton<Data>.Inst.uiSellData[(EUISell)m_Data.UiSellId];
        Mall.UIConsumerData uiConsumer = Singleton<Mall>.Inst.uiConsumer[(EUISell)m_Data.UiSellId];
        // Remaining purchases are the limit minus what has already been bought. For example, a
        // limit of 5 with 2 bought gives 3.
        int ResetTimes = uiData.buyLimit - uiConsumer.count;
        return ResetTimes;
    }

    //對手物件初始化
    void EnemyObjIns(GameObject iObj, byte iCount)
    {
        for (byte i = 0; i < iCount; i++)
        {
            m_EnemyArray[i] = NGUITools.AddChild(iObj.transform.parent.gameObject, iObj);
            // Cards are spaced 260 units apart along X from the template, at x, x+260 and x+520.
            m_EnemyArray[i].transform.localPosition = new Vector2(iObj.transform.localPosition.x + m_EnemyXDistance * i, iObj.transform.localPosition.y);
            m_EnemyArray[i].SetActive(false);
        }
    }


    //展開對手資料
    public void IntoEnemyData()
    {
        if (Singleton<CArenaData>.Inst.m_EnemyData == null)
        {
            D.Log("沒有對手資料");
            return;
        }

        SArenaEnemyData enemyData = Singleton<CArenaData>.Inst.m_EnemyData[m_ArenaIndex];
        byte iEnemyCount = enemyData.m_EnemyCount;
        // m_EnemyCount must not exceed the three cards in m_EnemyArray.
        for (byte i = 0; i < iEnemyCount; i++)
        {
            SArenaPlayerData individualData = enemyData.m_EnemyInfo[i];
            m_EnemyArray[i].GetComponent<MCompetitor>().SetEnemyData(i, individualData);
            m_EnemyArray[i].GetComponent<MCompetitor>().SetArenaIndex((byte)m_eSaveKind);
        }
        // Cards are shown only after a short delay, once every card has been filled.
        StartCoroutine(WaitEnemyData());
    }


    IEnumerator WaitEnemyData()
    {

        yield return new WaitForSeconds(0.01f);
            
        CloseEnemyObj(true);
    }

    //旋轉左右側對方頭像
    void Rotation(bool IsLR)
    {
        int iRotation;
        int iScale;

        // true turns the cards 90 degrees around Y and flattens their Y scale to 0 over half a
        // second; false turns them back to full size.
        if (IsLR == true)
        {
            iRotation = 90;
            iScale = 0;
        }
        else
        {
            iRotation = 0;
            iScale = 1;
        }


        for (byte i = 0; i < m_EnemyArray.Length; i++)
        {
            // A null card ends the whole loop, so any cards after it are left as they are.
            if (m_EnemyArray[i] == null)
            { return; }
            //旋轉並縮放
            Quaternion newRot = Quaternion.Euler(0, iRotation, 0);
            TweenRotation.Begin(m_EnemyArray[i], 0.5f, newRot);

            Vector3 newscale = new Vector3(1, iScale);
            TweenScale.Begin(m_EnemyArray[i], 0.5f, newscale);
        }
    }

    //關閉對手物件
    public void CloseEnemyObj(bool IsSW = false)
    {
        if (m_EnemyArray == null)
        {
            D.Log("沒有抓到物件");
            return;
        }

        for (byte i = 0; i < m_EnemyArray.Length; i++)
        {
            // Every card is assumed to exist once m_EnemyArray is allocated.
            m_EnemyArray[i].SetActive(IsSW);
        }
    }

    //(自己)目前所處的排名
    void RankSet(byte iIndex)
    {
        // Rank 0 means unranked and shows a text entry. Ranks 1 to 10000 are shown as numbers, and
        // anything higher shows "10000+".
        ushort rank = Singleton<CArenaData>.Inst.m_RankData[iIndex].m_NowRank;
        //一般排名
        if (rank > 0 && rank <= m_RankMax)
        {
            m_PlayerRank.text = rank.ToString();
        }
        else if (rank == 0)
        {
            //未入榜
            m_PlayerRank.text = Text.Get(80039);
        }
        else if (rank > m_RankMax)
        {
            //排名大於1萬的
            m_PlayerRank.text = m_RankMax.ToString() + "+";
        }        
    }

    public void TeamSet()
    {
        ushort[] SaveTeamNPCIDArray = Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex].m_ArenaTeam;
        // A null or empty team leaves the icon, power, rank and cooldowns unchanged.
        if (SaveTeamNPCIDArray == null || SaveTeamNPCIDArray.Length == 0)
        {
            D.Log("沒有俠客ID");
            return;
        }

        if (m_HeroDataList == null)
        {
            m_HeroDataList = new WarriorSaveData[Singleton<Warrior>.Inst.warriors.Count];
            Singleton<Warrior>.Inst.warriors.Values.CopyTo(this.m_HeroDataList, 0);
        }

        // Only the first team slot is passed in, cast to byte. This overload ignores it and fills
        // the frame from the leaderboard role info.
        SetHaedPic(m_PlayerIcon, ref m_SaveICON, (byte)SaveTeamNPCIDArray[0]);
        
        m_PlayerFire.text = TotalFire(SaveTeamNPCIDArray).ToString();

        //取得目前排名
        RankSet((byte)m_ArenaIndex);

        //是否有CD時間
        ChangeEnemy();
        LastTimes();
     }

  
    void TeamCallback(uint[] Team)
    {

    }
    uint TotalFire(ushort[] iSaveMemberArray)
    {
        // Adds the Fighting value of every cached warrior whose npcId matches a non-zero slot. For
        // example, slots {101, 0, 205} with values 1200 and 800 give 2000.
        uint fire = 0;

        for (byte i = 0; i < iSaveMemberArray.Length; i++)
        {
            if (iSaveMemberArray[i] == 0)
                continue;

            for (byte k = 0; k < m_HeroDataList.Length; k++)
            {
                if (m_HeroDataList[k].npcId == iSaveMemberArray[i])
                {
                    fire += m_HeroDataList[k].Fighting;
                }
            }
        }
        return fire;
    }
    
    void SetHaedPic(GameObject iObj, ref GameObject iSavePicObj, byte iQuality, ushort iLV = 0)
    {
        if (iSavePicObj == null)
        {
            iSavePicObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        }

        iSavePicObj.transform.parent = iObj.transform.parent;
        iSavePicObj.transform.localScale = Vector3.one;
        iSavePicObj.transform.localPosition = iObj.transform.localPosition;
        iSavePicObj.GetComponent<BoxCollider>().enabled = false;

        UIHeroFrame uiHeroFrame = iSavePicObj.GetComponent<UIHeroFrame>();
 
        uiHeroFrame.SetLeaderBoardRoleInfo();

        iSavePicObj.SetActive(true);
        iObj.SetActive(false);
    }

    //剩餘挑戰,還有幾次
    public void LastTimes()
    {
        //目前3v3次數
        byte times = Singleton<Role>.Inst.activityTimes[(byte)(m_eSaveActivityKind - 1)];
        // The VIP value is treated as the total number of attempts, so remaining = total − used.
        // For example, 5 total and 2 used gives 3.
        byte times2 = Singleton<Data>.Inst.vipData[Singleton<Role>.Inst.roleData.vip].PVPExtraCount; //額外這裡會回傳所有的次數       

        //如果有餘次數
        m_LastTotalTimes = (byte)(times2 - times);

        //減去上一次挑戰的時間,檢查Check_CD
        m_ChallengeTS = Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex].m_DifferentNowTime(Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex].m_LastChallengeTime);

        // The cooldown counts as over when the full CD has passed, when the elapsed time is
        // negative, or when no attempts and no purchases are left. In all three cases
        // remaining/total is shown instead of a timer.
        if (m_ChallengeTS.TotalMinutes >= m_ChallengeCDTimeM || m_ChallengeTS.TotalMinutes < 0 || (m_LastTotalTimes == 0 && m_ResetTimes() <= 0))
        {
            //關掉CD開關
            m_LastTimes.SetActive(true);
            m_LastTimes.text = Text.Get(80029) + " [D6CB59]" + m_LastTotalTimes.ToString() + "/" + times2.ToString() + "[-]";
            m_IsChallengeCDSW = false;
        }
        else if (m_IsChallengeCDSW == false)
        {
            //挑戰CD計算分 = 目前秒數
            m_CDChallengeMin = m_ChallengeCDTimeM - m_ChallengeTS.Minutes;
            // Example: a 15:00 CD (seed 0) with 3:20 elapsed gives 12 minutes and 0 + 60 − 20 = 40
            // seconds. That is below 60, so one minute is borrowed, showing 11:40.
            m_CDChallengeSec = m_CDChallengeSec + 60 - m_ChallengeTS.Seconds;
            if (m_CDChallengeSec >= 60)
            { m_CDChallengeSec = m_CDChallengeSec - 60; }
            else if (m_CDChallengeSec > 0) { m_CDChallengeMin -= 1; }

            // Resetting the accumulator makes the first tick come a full second after the timer
            // starts.
            m_TimeCountfloat = 0;
            m_IsChallengeCDSW = true;
            m_LastTimes.text = string.Format(Text.Get(80042), m_CDChallengeMin, m_CDChallengeSec);
        }

        //挑戰CD時不得直接換人
        m_IsResetCDTimesBtn();
    }
  
    public bool IsCheckChallengeCD()
    {
        return m_IsChallengeCDSW;
    }

    public byte m_CheckLastTimes
    {
        get { return m_LastTotalTimes; }
    }
    /// <summary>
    /// Seconds accumulated since the last tick; Update ticks once this passes m_TimeCountint.
    /// </summary>
    float m_TimeCountfloat = 0;
    int m_TimeCountint = 1;

    //顯示換人CD時間
    public void ChangeEnemy()
    {
        //換人價格
        uint iBtnSubMoney = Singleton<Mall>.Inst.GetUISellPrice(EUISell.ArenaSilverReset, 1);
        //換人CD
        //減去上一次重新允許挑戰的時間 檢查Check_CD

        m_ResetTS = Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex].m_DifferentNowTime(Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex].m_LastResetEnemyTime);

        // When the reset cooldown is over (or the elapsed time is negative), the button shows the
        // silver price instead of a timer.
        if (m_ResetTS.TotalSeconds >= m_ResetCDTimeS || m_ResetTS.TotalSeconds < 0)
        {
            //關掉CD開關
            m_ChangeEnemyWord.text = iBtnSubMoney.ToString();
            m_IsResetCDSW = false;
        }
        else if (m_IsResetCDSW == false)
        {
            m_CDResetMin = 0;
            // Remaining seconds, padded by one and truncated. For example, a 30 s CD with 12.4 s
            // elapsed gives 18.6 + 1, which becomes 19.
            m_CDResetSec = (int)((m_ResetCDTimeS - m_ResetTS.TotalSeconds) + 1);
            m_TimeCountfloat = 0;
            m_IsResetCDSW = true;
            m_ChangeEnemyWord.text = string.Format("{0:00}:{1:00}", m_CDResetMin, m_CDResetSec);
        }

        m_IsChangeEnemyBtn();
    }



    ////////////////////////////////////////////////////////////
    /// UI-Change

    //返回
    public void Click_Back()
    {
        // Clearing the warrior cache forces TeamSet to copy fresh data on the next open.
        CloseEnemyObj(false);
        m_HeroDataList = null;
        UIs.CloseUI<UIArena>();
        D.Log("關閉");
    }

    //編隊
    public void Click_PVP_Team()
    {
        UIs.OpenUI<UITeam>(m_eSaveKind, Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex].m_ArenaTeam, new UITeam.TeamCallback(TeamCallback));
        D.Log("競技隊伍");
    }

    //排行榜
    public void Click_Rank()
    {
        Singleton<Leaderboard>.Inst.Send_Leaderboard((Leaderboard.RankInfo)m_eSaveKind);
        D.Log("排行榜");
    }


    //獎勵
    public void Click_Reward()
    {
        UIs.OpenUI<UIArena_Reward>(m_ArenaMode);
        D.Log("競技獎勵");
    }

    //記錄
    public void Click_Record()
    {
        D.Log("對戰紀錄");
    }

    public void Click_AddTime()
    {
        CatchStr();
        // && binds tighter than ||. The buy-attempts dialog opens when no attempts remain and
        // either no cooldown is running or no purchases remain. Otherwise, a running cooldown
        // opens the cooldown-skip dialog. In any other case nothing opens.
        if (m_LastTotalTimes == 0 && m_IsChallengeCDSW == false || m_LastTotalTimes == 0 && m_ResetTimes() <= 0)
        {
            ArenaChackBox(m_BuyTimes, new UICheckBox.CheckCallback(BuyTimesReset));
        }
        else if (m_IsChallengeCDSW)
        {
            ArenaChackBox(m_BuyCDSTR, new UICheckBox.CheckCallback(BuyChallengeCDTime));
        }
        D.Log("購買即時挑戰");
    }

    //換一批
    public void Click_ChangeEnemy()
    {
        if (m_IsResetCDSW)
        {
            D.Log("CD中");
            return;
        }

        if (m_IsResetCDSW == false)
        {
            uint value = Singleton<Mall>.Inst.GetUISellPrice(EUISell.ArenaSilverReset, 1);
            // This purchase is paid in Money, while cooldown skips and attempt purchases are paid
            // in Cash.
            if (Singleton<Role>.Inst.CheckPrice(ECurrency.Money, value) == false)
                return;

            Singleton<Mall>.Inst.Send_UIConsume(EUISell.ArenaSilverReset, 1, 0, new UIConsumerParams[] { m_BuyParams });
        }

        D.Log("換一批");

    }

    bool m_IsResetCDTimesBtn()
    {
        // The "can't pick a new opponent during the challenge cooldown" rule is computed here from
        // having no attempts or a running challenge cooldown.
        if ((m_LastTotalTimes == 0) || m_IsChallengeCDSW)
        {
            return true;
        }
        return false;
    }

    bool m_IsChangeEnemyBtn()
    {
        // The collider is turned off during the reset cooldown so taps are ignored, and the button
        // is tinted to match.
        m_ChangeEnemyBtn.GetComponent<BoxCollider>().enabled = !(m_IsResetCDSW);

        if (m_IsResetCDSW == false)
        {
            m_ChangeEnemyPic.color = m_BtnColorOpen;
            return true;
        }
        else
        {
            m_ChangeEnemyPic.color = m_BtnColorLock;
            return false;
        }
    }

    //換對手特效
    public void ChangeEnemyEffect()
    {        
        Audio.PlaySound((ushort)3012);
    }
    //時間到特效
    public void TimeUPResetEffect()
    {
        Effect.Play(5133, false, Consts.Unity_Layer_UI, m_LastTimes.transform, new Vector3(-100, 0, 0));
        Audio.PlaySound((ushort)3012);
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        UIs.GetUI<UIMain_interface>().TopStatus(3);
        m_IsChallengeCDSW = false;
        m_IsResetCDSW = false;
        return base.OnCloseUI(paramList);
    }

    //重置挑戰次數
    public void ResetArenaTImes()
    {
        // activityTimes is indexed by activity kind minus one, the same slot LastTimes reads.
        Singleton<Role>.Inst.activityTimes[(byte)m_eSaveActivityKind - 1] = 0;
    }

    void Update()
    {
        m_TimeCountfloat += Time.deltaTime;
        // The body runs roughly once per second: when the accumulator exceeds 1 it ticks both
        // countdowns and resets.
        if (m_TimeCountint < m_TimeCountfloat)
        {
            if (m_IsChallengeCDSW == true)
            {
                // When the timer reaches 0:00 it stops, recomputes attempts and plays the time-up
                // effect. The return skips the reset tick and the accumulator reset for this
                // frame.
                if (m_CDChallengeSec <= 0 && m_CDChallengeMin <= 0)
                {
                    m_IsChallengeCDSW = false;
                    LastTimes();

                    //顯示時間到了
                    TimeUPResetEffect();
                    return;
                }
                
                // Borrow step: 3:00 becomes 2:60, and the decrement below then shows 2:59.
                if (m_CDChallengeSec <= 0 && m_CDChallengeMin > 0)
                {
                    m_CDChallengeMin -= 1;
                    m_CDChallengeSec = 60;
                }
 
                m_CDChallengeSec -= 1;
                m_LastTimes.text = string.Format(Text.Get(80042), m_CDChallengeMin, m_CDChallengeSec);

            }

            if (m_IsResetCDSW == true)
            {
                // When the timer reaches zero, ChangeEnemy recomputes the cooldown, which normally
                // shows the price again and unlocks the button.
                if (m_CDResetSec <= 0)
                {
                    m_IsResetCDSW = false;                    
                    ChangeEnemy();
                    //播放換對手特效
                    ChangeEnemyEffect();

                    return;
                }
                m_CDResetSec -= 1;
                m_ChangeEnemyWord.text = string.Format("{0:00}:{1:00}", m_CDResetMin, m_CDResetSec);
            }
            m_TimeCountfloat = 0;
        }
    }



    /// <summary>
    /// Pads or trims the texts to exactly five entries, with empty strings filling gaps, because
    /// UICheckBox takes five strings.
    /// </summary>
    private void ArenaChackBox(string[] iString, UICheckBox.CheckCallback iCallback)
    {

        string[] iSTR = new string[5];

        for ( byte i = 0 ; i < iSTR.Length ; i ++)
        {
            if ( iString.Length > i ) iSTR[i]=iString[i];
            else iSTR[i] = string.Empty;
        }

        UIs.OpenUI<UICheckBox>(iSTR[0], iSTR[1], iSTR[2], iSTR[3], iSTR[4], iCallback);
    }

    // 購買CD時間  BuyCD
    void BuyChallengeCDTime(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                uint value = Singleton<Mall>.Inst.GetUISellPrice(EUISell.ArenaResetCDTime, 1);
                if (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, value) == false)
                    return;

                Singleton<Mall>.Inst.Send_UIConsume(EUISell.ArenaResetCDTime, 1, 0, new UIConsumerParams[] { m_BuyParams });
                D.Log("購買挑戰CD確定");
                break;

            case UICheckBox.ECheckResult.False:
                D.Log("取消");
                break;

            default:
                break;

        }
    }
    // 購買挑戰次數
    void BuyTimesReset(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                uint uiSellId = (uint)m_Data.UiSellId;
                UISellData uiSellData = Singleton<Data>.Inst.uiSellData[(EUISell)uiSellId];
                Mall.UIConsumerData uiConsumer = Singleton<Mall>.Inst.uiConsumer[(EUISell)uiSellId];

                //次數不夠
                if (uiConsumer.count >= uiSellData.buyLimit)
                {
                    break;

                }

                uint value = Singleton<Mall>.Inst.GetUISellPrice((EUISell)m_Data.UiSellId, 1);
                if (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, value) == false)
                    return;

                // The sell ID is read again from the activity table rather than from m_Data, and
                // no UIConsumerParams are attached to this request.
                Singleton<Mall>.Inst.Send_UIConsume((EUISell)Singleton<Data>.Inst.m_DactivityData[(byte)m_eSaveActivityKind].UiSellId, 1, 0);
                D.Log("購買重置次數確定");
                break;

            case UICheckBox.ECheckResult.False:
                D.Log("取消");
                break;

            default:
                break;
        }
    }

    // 引導用
    public void ChallengeGuide()
    {
        // The guide always taps the third card.
        m_EnemyArray[2].GetComponent<MCompetitor>().Click_Challenge();
    }
}
