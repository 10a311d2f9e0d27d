/*
 * Drives the info panel for a world random event. It is opened with a WorldRandomEventData, looks
 * up the event's world and starting stage, and shows the background, texts and up to five rewards.
 * It also lists the first saved team with a leader choice and a friend helper. FixedUpdate polls
 * UIWorldRandomEventHUD for the time left and closes the panel when that text comes back empty.
 * Challenge, ignore and team-update requests go out through ClientSocket, and the two Receive
 * methods handle the server replies.
 */
using System;
using UnityEngine;

public class UIWorldRandomEventInfo : UIController
{
    #region Inspector Settings

    private const string RewardItemName_Prefix = "Reward_";
    private const string TeamHeroName_Prefix = "TeamHero_";
    private const string HelperHeroName_Prefix = "Helper_";
    /// <summary>
    /// Number of reward frames built in InitRewardItem; UpdateStageInfo stops filling after this
    /// many non-empty treasures, and m_RewardItemPos must hold at least this many slots.
    /// </summary>
    private const int RewardItem_Max = 5;

    public UITexture m_TextureBG;
    public UILabel m_LabelStageTitle;
    public UILabel m_LabelStageTitleInfo;
    public UILabel m_LabelStageInfo;
    public UILabel m_LabelEnergyCost;

    public UILabel m_LabelStageLeftTime;
    public UILabel m_LabelStageLeftTimeValue;

    public GameObject[] m_RewardItemPos;
    private UIItemFrame[] m_RewardItemFrame;

    public UILabel m_LabelTeamBattlePowerValue;

    public GameObject[] m_TeamHeroIconPos;
    private UIHeroFrame[] m_TeamHeroFrame;

    public GameObject m_HelperHeroIconPos;
    private UIHeroFrame m_HelperHeroFrame;

    public UILabel m_LabelLeaderBonusAttributes;

    public UIButton m_BtnClose;

    public UIButton m_BtnChallenge;
    public UILabel m_LabelChallenge;

    public UIButton m_BtnIgnore;
    public UILabel m_LabelIgnore;

    public UIButton m_EditTeam;

    #endregion

    #region Components

    private bool                m_IsInit;
    private WorldRandomEventData m_CurrStageEventData;
    private WorldData           m_CurrWorldData;
    private StageData           m_CurrStageData;

    /// <summary>
    /// Index into m_TeamHeroFrame of the frame marked as leader; it is -1 until OnClick_SetLeader
    /// runs and is reset to -1 on close.
    /// </summary>
    private int                 m_CurrLeaderHeroIndex = -1;
    /// <summary>
    /// Hero ID last applied as leader. UpdateLeaderEffect returns early when it matches, so
    /// resetting it to -1 on close makes the next open redraw the leader text.
    /// </summary>
    private int                 m_CurrLeaderHeroID = -1;

    private ERandomEventType    m_CurrEventType;    

    /// <summary>
    /// Helper choice sent with the challenge request; Callback_SetHelperFrame sets all three to
    /// zero when no friend is given.
    /// </summary>
    private byte                m_HelperPlayerIndex;
    private uint                m_HelperPlayerID;
    private byte                m_HelperPlayerHeroID;

    private uint[]              m_UsedTeam;         //養成隊伍 HeroID

    #endregion

    #region Save Data

    /// <summary>
    /// Set by OnClick_CloseUI; together with m_HasEditTeam it decides in OnCloseUI whether the team
    /// order is uploaded.
    /// </summary>
    private bool                m_IsManualLeave;
    private bool                m_HasEditTeam;

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Event ID of the last challenge the server accepted. It is static, so the value stays
    /// available after this panel closes.
    /// </summary>
    public static ushort m_LatestSelectEvent = 0;
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        Init();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        // The event data must be the first parameter; the as cast yields null for any other type.
        m_CurrStageEventData = paramList[0] as WorldRandomEventData;

        DisplayEventStageInfo();
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        // The team is uploaded only when the close came through OnClick_CloseUI and a leader
        // change has marked the team as edited. Both flags are cleared only after that upload is
        // sent.
        if (m_IsManualLeave)
		{
			if(m_HasEditTeam)
			{
            	SendProtocol_UpdateTeamInfo();
					
				m_IsManualLeave = false;
				m_HasEditTeam = false;
			}
		}

        m_CurrLeaderHeroIndex = -1;
        m_CurrLeaderHeroID = -1;

        // Stops FixedUpdate from polling while the panel is closed; UpdateStageInfo turns polling
        // back on.
        m_IsStartSyncTime = false;

        // Closes the main interface that DisplayEventStageInfo opened, so the two are shown and
        // hidden together.
        UIs.CloseUI<UIMain_interface>();

        return base.OnCloseUI(paramList);
    }

    private bool m_IsStartSyncTime;

    private void FixedUpdate()
    {
        if (m_IsStartSyncTime)
        {
            // Runs on every physics step while polling is on, asking the HUD for the formatted
            // time left for this event type.
            m_LabelStageLeftTimeValue.text = UIs.GetUI<UIWorldRandomEventHUD>().Query_EventLeftTime(m_CurrEventType);

            // An empty string is taken as the event having ended, and the panel closes itself as
            // if closed by hand, which also clears the world map popup.
            if (m_LabelStageLeftTimeValue.text == string.Empty)
            {
                OnClick_CloseUI();
            }
        }
    }

    private void Init()
    {
        // Both frame sets are built once after load; UpdateStageInfo and UpdateTeamInfo only
        // refill them and so must run after this.
        InitRewardItem();
        InitTeamHero();
    }

    #endregion 

    #region Methods

    private void InitRewardItem()
    {
        // Builds one item frame per reward slot, named Reward_0 to Reward_4. Both each frame and
        // its slot start hidden.
        m_RewardItemFrame = new UIItemFrame[RewardItem_Max];        

        for (int i = 0; i < m_RewardItemFrame.Length; i++)
        {
            GameObject iItemObj = UIs.GetUI<UIFrame>().GetItemFrameObj
                (false, false, false, false, false, false, false, false);

            GameObject iItemPos = m_RewardItemPos[i];

            iItemObj.FollowParent(iItemPos, string.Format("{0}{1}", RewardItemName_Prefix, i));

            iItemObj.SetActive(false);
            iItemPos.SetActive(false);

            m_RewardItemFrame[i] = iItemObj.GetComponent<UIItemFrame>();
        }        
    }

    private void InitTeamHero()
    {
        // One hero frame per icon position, named TeamHero_0 upward. The array size follows
        // m_TeamHeroIconPos, not the team size.
        m_TeamHeroFrame = new UIHeroFrame[m_TeamHeroIconPos.Length];        

        GameObject pHeroObj;

        for (int i = 0; i < m_TeamHeroFrame.Length; i++)
        {
            pHeroObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();

            GameObject pHeroPos = m_TeamHeroIconPos[i];

            pHeroObj.GiveNewParent(pHeroPos, string.Format("{0}{1}", TeamHeroName_Prefix, i));

            // A click goes through the one-argument OnClick_SetLeader, which shows the leader
            // message and marks the team as edited.
            UIEventListener.Get(pHeroObj).onClick = OnClick_SetLeader;

            m_TeamHeroFrame[i] = pHeroObj.GetComponent<UIHeroFrame>();
        }

        // 好友協助戰士

        pHeroObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        // A single helper frame sits at the helper position; clicking it opens the friend picker.
        pHeroObj.GiveNewParent(m_HelperHeroIconPos, HelperHeroName_Prefix);
        UIEventListener.Get(pHeroObj).onClick = OnClick_ReplaceHelper;

        m_HelperHeroFrame = pHeroObj.GetComponent<UIHeroFrame>();
    }

    private void DisplayEventStageInfo()
    {
        // The order matters: UpdateStageInfo sets the title line, and UpdateTeamInfo then appends
        // the average level to it.
        UpdateStageInfo();
        UpdateTeamInfo();
        UIs.OpenUI<UIMain_interface>();
    }

    private void UpdateStageInfo()
    {
        // The event ID is the key into WorldDataDic, and that world's StartStage is the key into
        // the stage table.
        bool iHasWorldData = Data.Inst.WorldDataDic.TryGetValue(m_CurrStageEventData.EventID, out m_CurrWorldData);
        bool iHasStageData = Data.Inst.stageData.TryGetValue(m_CurrWorldData.StartStage, out m_CurrStageData);

        // If either lookup fails, the panel closes itself and nothing else is filled in or
        // started.
        if (iHasWorldData == false || iHasStageData == false)
        {
            UIs.CloseUI<UIWorldRandomEventInfo>();
            return;
        }        

        TextureManager.Load(m_CurrWorldData.StageBGName, m_TextureBG);

        m_LabelStageTitle.text = Text.Get(m_CurrWorldData.AreaName);
        m_LabelStageTitleInfo.text = string.Format(Text.Get(2029), m_CurrStageData.m_AdviceLevel);
        m_LabelStageInfo.text = Text.Get(m_CurrStageData.m_StorySummary);
        m_LabelEnergyCost.text = string.Format("x{0}", m_CurrStageData.m_Energy);
       
        StageTresure[] pTreasure = m_CurrStageData.m_ArrayTresureInfo;
        StageTresure pSingleTreasure;        

        int index = 0;

        // Every reward frame is hidden first, so frames left from an earlier event with more
        // rewards do not stay visible.
        for (int i = 0; i < m_RewardItemFrame.Length; i++)
        {
            m_RewardItemFrame[i].SetActive(false);
        }

        // Entries with ID 0 are skipped and the rest are packed into consecutive frames. For
        // example, treasure IDs 5, 0, 7 fill frames 0 and 1 and leave frames 2 to 4 hidden.
        for (int i = 0; i < pTreasure.Length; i++)
        {
            pSingleTreasure = pTreasure[i];

            if (pSingleTreasure.m_ID != 0)
            {
                m_RewardItemFrame[index].SetStageInfoItem(pSingleTreasure);
                m_RewardItemFrame[index].SetActive(true);

                ++index;

                if (index >= RewardItem_Max) { break; }
            }            
        }

        // The world's Type picks which countdown the HUD reports, and the flag starts the
        // FixedUpdate polling.
        m_CurrEventType = (ERandomEventType)m_CurrWorldData.Type;
        m_IsStartSyncTime = true;
    }

    private void UpdateTeamInfo()
    {               
        m_LabelTeamBattlePowerValue.text = Warrior.Inst.Query_PlayerPowerValue(ETeamIndex.Stage).ToString();

        // The team shown and later edited is always the first saved team's hero ID array.
        m_UsedTeam = Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy;

        uint iHeroID;
        UIHeroFrame iUIHeroFrame;

        int iTotalLevel = 0;
        int iHeroCount = 0;

        for (int i = 0; i < m_TeamHeroFrame.Length; i++)
        {
            // The team array must have at least as many entries as there are team frames.
            iHeroID = m_UsedTeam[i];
            iUIHeroFrame = m_TeamHeroFrame[i];
            iUIHeroFrame.SetRandomEventStageHero(iHeroID);

            WarriorSaveData iWarriorSaveData = Warrior.Inst.GetWarriorByID((ushort)iHeroID);

            // Only slots whose warrior has a non-zero npcId count toward the average level.
            if (iWarriorSaveData.npcId != 0)
            {
                iTotalLevel += iWarriorSaveData.level;
                iHeroCount++;
            }

        }

        // Appends the average level of the counted heroes after full-width spaces. The division is
        // integer, so levels 30 and 25 give 55 / 2 = 27.
        m_LabelStageTitleInfo.text += string.Format("　　{0}", string.Format(Text.Get(2274), (int)Mathf.Floor(iTotalLevel / iHeroCount)));  

        // Asks the friend team data for the current helper; Callback_SetHelperFrame receives the
        // result and treats null as no helper.
        F_TEAMData.Inst.CheckHelp(Callback_SetHelperFrame);

        // Picks the first frame as leader with no center message and without marking the team as
        // edited, so this default choice does not by itself cause an upload.
        OnClick_SetLeader(m_TeamHeroFrame[0].gameObject, false, false);
    }

    /// <summary>
    /// Reached both from F_TEAMData.CheckHelp and from the UIF_TEAM picker. A null friend zeroes
    /// the helper fields; otherwise the friend's index, role ID and first leader hero are recorded,
    /// and the frame is redrawn either way.
    /// </summary>
    private void Callback_SetHelperFrame(FriendSaveData iData, byte iIndex = 0, bool iIsJoinFriend = false)
    {
        if (iData == null)
        {
            m_HelperPlayerIndex = 0;
            m_HelperPlayerID = 0;
            m_HelperPlayerHeroID = 0;
        }

        if (iData != null)
        {
            m_HelperPlayerIndex = iIndex;
            m_HelperPlayerID = iData.roleId;
            m_HelperPlayerHeroID = iData.LeaderHero[0].HeroID;
        }

        m_HelperHeroFrame.SetRandomEventStageHelper(iData, true);
    }

    private void UpdateLeaderEffect(bool iIsShowCenterMessage = true, bool iHasEditTeam = true)
    {
        // Reads the hero at the index chosen in OnClick_SetLeader. If that hero is already the
        // applied leader, nothing changes, including m_HasEditTeam.
        int iHeroID = (int)Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[m_CurrLeaderHeroIndex];

        if (iHeroID == m_CurrLeaderHeroID) { return; }

        HeroData iHeroData;
        WarriorSaveData iWarriorSaveData = Warrior.Inst.GetWarriorByID((byte)iHeroID);

        // A missing hero definition logs a warning and leaves the previous leader text, leader ID
        // and edit flag in place.
        if (Data.Inst.m_HeroData.TryGetValue((byte)iHeroID, out iHeroData) == false)
        {
            D.LogWarning("Hero Data Error.");
            return;
        }

        m_LabelLeaderBonusAttributes.text = iWarriorSaveData.GetCaptionEffectDescription();

        if (iIsShowCenterMessage)
        {
            UIs.AddCenterMessage(string.Format(Text.Get(2377), WarriorUtil.NpcName(iWarriorSaveData, false)), false);
        }
                        
        // Recording the ID makes later clicks on the same hero return early above.
        m_CurrLeaderHeroID = iHeroID;
		m_HasEditTeam = iHasEditTeam;
    }

    private void Helper_UpdateTeamLeader()
    {
        // Moves the chosen leader to slot 0 by swapping it with the hero there. For example, team
        // [4, 9, 2] with the leader at index 2 becomes [2, 9, 4], and the leader index becomes 0.
        uint leaderID = m_UsedTeam[0];

        // If the leader is already first, there is nothing to swap and the index is left as it is.
        if (m_CurrLeaderHeroID == leaderID)
            return;

        m_UsedTeam[0] = (uint)m_CurrLeaderHeroID;
        m_UsedTeam[m_CurrLeaderHeroIndex] = leaderID;
        m_CurrLeaderHeroIndex = 0;
    }

    private void Helper_SaveBeforeFightInfo()
    {
        // Before the fight, stores the player's level and exp and the npcId, level, exp and star
        // of the first three team heroes in Role data. Holders are created on first use, and the
        // team needs at least three entries.
        if (Role.Inst.m_PlayerInfo == null)
        {
            Role.Inst.m_PlayerInfo = new InfoTmpData();
        }
        Role.Inst.m_PlayerInfo.SetData(0, Role.Inst.roleData.level, Role.Inst.roleData.exp, 0);

        for (int i = 0; i < 3; ++i)
        {
            if (Role.Inst.m_WarriorInfoAy[i] == null)
            {
                Role.Inst.m_WarriorInfoAy[i] = new InfoTmpData();
            }                

            WarriorSaveData _TeamHeroWarrior = Warrior.Inst.GetWarriorByID((ushort)m_UsedTeam[i]);

            Role.Inst.m_WarriorInfoAy[i].SetData(_TeamHeroWarrior.npcId, _TeamHeroWarrior.level
                                                , _TeamHeroWarrior.exp, _TeamHeroWarrior.star);
        }
    }

    public void OnClick_CloseUI()
    {
        // Marks the close as manual so OnCloseUI may upload team edits, then closes this panel and
        // clears the world map popup.
        m_IsManualLeave = true;
        UIs.CloseUI<UIWorldRandomEventInfo>();
        UIs.GetUI<UIWorldMap>().Popup_Clear();
    }

    public void OnClick_ChallengeEvent()
    {
        D.LogWarning("OnClick_ChallengeEvent.");        

        // Checks run in this order: event end time against server time, bag space, then energy.
        // Any failure stops before the pre-fight data is saved or a request is sent.
        bool pIsValidTime = Role.Inst.serverDateTime < m_CurrStageEventData.EventEndTime;

        if (pIsValidTime == false)
        {
            D.LogError("Time Out.");
            return;
        }

        if (Bag.Inst.IsBagFull())
        {
            Bag.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }

        // Energy equal to the stage cost is enough.
        bool pIsValidEnergy = Role.Inst.roleData.physical >= m_CurrStageData.m_Energy;

        if (pIsValidEnergy == false)
        {
            UIObtain.Show_NoPhysical();
            return;
        }        

        Helper_SaveBeforeFightInfo();

        SendProtocol_ChallengeEvent();
    }

    public void OnClick_IgnoreEvent()
    {
        D.LogWarning("OnClick_IgnoreEvent.");

        SendProtocol_IgnoreEvent();
    }

    public void OnClick_EditTeam()
    {
        D.LogWarning("OnClick_EditTeam.");

        // Puts the leader first in the team array before that array is handed to UITeam.
        Helper_UpdateTeamLeader();

        UIs.CloseUI<UIWorldRandomEventInfo>();
        Singleton<WorldMapMgr>.Inst.CloseAddOnUI();
        UIs.GetUI<UIWorldMap>().Popup_Clear();

        UIs.GetUI<UIWorldMap>().Popup_AddRecord<UIWorldRandomEventInfo>(m_CurrStageEventData);

        Team.Inst.FireAyReset();
        UIs.OpenUI<UITeam>(ETeamIndex.Stage, m_UsedTeam);
    }

    /// <summary>
    /// Click handler wired to each team frame; user clicks show the leader message and count as a
    /// team edit.
    /// </summary>
    public void OnClick_SetLeader(GameObject iClickedHero) 
    { OnClick_SetLeader(iClickedHero, true, true); }

    private void OnClick_SetLeader(GameObject iClickedHero, bool iIsShowCenterMessage, bool iHasEditTeam)
    {
        D.LogWarning("OnClick_SetLeader.");

        // Every frame other than the clicked one loses its leader mark. If the object matches no
        // frame, the leader index keeps its previous value.
        for (int i = 0; i < m_TeamHeroFrame.Length; i++)
        {
            UIHeroFrame pHeroFrame = m_TeamHeroFrame[i];
            bool pIsClickedHero = pHeroFrame.gameObject.Equals(iClickedHero);

            if (pIsClickedHero == false) { pHeroFrame.CloseLeaderPic(); }

            if (pIsClickedHero)
            {
                pHeroFrame.SetLeader();
                m_CurrLeaderHeroIndex = i;
            }
        }

        UpdateLeaderEffect(iIsShowCenterMessage, iHasEditTeam);
    }

    private void OnClick_ReplaceHelper(GameObject iGameObject)
    {
        // The picker reports the chosen friend back through Callback_SetHelperFrame, the same path
        // as the initial helper check.
        UIs.OpenUI<UIF_TEAM>(new UIF_TEAM.HelpFriendCallback(Callback_SetHelperFrame));
    }

    private void SendProtocol_ChallengeEvent()
    {
        // The request body is the event ID (ushort), helper index (byte), helper player ID (uint)
        // and helper hero ID (byte), in that order; zeros mean no helper.
        ushort _RandomStageIndex = m_CurrStageEventData.EventID;
        byte _HelperPlayerIndex = m_HelperPlayerIndex;
        uint _HelperPlayerID = m_HelperPlayerID;
        byte _HelperPlayerHeroID = m_HelperPlayerHeroID;

        D.LogWarning(" _RandomStageIndex   : " + _RandomStageIndex);
        D.LogWarning(" _HelperPlayerIndex  : " + _HelperPlayerIndex);
        D.LogWarning(" _HelperPlayerID     : " + _HelperPlayerID);
        D.LogWarning(" _HelperPlayerHeroID : " + _HelperPlayerHeroID);

        Packet pSend = new Packet();

        pSend.Add(_RandomStageIndex);
        pSend.Add(_HelperPlayerIndex);
        pSend.Add(_HelperPlayerID);
        pSend.Add(_HelperPlayerHeroID);

        ClientSocket.Send(10, 61, pSend);
    }

    public void ReceiveProtocol_ChallengeResult(byte iRequestResult, Packet iPacket)
    {
        D.LogWarning("※ Debug : m_CurrStageEventData.EventID : " + m_CurrStageEventData.EventID);
        D.LogWarning("※ Debug : StageID : " + Data.Inst.WorldDataDic[m_CurrStageEventData.EventID].StartStage);

        // Any result other than 1 only logs an error, and the panel stays open.
        if (iRequestResult != 1)
        {            
            D.LogError("Receive Challenge Result Error.");
            return;
        }
        else
        {
            // Reply fields are read in order: a byte, two ushorts, then the friend data. C#
            // evaluates arguments left to right, so the first ushort read becomes the first
            // SetRandomIndex argument.
            BattleManager.m_TreasureNum = iPacket.Get<byte>(); //宝箱數量      //宝箱掉落處理   

            DamageCalculate.SetRandomIndex(iPacket.Get<ushort>(), iPacket.Get<ushort>());

            BattleManager.SetFriendData(iPacket); //好友資料

            m_LatestSelectEvent = m_CurrStageEventData.EventID;

            OnClick_CloseUI();

            // The stage entered is the event world's StartStage. The stage change, transition to
            // game, scene display and battle entry follow in that order.
            ushort pStageID = Data.Inst.WorldDataDic[m_LatestSelectEvent].StartStage;

            Stage.Inst.ChangeStage(pStageID);
            CoroutineMgr.StartCoroutineEx(Main.ToGame(EArenaTeamIndex.Non));
            Stage.Inst.ShowChangeScene(EStaticScene.World);

            BattleManager.EnterStage(pStageID, new ProtocolIndex(
                10,
                62),
                EVerifier.Client, 3);
        }
    }

    private void SendProtocol_IgnoreEvent()
    {
        // The ignore request carries only the event ID.
        ushort pRandomStageID = m_CurrStageEventData.EventID;

        Packet pSend = new Packet();

        pSend.Add((UInt16)pRandomStageID);

        ClientSocket.Send(10, 63, pSend);
    }

    public void ReceiveProtocol_IgnoreResult(byte iRequestResult, Packet iPacket)
    {
        // On success the panel closes, the last entered event ID is reset to -1 and the HUD moves
        // to the next event; any other result does nothing.
        if (iRequestResult == 1)
        {
            OnClick_CloseUI();

            Singleton<WorldMap>.Inst.m_LastEnterEventID = -1;

            UIs.GetUI<UIWorldRandomEventHUD>().Receive_MoveToNextEvent();
        }
    }

    private void SendProtocol_UpdateTeamInfo()
    {
        Helper_UpdateTeamLeader();

        Packet pSend = Packet.GetTemp();

        // The body is a command byte of 1 followed by every hero ID of the team, with the leader
        // first after the swap above.
        byte CMD = (byte)1;

        pSend.Add(CMD);

        for (int i = 0; i < m_UsedTeam.Length; ++i)
        {
            pSend.Add(m_UsedTeam[i]);
        }

        ClientSocket.Send(8, 10, pSend);
    }
    #endregion
}
