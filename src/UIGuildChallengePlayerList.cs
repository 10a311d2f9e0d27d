/*
 * Drives the guild challenge roster screen. A main view lists engaged players, players awaiting
 * resurrection and dead players in a three-column grid, and a battle view lists engaged and
 * resurrecting players in one column. UpdateInfomation rebuilds five player lists from
 * GuildChallengeSingleton data, RefreshInfomation picks the list for the current page, and
 * ShowInfomation lays it out on pooled frames cloned from a template. During battle, DeadGuyLeave,
 * NewGuyJoin and DeadGuyReturn move players between the battle lists and animate single frames
 * with coroutines and tweens, which ShowInfomation stops before any full redraw. Update ticks
 * resurrection countdowns once a second, while Invoke timers poll for data every 15 seconds on the
 * main view and refresh the battle clock and guild panels every second in battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGuildChallengePlayerList : UIController
{
    #region Data
    /// <summary>
    /// Current page. Its integer value is also the index into m_Button_Page and m_Label_Page,
    /// because OnClick_PageButton casts the clicked button's index to this enum, so the enum order
    /// and the button array order must match.
    /// </summary>
    public EGuildChallengePlayerListState m_PlayerListState = EGuildChallengePlayerListState.Main_Engage;
    public GameObject m_DragBase_MainListUI;
    public GameObject m_DragBase_BattleListUI;
    /// <summary>
    /// Set by UpdateInfomation to the singleton's m_MyGuildData. Its EngageGroup, ReadyGroup and
    /// DeadGroup arrays hold 1-based indexes into PlayerData, with 0 marking an empty slot, and
    /// DeadGuyLeave and NewGuyJoin edit EngageGroup in place.
    /// </summary>
    private GuildChallengeGuildData m_MyGuild;
    /// <summary>
    /// Local player's entry, found by role id in UpdateInfomation. When no entry matches, it keeps
    /// the freshly constructed value, and later checks test PlayerID != 0 to tell the two cases
    /// apart.
    /// </summary>
    private GuildChallengePlayerData m_Myself;
    /// <summary>
    /// Scratch holder reused by both DeadGroup loops in UpdateInfomation.
    /// </summary>
    private GuildChallengePlayerData m_OtherPlayer;
    #endregion

    #region Text
    //Button
    public UILabel m_Label_AttackBuff;
    public UILabel m_Label_ResurrectionChance;
    public UILabel m_Label_BattleEndCounting;
    //User Interface
    public UILabel m_Label_GuildAttackBuffText;
    public UILabel m_Label_GuildAttackBuff;
    public Transform m_Transform_GuildAttackBuff;
    #endregion

    #region Main Panel
    public Transform m_Transform_MainListUI;
    public Transform m_Transform_BattleListUI;
    public Transform m_Transform_BattleListUI_Previous;
    public Transform m_Transform_BattleListUI_PlayerList;
    public UISprite m_Transform_BattleListUI_PlayerListAlpha;
    public UIPanel m_Panel_MainListUI;
    public UIPanel m_Panel_BattleListUI;
    public UIScrollView m_ScrollView_MainListUI;
    public UIScrollView m_ScrollView_BattleListUI;
    #endregion

    #region PlayerList UI
    /// <summary>
    /// Pooled frames cloned from the drag base templates. ShowInfomation reuses them by position,
    /// only ever grows the pools and hides surplus frames, while the battle coroutines remove and
    /// destroy single frames.
    /// </summary>
    private List<MGuildChallengePlayerFrame> m_PlayerFrameList_MainListUI = new List<MGuildChallengePlayerFrame>();
    private List<MGuildChallengePlayerFrame> m_PlayerFrameList_BattleListUI = new List<MGuildChallengePlayerFrame>();
    /// <summary>
    /// The main lists are rebuilt only by UpdateInfomation. Between rebuilds, the battle lists are
    /// also edited one entry at a time by DeadGuyLeave, DeadGuyReturn and PurchaseCallBack.
    /// </summary>
    private List<GuildChallengePlayerData> m_PlayerDataList_MainEngage = new List<GuildChallengePlayerData>();
    private List<GuildChallengePlayerData> m_PlayerDataList_MainResurrection = new List<GuildChallengePlayerData>();
    private List<GuildChallengePlayerData> m_PlayerDataList_MainDead = new List<GuildChallengePlayerData>();
    private List<GuildChallengePlayerData> m_PlayerDataList_BattleEngage = new List<GuildChallengePlayerData>();
    private List<GuildChallengePlayerData> m_PlayerDataList_BattleResurrection = new List<GuildChallengePlayerData>();
    #endregion

    #region PlayerPanal
    /// <summary>
    /// Five page tabs, one per EGuildChallengePlayerListState value and indexed by that value.
    /// </summary>
    public UIButton[] m_Button_Page = new UIButton[5];
    public UILabel[] m_Label_Page = new UILabel[5];
    /// <summary>
    /// Slot 0 shows the local player's guild and slot 1 the opposing guild, as arranged by
    /// InvokeBattleEndCounting.
    /// </summary>
    public UILabel[] m_Label_GuildName = new UILabel[2];
    public UILabel[] m_Label_GuildLevel = new UILabel[2];
    public UILabel[] m_Label_GuildScore = new UILabel[2];
    public UILabel[] m_Label_GuildSurvivor = new UILabel[2];
    /// <summary>
    /// True while TweenPlayerList runs, so OnClick_PlayerListButton cannot start a second slide
    /// that competes with it.
    /// </summary>
    private bool m_IsTweenPlayerList = false;
    /// <summary>
    /// Whether the battle player list is slid in. It flips only when a slide finishes.
    /// </summary>
    private bool m_IsPlayerListInView = false;
    /// <summary>
    /// Once ResurrectionCounting sets this, only OnOpenUI clears it again.
    /// </summary>
    private bool m_IsStopResurrectionCounting = false;
    /// <summary>
    /// Seconds since the last countdown tick, accumulated in Update.
    /// </summary>
    private float m_Counting = 0;
    #endregion

    #region Coroutine and Tween Controller
    /// <summary>
    /// Running frame animations and the tweens they start. They are kept so ShowInfomation can stop
    /// them all before laying frames out again; otherwise a tween still in flight would move or
    /// rotate a frame after it had been repositioned.
    /// </summary>
    private List<IEnumerator> m_CoroutineController = new List<IEnumerator>();
    private List<TweenRotation> m_TweenRotationController = new List<TweenRotation>();
    private List<TweenPosition> m_TweenPositionController = new List<TweenPosition>();
    #endregion

    #region UI Manager
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
    }
    /// <summary>
    /// paramList[0] is read as a bool. True opens straight into the battle view on the
    /// Battle_Engage page. False opens the main view on Main_Engage, parks the battle player list
    /// to the side fully transparent, and resets its slide flags so the first toggle slides it in.
    /// An empty paramList changes nothing and starts no timers.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        if (paramList.Length >= 1)
        {
            if ((bool)paramList[0] == true)
            {
                m_Transform_MainListUI.gameObject.SetActive(false);
                m_Transform_BattleListUI.gameObject.SetActive(true);
                // Going through the button handler sets m_PlayerListState, recolours the tabs and
                // draws the list in one step.
                OnClick_PageButton(m_Button_Page[(int)EGuildChallengePlayerListState.Battle_Engage].gameObject);
                m_Transform_BattleListUI_Previous.gameObject.SetActive(true);
            }
            else
            {
                m_Transform_MainListUI.gameObject.SetActive(true);
                m_Transform_BattleListUI.gameObject.SetActive(false);
                OnClick_PageButton(m_Button_Page[(int)EGuildChallengePlayerListState.Main_Engage].gameObject);
                m_Transform_BattleListUI_PlayerList.localPosition = new Vector3(270, 0, 0);
                m_Transform_BattleListUI_PlayerListAlpha.alpha = 0;
                m_IsPlayerListInView = false;
                m_IsTweenPlayerList = false;
            }
            // Polls for data every 15 seconds, starting at once. In the battle view the first
            // scheduled call cancels the repeat, so polling continues only while the main list is
            // showing.
            InvokeRepeating("InvokeAskForDataPlayerListUI", 0, 15);
            m_IsStopResurrectionCounting = false;
        }
        else
        {
        }
    }
    /// <summary>
    /// Repeated by InvokeRepeating from OnOpenUI. It sends a data request tagged PlayerListUI, and
    /// stops itself as soon as the battle list is active.
    /// </summary>
    private void InvokeAskForDataPlayerListUI()
    {
        if (m_Transform_BattleListUI.gameObject.activeSelf == true)
        {
            CancelInvoke("InvokeAskForDataPlayerListUI");
        }
        else
        {
            Singleton<GuildChallengeSingleton>.Inst.m_AskDataState = EGuildChallengeAskDataState.PlayerListUI;
            Singleton<GuildChallengeSingleton>.Inst.SendGuildChallengeDataRequest();
        }
    }
    /// <summary>
    /// Started once a second by UpdateInfomation while the battle view is up. It redraws the battle
    /// clock and both guild panels from the singleton's values.
    /// </summary>
    private void InvokeBattleEndCounting()
    {
        if (Singleton<GuildChallengeSingleton>.Inst.m_BattleEndCounting <= 0)
        {
            CancelInvoke("InvokeBattleEndCounting");
            m_Label_BattleEndCounting.text = "00：00";
        }
        else
        {
            // The first value is whole minutes wrapped at 60 and the second is the leftover
            // seconds. For example, 125 seconds left gives 125 / 60 % 60 = 2 and 125 % 60 = 5,
            // shown as 02：05.
            int mTimeSeconds = (int)Singleton<GuildChallengeSingleton>.Inst.m_BattleEndCounting / 60 % 60;
            int mTimeMinutes = (int)Singleton<GuildChallengeSingleton>.Inst.m_BattleEndCounting % 60;
            m_Label_BattleEndCounting.text = string.Format("{0:00}：{1:00}", mTimeSeconds, mTimeMinutes);
        }

        // The team whose GuildID matches the player's guild goes to slot 0. Otherwise TeamArray[1]
        // is treated as the own guild, and the scores and survivor counts at indexes 0 and 1 are
        // swapped so they stay with their teams.
        if (Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[0].GuildID == Singleton<Society>.Inst.m_PlayerGuildData.GuildId)
        {
            m_Label_GuildName[0].text = Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[0].GuildName;
            m_Label_GuildLevel[0].text = string.Format(Text.Get(518010), Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[0].GuildLevel);
            m_Label_GuildScore[0].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_GuildScore[0]);
            m_Label_GuildSurvivor[0].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_RemainPlayerAmount[0]);
            m_Label_GuildName[1].text = Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[1].GuildName;
            m_Label_GuildLevel[1].text = string.Format(Text.Get(518010), Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[1].GuildLevel);
            m_Label_GuildScore[1].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_GuildScore[1]);
            m_Label_GuildSurvivor[1].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_RemainPlayerAmount[1]);
        }
        else
        {
            m_Label_GuildName[0].text = Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[1].GuildName;
            m_Label_GuildLevel[0].text = string.Format(Text.Get(518010), Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[1].GuildLevel);
            m_Label_GuildScore[0].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_GuildScore[1]);
            m_Label_GuildSurvivor[0].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_RemainPlayerAmount[1]);
            m_Label_GuildName[1].text = Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[0].GuildName;
            m_Label_GuildLevel[1].text = string.Format(Text.Get(518010), Singleton<GuildChallengeSingleton>.Inst.m_CurrentTotalData.TeamArray[0].GuildLevel);
            m_Label_GuildScore[1].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_GuildScore[0]);
            m_Label_GuildSurvivor[1].text = string.Format(": {0}", Singleton<GuildChallengeSingleton>.Inst.m_RemainPlayerAmount[0]);
        }
    }
    /// <summary>
    /// Called once a second from Update. It lowers each positive ResurrectionCounting by one in
    /// both resurrection lists, stopping at 0, and writes each entry back to its list. The new
    /// value is pushed to the frame with the same PlayerID only when that list's page is showing.
    /// </summary>
    private void ResurrectionCounting()
    {
        GuildChallengePlayerData tPlayerData;
        for (int i = 0; i < m_PlayerDataList_MainResurrection.Count; i++)
        {
            if (m_PlayerDataList_MainResurrection[i].ResurrectionCounting > 0)
            {
                tPlayerData = m_PlayerDataList_MainResurrection[i];
                tPlayerData.ResurrectionCounting--;
                m_PlayerDataList_MainResurrection[i] = tPlayerData;
            }
            if (m_PlayerListState == EGuildChallengePlayerListState.Main_Resurrection)
            {
                for (int j = 0; j < m_PlayerFrameList_MainListUI.Count; j++)
                {
                    if (m_PlayerDataList_MainResurrection[i].PlayerID == m_PlayerFrameList_MainListUI[j].m_PlayerData.PlayerID)
                    {
                        m_PlayerFrameList_MainListUI[j].SetResurrectionCounting(m_PlayerDataList_MainResurrection[i]);
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < m_PlayerDataList_BattleResurrection.Count; i++)
        {
            if (m_PlayerDataList_BattleResurrection[i].ResurrectionCounting > 0)
            {
                tPlayerData = m_PlayerDataList_BattleResurrection[i];
                tPlayerData.ResurrectionCounting--;
                m_PlayerDataList_BattleResurrection[i] = tPlayerData;
            }
            if (m_PlayerListState == EGuildChallengePlayerListState.Battle_Resurrection)
            {
                for (int j = 0; j < m_PlayerFrameList_BattleListUI.Count; j++)
                {
                    if (m_PlayerDataList_BattleResurrection[i].PlayerID == m_PlayerFrameList_BattleListUI[j].m_PlayerData.PlayerID)
                    {
                        m_PlayerFrameList_BattleListUI[j].SetResurrectionCounting(m_PlayerDataList_BattleResurrection[i]);
                        break;
                    }
                }
            }
        }

        // Once the game is over and the battle view is closed, countdowns halt until the screen is
        // opened again.
        if (m_Transform_BattleListUI.gameObject.activeSelf == false && Singleton<GuildChallengeSingleton>.Inst.m_IsGameOver == true)
        {
            m_IsStopResurrectionCounting = true;
        }
    }

    #region BattleUI Event
    /// <summary>
    /// While the battle view is up and engaged, this component drives the singleton's per-frame
    /// update. The countdown tick resets m_Counting to 0 instead of subtracting 1, so any fraction
    /// past a second is dropped: a frame at 1.03 s starts the next second from 0. While ticking is
    /// stopped, m_Counting keeps growing, so the first frame after it resumes ticks at once.
    /// </summary>
    private void Update()
    {
        if (m_Transform_BattleListUI.gameObject.activeSelf == true && Singleton<GuildChallengeSingleton>.Inst.m_IsEngage == true)
        {
            Singleton<GuildChallengeSingleton>.Inst.Update();
        }
        m_Counting += Time.deltaTime;
        if (m_Counting >= 1 && m_IsStopResurrectionCounting == false)
        {
            ResurrectionCounting();
            m_Counting = 0;
        }
    }
    /// <summary>
    /// Handles a death in battle. The player's BattleEngage entry gets CurrentCombat 0 and a
    /// countdown of 60 ticks (60 seconds at one tick per second). It moves to BattleResurrection
    /// only if resurrection chances remain, and it leaves the engage list either way. The
    /// EngageGroup slot pointing at the player is then set to 0 so NewGuyJoin can fill it.
    /// </summary>
    public void DeadGuyLeave(GuildChallengePlayerData iPlayerData)
    {
        for (int i = 0; i < m_PlayerDataList_BattleEngage.Count; i++)
        {
            if (m_PlayerDataList_BattleEngage[i].PlayerID == iPlayerData.PlayerID)
            {
                GuildChallengePlayerData temp = m_PlayerDataList_BattleEngage[i];
                temp.CurrentCombat = 0;
                temp.ResurrectionCounting = 60;
                m_PlayerDataList_BattleEngage[i] = temp;

                if (m_PlayerDataList_BattleEngage[i].ResurrectionChance > 0)
                {
                    m_PlayerDataList_BattleResurrection.Add(m_PlayerDataList_BattleEngage[i]);
                }
                m_PlayerDataList_BattleEngage.Remove(m_PlayerDataList_BattleEngage[i]);

                for (int j = 0; j < m_MyGuild.EngageGroup.Length; j++)
                {
                    // EngageGroup values are 1-based, so empty slots (0) are skipped and 1 is
                    // subtracted; a slot holding 4 refers to PlayerData[3].
                    if (m_MyGuild.EngageGroup[j] != 0 && m_MyGuild.PlayerData[m_MyGuild.EngageGroup[j] -1].PlayerID == iPlayerData.PlayerID)
                    {
                        m_MyGuild.EngageGroup[j] = 0;
                    }
                }
            }
        }

        // On the engage page the single frame is animated out instead of redrawing the list. On
        // the resurrection page the list is redrawn so the new entry appears. Other pages show no
        // change.
        if (m_PlayerListState == EGuildChallengePlayerListState.Battle_Engage)
        {
            IEnumerator tIenumerator = DeadGuyLeaveCoroutine(iPlayerData);
            m_CoroutineController.Add(tIenumerator);
            StartCoroutine(tIenumerator);
        }
        if (m_PlayerListState == EGuildChallengePlayerListState.Battle_Resurrection)
        {
            ShowInfomation(m_PlayerDataList_BattleResurrection, m_PlayerFrameList_BattleListUI, m_DragBase_BattleListUI);
        }
    }
    /// <summary>
    /// Handles a player entering combat. If the player is in BattleEngage, its 1-based PlayerData
    /// index goes into the first empty EngageGroup slot. The flip animation then starts whatever
    /// page is showing, and it acts only on a frame whose PlayerID matches.
    /// </summary>
    public void NewGuyJoin(GuildChallengePlayerData iPlayerData)
    {
        int tIndex = -1;

        for (int i = 0; i < m_PlayerDataList_BattleEngage.Count; i++)
        {
            if (m_PlayerDataList_BattleEngage[i].PlayerID == iPlayerData.PlayerID)
            {
                for (int j = 0; j < m_MyGuild.PlayerData.Length; j++)
                {
                    if (m_MyGuild.PlayerData[j].PlayerID == iPlayerData.PlayerID)
                    {
                        tIndex = j + 1;
                        break;
                    }
                }

                for (int j = 0; j < m_MyGuild.EngageGroup.Length; j++)
                {
                    // tIndex stays -1 when the player is missing from PlayerData, and then no slot
                    // is taken.
                    if (m_MyGuild.EngageGroup[j] == 0 && tIndex != -1)
                    {
                        m_MyGuild.EngageGroup[j] = (byte)tIndex;
                        break;
                    }
                }
            }
        }
        IEnumerator tIenumerator = NewGuyJoinCoroutine(iPlayerData);
        m_CoroutineController.Add(tIenumerator);
        StartCoroutine(tIenumerator);
    }
    /// <summary>
    /// Moves a resurrected player from BattleResurrection to the end of BattleEngage. On the engage
    /// page the list is redrawn so the player appears; on the resurrection page the player's frame
    /// is animated out.
    /// </summary>
    public void DeadGuyReturn(GuildChallengePlayerData iPlayerData)
    {
        for (int i = 0; i < m_PlayerDataList_BattleResurrection.Count; i++)
        {
            if (m_PlayerDataList_BattleResurrection[i].PlayerID == iPlayerData.PlayerID)
            {
                m_PlayerDataList_BattleEngage.Add(m_PlayerDataList_BattleResurrection[i]);
                m_PlayerDataList_BattleResurrection.Remove(m_PlayerDataList_BattleResurrection[i]);
            }
        }

        if (m_PlayerListState == EGuildChallengePlayerListState.Battle_Engage)
        {
            ShowInfomation(m_PlayerDataList_BattleEngage, m_PlayerFrameList_BattleListUI, m_DragBase_BattleListUI);
        }
        if (m_PlayerListState == EGuildChallengePlayerListState.Battle_Resurrection)
        {
            IEnumerator tIenumerator = DeadGuyReturnCoroutine(iPlayerData);
            m_CoroutineController.Add(tIenumerator);
            StartCoroutine(tIenumerator);
        }
        
    }
    /// <summary>
    /// Flips the frame edge-on (90 degrees about the x axis) and swaps it to the dead look while it
    /// is unseen, then flips it back. It then slides the frame right to x 500, destroys it, and
    /// tweens every later frame up 85 units, which is one battle row. Each step waits 0.25 s, about
    /// 1 s in all. If ShowInfomation stops it part way, the frame keeps whatever rotation or
    /// position it reached until the next layout resets them.
    /// </summary>
    private IEnumerator DeadGuyLeaveCoroutine(GuildChallengePlayerData iPlayerData)
    {
        for (int i = 0; i < m_PlayerFrameList_BattleListUI.Count; i++)
        {
            if (m_PlayerFrameList_BattleListUI[i].m_PlayerData.PlayerID == iPlayerData.PlayerID)
            {
                MGuildChallengePlayerFrame tPlayerFrame = m_PlayerFrameList_BattleListUI[i];

                m_TweenRotationController.Add(TweenRotation.Begin(tPlayerFrame.gameObject, 0.25f, Quaternion.AngleAxis(90, Vector3.right)));
                yield return new WaitForSeconds(0.25f);

                tPlayerFrame.FrameStateChange_Dead();
                m_TweenRotationController.Add(TweenRotation.Begin(tPlayerFrame.gameObject, 0.25f, Quaternion.AngleAxis(0, Vector3.right)));
                yield return new WaitForSeconds(0.25f);

                m_TweenPositionController.Add(TweenPosition.Begin(tPlayerFrame.gameObject, 0.25f, new Vector3(500, tPlayerFrame.transform.localPosition.y, 0)));
                yield return new WaitForSeconds(0.25f);

                // After the removal, pool index j holds the frame that was at j+1, so the loop
                // below starts at i and moves each later frame up one row.
                m_PlayerFrameList_BattleListUI.Remove(tPlayerFrame);
                Destroy(tPlayerFrame.gameObject);

                for (int j = i; j < m_PlayerFrameList_BattleListUI.Count; j++)
                {
                    m_TweenPositionController.Add(TweenPosition.Begin(m_PlayerFrameList_BattleListUI[j].gameObject, 0.25f, new Vector3(165, m_PlayerFrameList_BattleListUI[j].transform.localPosition.y + 85, 0)));
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
    }
    /// <summary>
    /// Same edge-on flip as DeadGuyLeaveCoroutine, but the frame stays in place and switches to the
    /// engage look.
    /// </summary>
    private IEnumerator NewGuyJoinCoroutine(GuildChallengePlayerData iPlayerData)
    {
        for (int i = 0; i < m_PlayerFrameList_BattleListUI.Count; i++)
        {
            if (m_PlayerFrameList_BattleListUI[i].m_PlayerData.PlayerID == iPlayerData.PlayerID)
            {
                MGuildChallengePlayerFrame tPlayerFrame = m_PlayerFrameList_BattleListUI[i];

                m_TweenRotationController.Add(TweenRotation.Begin(tPlayerFrame.gameObject, 0.25f, Quaternion.AngleAxis(90, Vector3.right)));
                yield return new WaitForSeconds(0.25f);

                tPlayerFrame.FrameStateChange_Engage();
                m_TweenRotationController.Add(TweenRotation.Begin(tPlayerFrame.gameObject, 0.25f, Quaternion.AngleAxis(0, Vector3.right)));
                yield return new WaitForSeconds(0.25f);
            }
        }
    }
    /// <summary>
    /// Same sequence as DeadGuyLeaveCoroutine, except the frame takes the resurrection look before
    /// it slides out and the rows below close up.
    /// </summary>
    private IEnumerator DeadGuyReturnCoroutine(GuildChallengePlayerData iPlayerData)
    {
        for (int i = 0; i < m_PlayerFrameList_BattleListUI.Count; i++)
        {
            if (m_PlayerFrameList_BattleListUI[i].m_PlayerData.PlayerID == iPlayerData.PlayerID)
            {
                MGuildChallengePlayerFrame tPlayerFrame = m_PlayerFrameList_BattleListUI[i];

                m_TweenRotationController.Add(TweenRotation.Begin(tPlayerFrame.gameObject, 0.25f, Quaternion.AngleAxis(90, Vector3.right)));
                yield return new WaitForSeconds(0.25f);

                m_PlayerFrameList_BattleListUI[i].FrameStateChange_Resurrection();
                m_TweenRotationController.Add(TweenRotation.Begin(tPlayerFrame.gameObject, 0.25f, Quaternion.AngleAxis(0, Vector3.right)));
                yield return new WaitForSeconds(0.25f);

                m_TweenPositionController.Add(TweenPosition.Begin(tPlayerFrame.gameObject, 0.25f, new Vector3(500, m_PlayerFrameList_BattleListUI[i].transform.localPosition.y, 0)));
                yield return new WaitForSeconds(0.25f);

                m_PlayerFrameList_BattleListUI.Remove(tPlayerFrame);
                Destroy(tPlayerFrame.gameObject);

                for (int j = i; j < m_PlayerFrameList_BattleListUI.Count; j++)
                {
                    m_TweenPositionController.Add(TweenPosition.Begin(m_PlayerFrameList_BattleListUI[j].gameObject, 0.25f, new Vector3(165, m_PlayerFrameList_BattleListUI[j].transform.localPosition.y + 85, 0)));
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
    }
    #endregion

    #region Local Evnet
    /// <summary>
    /// Ignored while a slide is running. Otherwise it slides the battle player list in to the
    /// origin at full opacity, or out to x 275 and fully transparent.
    /// </summary>
    public void OnClick_PlayerListButton()
    {
        if (m_IsTweenPlayerList == false)
        {
            if (m_IsPlayerListInView == false)
            {
                CoroutineMgr.StartCoroutineEx(TweenPlayerList(Vector3.zero, 1));
            }
            else
            {
                CoroutineMgr.StartCoroutineEx(TweenPlayerList(new Vector3(275, 0, 0), 0));
            }
        }
    }
    /// <summary>
    /// The busy flag covers the whole 0.25 s tween. The in-view state flips only after the wait, so
    /// it reflects where the list ended up.
    /// </summary>
    private IEnumerator TweenPlayerList(Vector3 iTargetPosition, float iTargetAlpha)
    {
        m_IsTweenPlayerList = true;
        TweenPosition.Begin(m_Transform_BattleListUI_PlayerList.gameObject, 0.25f, iTargetPosition);
        TweenAlpha.Begin(m_Transform_BattleListUI_PlayerListAlpha.gameObject, 0.25f, iTargetAlpha);
        yield return new WaitForSeconds(0.25f);
        m_IsPlayerListInView = !m_IsPlayerListInView;
        m_IsTweenPlayerList = false;
    }
    /// <summary>
    /// Offers the attack buff only while the game is running, and only to the local player when
    /// that player is in BattleEngage with CurrentCombat above 0 and AttackBuff below 10. The first
    /// match opens the confirm box and ends the loop.
    /// </summary>
    public void OnClick_AttackBuff()
    {
        for (int i = 0; i < m_PlayerDataList_BattleEngage.Count; i++)
        {
            if (Singleton<GuildChallengeSingleton>.Inst.m_IsGameOver == false)
            {
                if (m_PlayerDataList_BattleEngage[i].PlayerID == Singleton<Role>.Inst.roleId)
                {
                    if (m_PlayerDataList_BattleEngage[i].CurrentCombat > 0)
                    {
                        if (m_PlayerDataList_BattleEngage[i].AttackBuff < 10)
                        {
                            CheckBox_AttackBuff(m_PlayerDataList_BattleEngage[i]);
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The player entry is passed as the callback parameter and comes back as iParam in
    /// Confirm_AttackBuff.
    /// </summary>
    public void CheckBox_AttackBuff(GuildChallengePlayerData iPlayerData)
    {
        UIs.OpenUI<UICheckBox>(Text.Get(518028), string.Format(Text.Get(518029), (byte)3), Text.Get(518026), Text.Get(518027), string.Empty, new UICheckBox.CheckCallback(Confirm_AttackBuff), iPlayerData);
    }
    /// <summary>
    /// The box closes for either result. On confirm, the target's 1-based position in the
    /// singleton's guild PlayerData becomes tToFlag, or 0 if not found. With m_IsForReal the mall
    /// consume request carries that value. Otherwise PurchaseCallBack runs at once with kind
    /// AttackBuff, buyer index 1 and that target, without the mall.
    /// </summary>
    private void Confirm_AttackBuff(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        if (iResult == UICheckBox.ECheckResult.EConfirm)
        {
            GuildChallengePlayerData tData = (GuildChallengePlayerData)iParam;
            byte tToFlag = 0;
            // For example, a match at PlayerData[2] gives tToFlag 3, which PurchaseCallBack turns
            // back into PlayerData[2].
            for (int i = 0; i < Singleton<GuildChallengeSingleton>.Inst.m_MyGuildData.PlayerData.Length; i++)
            {
                if (Singleton<GuildChallengeSingleton>.Inst.m_MyGuildData.PlayerData[i].PlayerID == tData.PlayerID)
                {
                    tToFlag = (byte)(i + 1);
                    break;
                }
            }

            if (Singleton<GuildChallengeSingleton>.Inst.m_IsForReal == true)
            {
                Singleton<Mall>.Inst.Send_UIConsume(EUISell.GuildChallengeAttackBuff, 1, 10, new UIConsumerParams[] {
                    new UIConsumerParams(tToFlag, 0)});
            }
            else
            {
                UIs.GetUI<UIGuildChallengePlayerList>().PurchaseCallBack((byte)EGuildChallengePurchaseKind.AttackBuff, 1, tToFlag);
            }
        }
    }
    /// <summary>
    /// Resurrection is offered only before game over, and only to a player with CurrentCombat 0,
    /// chances left and the countdown at or below 0.
    /// </summary>
    public void CheckBox_Resurrection(GuildChallengePlayerData iPlayerData)
    {
        if (Singleton<GuildChallengeSingleton>.Inst.m_IsGameOver == false)
        {
            if (iPlayerData.CurrentCombat == 0 && iPlayerData.ResurrectionChance > 0 && iPlayerData.ResurrectionCounting <= 0)
            {
                UIs.OpenUI<UICheckBox>(Text.Get(518024), Text.Get(518025), Text.Get(518026), Text.Get(518027), string.Empty, new UICheckBox.CheckCallback(Confirm_Resurrection), iPlayerData);
            }
        }
    }
    /// <summary>
    /// Same flow as Confirm_AttackBuff, but for a resurrection purchase.
    /// </summary>
    private void Confirm_Resurrection(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        if (iResult == UICheckBox.ECheckResult.EConfirm)
        {
            GuildChallengePlayerData tData = (GuildChallengePlayerData)iParam;
            byte tToFlag = 0;
            for (int i = 0; i < Singleton<GuildChallengeSingleton>.Inst.m_MyGuildData.PlayerData.Length; i++)
            {
                if (Singleton<GuildChallengeSingleton>.Inst.m_MyGuildData.PlayerData[i].PlayerID == tData.PlayerID)
                {
                    tToFlag = (byte)(i + 1);
                    break;
                }
            }
            if (Singleton<GuildChallengeSingleton>.Inst.m_IsForReal == true)
            {
                Singleton<Mall>.Inst.Send_UIConsume(EUISell.GuildChallengeResurrection, 1, 10, new UIConsumerParams[] {
                    new UIConsumerParams(tToFlag, 0)});
            }
            else
            {
                UIs.GetUI<UIGuildChallengePlayerList>().PurchaseCallBack((byte)EGuildChallengePurchaseKind.Resurrection, 1, tToFlag);
            }
        }
    }
    /// <summary>
    /// Switching pages first stops any spring scrolling and snaps both panels back to their resting
    /// position and clip offset, so the new list starts at the top. The clicked button's index
    /// becomes m_PlayerListState; its tab turns white, and the others get a transparent background
    /// and brown text. An object that matches no button leaves the state unchanged, but all tabs
    /// are still shown unselected and the list is redrawn.
    /// </summary>
    public void OnClick_PageButton(GameObject iObj)
    {
        if (m_Panel_MainListUI.transform.GetComponent<SpringPanel>())
        {
            m_Panel_MainListUI.transform.GetComponent<SpringPanel>().enabled = false;
        }
        if (m_Panel_BattleListUI.transform.GetComponent<SpringPanel>())
        {
            m_Panel_BattleListUI.transform.GetComponent<SpringPanel>().enabled = false;
        }
        m_Panel_MainListUI.transform.localPosition = new Vector3(0, -20, 0);
        m_Panel_BattleListUI.transform.localPosition = new Vector3(190, -40, 0);
        m_Panel_MainListUI.clipOffset = Vector2.zero;
        m_Panel_BattleListUI.clipOffset = Vector2.zero;
        for (int i = 0; i < m_Button_Page.Length; i++)
        {
            if (iObj == m_Button_Page[i].gameObject)
            {
                m_PlayerListState = (EGuildChallengePlayerListState)i;
                m_Button_Page[i].defaultColor = Color.white;
                m_Label_Page[i].color = Color.white;
            }
            else
            {
                m_Button_Page[i].defaultColor = new Color32(255, 255, 255, 0);
                m_Label_Page[i].color = new Color32(139, 109, 79, 255);
            }
        }
        RefreshInfomation();
    }
    #endregion
    #endregion

    #region Player Data
    #region Slot Info
    /// <summary>
    /// Rebuilds every player list from the singleton's latest player list data. m_MyGuildIndex is a
    /// 1-based index into TeamArray, and the chosen team becomes both the singleton's m_MyGuildData
    /// and m_MyGuild. The battle clock is cancelled first and restarted only in the battle view, so
    /// repeated calls never stack timers.
    /// </summary>
    public void UpdateInfomation()
    {
        CancelInvoke("InvokeBattleEndCounting");

        m_PlayerDataList_MainEngage.Clear();
        m_PlayerDataList_MainResurrection.Clear();
        m_PlayerDataList_MainDead.Clear();
        m_PlayerDataList_BattleEngage.Clear();
        m_PlayerDataList_BattleResurrection.Clear();

        Singleton<GuildChallengeSingleton>.Inst.m_MyGuildData = Singleton<GuildChallengeSingleton>.Inst.m_PlayerListTotalData.TeamArray[Singleton<GuildChallengeSingleton>.Inst.m_MyGuildIndex - 1];
        m_MyGuild = Singleton<GuildChallengeSingleton>.Inst.m_MyGuildData;

        m_Myself = new GuildChallengePlayerData();
        m_OtherPlayer = new GuildChallengePlayerData();

        for (int i = 0; i < m_MyGuild.PlayerData.Length; i++)
        {
            if (m_MyGuild.PlayerData[i].PlayerID == Singleton<Role>.Inst.roleId)
            {
                m_Myself = m_MyGuild.PlayerData[i];
                break;
            }
        }
        if (m_Transform_BattleListUI.gameObject.activeSelf)
        {
            // Shows the local player's attack buff count times 3 and the remaining resurrection
            // chances.
            m_Label_AttackBuff.text = string.Format(Text.Get(518052), m_Myself.AttackBuff * 3);
            m_Label_ResurrectionChance.text = string.Format(Text.Get(518071), m_Myself.ResurrectionChance);
            InvokeRepeating("InvokeBattleEndCounting", 0, 1);
        }
        // Engaged players come first, then ready players, both into the two engage lists. For
        // example, EngageGroup {2,0} with ReadyGroup {5} lists PlayerData[1] and then
        // PlayerData[4].
        for (int i = 0; i < m_MyGuild.EngageGroup.Length; i++)
        {
            if (m_MyGuild.EngageGroup[i] != 0)
            {
                m_PlayerDataList_MainEngage.Add(m_MyGuild.PlayerData[m_MyGuild.EngageGroup[i] - 1]);
                m_PlayerDataList_BattleEngage.Add(m_MyGuild.PlayerData[m_MyGuild.EngageGroup[i] - 1]);
            }
        }

        for (int i = 0; i < m_MyGuild.ReadyGroup.Length; i++)
        {
            if (m_MyGuild.ReadyGroup[i] != 0)
            {
                m_PlayerDataList_MainEngage.Add(m_MyGuild.PlayerData[m_MyGuild.ReadyGroup[i] - 1]);
                m_PlayerDataList_BattleEngage.Add(m_MyGuild.PlayerData[m_MyGuild.ReadyGroup[i] - 1]);
            }
        }
        // The local player is listed first in the resurrection and dead lists. It is added here
        // before the DeadGroup loop, which skips the local role id so the player is not listed
        // twice. This check does not require the player to be in DeadGroup.
        if (m_Myself.PlayerID != 0 && m_Myself.CurrentCombat == 0 && m_Myself.ResurrectionChance > 0)
        {
            m_PlayerDataList_MainResurrection.Add(m_Myself);
            m_PlayerDataList_BattleResurrection.Add(m_Myself);
        }
        for (int i = 0; i < m_MyGuild.DeadGroup.Length; i++)
        {
            if (m_MyGuild.DeadGroup[i] != 0)
            {
                m_OtherPlayer = m_MyGuild.PlayerData[m_MyGuild.DeadGroup[i] - 1];
                if (m_OtherPlayer.PlayerID != Singleton<Role>.Inst.roleId && m_OtherPlayer.CurrentCombat == 0 && m_OtherPlayer.ResurrectionChance > 0)
                {
                    m_PlayerDataList_MainResurrection.Add(m_OtherPlayer);
                    m_PlayerDataList_BattleResurrection.Add(m_OtherPlayer);
                }
            }
        }

        // The local player goes to the dead list at exactly 0 chances, and others at 0 or below.
        // Only the main view has a dead list.
        if (m_Myself.PlayerID != 0 && m_Myself.CurrentCombat == 0 && m_Myself.ResurrectionChance == 0)
        {
            m_PlayerDataList_MainDead.Add(m_Myself);
        }
        for (int i = 0; i < m_MyGuild.DeadGroup.Length; i++)
        {
            if (m_MyGuild.DeadGroup[i] != 0)
            {
                m_OtherPlayer = m_MyGuild.PlayerData[m_MyGuild.DeadGroup[i] - 1];
                if (m_OtherPlayer.PlayerID != Singleton<Role>.Inst.roleId && m_OtherPlayer.CurrentCombat == 0 && m_OtherPlayer.ResurrectionChance <= 0)
                {
                    m_PlayerDataList_MainDead.Add(m_OtherPlayer);
                }
            }
        }
        // The template frames are hidden after drawing; ShowInfomation activates only their
        // clones.
        RefreshInfomation();
        m_DragBase_MainListUI.SetActive(false);
        m_DragBase_BattleListUI.SetActive(false);
    }
    /// <summary>
    /// Draws the list for the current page. Main pages also set the header: the guild attack bonus
    /// (the society's GuildPvp build value divided by 100), the local player's resurrection
    /// chances, or nothing. Battle pages leave the header labels untouched.
    /// </summary>
    public void RefreshInfomation()
    {
        switch (m_PlayerListState)
        {
            case EGuildChallengePlayerListState.Main_Engage:
                m_Label_GuildAttackBuffText.text = Text.Get(518019);
                m_Label_GuildAttackBuff.text = string.Format(Text.Get(518052), Singleton<Society>.Inst.GetCurBuildVaule(EBuildKind.GuildPvp) / 100);
                m_Transform_GuildAttackBuff.gameObject.SetActive(true);
                ShowInfomation(m_PlayerDataList_MainEngage, m_PlayerFrameList_MainListUI, m_DragBase_MainListUI);
                break;
            case EGuildChallengePlayerListState.Main_Resurrection:
                m_Label_GuildAttackBuffText.text = string.Format(Text.Get(518071), m_Myself.ResurrectionChance);
                m_Transform_GuildAttackBuff.gameObject.SetActive(false);
                ShowInfomation(m_PlayerDataList_MainResurrection, m_PlayerFrameList_MainListUI, m_DragBase_MainListUI);
                break;
            case EGuildChallengePlayerListState.Main_Dead:
                m_Label_GuildAttackBuffText.text = string.Empty;
                m_Transform_GuildAttackBuff.gameObject.SetActive(false);
                ShowInfomation(m_PlayerDataList_MainDead, m_PlayerFrameList_MainListUI, m_DragBase_MainListUI);
                break;
            case EGuildChallengePlayerListState.Battle_Engage:
                ShowInfomation(m_PlayerDataList_BattleEngage, m_PlayerFrameList_BattleListUI, m_DragBase_BattleListUI);
                break;
            case EGuildChallengePlayerListState.Battle_Resurrection:
                ShowInfomation(m_PlayerDataList_BattleResurrection, m_PlayerFrameList_BattleListUI, m_DragBase_BattleListUI);
                break;
        }
    }
    /// <summary>
    /// First stops all recorded frame animations and disables their tweens, since a running tween
    /// would otherwise move the rebuilt layout again. Frame i then shows data entry i at its
    /// computed slot with its rotation reset. Missing frames are cloned from iDragBase under the
    /// same parent at unit scale, and surplus frames are hidden rather than destroyed.
    /// </summary>
    private void ShowInfomation(List<GuildChallengePlayerData> iPlayerDateList, List<MGuildChallengePlayerFrame> iPlayerFrameList, GameObject iDragBase)
    {
        #region Coroutine and Tween Controller
        for (int i = 0; i < m_CoroutineController.Count; i++)
        {
            StopCoroutine(m_CoroutineController[i]);
        }
        for (int i = 0; i < m_TweenRotationController.Count; i++)
        {
            // Tweens whose frames were already destroyed are skipped, because Unity objects
            // compare equal to null once destroyed.
            if (m_TweenRotationController[i] != null)
            {
                m_TweenRotationController[i].enabled = false;
            }
        }
        for (int i = 0; i < m_TweenPositionController.Count; i++)
        {
            if (m_TweenPositionController[i] != null)
            {
                m_TweenPositionController[i].enabled = false;
            }
        }
        m_CoroutineController.Clear();
        m_TweenRotationController.Clear();
        m_TweenPositionController.Clear();
        #endregion

        int tIndex;
        for (tIndex = 0; tIndex < iPlayerDateList.Count; tIndex++)
        {
            if (tIndex >= iPlayerFrameList.Count)
            {
                GameObject tDragFrame = Instantiate(iDragBase) as GameObject;
                iPlayerFrameList.Add(tDragFrame.GetComponent<MGuildChallengePlayerFrame>());
                iPlayerFrameList[tIndex].transform.parent = iDragBase.transform.parent;
                iPlayerFrameList[tIndex].transform.localScale = Vector3.one;
            }
            iPlayerFrameList[tIndex].transform.localPosition = GetPlayerFrameLocalPosition(tIndex);
            iPlayerFrameList[tIndex].transform.localRotation = Quaternion.identity;
            iPlayerFrameList[tIndex].SetPlayerData(m_PlayerListState, iPlayerDateList[tIndex]);
            iPlayerFrameList[tIndex].gameObject.SetActive(true);
        }
        for (; tIndex < iPlayerFrameList.Count; tIndex++)
        {
            iPlayerFrameList[tIndex].gameObject.SetActive(false);
        }
        switch (m_PlayerListState)
        {
            case EGuildChallengePlayerListState.Main_Engage:
            case EGuildChallengePlayerListState.Main_Resurrection:
            case EGuildChallengePlayerListState.Main_Dead:
                // Scrolling is enabled only past what fits: 9 frames (three rows of three) in the
                // main grid and 5 in the battle column. The count used is the size of the frame
                // pool.
                m_ScrollView_MainListUI.enabled = iPlayerFrameList.Count > 9;
                break;
            case EGuildChallengePlayerListState.Battle_Engage:
            case EGuildChallengePlayerListState.Battle_Resurrection:
                m_ScrollView_BattleListUI.enabled = iPlayerFrameList.Count > 5;
                break;
        }
    }
    #endregion

    #region Buy things……
    /// <summary>
    /// iPurchaseFrom and iPurchaseTo are 1-based indexes into m_MyGuild.PlayerData, matching the
    /// tToFlag built by the confirm handlers, so both must be at least 1. The center message has
    /// its own wording when the local player is the target; otherwise it names the buyer and the
    /// target.
    /// </summary>
    public void PurchaseCallBack(byte iPurchaseKind, byte iPurchaseFrom, byte iPurchaseTo)
    {
        GuildChallengePlayerData tToPlayerData = m_MyGuild.PlayerData[iPurchaseTo - 1];
        GuildChallengePlayerData tFromPlayerData = m_MyGuild.PlayerData[iPurchaseFrom - 1];

        if (iPurchaseKind == (byte)EGuildChallengePurchaseKind.AttackBuff)
        {
            if (tToPlayerData.PlayerID == Singleton<Role>.Inst.roleId)
            {
                UIs.AddCenterMessage(Text.Get(518069));
            }
            else
            {
                UIs.AddCenterMessage(string.Format(Text.Get(518066), tFromPlayerData.PlayerName, tToPlayerData.PlayerName));
            }
        }

        if (iPurchaseKind == (byte)EGuildChallengePurchaseKind.Resurrection)
        {
            if (tToPlayerData.PlayerID == Singleton<Role>.Inst.roleId)
            {
                UIs.AddCenterMessage(Text.Get(518070));
            }
            else
            {
                UIs.AddCenterMessage(string.Format(Text.Get(518067), tFromPlayerData.PlayerName, tToPlayerData.PlayerName));
            }
        }

        // Main pages only request fresh data. Battle pages send the request tagged Purchase and
        // also apply the purchase to the local battle lists right away, so the screen changes
        // without waiting for a data refresh.
        switch (m_PlayerListState)
        {
            case EGuildChallengePlayerListState.Main_Engage:
            case EGuildChallengePlayerListState.Main_Resurrection:
            case EGuildChallengePlayerListState.Main_Dead:
                Singleton<GuildChallengeSingleton>.Inst.m_AskDataState = EGuildChallengeAskDataState.PlayerListUI;
                Singleton<GuildChallengeSingleton>.Inst.SendGuildChallengeDataRequest();
                break;
            case EGuildChallengePlayerListState.Battle_Engage:
            case EGuildChallengePlayerListState.Battle_Resurrection:
                Singleton<GuildChallengeSingleton>.Inst.m_AskDataState = EGuildChallengeAskDataState.Purchase;
                Singleton<GuildChallengeSingleton>.Inst.SendGuildChallengeDataRequest();
                if (iPurchaseKind == (byte)EGuildChallengePurchaseKind.AttackBuff)
                {
                    for (int i = 0; i < m_PlayerDataList_BattleEngage.Count; i++)
                    {
                        if (m_PlayerDataList_BattleEngage[i].PlayerID == tToPlayerData.PlayerID)
                        {
                            // tToPlayerData is replaced with the list entry so the frame below
                            // shows the raised buff. If the target is not in BattleEngage, the
                            // frame loop gets the guild's entry unchanged.
                            tToPlayerData = m_PlayerDataList_BattleEngage[i];
                            tToPlayerData.AttackBuff++;
                            m_PlayerDataList_BattleEngage[i] = tToPlayerData;
                            if (tToPlayerData.PlayerID == Singleton<Role>.Inst.roleId)
                            {
                                m_Label_AttackBuff.text = string.Format(Text.Get(518052), m_PlayerDataList_BattleEngage[i].AttackBuff * 3);
                            }
                            break;
                        }
                    }
                    for (int i = 0; i < m_PlayerFrameList_BattleListUI.Count; i++)
                    {
                        if (m_PlayerFrameList_BattleListUI[i].m_PlayerData.PlayerID == tToPlayerData.PlayerID)
                        {
                            m_PlayerFrameList_BattleListUI[i].SetPlayerData(m_PlayerListState, tToPlayerData);
                            break;
                        }
                    }
                }
                if (iPurchaseKind == (byte)EGuildChallengePurchaseKind.Resurrection)
                {
                    for (int i = 0; i < m_PlayerDataList_BattleResurrection.Count; i++)
                    {
                        if (m_PlayerDataList_BattleResurrection[i].PlayerID == tToPlayerData.PlayerID)
                        {
                            tToPlayerData = m_PlayerDataList_BattleResurrection[i];
                            // Restores CurrentCombat to OriginCombat and spends one chance.
                            // DeadGuyReturn then moves the entry to BattleEngage and removes it
                            // from this list, so the loop must stop right after.
                            tToPlayerData.CurrentCombat = tToPlayerData.OriginCombat;
                            tToPlayerData.ResurrectionChance--;
                            m_PlayerDataList_BattleResurrection[i] = tToPlayerData;
                            if (tToPlayerData.PlayerID == Singleton<Role>.Inst.roleId)
                            {
                                m_Label_ResurrectionChance.text = string.Format(Text.Get(518071), m_PlayerDataList_BattleResurrection[i].ResurrectionChance);
                            }
                            DeadGuyReturn(m_PlayerDataList_BattleResurrection[i]);
                            break;
                        }
                    }
                }
                break;
        }
    }
    #endregion

    #region Exit
    /// <summary>
    /// Stops the data polling and closes the screen.
    /// </summary>
    public void OnClick_PreviousButton_MainUI()
    {
        CancelInvoke("InvokeAskForDataPlayerListUI");
        CancelInvoke("InvokeResurrectionCounting");
        UIs.CloseUI<UIGuildChallengePlayerList>();
    }
    /// <summary>
    /// Stops the data polling and leaves the battleground through the singleton's exit coroutine,
    /// which runs on CoroutineMgr rather than on this component.
    /// </summary>
    public void OnClick_PreviousButton_BattleUI()
    {
        CancelInvoke("InvokeAskForDataPlayerListUI");
        CancelInvoke("InvokeResurrectionCounting");
        CoroutineMgr.StartCoroutineEx(Singleton<GuildChallengeSingleton>.Inst.ExitBattleGround());
    }
    #endregion

    #region Other
    /// <summary>
    /// Main pages use a three-column grid: column iIndex % 3 sits at x -325, 0 or 325, and row
    /// iIndex / 3 steps down 120 from y 120, so index 4 is at (0, 0). Battle pages use one column
    /// at x 165 stepping down 85 from y 190, so index 2 is at (165, 20). The battle coroutines'
    /// shift of +85 therefore moves a frame up exactly one slot.
    /// </summary>
    private Vector3 GetPlayerFrameLocalPosition(int iIndex)
    {
        switch (m_PlayerListState)
        {
            case EGuildChallengePlayerListState.Main_Engage:
            case EGuildChallengePlayerListState.Main_Resurrection:
            case EGuildChallengePlayerListState.Main_Dead:
                return new Vector3(-325 + 325 * (iIndex % 3), 120 - 120 * (iIndex / 3), 0);
            case EGuildChallengePlayerListState.Battle_Engage:
            case EGuildChallengePlayerListState.Battle_Resurrection:
                return new Vector3(165, 190 - 85 * iIndex, 0);
        }
        // Any other state value places the frame at the origin.
        return Vector3.zero;
    }
    #endregion
    #endregion
}
