/*
 * Drives the stage information screen. OnOpenUI reads the screen type from the first parameter and
 * may wait for a bundle download before Init runs. Init then builds either the normal stage layout
 * (InitNormalInfo) or the activity layout (InitASInfo). Both layouts share m_StageData,
 * m_CurTeamAy, m_LeaderIndex and m_FireAy, which the team, fire and friend slot helpers read to
 * refresh hero frames and the power and level labels. The current puzzle ID is kept in
 * Singleton<Role>.Inst.m_CurPuzzleID and is set here before the layouts read it. Closing clears
 * hero effects and the helper friend, and sends the team first when a leader change is pending.
 */
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public partial class UIStageInfo : UIController
{
    #region Uniptr UI Variable

    /// <summary>
    /// Set by Init from the activity's parameter[0] and parameter[1]. END minus START is the
    /// highest step index that m_Level_Cur may reach before the activity counts as finished.
    /// </summary>
    public ushort AS_PUZZLE_STARTID; //Activity start ID
    public ushort AS_PUZZLE_ENDID; //Activity end ID

    [SerializeField]
    UITexture m_TextureBG;

    [SerializeField]
    UILabel m_Label_Title; //Title

    [SerializeField]
    UILabel m_Label_TitleInfo; //Second
    
    [SerializeField]
    GameObject m_NormalObj; //Normal

    [SerializeField]
    UILabel m_Label_Info_Puzzle; //Info_puzzle

    [SerializeField]
    UIButton m_Btn_Question; // day activity question mark

    // left corner
    [SerializeField]
    GameObject m_WLCostGroup; //Left corner Group

    [SerializeField]
    GameObject m_ItemsObj; //bonus

    #region Left
    [SerializeField]
    GameObject m_FireGroup; //Fire group

    [SerializeField]
    GameObject m_EffectFire;
    [SerializeField]
    GameObject m_FireHerosObj; //FireHeroGroup

    [SerializeField]
    UILabel m_Label_Power; //Power

    [SerializeField]
    UILabel m_Label_Addition; //+5% + 15%
    #endregion Left


    #region Right
    [SerializeField]
    GameObject m_HerosObj; //Group

    /// <summary>
    /// The helper friend slot. Normal stages fill it from the friend team data; activity layouts
    /// empty it by initialising it with ID 0.
    /// </summary>
    [SerializeField]
    MStageInfoHero m_FriendHero; //FirendHero
    [SerializeField]
    GameObject m_RedDot_EditTeam;

    [SerializeField]
    UILabel m_Label_Challenge; //Challenge
    [SerializeField]
    UILabel m_Label_Quick; //Quick
    [SerializeField]
    UILabel m_Label_QuickMore; //QuickMore
    [SerializeField]
    UILabel m_Label_DeEnergy; //Stamina consumption


    [SerializeField]
    public UILabel m_Label_ChallengeCount; //Challenge times limit
    [SerializeField]
    public UILabel m_Label_QuickCount; // quick challenge item

    [SerializeField]
    public UIButton m_Btn_Quick; //one times Quick Button
    [SerializeField]
    public UIButton m_Btn_QuickMore; //ten times Quick Button

    [SerializeField]
    UIButton m_Btn_Next; //Next Puzzel Button
    [SerializeField]
    UIButton m_Btn_Pre; //Front Puzzel Button
    #endregion Right

    #region NPC Intro
    [SerializeField]
    GameObject m_ASObj; 

    [SerializeField]
    MStageInfo3DModle m_3DModle_Player;
    [SerializeField]
    MStageInfo3DModle m_3DModle_Npc;

    [SerializeField]
    Transform m_Light;

    #region ASObj

    [SerializeField]
    UILabel m_Label_AS_Challenge; //Challenge

    [SerializeField]
    UILabel m_Label_AS_ChallengeTimes; //Times

    [SerializeField]
    UILabel m_Label_AS_CountDown; //REmain CountDown

    [SerializeField]
    UILabel m_Label_AS_Remain; //Remain Times

    [SerializeField]
    UILabel m_Label_AS_DeEnergy; //Stamina consumption

    [SerializeField]
    UILabel m_Label_AS_Quick; //fastest challenge

    [SerializeField]
    UILabel m_Label_AS_Reset; //Reset
    public UILabel m_Label_Finish; //Finish label

    [SerializeField]
    UIButton m_Btn_AS_Challenge;

    [SerializeField]
    UIButton m_Btn_AS_Quick;

    [SerializeField]
    UIButton m_Btn_AS_Finish; //Fastest end (Gold needs)


    [SerializeField]
    UIButton m_Btn_AS_Reset; //Reset


    [SerializeField]
    GameObject m_CostObj; //Stamina consumption gourp

    [SerializeField]
    UISprite m_Sprite_Cash;

    [SerializeField]
    UISprite m_Sprite_Mask;
    [SerializeField]
    UISprite m_Sprite_3DMask;

    [SerializeField]
    UILabel m_Label_IDInfo;

    [SerializeField]
    GameObject m_NpcsObj;
	[SerializeField]
	GameObject m_ShowNpcObj;
    [SerializeField]
    GameObject m_SelectObj;

    [SerializeField]
    GameObject m_ASLeftObj;
    
	// SPUIStageInfo 的覆蓋 隱藏挑戰次數
	public UILabel m_LabelFinish;

	[SerializeField]
	UISprite m_Sprite_Boss;

	[SerializeField]
	TweenPosition m_Sprite_Terasure;

    #endregion ASObj
    #endregion NPC Intro
    #endregion Uniptr UI Variable

    private EStageInfoType m_Type;
    private StageData m_StageData;

    

    /// <summary>
    /// Filled once in OnLoadComplete with MAX_ITEM_COUNT frames taken from UIFrame and parented
    /// under Item_0 to Item_4.
    /// </summary>
    private UIItemFrame[] m_ItemAy = new UIItemFrame[5];   //Item Frame

    private const byte MAX_ITEM_COUNT = 5; //Item Max Count

	/// <summary>
	/// Item ID counted in the bag by m_QuickItemCount; each sweep uses this item, one per count, as
	/// CheckQuickItemCount checks.
	/// </summary>
	private const ushort QuickItemID = 33002;

    /// <summary>
    /// Filled in reverse by SetFireHero, so m_FireHeroAy[2] shows m_FireAy[0].
    /// </summary>
    [SerializeField]
    private MStageInfoHero[] m_FireHeroAy = new MStageInfoHero[3]; //Fier Heros

    [SerializeField]
    private MStageInfoHero[] m_TeamHeroAy = new MStageInfoHero[3]; //Team Heros

    /// <summary>
    /// Slot in m_CurTeamAy that is the captain. SetTeamAy swaps this slot into slot 0 before the
    /// team is sent or edited.
    /// </summary>
    private byte m_LeaderIndex;   //Leader index
    /// <summary>
    /// Helper friend chosen for a normal stage. SendChallenge sends its index, role ID and hero ID,
    /// and Clear runs on close. Clear does not reset m_HeroID, but that value is only sent together
    /// with the other fields, which Set overwrites.
    /// </summary>
    public class HelpFriend
    {
        public byte m_Index;           //Edit UI Return Back Friend ID
		public FriendSaveData m_Data;
		public bool m_IsJoin;
		public byte m_HeroID;		//Set by client

		public void Set (byte iIndex, FriendSaveData iData, bool iIsJoin)
		{
			m_Index = iIndex;
			m_Data = iData;
			m_IsJoin = iIsJoin;
			// The hero ID comes from the friend's first leader hero, so iData must have at least
			// one LeaderHero entry.
			m_HeroID = iData.LeaderHero[0].HeroID;
		}

		public void Clear ()
		{
			m_Index = 0;
			m_Data = null;
			m_IsJoin = false;
		}
    }

    private HelpFriend m_HelpFriend = new HelpFriend();

    private uint[] m_CurTeamAy = new uint[3]; //Current team
    private uint[] m_FireAy = new uint[3];

    /// <summary>
    /// Sects that get the fire mark in activity teams; SetASFireHero picks this list when the
    /// stage's first friend-of-war ID is 1 and BattleWLUse otherwise.
    /// </summary>
    private ESect[] AtkCityUse = new ESect[] { ESect.ShingTianMen, ESect.FengYunGu, ESect.WuJiYiGung, ESect.DuLungJiau }; //AtkCity Calculate
    private ESect[] BattleWLUse = new ESect[] { ESect.ShiuanJianMen, ESect.Other }; //BattleWL Calculate

    /// <summary>
    /// Row = activity type minus 1 (0 AtkCity, 1 BattleWL), columns are ascending VIP thresholds
    /// read by NeedVipLv and NextVipLv.
    /// </summary>
    private readonly byte[,] Reset_Need_VIPLV_Ay = new byte[,] { { 3, 6, 9 }, { 4, 7, 10 } }; //AtkCity, BattleWL reset VIP levels

    /// <summary>
    /// Computed in OnLoadComplete as the count of VIP levels before the first one whose SkipForever
    /// flag is set; OnClick_Quick compares the role's VIP level against it for the multi-sweep.
    /// </summary>
    private byte m_QuickMoreNeedVipLv; //Qiuck 10 Times a need VIP Lv

    /// <summary>
    /// Challenges left today on a normal stage, derived in SetNormalBtn; also the sweep count for
    /// OtherSegment stages.
    /// </summary>
    private byte m_RemainCount; //Remaining number of challenges

    /// <summary>
    /// Index into the role's per-puzzle reset counters, set in InitNormalInfo from difficulty and
    /// big-stage number.
    /// </summary>
    private ushort m_PRC_Index = 0;
    #region Activity

    private byte m_FreeChallengeCount;
    private byte m_FreeResetCount;

    /// <summary>
    /// Indexed by activity type minus 1 in InitASInfo.
    /// </summary>
    private string[] m_ActivityBGAy = new string[] { "BG_9007", "BG_9001" };
    [SerializeField]
    private MStageInfoHero[] m_ShowNPCAy = new MStageInfoHero[5]; //Show NPCs

    private string m_Str_Remain = string.Empty;

    private const byte MAX_QUICK_COUNT = 10; //Max Quick Time

    private const byte MAX_SHOWNPC_COUNT = 5; //Activity Show NPC Count
    
    /// <summary>
    /// Seconds a sweep spends on each stage; InverseQuick advances the stage when the remaining
    /// seconds are a multiple of this.
    /// </summary>
    private const float ChangePuzzleTime = 15.0f; // Quick Change Puzzle Time

    #endregion Activity

    private int m_QuickItemCount
    {
        get { return Singleton<Bag>.Inst.GetItemCount(QuickItemID); }
    }

    /// <summary>
    /// Set only by OnClick_Close, so OnCloseUI sends a pending leader change only when the player
    /// closed the screen through that handler.
    /// </summary>
    private bool m_IsColse;
    /// <summary>
    /// Set when the captain changes in OnClick_SetLeader; consumed by OnCloseUI.
    /// </summary>
    private bool m_IsLeaderSW;
    private bool m_IsDrag3DObj;

    public GameObject m_3DRoot;
    [SerializeField]
    private Transform m_3DObj;
    private Vector3 m_StartPos;
    /// <summary>
    /// Direction of the idle spin (+1 or -1), flipped by the last drag so the model keeps turning
    /// the way it was dragged.
    /// </summary>
    private float m_RotateValue = 1f;

    private ushort m_TerasureStageID;

    private object[] m_ParamList;
    private bool m_CallByPrevius;

    #region Unity
	/// <summary>
	/// Spins the activity 3D preview at 8 degrees per second in m_RotateValue's direction, but only
	/// while it is shown and not being dragged.
	/// </summary>
	private void Update()
	{
		if (m_Type == EStageInfoType.Activity_AtkCity || m_Type == EStageInfoType.Activity_BattleWL)
		{
            if (m_3DObj.gameObject.activeSelf && !m_IsDrag3DObj)
			{
				m_3DObj.Rotate(new Vector3(0, m_RotateValue * 8 * Time.deltaTime, 0)); //旋轉功能
			}
		}
	}
    #endregion Unity

    #region 實作
    protected override void OnLoadComplete()
    {
        UIFrame iUI = UIs.GetUI<UIFrame>();
        GameObject go;
        // Each frame object is placed at local origin and unit scale under its slot, then cached
        // for SetStageInfoItem.
        for (int i = 0; i < MAX_ITEM_COUNT; i++) //Initialize 5 item frames
        {
            go = iUI.GetItemFrameObj();
            m_ItemsObj.FindChild("Item_" + i).AddChild(go);
            go.LocalPostion(Vector3.zero);
            go.LocalScale(Vector3.one);
            go.SetActive(true);
            m_ItemAy[i] = go.GetComponent<UIItemFrame>();
        }

        m_Str_Remain = Text.Get(550027);




        m_Btn_Quick.InitColdDown(0.0f);
        m_Btn_QuickMore.InitColdDown(0.0f);

        //Calculate VIP Lv Need Quick More Times 10 VIP Lv
        for (int i = 0; i < Singleton<Data>.Inst.vipData.Count; i++)
        {
			if (Function.GetFlag(Singleton<Data>.Inst.vipData[(ushort)i].flag, (int)EVIPFunction.SkipForever))
                break;

            m_QuickMoreNeedVipLv++;
        }
        m_IsCheckAni = false;
    }

	protected override void OnOpenUI(bool iCallByPrevius, object[] iParamList)
	{
		m_CallByPrevius = iCallByPrevius;
		m_ParamList = iParamList;
		m_Type = (EStageInfoType)m_ParamList[0];
        // Only normal (type 0) and MergeInfo screens are gated by downloads, and only when the
        // full package set is not yet downloaded.
        if ((m_Type == EStageInfoType.MergeInfo || (int)m_Type == 0) && !RMSGlobal.m_IsDownLoadAll)
        {
            #region 下載限制
			ushort iStageID = (ushort)m_ParamList[1];
			// The stage ID's thousands part is compared with the saved stage ID. For example,
			// stage 5023 gives prefix 5; with a saved value of 3 the difference is 2, which is
			// over 1, so packages are requested.
			ushort iPerfix = (ushort)(iStageID / 1000);
			int iCheckPerfix = iPerfix - Singleton<Setting>.Inst.SaveStageID;
			if (iCheckPerfix > 1)
			{
				EBundlePackage[] m_ArrayPackage = RMSGlobal.GetDLPackage();
				if (m_ArrayPackage.Length >= 1)
				{
					 //if Normal | MergeInfo
					 // 一般 ， 特殊 戰鬥 (10-40-?) (1-1-1  1-1-4) ,(1-5-3 1-5-4)
					RMSGlobal.DLPackage(Init, EUILink.UIStageInfo, m_ArrayPackage);
					// Init becomes the download callback, so the rookie-guide continuations below
					// are skipped on this path.
					return; // 下載後在呼叫 Init
				}
			}
            #endregion 下載限制
        }

        // Not need Download

		Init();

		Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.LearnMystery_09_NextStageInfo); //special Lesson Teleport NextSTageInfo
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoStage1_3_02_NextStageInfo); //special Lesson Teleport NextSTageInfo
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoStage1_4_02_NextStageInfo); //special Lesson Teleport NextSTageInfo
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoStage1_5_02_NextStageInfo); //special Lesson Teleport NextSTageInfo
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson((ushort)ERookieLessonTriggerNormal.NavigateSkyworld, 0, false);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.EquipFoundry_06_OpenStageInfo);
	}

    /// <summary>
    /// Reads m_ParamList again instead of taking arguments, so it can be called directly or later
    /// as the download callback.
    /// </summary>
    private void Init()
    {
        //Initialize Init
        m_NormalObj.SetActive(false);
        m_ASObj.SetActive(false);

        m_Type = (EStageInfoType)m_ParamList[0];
        ushort iPuzzleID = 0;
        byte iCurValue = 0;
        #region Setting STageData & Transform Normal - Activity
        switch (m_Type)
        {
            case EStageInfoType.Activity_AtkCity:
            case EStageInfoType.Activity_BattleWL:
                // Activity data is keyed by the type's byte value; the per-role sweep data
                // m_ASDataAy is indexed by type minus 1.
                if (Singleton<Data>.Inst.m_DactivityData.ContainsKey((byte)(int)m_Type))
                {
                    ActivityData iActivity = Singleton<Data>.Inst.m_DactivityData[(byte)m_Type];
                    m_FreeChallengeCount = iActivity.timesLimit;
                    AS_PUZZLE_STARTID = iActivity.parameter[0];
                    AS_PUZZLE_ENDID = iActivity.parameter[1];
                    m_FreeResetCount = (byte)iActivity.parameter[2];
                    m_Label_Title.text = Text.Get(iActivity.name);
                }
                SetRemainSec();
                // A sweep recorded for today: if its time has run out the flag is cleared, and the
                // current puzzle is rebuilt from the sweep time through QuickASPuzzleID.
                if (Singleton<Role>.Inst.m_ASDataAy[((byte)m_Type) - 1].m_IsQuick) //今天快速挑戰過
                {
                    if (Singleton<Role>.Inst.m_ASDataAy[((byte)m_Type) - 1].m_RemainSec <= 0)
                        Singleton<Role>.Inst.m_ASDataAy[((byte)m_Type) - 1].m_IsQuick = false;
                    QuickASPuzzleID();
                    GetASPuzzleID(out iPuzzleID, out iCurValue);
                }
                else
                {
                    GetASPuzzleID(out iPuzzleID, out iCurValue);
                    // Without a sweep the current puzzle is the group start plus the step inside
                    // the group.
                    Singleton<Role>.Inst.m_CurPuzzleID = (ushort)(iPuzzleID + iCurValue);
                }
                bool isFinish = false;
                // Past the last activity stage the lookup is clamped to END, so a real stage is
                // still found and the screen is shown as finished.
                if (Singleton<Role>.Inst.m_CurPuzzleID > AS_PUZZLE_ENDID)
                {
                    isFinish = true;
                    iPuzzleID = AS_PUZZLE_ENDID;
                    iCurValue = 0;
                }

                if (Singleton<Data>.Inst.stageData.TryGetValue((ushort)(iPuzzleID + iCurValue), out m_StageData))
                {
                    InitASInfo(m_Type, iCurValue, iPuzzleID, isFinish);
                    // Rounds the group start up to the next multiple of 5; a group start of 1005
                    // gives 1010. OnClick_Treasure reads this stage's first treasure.
                    m_TerasureStageID = (ushort)(iPuzzleID + (5 - iPuzzleID % 5));
                }
                // Asks the server for this activity's current data after the layout is built.
                Singleton<Role>.Inst.Send_20_060((byte)m_Type);
                break;
            default:
                // Normal screens take the stage ID from the second parameter; the indexer lookup
                // expects the stage to exist.
                iPuzzleID = (ushort)m_ParamList[1];
                m_StageData = Singleton<Data>.Inst.stageData[iPuzzleID];

                Singleton<Role>.Inst.m_CurPuzzleID = (ushort)(iPuzzleID + iCurValue); //R
                InitNormalInfo();
                break;
        }
        #endregion Setting STageData & Transform Normal - Activity
        base.OnOpenUI(m_CallByPrevius, m_ParamList);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Puzzle_04_OpenStageInfoUI);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Puzzle_08_ConfirmTeam);
    }


    #region Normal

    private void InitNormalInfo() //Normal Stage
    {

        m_NormalObj.SetActive(true);

        // Background tint is picked by difficulty, so m_HardLevel is expected to start at 1.
        m_TextureBG.color = Consts.PUZZLE_LEVEL_BGCOLOR[m_StageData.m_HardLevel - 1];
        TextureManager.Load(Singleton<Data>.Inst.WorldDataDic[Singleton<Role>.Inst.m_CurStageID].StageBGName, m_TextureBG);
        SetTitle();


        //左下角bonus

        m_WLCostGroup.SetActive(true);

        for (int i = 0; i < MAX_ITEM_COUNT; i++)
        {
            // Stages with fewer than five treasures leave the remaining frames untouched.
            if(i < m_StageData.m_ArrayTresureInfo.Length)
            m_ItemAy[i].SetStageInfoItem(m_StageData.m_ArrayTresureInfo[i]);
        }

        //Fire group
        Singleton<Team>.Inst.FireAyReset();
        // Exactly three friend-of-war entries are read; they are copied into m_FireAy and the
        // shared Team fire list after it is reset.
        for (int i = 0; i < 3; i++)
        {
            m_FireAy[i] = m_StageData.m_ArrayFriendOfWar[i].m_ID;
            Singleton<Team>.Inst.m_FireAy.Add((ushort)m_FireAy[i]);
        }
        SetFireHero();

        //Team group
        m_LeaderIndex = 0;
        // Normal stages always use deploy team 0.
        m_CurTeamAy = Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy;
        SetTeamHero(true, false);
        SetTeamLeaderSkillInfo();

        SetFriendHero(99);
        SetRedDot_EditTeam();
		Singleton<F_TEAMData>.Inst.CheckHelp(Callback_CheckHelpFriend);

        SetQuickItem();
        m_Label_DeEnergy.text = "x" + m_StageData.m_Energy.ToString();
        SetNormalBtn();
        
		//計算難度 世界線 *300 - >每個大關卡數
		m_PRC_Index = (ushort) (300 * (m_StageData.m_HardLevel - 1) + (m_StageData.m_WhatNumberIsBigStage - 1 ));
		D.Log("PRC Index = " + m_PRC_Index);

		m_Btn_Question.SetActive(true);
		// Previous/next navigation is only offered for type 0 screens.
		if ((int)m_Type == 0)
			SetNextPreBtnActive();
		else
		{
			m_Btn_Next.SetActive(false);
			m_Btn_Pre.SetActive(false);
		}
    }

    /// <summary>
    /// Called back by the friend team check. A null friend only refreshes the slot as empty and
    /// leaves m_HelpFriend as it was.
    /// </summary>
    public void Callback_CheckHelpFriend(FriendSaveData iData, byte iIndex=0, bool iIsJoinFriend=false)
    {
		if (null != iData)
		{
			
			m_HelpFriend.Set(iIndex, iData, iIsJoinFriend);
			m_FriendHero.RefreshFriend(iData);
			m_FriendHero.CheckFire(m_FireAy);
		}
		else if (null == iData)
		{
			
			m_FriendHero.RefreshFriend(iData);
		}
    }

    private void SetFireHero()
    {
        bool isFire = false;
        // i walks the frames backwards while j walks m_FireAy forwards, so the first fire hero
        // appears in the last frame.
        for (int i = 2, j = 0; i >= 0; i--, j++)
        {
            m_FireHeroAy[i].Init((ushort)m_FireAy[j], null, true, false, null, false, false);

            if (0 < m_FireAy[j])
                isFire = true;
        }

        // The fire group is shown only if at least one fire hero ID is non-zero.
        m_FireGroup.SetActive(isFire);
    }

    private void SetASFireHero()
    {
        ESect[] iSectUseAy = AtkCityUse;
        if (m_StageData.m_ArrayFriendOfWar[0].m_ID == 1)
        {
            iSectUseAy = AtkCityUse;
        }
        else
        {
            iSectUseAy = BattleWLUse;
        }

        //Team group
        HeroData iHeroData;
		for (int i = 0; i < 3; i++)
        {
            // Hero IDs are narrowed to a byte for the hero table; unknown IDs leave that frame's
            // fire mark as it was.
            if (Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)m_CurTeamAy[i], out iHeroData))
            {
                m_TeamHeroAy[i].SetFire(false);
                for (int j = 0; j < iSectUseAy.Length; j++)
                {
                    if (iHeroData.Sect == (byte)iSectUseAy[j])
                    {
                        m_TeamHeroAy[i].SetFire(true);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the three team frames from m_CurTeamAy, marks the leader and sums power and level
    /// over visible non-empty slots. With iIsJustLeader only slot 0 stays visible, so only slot 0
    /// counts toward power.
    /// </summary>
    public void SetTeamHero(bool iIsFire = true, bool iIsJustLeader = false) //Stage heroGroup
    {
        WarriorSaveData iWarrior;

        int iInt = 0;

        int iHeroCount = 0;
        ushort iID;
        uint iFightAll = 0;
        for (int i = 0; i < 3; i++)
        {
            iID = (ushort) m_CurTeamAy[i];
            m_TeamHeroAy[i].Init((ushort)iID, iIsFire ? m_EffectFire : null, true, false, OnClick_SetLeader, true, true);
            m_TeamHeroAy[i].SetActive(true);
            if (iIsFire) m_TeamHeroAy[i].CheckFire(m_FireAy); //Fire Check
            m_TeamHeroAy[i].SetLeader(i == m_LeaderIndex); //is this Captain

            if (iIsJustLeader && i > 0)
            {
              
                m_TeamHeroAy[i].SetActive(false);
            }

            // Empty slots (ID 0) are skipped, so they add nothing to the power sum or to the hero
            // count used for the average.
            if (m_TeamHeroAy[i].gameObject.activeSelf)
                if (0 < iID)
                {
                    iWarrior = Singleton<Warrior>.Inst.GetWarriorByID((ushort) iID);
                    iFightAll += iWarrior.Fighting;
                    iInt += iWarrior.level;
                    iHeroCount++;
                }
        }

        m_Label_Power.text = iFightAll.ToString(); // Left Corner Power Value
        if ((int) m_Type == 0 || m_Type == EStageInfoType.MergeInfo)
        {
            // An empty team gives iHeroCount 0, so the average level is shown as 0.
            iInt = iHeroCount > 0 ? (int) Mathf.Floor(iInt/iHeroCount) : 0;
            m_Label_TitleInfo.text = string.Format(Text.Get(2029), m_StageData.m_AdviceLevel.ToString()); //[393E8F]建議等級 : [000000]{0}\n[][ADC2E0]平均等級 : [0F2461]${0}[]
            m_Label_TitleInfo.text += "\u3000\u3000" + string.Format(Text.Get(2274), iInt);
        }
    }

    private void SetTeamLeaderSkillInfo() // Stage Captain Info
    {
        // Reads the leader's warrior and captain effects; if the hero is missing from the hero
        // table the addition label keeps its previous text.
        uint iID = m_CurTeamAy[(int) m_LeaderIndex];
        WarriorSaveData iWarriorData = Singleton<Warrior>.Inst.GetWarriorByID((ushort) iID);
        HeroData iData = null;
        if (Singleton<Data>.Inst.m_HeroData.ContainsKey((byte) iID))
        {
            string iStr = string.Empty;
            iData = Singleton<Data>.Inst.m_HeroData[(byte) iID];
            AttributeEffect[] iAEffectAy = new AttributeEffect[2];
            iData.GetCaptainEffect(ref iAEffectAy, iWarriorData.star);
            //Sect info
            iStr = iAEffectAy[0].GetAttributeText("[FCFAD2]");
            //Race Info
            if (iWarriorData.star >= 4)
            {
                iStr = iStr + " ; " + iAEffectAy[1].GetAttributeText("[FCFAD2]");
            }
            m_Label_Addition.text = iStr;//[E8DCB7]門派攻擊加成 : [80C269]＋5%\n[COLOR][E8DCB7]野獸攻擊加成 : [80C269]＋15%[-]
        }
    }

    private void SetFriendHero(ushort iFriendID) //Support Friend hero
    {
        // Friend ID 99 is passed by InitNormalInfo before the friend data arrives through
        // Callback_CheckHelpFriend.
        m_FriendHero.Init(iFriendID, m_EffectFire, false, false, null, true, true);
		m_FriendHero.SetFriend();
		m_FriendHero.InitOnClick(OnClick_FriendFrame);
		m_FriendHero.CheckFire(m_FireAy);
    }
    private void OnClick_FriendFrame(GameObject iObj)
    {
        #region hide
        // The 3D root is hidden while the friend team window is open and shown again in
        // CallBack_HelpFriend.
        m_3DRoot.SetActive(false);
        UIs.OpenUI<UIF_TEAM>(new UIF_TEAM.HelpFriendCallback(CallBack_HelpFriend));
        #endregion hide
    }

    private void CallBack_HelpFriend(FriendSaveData iData, byte iIndex = 0, bool iIsJoinFriend = false)
    {
        m_HelpFriend.Set(iIndex, iData, iIsJoinFriend);
        m_FriendHero.RefreshFriend(iData);
		m_FriendHero.CheckFire(m_FireAy);
#region hide
        m_3DRoot.SetActive(true);
#endregion hide
    }

    public void SetQuickItem()
	{
		m_Label_QuickCount.text = string.Format(Text.Get(2245), (m_QuickItemCount.ToString())); // Hold Item Count
    }

    public void SetNormalBtn()
    {
        m_Label_ChallengeCount.SetActive(false);
        // Remaining = daily limit minus the count stored in the action flag. With a limit of 5 and
        // 2 used, it is 3.
        m_RemainCount = (byte)(m_StageData.m_ChallengCount - Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, m_StageData.m_StageSignCount)); //RemainCount
        if (0 < m_StageData.m_ChallengCount)
        {
            m_Label_ChallengeCount.SetActive(true); //reCount Reserve
            m_Label_ChallengeCount.text = Text.Get(2039) + m_RemainCount + "/" + m_StageData.m_ChallengCount; //reCount MaxCount
        }

        int iMaxCount = MAX_QUICK_COUNT;
        if (m_StageData.m_StageTypeToBigorSmall == (byte)EStagePuzzleFunctionKind.OtherSegment) //For Normal MaxCount 10
        {
            // OtherSegment stages cap the multi-sweep at the remaining count. With 3 left the
            // label shows 3; with 0 left the challenge label switches to text 550015.
            if (m_RemainCount < MAX_QUICK_COUNT) // 1< RemainCount < 10
                iMaxCount = m_RemainCount;
            m_Label_Challenge.text = Text.Get(iMaxCount == 0 ? 550015u : 2038u); // Challenge : Challenge) enter Stage
        }
        else
            m_Label_Challenge.text = Text.Get(2038);

        m_Label_QuickMore.text = string.Format(Text.Get(2037), iMaxCount);

        // Both sweep buttons are enabled only once the stage's clear flag is set.
        if (true == Singleton<Role>.Inst.GetRDBFlag(m_StageData.m_StageSign)) //first time open
        {
            m_Btn_Quick.isEnabled = true;
            m_Label_Quick.color = Consts.Color_BtnLabel_Normal;

            m_Btn_QuickMore.isEnabled = true;
            m_Label_QuickMore.color = Consts.Color_BtnLabel_Normal;
        }
        else //first wave has not opened
        {
            m_Btn_Quick.isEnabled = false;
            m_Label_Quick.color = Consts.Color_BtnLabel_Disabled;

            m_Btn_QuickMore.isEnabled = false;
            m_Label_QuickMore.color = Consts.Color_BtnLabel_Disabled;
        }
    }


    public void SetObtainCallBack(object[] iParam)
    {
        // Passes the player level stored by SetPreData to the level-up pause coroutine.
        CoroutineMgr.StartCoroutineEx(UILevelUp.ShortPauseForLevelUp(Singleton<Role>.Inst.m_PlayerInfo.m_Lv));
    }

	public void SetTitle() //Normal Setting
	{
		m_Label_Title.text = Text.Get(m_StageData.m_Name);
        m_Label_TitleInfo.SetActive(true);
		m_Label_TitleInfo.text = string.Format(Text.Get(2029), m_StageData.m_AdviceLevel.ToString()); //[393E8F]建議等級 : [000000]{0}\n[][ADC2E0]平均等級 : [0F2461]${0}【370ABC】
		m_Label_Info_Puzzle.text = Text.Get(m_StageData.m_StorySummary);
	}
    #endregion 一般

    public void Callback_NeedVipLv(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                UIs.OpenUI<UIDeposit>();
                break;
            case UICheckBox.ECheckResult.False:
                break;
            case UICheckBox.ECheckResult.Cancel:
                break;
        }
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        for (int i = 0; i < 3; i++)
        {
            m_FireHeroAy[i].DestoryEff();
            m_TeamHeroAy[i].DestoryEff();
        }
        m_FriendHero.DestoryEff();
        CancelInvoke();
        m_3DModle_Player.SetActive(false);
        m_3DModle_Npc.SetActive(false);
        // A leader change is sent only when the screen was closed through OnClick_Close; other
        // closes drop it.
        if (m_IsColse)
        {
            m_IsColse = false;
            if (m_IsLeaderSW)
            {
                m_IsLeaderSW = false;
                Send_8_10_SetTeam();
            }
        }
        m_HelpFriend.Clear();
        // The chat window is reopened here because InitASInfo closes it.
        UIs.OpenUI<UIChat>();
        return base.OnCloseUI(paramList);
    }

    public void OnClick_Close()
    {
        m_IsColse = true;
        UIs.CloseUI<UIStageInfo>();
    }

    public EStageInfoType GetOpenType()
    {
        return m_Type;
    }

    public void On3DDragStart()
    {
        m_IsDrag3DObj = true;
        m_StartPos = Input.mousePosition;
    }

    /// <summary>
    /// Rotation speed is fixed at 50 degrees per second in the drag direction, whatever the drag
    /// distance. Moving the pointer left turns the model by -50 and sets the idle spin to -1.
    /// </summary>
    public void On3DDrag()
    {
        float iDelta = m_StartPos.x - Input.mousePosition.x;
        if (iDelta > 0f)
        {
            m_RotateValue = -1f;
            iDelta = -50f;
        }
        else if (iDelta < 0f)
        {
            m_RotateValue = 1f;
            iDelta = 50f;
        }
        else
        {
            iDelta = 0f;
        }
        m_3DObj.Rotate(new Vector3(0, iDelta * Time.deltaTime, 0));
        // The start point moves every frame, so each call only compares against the previous
        // pointer position.
        m_StartPos = Input.mousePosition;
    }

    public void On3DDragEnd()
    {
        m_IsDrag3DObj = false;
        m_StartPos = Vector3.zero;
    }

    public void OnClick_Treasure()
    {
        StageData iStageData;
        // The treasure item's first effect kind is the lucky-bag key whose rewards are shown; if
        // the stage, item or bag is missing nothing opens.
        if (Singleton<Data>.Inst.stageData.TryGetValue(m_TerasureStageID, out iStageData))
        {
            ushort iItemID = (ushort)iStageData.m_ArrayTresureInfo[0].m_ID;
            ItemData iItemData;
            LuckyBagData iBagData;
            if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out iItemData) && Singleton<Data>.Inst.luckyBagData.TryGetValue(iItemData.effects[0].kind, out iBagData))
            {
                UIs.OpenUI<UIObtain>(iBagData.rewards, UIObtain.EIntent.ViewReward, UIObtain.ELimitKind.None, UIObtain.EBonusKind.None,
                    Text.Get(550119), Text.Get(550120), new UIObtain.CloseButtonCallback(CallBack_ShowLuckyBag));
                m_3DRoot.SetActive(false);
            }
        }
    }

    private void CallBack_ShowLuckyBag(object[] iParam)
    {
        m_3DRoot.SetActive(true);
    }

    public void RookieGuideTeammate()
    {
        OnClick_FriendFrame(null);
    }

    public void UpdateWorldMapInfo()
    {
        Singleton<WorldMapFunction>.Inst.Show_NewRandomEventMessage();
    }

    #endregion 實作
}
