/*
 * Main lobby and city screen. It opens feature screens from buttons and from clicks on scene NPCs,
 * and keeps red dots and NPC prompts up to date. It also restores the camera, HUD and NPC state
 * when the player leaves an NPC view, and runs the TenshaDan attack sequence. OnLoadComplete fills
 * an array of timers, Start attaches a callback to each slot, and Update ticks every slot each
 * frame while the object is active in the hierarchy. State is shared through the static
 * m_SecneNpcList, which maps interface kinds to scene NPCs, and the static m_UIState, which tracks
 * the current view mode.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main screen controller derived from UIController. The UI framework drives it through
/// OnLoadComplete, OnOpenUI and OnCloseUI, while Unity calls Start and Update.
/// </summary>
public class UIMain : UIController
{
    private const int m_TimeUpOfWelfare = 7;
    private const int m_TimeStartOfWelfare  = 15;
#region { PROPERTIES
    /// <summary>
    /// 主介面主要UI容器
    /// </summary>
    public Transform m_UI;

    /// <summary>
    /// 主介面Npc容器
    /// </summary>
    public Transform m_Main_NPC;
    /// <summary>
    /// Label for the NPC name shown in the NPC container.
    /// </summary>
    public UILabel m_Main_NPCName;//風太郎名稱
    /// <summary>
    /// 主介面點擊的Npc
    /// </summary>
    
    public Transform m_Main_ClickNPC
    {
        // The getter resolves the stored role id against the Stage's current role table on every
        // read, so it returns null as soon as that role is no longer in
        // Singleton<Stage>.Inst.roles.
        get
        {
            // ContainsKey guards the indexer, so a missing id yields null rather than a
            // KeyNotFoundException.
            if (Singleton<Stage>.Inst.roles.ContainsKey(_Main_ClickNPC))
            {
                return Singleton<Stage>.Inst.roles[_Main_ClickNPC].transform;
            }
            return null;
        }
        // Only the role id is kept, not the Transform, so later reads always see the role's
        // current transform.
        set
        {
            // A non-null value must carry a RoleController, or GetComponent returns null and
            // reading roleId throws. Assigning null stores id 0.
            if (value != null)
                _Main_ClickNPC = value.GetComponent<RoleController>().roleId;
            else
                _Main_ClickNPC = 0;
        }
    }

    /// <summary>
    /// Backing role id for m_Main_ClickNPC. It is 0 after a clear.
    /// </summary>
    private uint _Main_ClickNPC;





    /// <summary>
    /// 關卡元素
    /// </summary>
    public Transform m_Formation;

    /// <summary>
    /// 活動
    /// </summary>
    public Transform m_Activity;

    /// <summary>
    /// 任務
    /// </summary>
    public Transform m_Assignment;

    /// <summary>
    /// 商店
    /// </summary>
    public Transform m_Vendors;

    //刷鉢抽俠客
    public Transform m_Recruit;
    /// <summary>
    /// Welfare Surprise button. ConfirmationMessage looks up its
    /// Animation/Background/Sprite_ChatTip child to place the red dot.
    /// </summary>
    public Transform m_BtnWelfareSurprise;
    /// <summary>
    /// Welfare button. Welfare_TimeUp shows or hides it, and its active state decides whether the
    /// welfare scene NPC is shown.
    /// </summary>
    public Transform m_BtnWelfare;
    /// <summary>
    /// Limited-ceremony sale button. Update rewrites its child label with the remaining sale time
    /// each frame while it is active.
    /// </summary>
    public Transform m_BtnLimitedCeremony;
    public Transform m_BtnBag;
    /// <summary>
    /// Daily login award button, whose red dot is refreshed in ConfirmationMessage(None).
    /// </summary>
    public Transform m_BtnDailyLoginAward;
    public Transform m_BtnDeposit;
    /// <summary>
    /// Branch-switch button. It is shown in Multiplayer and hidden in Lobby by UpdataUI.
    /// </summary>
    public Transform m_BtnBypass;
    /// <summary>
    /// Friend red dot transform, passed directly to RedDotMessage.SetRedDot.
    /// </summary>
    public Transform m_FriendRedDot;
    /// <summary>
    /// TenshaDan button. Whether it is active also decides the x position of m_BtnLimitedCeremony
    /// in UpdataUI.
    /// </summary>
    public Transform m_BtnTenShaDan;

    /// <summary>
    /// Full-screen collider found under UI_Mask in OnLoadComplete and toggled by OpenMask. OpenMask
    /// must not run before OnLoadComplete has assigned it.
    /// </summary>
    public GameObject m_Collider;
    /// <summary>
    /// The Left child of m_UI. The hero frame is reparented under its HeroFrameObj child.
    /// </summary>
    private GameObject m_Left;
    /// <summary>
    /// Component whose Init runs on OnClickBypass. UpdataUI hides it in Lobby.
    /// </summary>
    public MBypass m_MBypass;

    /// <summary>
    /// trigger to lesson by click NPC
    /// </summary>
    int m_NPCDialogue = 0;	


    /// <summary>
    /// 都市聲音ID
    /// </summary>
    private ushort m_LastAudioID;


    /// <summary>
    /// 主畫面必須變換的UI
    /// </summary>
    public UIHeroFrame m_HeroFrame;
    /// <summary>
    /// Render kind of this instance. UpdataUI, ReturnUI and OnCloseUI read the static m_UIState
    /// instead.
    /// </summary>
    public ERenderKind m_ShowUIState = ERenderKind.Main;
    /// <summary>
    /// Mail red dot object, shown by UpdateMailDot when there is unread mail and forced on by
    /// OpenMailRedDot.
    /// </summary>
    public GameObject m_MailRedDotObj;      //郵件紅點
    /// <summary>
    /// Count label inside the mail red dot, capped at "9+".
    /// </summary>
    public UILabel m_LabMailDotCount;
    private GameObject m_ParticleObj;
    private GameObject m_WordMap;

    /// <summary>
    /// Static, so every UIMain instance and other code see the same NPC table. It is keyed by the
    /// interface each NPC opens. Several methods index it with DirectPurchaseWarriorFeatures
    /// directly and need that entry to exist.
    /// </summary>
    public static Dictionary<EInterFaceKind, SceneNpcData> m_SecneNpcList = new Dictionary<EInterFaceKind, SceneNpcData>();


    /// <summary>
    /// 各時間互動按鈕紅點
    /// </summary>
    private GetEndTime[] m_ClassRedDotEndTime = new GetEndTime[(int)EndTime.Max];

    /// <summary>
    /// 時間增加 每次都會+1000 顯示58秒 則是 59/60 分
    /// </summary>
    private readonly static double[] m_AddTime = new double[5] { 1000, 1000, 1000, 1000, 500 };

    /// <summary>
    /// Tweened entries for the slide-in animation. UpdataUI indexes fromArray and toArray by this
    /// array's position, so it must not hold more entries than those arrays (seven).
    /// </summary>
    public TweenPosition[] m_TweenPosition = new TweenPosition[6];
    /// <summary>
    /// Every member before Max indexes both m_ClassRedDotEndTime and m_AddTime. Adding a member
    /// therefore needs a matching m_AddTime value, or the timer setup loop in OnLoadComplete goes
    /// out of range.
    /// </summary>
    private enum EndTime :int
    {
        Activity,               //活動信件
        Welfare_surpriseTip,     //驚奇福利
        Welfare_15,              //福利
        Growing_Fund,            //成長基金
        /// <summary>
        /// Slot whose callback checks whether the player has walked close enough to the TenshaDan
        /// NPC.
        /// </summary>
        TenshaFindRoad,
        Max
    }

    /// <summary>
    /// Static view mode shared with other code. LookNPC means the player is looking at a clicked
    /// NPC. ReturnUI resets it to Main.
    /// </summary>
    public static ERenderKind m_UIState = ERenderKind.Main;
#endregion
    //記錄log 格式
    string m_SequenceID = "1";
    string m_DataID = "1";
    string m_AttackID = "10";

    string m_ParticleID = "30037";
    string m_MeshName = "NAME_MESH";        //絲帶
    string m_AvatarName = "NAME_AVATTAR";   //披風

    string m_SequenceID1 = string.Empty;      //劇情1 (現在、過去)
    string m_SequenceID2 = string.Empty;      //劇情2

    public static int m_NPCMax = 0;

    public static int m_ModelEndCallBack = 0;
    string m_StageID = "65001";  //Game示範關卡
    bool m_IsAudioPlayReset = true;

    /// <summary>
    /// Server start date at Consts.DAILY_REFRESH_HOUR, with minutes and seconds zeroed. The field
    /// initializer reads the Role singleton when this component is created. Welfare_TimeUp measures
    /// its 22-day window from this value.
    /// </summary>
    DateTime m_StartTime = new DateTime(Singleton<Role>.Inst.serverStartTime.Year, Singleton<Role>.Inst.serverStartTime.Month, Singleton<Role>.Inst.serverStartTime.Day, Consts.DAILY_REFRESH_HOUR, 0, 0);
    /// <summary>
    /// Attaches the periodic callback to each red-dot timer slot. Update then calls TimeisUP on
    /// every slot, and each slot decides when its callback runs based on its interval.
    /// </summary>
    void Start()
    {
        // Red dot data is initialised before any timer callback can query it.
        Singleton<RedDotMessage>.Inst.InitRedDot();

        m_ClassRedDotEndTime[(int)EndTime.Activity].m_Func = ActivityUpdata;
        m_ClassRedDotEndTime[(int)EndTime.Welfare_surpriseTip].m_Func = Surprise_WelfareTip;
        m_ClassRedDotEndTime[(int)EndTime.Welfare_15].m_Func = Welfare_TimeUp;
        m_ClassRedDotEndTime[(int)EndTime.Growing_Fund].m_Func = GrowingUp;
        // TenshaFindRoad check. After the player accepts the route option in the TenshaDan dialog,
        // FindRoad is set and the player is sent to the city. Once in stage 2 within 1.7 units of
        // the TenshaDan NPC, the attack sequence starts.
        m_ClassRedDotEndTime[(int)EndTime.TenshaFindRoad].m_Func = () =>
        {
            Singleton<MTenshaDanData>.Inst.GetDanTip(false);
            if (Singleton<MTenshaDanData>.Inst.FindRoad && Singleton<Stage>.Inst.stageId == 2)
            {
                // Assumes m_SecneNpcList holds a DirectPurchaseWarriorFeatures entry. Without one
                // the indexer throws KeyNotFoundException.
                float dis = (Singleton<Stage>.Inst.player.position - m_SecneNpcList[EInterFaceKind.DirectPurchaseWarriorFeatures].m_ModelController.transform.position).magnitude;//角色與天下丹的距離
                if (dis < 1.7f)
                {
                    // The flag is cleared before the coroutine starts, so the next timer tick does
                    // not start a second sequence while the player is still in range.
                    Singleton<MTenshaDanData>.Inst.FindRoad = false;
                    CoroutineMgr.StartCoroutineEx(TenShaDanRoleAtk());
                }
            }
        };
    }

    /// <summary>
    /// One-time setup after the prefab loads. It moves the shared hero frame into this screen,
    /// finds the input-blocking collider and creates the red-dot timers.
    /// </summary>
    protected override void OnLoadComplete()
    {
        m_Left = m_UI.FindChild("Left").gameObject;
        // The hero frame object belongs to UIFrame. It is reparented here, and its scale and
        // position are reset so it sits at the holder's origin at scale 1.
        GameObject tHeroFrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        tHeroFrameObj.transform.parent = m_Left.FindChild("HeroFrameObj").transform;
        tHeroFrameObj.transform.localScale = Vector3.one;
        tHeroFrameObj.transform.localPosition = Vector3.zero;
        // Clicking the hero portrait opens the system menu.
        UIEventListener.Get(tHeroFrameObj).onClick = OnClickSystemMenu;
        m_HeroFrame = tHeroFrameObj.GetComponent<UIHeroFrame>();
        m_HeroFrame.SetPlayRoleInfo();

        //獲取點擊區域
        m_Collider = UIs.current.FindChild("UI_Mask").FindChild("Collider").gameObject;

        // Replaces each timer slot with a new GetEndTime using the interval at the same index in
        // m_AddTime. For example, the TenshaFindRoad slot (index 4) gets 500 while the others get
        // 1000.
        for (int i = 0; i < m_ClassRedDotEndTime.Length; i++)
        {
            m_ClassRedDotEndTime[i] = new GetEndTime(m_AddTime[i]);
        }

        // Loads Welfare Surprise timing and gold data and the welfare time window that the timer
        // callbacks later rely on.
        Singleton<Welfare_Surprise>.Inst.GetTime_Physical();    //取出體力恢復時間
        Singleton<Welfare_Surprise>.Inst.IAGoldGetData();

        Singleton<Welfare>.Inst.ReadWelfareTime();
    }

    /// <summary>
    /// Every open refreshes the whole screen through UpdataUI and saves stage progress.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        UpdataUI();

        //進度紀錄
        Function.RefreshSaveStage();

        // Guild challenge data is requested only when the guild level is at least 2. The ask state
        // is set to Lobby before sending so the reply is handled in the lobby context.
        if (Singleton<Society>.Inst.GetCurGuildLv() >= 2)
        {
            Singleton<GuildChallengeSingleton>.Inst.m_AskDataState = EGuildChallengeAskDataState.Lobby;
            Singleton<GuildChallengeSingleton>.Inst.SendGuildChallengeDataRequest();
        }
    }

    /// <summary>
    /// When an NPC is still selected on close, its HUD, the camera culling mask and its layer are
    /// restored as in ReturnUI. The selection itself is kept, unlike in ReturnUI.
    /// </summary>
    protected override bool OnCloseUI(object[] paramList)
    {
        if (m_Main_ClickNPC != null)
        {
            if (Main.state == EScene.Lobby || Main.state == EScene.Multiplayer)
            {
                RoleController roleControll = m_Main_ClickNPC.GetComponent<RoleController>();
                roleControll.ShowHUD = true;
                CameraController.Inst.m_Camera.cullingMask = -4129;
                Function.SetLayer(m_Main_ClickNPC, 8);
            }
        }
        // The function column bar is closed together with the main screen.
        UIs.CloseUI<UIFunctionColumns>();
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// Moves the camera onto the player's camera target bone along the player camera path.
    /// </summary>
    private void SetCamera()
    {
        CameraController.Inst.CameraWanPath(ECameraStatus.PlayRole, Singleton<Stage>.Inst.player.m_ModelController.bone_CamerTarget, 0, 30, 18.0f, 35.0f, true, 1.0f);
    }

    /// <summary>
    /// 打開指定Npc互動
    /// </summary>
    /// <param name="iKind"></param>
    public void OnClickOpenUI(EInterFaceKind iKind = EInterFaceKind.None)
    {
		D.LogWarning(" ***ClickOpenUI: " + iKind.ToString());
        switch (iKind)
        {
            case EInterFaceKind.UIActivity_Limit:
                UIs.OpenUI<UIActivity>(EActivityTag.Normal);
                break;
            case EInterFaceKind.UIGashapon:
                UIs.OpenUI<UIGashapon>();
                break;
            case EInterFaceKind.UIWorldMap:
                OnClickWorldMapFeatures();
                break;
            case EInterFaceKind.UIMyRoles_Gem:
                UIs.OpenUI<UIMyRoles>(EMyRolesState.Gem);
                break;
            case EInterFaceKind.UIRecord:
                UIs.OpenUI<UIRecord>();
                break;
            case EInterFaceKind.UIEnchanting:
                UIs.OpenUI<UIEnchanting>();
                break;
            case EInterFaceKind.UIActivity_Game:
                UIs.OpenUI<UIActivity>(EActivityTag.Interface);
                break;
            case EInterFaceKind.UIActivity_Melee:
                UIs.OpenUI<UIActivity>(EActivityTag.PVP);
                break;
            case EInterFaceKind.UIMyRoles_Wash:
                UIs.OpenUI<UIMyRoles>(EMyRolesState.Blacksmith);
                break;
            case EInterFaceKind.UITransport:
                // Sets the initial-open flag before opening, so UITransport can tell this open
                // came from the NPC.
                Singleton<Transport>.Inst.m_IsInitOpen = true;
                UIs.OpenUI<UITransport>();
                break;
            case EInterFaceKind.UITenshaDan:
                // Starts the drum attack sequence directly. That sequence stops early unless the
                // current stage id is 2.
                CoroutineMgr.StartCoroutineEx(TenShaDanRoleAtk());
                break;
            case EInterFaceKind.UIMysteryScroll://奇書-技能          
                UIs.OpenUI<UIMysteryScroll>();
                break;

            case EInterFaceKind.UICheckBox:
                break;
            case EInterFaceKind.UIRoleMoreInfo:
                UIs.OpenUI<UIRoleMoreInfo>(true, ERoleMoreInfo.UIOverviewInfo, 0);
                break;
            case EInterFaceKind.UIArena_Hall:
                UIs.OpenUI<UIArena_Hall>();
                break;
            case EInterFaceKind.UISociety:
                // Sets the same dialogue trigger value as OnClickSecretSociety. Unlike that
                // method, this case requests guild info without checking whether the player has a
                // guild.
                m_NPCDialogue = 77;	
                Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Info, EWhereToGuild.Main);
                break;
            case EInterFaceKind.UIMall:
                UIs.OpenUI<UIMall>();
                break;
            case EInterFaceKind.UIPuzzle:
                // The joystick is closed before the puzzle screen opens, as in
                // OnClickLevelFeatures.
                UIs.CloseUI<UIJoystick>();
                UIs.OpenUI<UIPuzzle>(true);
                break;
            case EInterFaceKind.UIMission:
                // If a UIMission instance already exists, it is flagged to come to the top before
                // it opens again.
                if (UIs.GetUI<UIMission>())
                {
                    UIs.GetUI<UIMission>().m_PanelToTop = true;
                }

                // When the puzzle screen is visible, Mission records UIPuzzle as its linked UI
                // name before the mission screen opens.
                if (UIs.GetUI<UIPuzzle>() != null && UIs.Visible<UIPuzzle>())
                {
                    Singleton<Mission>.Inst.m_UIName = ELinkUIName.UIPuzzle;
                }
                UIs.OpenUI<UIMission>();
                break;
            case EInterFaceKind.UIWelfare:
                UIs.OpenUI<UIWelfare>();
                break;
            case EInterFaceKind.Town:
                // Leaves the current stage through BattleManager.
                BattleManager.Inst.LeaveStage(true);
                break;
            case EInterFaceKind.City:
                // City entry needs role level 14. A lower level shows the formatted level message
                // and returns before SendToEnterCity. For example, a level 13 player sees the
                // message with 14 filled in.
                if (Singleton<Role>.Inst.roleData.level < 14)
                {
                    UIs.AddCenterMessage(string.Format(Text.Get(2073), 14), false);
                    return;
                }
                Singleton<Role>.Inst.SendToEnterCity(0);
                break;
            case EInterFaceKind.DirectPurchaseWarriorFeatures:
                OnClickDirectPurchaseWarriorFeatures();
                break;
            case EInterFaceKind.UIFeats:
                UIFeats.FirstOne = true;
                UIs.OpenUI<UIFeats>();
                break;
            case EInterFaceKind.UIBag:
                UIs.OpenUI<UIBag>();
                break;
            case EInterFaceKind.UIDeposit:
                UIs.OpenUI<UIDeposit>();
                break;
            case EInterFaceKind.UILeaderboard:
                UIs.OpenUI<UILeaderboard>();
                break;
        }
    }

    /// <summary>
    /// Click handler bound to the hero frame in OnLoadComplete. The GameObject argument comes from
    /// UIEventListener.
    /// </summary>
    public void OnClickSystemMenu(GameObject iObj)
    {
        D.Log("---------系統選單----------");
        UIs.OpenUI<UISystem>();
    }

    public void OnClickBackpackFeatures()
    {
        D.Log("---------背包----------");
        UIs.OpenUI<UIBag>();
    }

    public void OnClickMyRoles()
    {
        D.Log("---------我的俠客----------");
        UIs.OpenUI<UIMyRoles>(EMyRolesState.MyRoles);
    }

    public void OnClickWarriorEquipmentInfo()
    {
        D.Log("---------俠客裝備----------");
        // Opens equipment info for the first hero of the first deployed team. The uint hero id is
        // cast to int for the UI parameter.
        UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UIEquipmentInfo, (int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0], 0);
    }

    public void OnClickTeamHeroInfo()
    {
        // Hero ids of the first team are read before FireAyReset runs and are then handed to
        // UITeam for the stage team.
        uint[] heroIDs = Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy;
        D.Log("---------隊伍編輯----------");
        Singleton<Team>.Inst.FireAyReset();
        UIs.OpenUI<UITeam>(ETeamIndex.Stage, heroIDs);
    }

    public void OnClickNormalActivity()
    {
        D.Log("---------一般活動----------");
        UIs.OpenUI<UIActivity>(EActivityTag.Normal);
    }

    public void OnClickPVPActivity()
    {
        D.Log("---------競技活動----------");
        UIs.OpenUI<UIActivity>(EActivityTag.PVP);
    }

    public void OnClickInterfaceActivity()
    {
        D.Log("---------介面活動----------");
        UIs.OpenUI<UIActivity>(EActivityTag.Interface);
    }

    /// <summary>
    /// Same flow as the UIMission case in OnClickOpenUI, with the GameObject signature of a click
    /// handler.
    /// </summary>
    public void OnClickDailyMission(GameObject igo)
    {
        D.Log("---------每日任務----------");
        if (UIs.GetUI<UIMission>())
        {
            UIs.GetUI<UIMission>().m_PanelToTop = true;
        }

        if (UIs.GetUI<UIPuzzle>() != null && UIs.Visible<UIPuzzle>())
        {
            Singleton<Mission>.Inst.m_UIName = ELinkUIName.UIPuzzle;
        }
        UIs.OpenUI<UIMission>();
    }

    public void OnClickAchievement()
    {
        D.Log("---------成就稱號----------");
        UIFeats.FirstOne = true;
        UIs.OpenUI<UIFeats>();
    }

    public void OnClickMemoirs()
    {
        D.Log("---------回憶錄----------");
        UIs.OpenUI<UIRecord>();
    }

    public void OnClickSkillFeatures()
    {
        D.Log("---------技能----------");
        UIs.OpenUI<UIMysteryScroll>();
    }

    public void OnClickLevelFeatures()
    {
        D.Log("---------關卡----------");
        UIs.CloseUI<UIJoystick>();
        UIs.OpenUI<UIPuzzle>(true);
    }

    public void OnClickMall()
    {
        D.Log("---------金葉儲值----------");
        UIs.OpenUI<UIDeposit>();
    }

    public void OnClickStore()
    {
        D.Log("---------商店----------");
        UIs.OpenUI<UIMall>();
    }

    /// <summary>
    /// No map screen is opened here. Only the center message is shown.
    /// </summary>
    public void OnClickWorldMapFeatures()
    {
        D.Log("---------世界地圖----------");
        UIs.AddCenterMessage(Text.Get(5166), false);
    }

    public void OnClickPVPFeatures()
    {
        D.Log("---------競技場----------");
        UIs.OpenUI<UIArena_Hall>();
    }

    public void OnClickYunSuperscriptFeatures()
    {
        D.Log("---------運標----------");
        UIs.OpenUI<UITransport>();
    }

    /// <summary>
    /// Builds a purchase confirmation for the hero currently offered for direct purchase. The
    /// gashapon item at m_DirectPurchaseIndex supplies the sale window.
    /// </summary>
    public void OnClickDirectPurchaseWarriorFeatures()
    {
        D.Log("---------直購俠客----------");
        ushort heroID = Singleton<Warrior>.Inst.m_DirectPurchaseID;
        ushort money = Singleton<Warrior>.Inst.m_DirectPurchaseMoney;
        GashaponItemDataType itemData = Singleton<Data>.Inst.m_GashaponItemData[Singleton<Warrior>.Inst.m_DirectPurchaseIndex];
        // Both dates are stored as OLE Automation values, and FromOADate turns them into DateTime.
        // Only month and day appear in the title.
        DateTime onSaleDate = DateTime.FromOADate(itemData.HeroOnSale.OnSaleDate);
        DateTime shelvesDate = DateTime.FromOADate(itemData.HeroOnSale.ShelvesDate);

        // The confirm result goes to Warrior.QueryBuyWarriorCheckCallback with heroID as its
        // parameter. The title text is built from a literal rather than Text.Get.
        UIs.OpenUI<UICheckBox>("購買俠客[" + onSaleDate.ToString("MM/dd") + "]~[" + shelvesDate.ToString("MM/dd") + "]",
            string.Format(Text.Get(21049), Function.GetHeroName(heroID, true, false) + "[-]"),
            Text.Get(21050) + "           X" + money.ToString(),
            Text.Get(242),
            string.Empty,
            new UICheckBox.CheckCallback(Singleton<Warrior>.Inst.QueryBuyWarriorCheckCallback), heroID,
            string.Empty, false, true, 0, 5, 1
            );
    }

    /// <summary>
    /// 從NPC互動返回主介面
    /// </summary>
    public void ReturnUI()
    {
        // Restores the main UI and hides the NPC container. If an NPC was selected, its HUD,
        // shadows, layer and the camera mask are restored and the selection is cleared.
        m_UI.gameObject.SetActive(true);
        m_Main_NPC.gameObject.SetActive(false);
        if (m_Main_ClickNPC != null)
        {
            // The RoleController is fetched before m_Main_ClickNPC is cleared, so it can still be
            // used afterwards to turn shadows back on.
            RoleController roleControll = m_Main_ClickNPC.GetComponent<RoleController>();
            roleControll.ShowHUD = true;
            UIs.GetUI<UIHUD>().ShowAllHUD(true);
            if (Main.state == EScene.Lobby)
            {
                // The function column bar is reopened with the lobby or multiplayer layout,
                // depending on the scene.
                UIs.OpenUI<UIFunctionColumns>(Consts.Lobby_Horizontal, Consts.Lobby_Vertical);
            }
            else if (Main.state == EScene.Multiplayer)
            {
                UIs.OpenUI<UIFunctionColumns>(Consts.Multiplayer_Horizontal, Consts.Multiplayer_Vertical);
            }
            CameraController.Inst.m_Camera.cullingMask = -4129;
            Function.SetLayer(m_Main_ClickNPC, 8);
            // The setter stores role id 0 here.
            m_Main_ClickNPC = null;
            roleControll.m_ModelController.renderer.receiveShadows = true;
        }
        // Re-enables the joystick drag scroll view.
        UIs.GetUI<UIJoystick>().m_2DDrag.GetComponent<UIScrollView>().enabled = true;

        // Camera reset depends on both the scene and the previous view mode. In Lobby from Main or
        // LookNPC, the wandering path restarts from the path object's current y rotation. In
        // Multiplayer from City or LookNPC, the stage camera is reset. Either way, m_UIState ends
        // as Main.
        if (Main.state == EScene.Lobby)
        {
            if (m_UIState == ERenderKind.Main || m_UIState == ERenderKind.LookNPC)
            {
                Transform tWanPath = CameraController.Inst.m_WanPathObj.transform;
                CameraController.Inst.CameraWanPath(ECameraStatus.CameraWanPath, tWanPath, tWanPath.localRotation.eulerAngles.y, 4.0f, 10.0f, 21.0f, false, 1.0f);
            }
            m_UIState = ERenderKind.Main;
        }
        else if (Main.state == EScene.Multiplayer)
        {
            if (m_UIState == ERenderKind.City || m_UIState == ERenderKind.LookNPC)
            {
                Singleton<Stage>.Inst.SetCamera(false, null);
            }
            m_UIState = ERenderKind.Main;
        }
    }

    public void OnClickLeaderboard()
    {
        D.Log("---------排行榜----------");
        UIs.OpenUI<UILeaderboard>();
    }

    /// <summary>
    /// Players in a guild get their guild info requested. Players without one see the guild list,
    /// their cached guild data is replaced with an empty PlayerGuildInfo, and the server guild list
    /// is requested.
    /// </summary>
    public void OnClickSecretSociety()
    {
        D.Log("---------幫會----------");
        m_NPCDialogue = 77;
        if (Singleton<Society>.Inst.m_IsHaveGuild)
        {
            Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Info, EWhereToGuild.Main);
        }
        else
        {
            UIs.OpenUI<UISociety>(EGuildChildUIType.GuildList, EWhereToGuild.Main);
            Singleton<Society>.Inst.m_PlayerGuildData = new PlayerGuildInfo();
            Singleton<Society>.Inst.SendGetServerGuildList();
        }
    }

    /// <summary>
    /// Requests mail from the server. Opening the mail screen is left to Letter.
    /// </summary>
    private void OpenUILetter()
    {
        Singleton<Letter>.Inst.SendGetMail(true);
    }

    private void OpenUIDeposit()
    {
        UIs.OpenUI<UIDeposit>();
    }

    /// <summary>
    /// Sends a packet through ClientSocket before opening the friends screen.
    /// </summary>
    private void OpenUIFriends()
    {
        ClientSocket.Send((byte)m_TimeStartOfWelfare, (byte)5, false, true);
        UIs.OpenUI<UIFriends>();
    }

    private void OpenUILoginAward()
    {
        UIs.OpenUI<UILoginAward>();
    }
    public void OpenUISale()
    {
        UIs.OpenUI<UISale>();
    }
    private void OpenUIWelfare()
    {
        OnClickOpenUI(EInterFaceKind.UIWelfare);
    }

    private void OpenUIWelfare_Surprise()
    {
        UIs.OpenUI<UIWelfare_Surprise>();
    }

    /// <summary>
    /// Turns the full-screen collider on or off. TenShaDanRoleAtk shows it for the length of its
    /// sequence.
    /// </summary>
    private void OpenMask(bool iOpen)
    {
        m_Collider.SetActive(iOpen);
    }

    /// <summary>
    /// Builds the TenshaDan confirmation dialog. TsFlag is 1 when both the bag count of item 33057
    /// and m_CanUseCount are at least 16, otherwise 2. Stage 1 offers the route option (indec 1)
    /// and stage 2 the drum option (indec 2), each with different text depending on TsFlag.
    /// </summary>
    private void OpenUITenshaDan()
    {
        D.Log("---------天下丹----------");
        ushort indec = 0;
        string labLight = string.Empty;
        string Description = string.Empty;
        byte TsFlag = 0;

        if (Singleton<Bag>.Inst.GetItemCount(33057) >= 16 && Singleton<MTenshaDanData>.Inst.m_CanUseCount >= 16)
        {
            TsFlag = 1;
        }
        else
        {
            TsFlag = 2;
        }

        // Any other stage leaves indec at 0 and the texts empty. The callback then takes no action
        // on confirm.
        if (Singleton<Stage>.Inst.stageId == 1)//求路線
        {
            indec = 1;
            labLight = Text.Get(2351);
            Description = (TsFlag == 1) ? Text.Get(2349) : Text.Get(2352);
        }
        else if (Singleton<Stage>.Inst.stageId == 2)//鼓
        {
            indec = 2;
            labLight = Text.Get(346);
            Description = (TsFlag == 1) ? Text.Get(2350) : Text.Get(2353);
        }

        // indec is boxed as a ushort and passed as the callback parameter.
        // TenShanDanCheckboxCallBack unboxes it back to ushort.
        UIs.OpenUI<UICheckBox>(Text.Get(2348),
            Description,
            labLight,
            Text.Get(112),
            string.Empty,
            new UICheckBox.CheckCallback(TenShanDanCheckboxCallBack), indec
            );
    }

    public void OnClickDrummer()
    {
        CoroutineMgr.StartCoroutineEx(TenShaDanRoleAtk());
    }

    /// <summary>
    /// Coroutine for the drum attack. It blocks input, turns the player toward the
    /// DirectPurchaseWarriorFeatures NPC, and plays three attack swings 0.6 seconds apart (about
    /// 1.8 seconds in total), with sound and effects at a fixed world position. The camera shakes
    /// on the third swing, then UITenshaDan opens and input is unblocked.
    /// </summary>
    public IEnumerator TenShaDanRoleAtk()
    {
        OpenMask(true);
        Singleton<Stage>.Inst.player.FaceTo(m_SecneNpcList[EInterFaceKind.DirectPurchaseWarriorFeatures].m_ModelController.transform.localPosition);

        for (int i = 0; i < 3; i++)
        {
            Singleton<Stage>.Inst.player.m_ModelController.SetModelMotion(EModelMotionKind.Attack);
            // The stage check comes after the attack motion is set, so outside stage 2 one swing
            // still plays before the mask is cleared and the coroutine exits without opening
            // UITenshaDan.
            if (Singleton<Stage>.Inst.stageId != 2)
            {
                OpenMask(false);
                yield break;
            }
            Audio.PlaySound(30002);
            Effect.Play(30002, false, 0, new Vector3(3.9f, 2, 70));
            Effect.Play(30028, false, 0, new Vector3(3.9f, 2, 70));
            if (i == 2)
            {
                CameraController.Inst.RandomShakeCamera(1, new Vector3(0.2f, 0.2f, 0.2f));
            }
            yield return new WaitForSeconds(0.6f);
        }
        UIs.OpenUI<UITenshaDan>();
        OpenMask(false);
    }

    /// <summary>
    /// Handles the TenshaDan dialog. On confirm, indec 1 sets FindRoad and sends the player into
    /// the city, where the TenshaFindRoad timer watches their distance to the NPC. Indec 2 goes to
    /// the drum directly.
    /// </summary>
    public void TenShanDanCheckboxCallBack(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        // The unboxing cast needs a boxed ushort. Any other boxed type throws
        // InvalidCastException.
        ushort indec = (ushort)param;
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                if (indec == 1)
                {
                    Singleton<MTenshaDanData>.Inst.FindRoad = true;
                    Singleton<Role>.Inst.SendToEnterCity(0);
                    
                }
                else if (indec == 2)
                {
                    Singleton<MTenshaDanData>.Inst.GoToDrum();
                }
                break;
            case UICheckBox.ECheckResult.False:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 海獸窺視開關
    /// </summary>
    public void OnClickBypass()
    {
        D.Log("---------分流切換----------");
        m_MBypass.Init();
    }



    /// <summary>
    /// 切換介面 - 顯示/隱藏城市、人物
    /// </summary>
    /// <param name="iShow"></param>
    public void HideScenes(bool iShow = false)
    {
        if (Main.state == EScene.Lobby)
        {
            Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Lobby, iShow, false);
        }
        else if (Main.state == EScene.Multiplayer)
        {
            Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.City, iShow, false);
        }
        SetSceneNpcActive(iShow);
        CameraController.Inst.PlayWanPathAnimation();
    }

    /// <summary>
    /// Copies the NPC table into an array and applies iActive to each entry with HUD mode 2, so HUD
    /// visibility follows iActive and each NPC's remembered m_IsHUD.
    /// </summary>
    private void SetSceneNpcActive(bool iActive)
    {
        SceneNpcData[] tSceneNpcData = new SceneNpcData[m_SecneNpcList.Count];
        m_SecneNpcList.Values.CopyTo(tSceneNpcData, 0);
        for (int i = 0; i < tSceneNpcData.Length; i++)
        {
            tSceneNpcData[i].SetActive(iActive, 2);
        }

        //玩家不是由m_SecneNpcList處理，所以要特別處理
        if (Main.state == EScene.Multiplayer && Singleton<Stage>.Inst.player != null)
        {
            Singleton<Stage>.Inst.player.m_ModelController.renderer.enabled = iActive;
            Singleton<Stage>.Inst.player.gravityActive = iActive;
        }
    }

    /// <summary>
    /// Sets an NPC's prompt from RedDotMessage.IsSetRedDot for the given info. It logs an error and
    /// does nothing in the Game scene, and skips kinds missing from the NPC table or an info of
    /// Zero.
    /// </summary>
    private void SetModelPrompt(EInterFaceKind iKind, ERedDotInfo iERedDotInfo = ERedDotInfo.Zero)
    {
        if (Main.state == EScene.Game)
        {
            D.LogError("Can't Set ModelRedDot In Game.");
            return;
        }

        if (m_SecneNpcList.ContainsKey(iKind) && iERedDotInfo != ERedDotInfo.Zero)
            m_SecneNpcList[iKind].m_ModelController.m_RoleController.ShowPrompt = Singleton<RedDotMessage>.Inst.IsSetRedDot(null, iERedDotInfo);
    }

    /// <summary>
    /// 5秒控管紅點檢查
    /// </summary>
    public void ConfirmationMessage(EInterFaceKind iKind = EInterFaceKind.None)
    {
        switch (iKind)
        {
            case EInterFaceKind.UIFriends:
                    Singleton<RedDotMessage>.Inst.SetRedDot(m_FriendRedDot, ERedDotInfo.Friend);
                break;
            case EInterFaceKind.UITenshaDan:
                Singleton<RedDotMessage>.Inst.SetRedDot(m_BtnTenShaDan.FindChild("Animation/Background/Sprite_ChatTip").transform, ERedDotInfo.TenShaDan);
                break;
            case EInterFaceKind.UIWelfare:
                Singleton<RedDotMessage>.Inst.SetRedDot(m_BtnWelfare.FindChild("Animation/Background/Sprite_ChatTip").transform, ERedDotInfo.Welfare);
                break;
            case EInterFaceKind.UIGashapon:
                Singleton<RedDotMessage>.Inst.SetRedDot(m_Recruit.FindChild("Btn_1/Animation/Sprite_ChatTip").transform, ERedDotInfo.Gashapon);
                break;
            case EInterFaceKind.UIWelfare_Surprise:
                Singleton<RedDotMessage>.Inst.SetRedDot(m_BtnWelfareSurprise.FindChild("Animation/Background/Sprite_ChatTip").transform, ERedDotInfo.WelfareSurprise);
                break;
            case EInterFaceKind.UIFeats:
                Singleton<RedDotMessage>.Inst.SetRedDot(m_Assignment.FindChild("Btn_2/Animation/Sprite_ChatTip").transform, ERedDotInfo.AchievementData);
                break;
			case EInterFaceKind.None:
                SetModelPrompt(EInterFaceKind.UIRoleMoreInfo, ERedDotInfo.WarriorOverview);
                SetModelPrompt(EInterFaceKind.UIEnchanting, ERedDotInfo.Enchants);
                SetModelPrompt(EInterFaceKind.UIMyRoles_Wash, ERedDotInfo.Blacksmith);
                SetModelPrompt(EInterFaceKind.UIActivity_Game, ERedDotInfo.ActivityInterface);
                SetModelPrompt(EInterFaceKind.UIMysteryScroll, ERedDotInfo.MysteryScrollPoint);
                SetModelPrompt(EInterFaceKind.UIMyRoles_Gem, ERedDotInfo.Gem);
                SetModelPrompt(EInterFaceKind.UIMall, ERedDotInfo.Mall);
                SetModelPrompt(EInterFaceKind.UIActivity_Melee, ERedDotInfo.ActivityPVP);
                SetModelPrompt(EInterFaceKind.UIGashapon, ERedDotInfo.Gashapon);
                SetModelPrompt(EInterFaceKind.UITransport, ERedDotInfo.Transport);
                SetModelPrompt(EInterFaceKind.UIActivity_Limit, ERedDotInfo.ActivityNormal);
                SetModelPrompt(EInterFaceKind.UIArena_Hall, ERedDotInfo.PVP);
                // The welfare NPC mirrors the welfare button. When the button is hidden the NPC is
                // marked inactive so later SetActive calls keep it hidden. When the button is
                // shown it is marked active and shown with its HUD forced on.
                if (m_SecneNpcList.ContainsKey(EInterFaceKind.UIWelfare))
                {
                    if (!m_BtnWelfare.gameObject.activeSelf)
                    {
                        m_SecneNpcList[EInterFaceKind.UIWelfare].m_IsActive = false;
                        m_SecneNpcList[EInterFaceKind.UIWelfare].SetActive(false);
                    }
                    else
                    {
                        m_SecneNpcList[EInterFaceKind.UIWelfare].m_IsActive = true;
                        m_SecneNpcList[EInterFaceKind.UIWelfare].SetActive(true, 1);
                    }
                }

                Singleton<RedDotMessage>.Inst.SetRedDot(m_FriendRedDot, ERedDotInfo.Friend);
                Singleton<RedDotMessage>.Inst.SetRedDot(m_BtnDailyLoginAward.FindChild("Animation/Background/Sprite_ChatTip").transform, ERedDotInfo.DailyLoginAward);
                Singleton<RedDotMessage>.Inst.SetRedDot(m_BtnDeposit.FindChild("Animation/Background/Sprite_ChatTip").transform, ERedDotInfo.Deposit);
                Singleton<RedDotMessage>.Inst.SetRedDot(m_BtnTenShaDan.FindChild("Animation/Background/Sprite_ChatTip").transform, ERedDotInfo.TenShaDan);
					
                break;
        }
    }
    /// <summary>
    /// The welfare button shows only while Welfare is open and server time is before 22 days after
    /// m_StartTime. For example, with a server start at the refresh hour on day D, the button
    /// disappears from that hour on day D+22.
    /// </summary>
    private void Welfare_TimeUp()
    {
        if (Singleton<Welfare>.Inst.m_IsOpen)              //是否開啟
        {
            if (Singleton<Role>.Inst.serverDateTime >= m_StartTime.AddDays(22))
            {
                m_BtnWelfare.SetActive(false);
            }
            else
            {
                m_BtnWelfare.SetActive(true);
                WelfareUpdata();
            }
        }
        else
        {
            m_BtnWelfare.SetActive(false);
        }
    }

    /// <summary>
    /// 福利提示
    /// </summary>
    private void WelfareUpdata()
    {
        // Mall event data is read once, guarded by m_IsReadWelfareData, before the red dot is
        // refreshed.
        if (!Singleton<Welfare>.Inst.m_IsReadWelfareData)
        {
            Singleton<Welfare>.Inst.ReadMallEventData();
            Singleton<Welfare>.Inst.m_IsReadWelfareData = true;
        }
        ConfirmationMessage(EInterFaceKind.UIWelfare);
        // The welfare NPC's prompt copies whether the welfare button's red dot sprite ended up
        // active after ConfirmationMessage.
        if(m_SecneNpcList.ContainsKey(EInterFaceKind.UIWelfare))
            m_SecneNpcList[EInterFaceKind.UIWelfare].m_ModelController.m_RoleController.ShowPrompt = m_BtnWelfare.FindChild("Animation/Background/Sprite_ChatTip").transform.gameObject.activeSelf;
    }

    /// <summary>
    /// 驚奇福利提示
    /// </summary>
    private void Surprise_WelfareTip()
    {
        // Surprise data is reset only when a timer tick lands exactly on second 0, minute 0 of the
        // daily refresh hour. A tick that skips that second does not reset it.
        if (Singleton<Role>.Inst.serverDateTime.Second == 0 && Singleton<Role>.Inst.serverDateTime.Minute == 0 && Singleton<Role>.Inst.serverDateTime.Hour == Consts.DAILY_REFRESH_HOUR)
        {
            Singleton<Welfare_Surprise>.Inst.ReSetData();
        }

        // Mall event data is loaded once and then guarded by m_IsMallEventData.
        if (!Singleton<Welfare_Surprise>.Inst.m_IsMallEventData)
        {
            Singleton<Welfare_Surprise>.Inst.MallEventData();
            Singleton<Welfare_Surprise>.Inst.m_IsMallEventData = true;
        }

        ConfirmationMessage(EInterFaceKind.UIWelfare_Surprise);
    }

    /// <summary>
    /// 成長基金提示
    /// </summary>
    private void GrowingUp()
    {
        // The fund prompt needs level 24 to be seen first (m_Is24Lv) and then level 25. The
        // flag is cleared when the popup opens, so it opens only once per 24->25 step; accepting
        // sets it again, so the welfare screen opens on the fund page.
        if (Singleton<Role>.Inst.roleData.level == 24)          //23->24
        {
            Singleton<Welfare_Surprise>.Inst.m_Is24Lv = true;
        }
        if (Singleton<Welfare_Surprise>.Inst.m_Is24Lv && Singleton<Role>.Inst.roleData.level == 25)          //24->25
        {
            Singleton<Welfare_Surprise>.Inst.m_Is24Lv = false;
            UIs.OpenUI<UICheckBox>(Text.Get(611008), string.Format(Text.Get(611219)), Text.Get(111), string.Empty, string.Empty, new UICheckBox.CheckCallback(OpenFund_OnClick), null, null, false);
        }
    }

    /// <summary>
    /// Closes the dialog. On any result other than False it marks the level-24 flag and opens the
    /// Welfare Surprise screen.
    /// </summary>
    private void OpenFund_OnClick(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        if (result == UICheckBox.ECheckResult.False) return;
        Singleton<Welfare_Surprise>.Inst.m_Is24Lv = true;
        UIs.OpenUI<UIWelfare_Surprise>();
    }
    /// <summary>
    /// app切回會影響
    /// </summary>
    private void ActivityUpdata()
    {
        Singleton<ActivityRedDot>.Inst.UpActivityRedDot(false, EActivityType.None);
        SetModelPrompt(EInterFaceKind.UIActivity_Limit, ERedDotInfo.ActivityNormal);
        SetModelPrompt(EInterFaceKind.UIActivity_Game, ERedDotInfo.ActivityInterface);
        SetModelPrompt(EInterFaceKind.UIActivity_Melee, ERedDotInfo.ActivityPVP);
        SetModelPrompt(EInterFaceKind.UIArena_Hall, ERedDotInfo.PVP);
    }

    /// <summary>
    /// 從場景B回到場景A
    /// </summary>
    public IEnumerator ChangeScene()
    {
        // Waits for the Stage scene change to City to finish, then one more frame.
        yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.City)).coroutine;
        yield return null;
    }

    /// <summary>
    /// Rebuilds the main screen. The object is first deactivated, render settings follow the scene,
    /// and the device token is sent once. The corner widgets slide in, and the function columns and
    /// branch button follow the scene unless an NPC is being viewed. When Bool is false the screen
    /// stays hidden, the columns close, and the method returns before any red dot, mail or hero
    /// refresh.
    /// </summary>
    public void UpdataUI(bool Bool = true, bool iLoginAwardBool = true)
    {
        gameObject.SetActive(false);
        switch (Main.state)
        {
            case EScene.Lobby:
                RenderSettingsController.SetRender(ERenderKind.Main);
                break;
            case EScene.Multiplayer:
                RenderSettingsController.SetRender(ERenderKind.City);
                break;
        }

        // The token is sent only while m_IsSendToken is false.
        if (!MonoSingleton<WLDcGCM>.Inst.m_IsSendToken)
        {
            MonoSingleton<WLDcGCM>.Inst.SendDeviceTokenToServer();
        }


        //主畫面左上小介面的進出場展現
        Vector3[] fromArray =
        { new Vector3(-115, 92, 0), //實施媒體至111 283
        new Vector3(-115, -178, 0), //卷軸
        new Vector3(-115, -89, 0),  //吉卜力 
        new Vector3(-115, 0, 0),    //海報      
        new Vector3(747, 264, 0), //公告欄
        new Vector3(747, 100, 0),   //郵件
        new Vector3(747, 156, 0) }; //樂室
        Vector3[] toArray =
        { new Vector3(0, 92, 0),
        new Vector3(0, -178.12f, 0),
        new Vector3(0, -89, 0), 
        new Vector3(0, 0, 0),
        new Vector3(675, 264, 0), 
        new Vector3(675, 100, 0),
        new Vector3(675, 156, 0) };
        // Each tween restarts for 0.3 seconds from the fixed start position to the fixed end
        // position at the same index. Most widgets move 115 units in x. The right-hand ones go
        // from 747 to 675.
        for (int i = 0; i < m_TweenPosition.Length; i++)
        {
            TweenPosition tween = TweenPosition.Begin(m_TweenPosition[i].gameObject, 0.3f, m_TweenPosition[i].from);
            tween.transform.localPosition = fromArray[i];
            tween.from = fromArray[i];
            tween.to = toArray[i];
            tween.enabled = true;
        }

        if (Main.state == EScene.ToLobby || Main.state == EScene.Lobby)
        {
            // While looking at an NPC the function column bar and branch button are left as they
            // are. Otherwise an already visible bar is updated in place instead of reopened.
            if (m_UIState != ERenderKind.LookNPC)
            {
                if (UIs.GetUI<UIFunctionColumns>() != null && UIs.Visible<UIFunctionColumns>())
                { UIs.GetUI<UIFunctionColumns>().UpdateBtn(Consts.Lobby_Horizontal, Consts.Lobby_Vertical); }
                else { UIs.OpenUI<UIFunctionColumns>(Consts.Lobby_Horizontal, Consts.Lobby_Vertical); }

                m_BtnBypass.SetActive(false);
                m_MBypass.SetActive(false);
            }
        }
        else if (Main.state == EScene.ToMultiplayer || Main.state == EScene.Multiplayer)
        {
            if (m_UIState != ERenderKind.LookNPC)
            {
                if (UIs.GetUI<UIFunctionColumns>() != null && UIs.Visible<UIFunctionColumns>())
                { UIs.GetUI<UIFunctionColumns>().UpdateBtn(Consts.Multiplayer_Horizontal, Consts.Multiplayer_Vertical); }
                else { UIs.OpenUI<UIFunctionColumns>(Consts.Multiplayer_Horizontal, Consts.Multiplayer_Vertical); }

                m_BtnBypass.SetActive(true);
            }
        }

        if (Bool)
        {
            this.SetActive(true);
            // When today's login award flag is not set, the login award screen opens. The
            // TenshaDan tip, sale button and tutorial triggers are then skipped for this refresh.
            if (!Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, (byte)Role.EDailyAward.Login))
            {
                UIs.OpenUI<UILoginAward>();
            }
            else
            {
                Singleton<MTenshaDanData>.Inst.GetDanTip();
                m_BtnLimitedCeremony.SetActive(Singleton<SaleManager>.Inst.IsAllowEnter());
                // The sale button moves right when the TenshaDan button is showing: x is 13 when
                // it is active and -73 otherwise, with y fixed at 195.
                m_BtnLimitedCeremony.transform.localPosition = m_BtnTenShaDan.gameObject.activeSelf ? new Vector3(13f, 195f, 0f) : new Vector3(-73f, 195f, 0f);

                // Each call checks whether the tutorial lesson with that id should start now.
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(9, 0);//郵件
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(m_TimeStartOfWelfare, 0);//太秒7  Text.Get(10542)
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(25, 0);  //你解鎖了好友功能。
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(37, 0);  //第二隻戰鬥隊伍已開啟 
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(40, 0);  //第二隻戰鬥隊伍已開啟   
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(44, 0);  //主城開啟 
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(51, 0);  //可送禮物
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(57, 0);  //世界地圖隊正式開啟   
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(64, 0);  //招募功能
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(71, 0);  //可擺插重複俠客 
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(77, 0);  //申請安裝

                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(81, 0);  //無星座也可使用洗鍊重啟
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(87, 0);  //短信提示

                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(95, 0);  //鍛練屋
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(99, 0);  //天文儀
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(103, 0);  //古囊
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(111, 0);  //海獸的窺視

                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(115, 0);  //驚奇禮物

            }
        }
        else
        {
            this.SetActive(false);
            UIs.CloseUI<UIFunctionColumns>();
            return;
        }

        if ((m_HeroFrame != null))
        {
            m_HeroFrame.SetPlayRoleInfo();
        }

        // With no argument this runs the full None refresh of every NPC prompt and button dot.
        ConfirmationMessage();
        // Resets both camera path tween curves to start at 0 with a zero tangent and end at 1.
        CameraController.Inst.m_WanPathTweenPos.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1));
        CameraController.Inst.m_WanPathTweenRot.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1));
        UpdateMailDot(Singleton<Letter>.Inst.GetUnreadLetterCount());
        // If an NPC is still selected, its interface is reopened through its RoleController.
        if (m_Main_ClickNPC != null)
        {
            m_Main_ClickNPC.GetComponent<RoleController>().OnClickOpenUI();
        }

        m_IsAudioPlayReset = true;
    }

    /// <summary>
    /// Timers tick only while the screen is active in the hierarchy, so no red dot callback runs
    /// while the main UI is hidden.
    /// </summary>
    void Update()
    {
        if (!this.gameObject.activeInHierarchy) return;

        for (int i = 0; i < m_ClassRedDotEndTime.Length; i++)
        {
            m_ClassRedDotEndTime[i].TimeisUP();
        }
        if (m_BtnLimitedCeremony.gameObject.activeSelf)
        {
            m_BtnLimitedCeremony.GetComponent<UILabel>("Label").text = Singleton<SaleManager>.Inst.GetRemainTime();
        }
    }

    /// <summary>
    /// Shows the mail dot with the unread count, capped at "9+". For example, 3 shows "3", 12 shows
    /// "9+", and 0 hides the dot.
    /// </summary>
    public void UpdateMailDot(byte iCount)
    {
        if (iCount > 0)
        {
            m_MailRedDotObj.SetActive(true);
            if (iCount > 9)
            {
                m_LabMailDotCount.text = 9 + "+";
            }
            else
            {
                m_LabMailDotCount.text = iCount.ToString();
            }
        }
        else
        {
            m_MailRedDotObj.SetActive(false);
        }
    }

    public void OpenMailRedDot()
    {
        m_MailRedDotObj.SetActive(true);
    }

    public void UpdateTransportDot()
    {
        SetModelPrompt(EInterFaceKind.UITransport, ERedDotInfo.Transport);
    }

    /// <summary>
    /// Per-NPC record stored in m_SecneNpcList. It holds the NPC's model, HUD and appearance, and
    /// remembers whether the NPC may appear and whether its HUD should show.
    /// </summary>
    public class SceneNpcData
    {
        public ushort m_UINpcDataID;
        public Appearance m_Appearance;
        public HUDController m_HUDController;
        public ModelController m_ModelController;
        /// <summary>
        /// When false, SetActive always hides the model whatever iActive is passed.
        /// </summary>
        public bool m_IsActive = true;    //若為false 就不會出現
        /// <summary>
        /// Remembered HUD choice. It is changed only by SetActive with iHUD 0 or 1.
        /// </summary>
        public bool m_IsHUD = true;       //HUD顯示

        public SceneNpcData()
        {
        }
        /// <summary>
        /// true 可看到NPC跟HUD
        /// false 都看不到
        /// </summary>
        /// <param name="iActive">是否看得到</param>
        /// <param name="iHUD">HUD顯示 0: HUD false 1: HUD true 2: Equality iActive</param>
        public void SetActive(bool iActive, byte iHUD = 2)
        {
            // HUD result by mode: 0 stores and uses false, and 1 stores and uses true. With 2 the
            // HUD follows iActive, except that when iActive is true it follows the stored m_IsHUD.
            // For example, mode 2 with iActive true and m_IsHUD false leaves the model visible
            // with its HUD hidden.
            bool HUDActive = iActive;
            switch (iHUD)
            {
                case 0: m_IsHUD = false; HUDActive = m_IsHUD; break;
                case 1: m_IsHUD = true; HUDActive = m_IsHUD; break;
            }
            if (iActive && iHUD == 2)
            {
                if (!m_IsHUD)
                    HUDActive = false;
                else
                    HUDActive = true;
            }
            // m_IsActive is applied after the HUD value is worked out, so it hides the model but
            // does not change the HUD value.
            if (!m_IsActive)
            {
                iActive = false;
            }
            // The HUD value is applied through the model's RoleController, and only when
            // m_HUDController is set.
            if (m_HUDController != null)
            {
                m_ModelController.m_RoleController.ShowHUD = HUDActive;
            }

            if (m_ModelController != null)
            {
                m_ModelController.gameObject.SetActive(iActive);
            }
        }


    }
}
