/*
 * Runs the in-battle HUD. Each frame, Update calls UpdateUI, which refreshes the boss HP bars, the
 * auto-battle particle, the hero swap fills, the skill and scroll cooldown fills, the friend
 * button and the stage countdown. It reads that state from Singleton<Stage>, Singleton<Setting>
 * and the controlled player's AI. SETALL configures the HUD for a stage from StageData, and it
 * must run after OnLoadComplete because the auto-battle setter it uses reads the tweens gathered
 * there. The button handlers check that the stage is in the Normal state before they forward
 * attacks, skills, hero swaps and summons to the AI or to RoleAction requests. The curtain methods
 * chain background fades through tween finish callbacks, and the last one starts the stage's
 * WaitStart coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIBattle : UIController
{
    private bool holdAttack = false;
    private float sendAttackTime = 0;

    [SerializeField]
    private UIPanel m_Panel;
    private bool m_Alpha_HIDE = false;
    /// <summary>
    /// Setting true shows the whole panel at full alpha and false makes it fully transparent. The
    /// panel is only touched when the value changes, and Shiny reads false while the panel is
    /// hidden.
    /// </summary>
    public bool m_Alpha
    {
        set
        {
            if (m_Alpha_HIDE != value)
            {
                if (value)
                {
                    m_Panel.alpha = 1;
                }
                else
                {
                    m_Panel.alpha = 0;
                }
                m_Alpha_HIDE = value;
            }
        }
        get
        {
            return m_Alpha_HIDE;
        }
    }

    [SerializeField]
    private TweenAlpha m_BackgroundTweenAlpha;
    [SerializeField]
    private UILabel m_Lablel_LeaderADD;
    [SerializeField]
    private UILabel m_Lablel_StageTitle;
    /// <summary>
    /// Stage types whose title label is shown. SETALL compares StageData.m_StageType against each
    /// entry and leaves the label empty for any other type.
    /// </summary>
    private readonly byte[] m_ShowStageTitle = { 2, 4, 6, 7, 8, 9, 10, 11 };
    /// <summary>
    /// Indexed by StageData.m_HardLevel in SETALL. Each entry is an NGUI color tag placed before
    /// the stage name and closed by "[-]", and index 0 adds no tag. Difficulty must therefore stay
    /// within 0 to 3, the length of this array.
    /// </summary>
    private string[] StageLevelColor = { string.Empty, "[ffffff]", "[6cff00]", "[5fb4ff]" };
    /// <summary>
    /// Text IDs for a difficulty suffix, indexed like StageLevelColor. An entry of 0 means no
    /// suffix is appended.
    /// </summary>
    private uint[] StageLeveWords = { 0, 0, 31155, 31156 };

    private bool m_ScrollSkill_Show = true;

    private bool m_Chat_Show = true;

    /// <summary>
    /// Remaining stage time in seconds, set from StageData.m_LimitTime and reduced by
    /// UpdateTimeLeft. A value at or below zero stops the countdown.
    /// </summary>
    private float m_TimeCounterDown_S = 0f;
    [SerializeField]
    private UILabel m_Label_Time;
    private int _m_ShowTime = 0;
    /// <summary>
    /// Writes the label only when the whole-second value changes, as minutes and seconds padded to
    /// two digits; for example, 125 gives 02：05. Each change also runs m_CheckScrollerBuff while a
    /// scroll buff is tracked, so that check happens once per displayed second rather than every
    /// frame.
    /// </summary>
    private int m_showTime
    {
        set
        {
            if (value != _m_ShowTime)
            {
                _m_ShowTime = value;
                int min = _m_ShowTime / 60;
                int sec = _m_ShowTime % 60;
                m_Label_Time.text = string.Format("{0:00}：{1:00}", min, sec);
                if (m_CheckScroll)
                {
                    m_CheckScrollerBuff();
                }
            }
        }
    }
    private bool m_TimeLock_HIDE = false;
    /// <summary>
    /// True stops UpdateTimeLeft from counting down or leaving the stage, and shows ∞ on the label.
    /// Setting false does not rewrite the label; it updates on the next change of m_showTime.
    /// </summary>
    private bool m_TimeLock
    {
        set
        {
            m_TimeLock_HIDE = value;
            if (m_TimeLock_HIDE)
            {
                m_Label_Time.text = "∞";
            }
        }
        get
        {
            return m_TimeLock_HIDE;
        }
    }

    [SerializeField]
    private GameObject AutoBattleParticle;
    [SerializeField]
    private GameObject AutoBattle;
    [SerializeField]
    private UILabel m_AutoLable;
    private EBattle_Auto m_IsAuto_HIDE = EBattle_Auto.None;
    /// <summary>
    /// Any value above AtkAndSkill is stored as None, so OnClick_AutoBattle's increment past
    /// AtkAndSkill wraps to None. The label text and color follow the stored mode. The tweens on
    /// m_AutoObj play while auto is on and are disabled when it is off, so m_TweenAutoAy must be
    /// filled by OnLoadComplete before this setter runs.
    /// </summary>
    private EBattle_Auto m_IsAuto
    {
        set
        {
            if (value <= EBattle_Auto.AtkAndSkill)
            {
                m_IsAuto_HIDE = value;
            }
            else
            {
                m_IsAuto_HIDE = EBattle_Auto.None;
            }

            switch (m_IsAuto_HIDE)
            {
                case EBattle_Auto.None:
                    m_AutoLable.text = Text.Get(31165);
                    m_AutoLable.color = Consts.m_Color_Red;
                    break;
                case EBattle_Auto.Atk_Only:
                    m_AutoLable.text = Text.Get(31163);
                    m_AutoLable.color = Consts.Unity_Color_TextWhite;
                    break;
                case EBattle_Auto.AtkAndSkill:
                    m_AutoLable.text = Text.Get(31164);
                    m_AutoLable.color = Consts.m_Color_Red;
                    break;
            }

            for (int i = 0; i < m_TweenAutoAy.Length; i++)
            {
                if (m_IsAuto_HIDE != EBattle_Auto.None)
                {
                    m_TweenAutoAy[i].enabled = true;
                    m_TweenAutoAy[i].PlayForward();
                }
                else
                {
                    m_TweenAutoAy[i].enabled = false;
                }
            }
        }
        get
        {
            return m_IsAuto_HIDE;
        }
    }
    public GameObject m_AutoObj;
    private UITweener[] m_TweenAutoAy;

    // Boss
    [SerializeField]
    private UILabel m_Label_BOSSNAME;
    [SerializeField]
    private Animation m_Ani_BOSS;
    [SerializeField]
    private Transform m_BossAniParant;

    /// <summary>
    /// Despite its name, this is the HP of one boss bar: the boss's max HP divided by the bar
    /// count, set by UpdateGeneralRoleAppear. Zero means no boss is shown, and UpdateGeneralRoleHP
    /// then does nothing.
    /// </summary>
    private float generalRoleMaxHp = 0f;
    private int m_HPMoveLayer_HIDE = 0;
    /// <summary>
    /// How many whole bars the trailing buffer still covers. The trailing bar at index layer % 2
    /// gets depth layer*2 and the other gets (layer-1)*2, so the partly drained bar draws over the
    /// full one. For example, layer 2 gives bar 0 depth 4 and bar 1 depth 2.
    /// </summary>
    private int m_HPMoveLayer
    {
        set
        {
            if (value != m_HPMoveLayer_HIDE)
            {
                m_HPMoveLayer_HIDE = value;
                progressBar_ShowMoveHP[m_HPMoveLayer_HIDE % 2].foregroundWidget.depth = m_HPMoveLayer_HIDE * 2;
                progressBar_ShowMoveHP[(m_HPMoveLayer_HIDE + 1) % 2].foregroundWidget.depth = (m_HPMoveLayer_HIDE - 1) * 2;
            }
        }
        get
        {
            return m_HPMoveLayer_HIDE;
        }
    }
    private float m_BOSSHP_Buffer_HIDE = 0f;
    /// <summary>
    /// Trailing HP drawn behind the real bars, split into whole bars and a remainder. With 1000 HP
    /// per bar, 2500 gives layer 2, sets trailing bar 0 to 0.5 and sets bar 1 to 1. At layer 0 the
    /// other bar is set to 0, since no full bar lies underneath. generalRoleMaxHp must be above
    /// zero before this is set.
    /// </summary>
    private float m_BOSSHP_Buffer
    {
        set
        {
            m_BOSSHP_Buffer_HIDE = value;
            float realValue = m_BOSSHP_Buffer_HIDE % generalRoleMaxHp;
            m_HPMoveLayer = (int)(m_BOSSHP_Buffer_HIDE / generalRoleMaxHp);
            progressBar_ShowMoveHP[m_HPMoveLayer % 2].value = realValue / generalRoleMaxHp;

            if (m_HPMoveLayer != 0)
            {
                progressBar_ShowMoveHP[(m_HPMoveLayer + 1) % 2].value = 1;
            }
            else
            {
                progressBar_ShowMoveHP[(m_HPMoveLayer + 1) % 2].value = 0;
            }
        }
        get
        {
            return m_BOSSHP_Buffer_HIDE;
        }
    }
    /// <summary>
    /// HP drawn on progressBar_GeneralHP. UpdateGeneralRoleHP moves it toward the boss's CurrentHP
    /// while m_BOSSHP_Buffer drains after it.
    /// </summary>
    private float generalRoleCurrentHp = 0f;
    [SerializeField]
    private UILabel m_Label_GeneralLv;
    [SerializeField]
    private UILabel m_Label_GeneralName;
    [SerializeField]
    private GameObject m_BossBlood;

    // SkillInfo
    public Animation m_Ani_SkillInfo;
    public UILabel m_Label_SkillInfo;
    public UISprite m_Sprite_SkillBG;
    public UISprite m_Sprite_SkillCloud;
    public GameObject m_Eff_SkillCompletion;
    public GameObject m_Eff_SkillTrick;

    // 神機錦囊上場效果
    [SerializeField]
    private GameObject m_ScrollT;
    [SerializeField]
    private GameObject[] m_ScrollT_Small = new GameObject[3];
    private bool _m_CheckScroll = false;
    /// <summary>
    /// Set true when a scroll whose status exists has been shown, which makes each m_showTime
    /// change check the player's status. Setting false hides every small scroll icon; setting true
    /// shows none by itself.
    /// </summary>
    private bool m_CheckScroll
    {
        get
        {
            return _m_CheckScroll;
        }
        set
        {
            if (value == false)
            {
                for (int i = 0; i < m_ScrollT_Small.Length; i++)
                {
                    m_ScrollT_Small[i].SetActive(false);
                }
            }
            _m_CheckScroll = value;
        }
    }
    /// <summary>
    /// Status ID of the scroll buff being tracked, or 0 when none is tracked.
    /// </summary>
    private ushort m_PlayID = 0;

    // RoleBtn
    private MBtnRole _m_Captain = null;
    /// <summary>
    /// Setting a button marks it selected and every other button in m_BtnRoleAy unselected, matched
    /// by GameObject instance ID. The value must not be null.
    /// </summary>
    private MBtnRole m_Captain
    {
        set
        {
            _m_Captain = value;
            value.Select = true;
            for (int i = 0; i < m_BtnRoleAy.Length; i++)
            {
                m_BtnRoleAy[i].Select = (m_BtnRoleAy[i].gameObject.GetInstanceID() == value.gameObject.GetInstanceID()) ? true : false;
            }
        }
        get
        {
            return _m_Captain;
        }
    }

    /// <summary>
    /// True while a skill camera started through ShowSkillInfo runs. Shiny reads false until
    /// SkillinfoBack clears it.
    /// </summary>
    private bool m_SKillCam = false;

    private bool m_Skillcdlock_HIDE = false;
    /// <summary>
    /// Pauses the scroll cooldowns. Locking saves the time left on each unfinished one, and
    /// unlocking moves its completion time forward by that amount, so locked time is not counted.
    /// For example, locking at time 10 with completion at 14 saves 4, and unlocking at time 20 sets
    /// completion to 24. While locked, UpdateScrollSkillCD stops the scroll particles and updates
    /// no fills.
    /// </summary>
    public bool m_Skillcdlock
    {
        set
        {
            if (!value)
            {
                for (int i = 0; i < m_ScrollSkillCD.Length; i++)
                {
                    if (m_ScrollSkillCD[i] != null && m_scroll_leftTime[i] > 0)
                    {
                        m_ScrollSkillCD[i].completeTime = Time.time + m_scroll_leftTime[i];
                        m_scroll_leftTime[i] = 0;
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_ScrollSkillCD.Length; i++)
                {
                    if (m_ScrollSkillCD[i] != null && !m_ScrollSkillCD[i].complete)
                    {
                        m_scroll_leftTime[i] = m_ScrollSkillCD[i].completeTime - Time.time;
                    }
                }
            }
            m_Skillcdlock_HIDE = value;
        }
        get
        {
            return m_Skillcdlock_HIDE;
        }
    }

    [SerializeField]
    private MBtnSkill[] m_BtnSkillAy = new MBtnSkill[4];
    [SerializeField]
    public MBtnSkill[] m_BtnSrollSkillAy = new MBtnSkill[3];
    /// <summary>
    /// Length in seconds of the shared cooldown that every scroll button shows after any scroll is
    /// used.
    /// </summary>
    private const float SCrollerGCDMAX = 1.5f;
    private CastDelay m_ScrollerGCD = new CastDelay(SCrollerGCDMAX);
    /// <summary>
    /// Seconds left on each scroll cooldown, saved while m_Skillcdlock is set and zeroed when
    /// restored.
    /// </summary>
    private float[] m_scroll_leftTime = new float[3];
    /// <summary>
    /// Static, so these cooldowns are shared by every instance of this HUD. SetScrollSkill gives
    /// existing entries a completion time of now when a stage is set up, and MysteryScroll_Show
    /// replaces a slot's entry when its scroll is used.
    /// </summary>
    public static CastDelay[] m_ScrollSkillCD = new CastDelay[3];

    // 暫停
    [SerializeField]
    private GameObject m_BtnPause;

    private bool _ShowPause = true;
    /// <summary>
    /// Shows or hides the pause button together with storing the flag.
    /// </summary>
    public bool m_ShowPause
    {
        get
        {
            return _ShowPause;
        }
        set
        {
            m_BtnPause.SetActive(value);
            _ShowPause = value;
        }
    }

    [SerializeField]
    private MUIBattlePause m_UI_Pause;
    /// <summary>
    /// Reads the pause panel's own flag, so it is true only while that panel reports itself shown.
    /// </summary>
    public bool m_Pause
    {
        get
        {
            return m_UI_Pause.m_Show_Pause;
        }
    }

    [SerializeField]
    private MBtnFriend m_Friend;

    private bool _shiny = true;
    /// <summary>
    /// Reads false during a skill camera or while the panel is hidden, and otherwise returns the
    /// stored flag. The flag is passed to every fill update and decides whether the auto-battle
    /// particle shows. UpdateSkillCD overwrites the stored flag each frame with whether the stage
    /// is in the Normal state.
    /// </summary>
    public bool Shiny
    {
        get
        {
            if (m_SKillCam)
            {
                return false;
            }
            else
            {
                if (!m_Alpha)
                {
                    return false;
                }
                return _shiny;
            }

        }
        set
        {
            _shiny = value;
        }
    }

    /// <summary>
    /// One bar per layer of boss HP. Bar i shows the HP above i bars' worth, as a fraction of one
    /// bar.
    /// </summary>
    [SerializeField]
    private UIProgressBar[] progressBar_GeneralHP = new UIProgressBar[5];
    /// <summary>
    /// Two trailing bars, used alternately through m_BOSSHP_Buffer and m_HPMoveLayer.
    /// </summary>
    [SerializeField]
    private UIProgressBar[] progressBar_ShowMoveHP = new UIProgressBar[2];
    /// <summary>
    /// Hero swap buttons. A button's m_TriggerInfo is its 1-based hero index and is passed minus
    /// one to ChangePlayerControlHero.
    /// </summary>
    public MBtnRole[] m_BtnRoleAy = new MBtnRole[3];

    /// <summary>
    /// The true argument enables the per-frame boss HP animation in UpdateGeneralRoleHP.
    /// </summary>
    private void Update()
    {
        UpdateUI(true);
    }

    /// <summary>
    /// Does nothing while chat is disabled for the stage, so stage 102 never opens or closes chat
    /// through this method.
    /// </summary>
    public void ChatBtnShow(bool i_Show)
    {
        if (!m_Chat_Show)
        {
            return;
        }

        if (i_Show)
        {
            UIs.OpenUI<UIChat>();
        }

        if (!i_Show)
        {
            UIs.CloseUI<UIChat>();
        }
    }

    /// <summary>
    /// Collects the tweens on m_AutoObj once, before the m_IsAuto setter can toggle them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        m_TweenAutoAy = m_AutoObj.GetComponents<UITweener>();
    }

    /// <summary>
    /// Sets up the HUD for a stage, and the order of steps matters. m_ScrollSkill_Show, including
    /// the stage 102 override, is decided before SetScrollSkill reads it. The m_showTime write
    /// comes before m_TimeLock, so a locked stage ends with ∞ on the label.
    /// </summary>
    public void SETALL(StageData istagedata)
    {
        // 時間倒數
        m_TimeCounterDown_S = istagedata.m_LimitTime;
        m_showTime = Mathf.FloorToInt(m_TimeCounterDown_S);

        // 角色狀態按鈕
        bool Internal = istagedata.m_InternalHanggingSetting != 1;
        // Copies the saved auto mode into the HUD and, when a player with an AI exists, into the
        // AI.
        m_IsAuto = Singleton<Setting>.Inst.AutoBattle;
        if (Singleton<Stage>.Inst.player && Singleton<Stage>.Inst.player.AI)
        {
            Singleton<Stage>.Inst.player.AI.AutoBattle = Singleton<Setting>.Inst.AutoBattle;
        }
        // Internal is false when m_InternalHanggingSetting is 1. In that case the auto button is
        // hidden, and a saved mode other than None is reset to None in Setting, the HUD and the
        // AI.
        if (Internal)
        {
            AutoBattle.SetActive(true);
        }
        else
        {
            AutoBattle.SetActive(false);
            if (Singleton<Setting>.Inst.AutoBattle != EBattle_Auto.None)
            {
                Singleton<Setting>.Inst.AutoBattle = EBattle_Auto.None;
                m_IsAuto = Singleton<Setting>.Inst.AutoBattle;
                if (Singleton<Stage>.Inst.player && Singleton<Stage>.Inst.player.AI)
                {
                    Singleton<Stage>.Inst.player.AI.AutoBattle = Singleton<Setting>.Inst.AutoBattle;
                }
            }
        }

        // Captain
        m_Captain = m_BtnRoleAy[0];

        // ScrollSkill
        m_ScrollSkill_Show = true;
        // Scroll buttons are hidden for stage 54001 and, below, for stage 102. SetScrollSkill
        // locks them when hidden.
        if (Singleton<Stage>.Inst.stageId == 54001)
        {
            m_ScrollSkill_Show = false;
        }

        // ChatLog
        if (Singleton<Stage>.Inst.stageId == 102)
        {
            // For stage 102, chat, the pause button and the scroll buttons are all disabled, and
            // the timer is locked so the stage has no time limit. Other stages get the timer, chat
            // and pause button enabled again.
            m_Chat_Show = false;
            m_ShowPause = false;
            m_ScrollSkill_Show = false;
            UIs.CloseUI<UIChat>();
            m_TimeLock = true;
        }
        else
        {
            m_TimeLock = false;
            m_Chat_Show = true;
            m_ShowPause = true;
        }

        // 神將系統
        m_Friend.init(istagedata.m_expertSetting);

        // SkillBTN
        SetSkillIcon();

        // RoleBtn
        SetRoleHeadIcon();

        // ScrollSkill
        SetScrollSkill();

        // 關卡類型
        bool showTitle = false;
        // The lead hero comes from the team matching the stage kind. The attack-city and BattleWL
        // activities have their own teams, and every other kind uses the normal stage team.
        ETeamIndex index = ETeamIndex.Stage;
        switch (Singleton<Stage>.Inst.kind)
        {
            case EStage.Activity_AtkCity:
                index = ETeamIndex.AtkCity;
                break;
            case EStage.Activity_BattleWL:
                index = ETeamIndex.BattleWL;
                break;
            default:
                index = ETeamIndex.Stage;
                break;
        }
        // Shows the leader bonus of the first hero in that team, followed by a text suffix.
        m_Lablel_LeaderADD.text = Singleton<Warrior>.Inst.GETLeaderADD((ushort)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[(int)index].HeroIDAy[0]) + Text.Get(429);
        // The title is shown only when the stage type appears in m_ShowStageTitle.
        for (int i = 0; i < m_ShowStageTitle.Length; i++)
        {
            if (istagedata.m_StageType == m_ShowStageTitle[i])
            {
                showTitle = true;
            }
        }
        // For example, difficulty 2 opens with the color tag at index 2, appends the stage name
        // and the suffix text 31155, and closes with [-]. Difficulties 0 and 1 add no suffix.
        if (showTitle)
        {
            string diffStr = string.Empty;
            if (StageLeveWords[istagedata.m_HardLevel] != 0)
            {
                diffStr = Text.Get(StageLeveWords[istagedata.m_HardLevel]);
            }
            m_Lablel_StageTitle.text = StageLevelColor[istagedata.m_HardLevel] + Text.Get(istagedata.m_Name) + diffStr + "[-]";
        }
        else
        {
            m_Lablel_StageTitle.text = string.Empty;
        }
    }

    /// <summary>
    /// Resets per-opening state: the effect UI opens, the panel becomes visible, the skill camera
    /// flag clears and the boss bars are rebuilt before UpdateUI(false) draws everything without
    /// the per-frame HP animation.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // 開啟特效系統
        UIs.OpenUI<UICameraEffect>();
        m_Alpha = true;
        m_Panel.Refresh();

        // Parent
        base.OnOpenUI(callByPrevius, paramList);

        // Shiny Turn off
        Shiny = false;
        m_SKillCam = false;

        holdAttack = false;
        // Must run before UpdateUI, so that generalRoleMaxHp and the trailing buffer are set
        // before the bars are drawn.
        UpdateGeneralRoleAppear();
        UpdateUI(false);

        // hide skill info template
        m_Ani_SkillInfo.gameObject.SetActive(false);

        // hide pause template
        m_UI_Pause.m_Show_Pause = false;

        // Quest stages load these two textures in advance, with no target widget.
        if (Singleton<Stage>.Inst.kind == EStage.Quest)
        {
            TextureManager.Load("StageClearText", null);
            TextureManager.Load("store_pap", null);
        }

        // preload vfx template
        for (int i = 0; i < m_BtnSkillAy.Length; i++)
        {
            // Each skill button creates its effect here; OnCloseUI destroys them again.
            m_BtnSkillAy[i].CreatEff();
        }
    }

    /// <summary>
    /// Destroys the effects that OnOpenUI created for each skill button, then runs the base close.
    /// </summary>
    protected override bool OnCloseUI(object[] paramList)
    {
        // unload vfx template
        for (int i = 0; i < m_BtnSkillAy.Length; i++)
        {
            m_BtnSkillAy[i].DestoryEff();
        }
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// inUpdate is true from Update and false from OnOpenUI. With false, UpdateGeneralRoleHP does
    /// nothing, while the other steps run either way.
    /// </summary>
    public void UpdateUI(bool inUpdate)
    {
        UpdateGeneralRoleHP(inUpdate);
        UpdateAutoBattle(inUpdate);
        UpdateRoleHead();
        UpdateSkillCD();
        UpdateScrollSkillCD();
        // The friend button's cooldown fill uses the same Shiny flag as the skill buttons.
        m_Friend.UpdateCD(Shiny);
        UpdateTimeLeft(inUpdate);
    }

    /// <summary>
    /// The particle shows only while Shiny is true and the saved auto mode is not None. inUpdate
    /// does not change the result.
    /// </summary>
    public void UpdateAutoBattle(bool inUpdate = false)
    {
        if (Shiny && Singleton<Setting>.Inst.AutoBattle != EBattle_Auto.None)
        {
            AutoBattleParticle.SetActive(true);
        }
        else
        {
            AutoBattleParticle.SetActive(false);
        }

        if (inUpdate)
        {
            return;
        }
    }

    /// <summary>
    /// Rebuilds the boss HP display. The trailing bars are reset to full and the layer field is set
    /// directly, which bypasses the m_HPMoveLayer setter, so bar depths are not reassigned here.
    /// </summary>
    public void UpdateGeneralRoleAppear()
    {
        // reset hp bar position
        generalRoleCurrentHp = 0f;
        progressBar_ShowMoveHP[0].value = 1;
        progressBar_ShowMoveHP[1].value = 1;
        m_HPMoveLayer_HIDE = 0;

        // A boss is shown only when it exists, is alive and has an npcStageData entry. Otherwise
        // all bars are hidden and generalRoleMaxHp is zeroed, which turns off UpdateGeneralRoleHP.
        if ((Singleton<Stage>.Inst.GeneralRoleController != null) && (Singleton<Stage>.Inst.GeneralRoleController.CurrentHP > 0) && (Singleton<Data>.Inst.npcStageData.ContainsKey(Singleton<Stage>.Inst.GeneralRoleController.npcStageId)))
        {
            m_BossBlood.SetActive(true);
            // setup boss name
            m_Label_GeneralName.text = Singleton<Stage>.Inst.GeneralRoleController.RoleName;
            m_Label_GeneralLv.text = Singleton<Stage>.Inst.GeneralRoleController.level.ToString();
            // HP per bar is the max HP divided by the bar count, with the count floored at 1 to
            // avoid dividing by zero. The division is done on a long, so the result is whole: max
            // HP 1000 over 3 bars gives 333.
            byte hpBarCount = Singleton<Data>.Inst.npcStageData[Singleton<Stage>.Inst.GeneralRoleController.npcStageId].hpBarCount;

            // calculate current hp ratio
            generalRoleMaxHp = (long)Singleton<Stage>.Inst.GeneralRoleController.maxHp / Mathf.Max(1, hpBarCount);
            // Displayed HP and the trailing buffer both start at the current HP, so nothing
            // animates when the boss appears.
            generalRoleCurrentHp = (float)Singleton<Stage>.Inst.GeneralRoleController.CurrentHP;
            m_BOSSHP_Buffer = (float)Singleton<Stage>.Inst.GeneralRoleController.CurrentHP;

            // setup slider value
            for (int i = 0; i < progressBar_GeneralHP.Length && i < hpBarCount; i++)
            {
                // Only the first hpBarCount bars, up to the array length, are filled and
                // activated.
                progressBar_GeneralHP[i].value = 1f;
                progressBar_GeneralHP[i].gameObject.SetActive(true);
            }
        }
        else
        {
            m_BossBlood.SetActive(false);
            m_Label_GeneralName.text = string.Empty;
            generalRoleMaxHp = 0f;
            for (int i = 0; i < progressBar_GeneralHP.Length; i++)
            {
                progressBar_GeneralHP[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Animates the boss bars each frame. It needs inUpdate, a boss and a positive per-bar HP.
    /// </summary>
    public void UpdateGeneralRoleHP(bool inUpdate)
    {
        if (inUpdate && (Singleton<Stage>.Inst.GeneralRoleController != null) && (generalRoleMaxHp > 0))
        {
            // update BOOS Buffer HP
            if (m_BOSSHP_Buffer > generalRoleCurrentHp)
            {
                // The trailing buffer drains toward the displayed HP. Its per-second speed is
                // recomputed each frame as the larger of one third of a bar and the remaining gap,
                // so it slows as the gap shrinks but never drops below a third of a bar per
                // second. With 1000 HP per bar and a gap of 600, it moves at 600 HP per second.
                float Den = Mathf.Max(generalRoleMaxHp / 3f, m_BOSSHP_Buffer - generalRoleCurrentHp);
                m_BOSSHP_Buffer = Mathf.MoveTowards(m_BOSSHP_Buffer, generalRoleCurrentHp, Den * Time.deltaTime);
            }
            // Heals rise gradually, by at most two bars' worth per second, and the buffer jumps to
            // the real HP so no trailing bar shows. Damage is applied to the displayed HP at once,
            // leaving the buffer to drain behind it. Equal HP returns without redrawing.
            if ((float)Singleton<Stage>.Inst.GeneralRoleController.CurrentHP > generalRoleCurrentHp)
            {
                generalRoleCurrentHp += Mathf.Min((float)Singleton<Stage>.Inst.GeneralRoleController.CurrentHP - generalRoleCurrentHp, generalRoleMaxHp * Time.deltaTime * 2f);
                m_BOSSHP_Buffer = (float)Singleton<Stage>.Inst.GeneralRoleController.CurrentHP;
            }
            else if ((float)Singleton<Stage>.Inst.GeneralRoleController.CurrentHP < generalRoleCurrentHp)
            {
                generalRoleCurrentHp = (float)Singleton<Stage>.Inst.GeneralRoleController.CurrentHP;
            }
            else
            {
                return;
            }

            for (int i = 0; i < progressBar_GeneralHP.Length; i++)
            {
                // With 1000 HP per bar and 2500 HP, bars 0 and 1 compute 2.5 and 1.5 and are left
                // as they were. Bar 2 gets 0.5, and bars 3 and 4 get 0.
                float value = Mathf.Max(0f, generalRoleCurrentHp - generalRoleMaxHp * i) / generalRoleMaxHp;
                if (value > 1f)
                {
                    continue;
                }
                progressBar_GeneralHP[i].value = value;
            }
        }
    }

    /// <summary>
    /// Counts down only in the Normal stage state, outside a tutorial lesson and while the timer is
    /// unlocked. A stage whose limit starts at 0 never counts down.
    /// </summary>
    public void UpdateTimeLeft(bool inUpdate = false)
    {
        if (m_TimeLock)
        {
            return;
        }

        if (Singleton<Stage>.Inst.state == EStageState.Normal && !Singleton<RookieGuideMgr>.Inst.IsInLesson)
        {
            // time left
            if (m_TimeCounterDown_S > 0f)
            {
                // When the time runs out, LeaveStage is called once. The remaining time is then at
                // or below zero, so the outer check skips every later frame.
                m_TimeCounterDown_S -= Time.deltaTime;
                if (m_TimeCounterDown_S > 0f)
                {
                    m_showTime = Mathf.FloorToInt(m_TimeCounterDown_S);
                }
                else
                {
                    BattleManager.Inst.LeaveStage();
                }
            }
        }
    }

    public void UpdateSkillCD()
    {
        // Shiny is refreshed every frame from the stage state, even when the fills below stay
        // frozen.
        Shiny = (Singleton<Stage>.Inst.state == EStageState.Normal);

        // Fills stay frozen while time scale is zero, outside the Normal state or while
        // m_Skillcdlock is set.
        if (Time.timeScale == 0f || Singleton<Stage>.Inst.state != EStageState.Normal || m_Skillcdlock)
        {
            return;
        }

        // Starts at 1 because SetSkillIcon locks slot 0, and slot 0 gets no cooldown fill here.
        for (int i = 1; i < m_BtnSkillAy.Length; i++)
        {
            CastDelay skillCD = (Singleton<Stage>.Inst.player != null && Singleton<Stage>.Inst.player.AI != null) ? Singleton<Stage>.Inst.player.AI.GetSkillCD(m_BtnSkillAy[i].m_SKillID) : null;
            float skillRate = 1f;
            if (skillCD != null)
            {
                // Shows whichever of the skill cooldown and the AI's global cooldown finishes
                // later. A skill with no cooldown shows the global one, and with neither the rate
                // stays 1. The button receives one minus that rate.
                skillRate = (skillCD.completeTime > Singleton<Stage>.Inst.player.AI.GetGCD().completeTime) ? skillCD.completeRate : Singleton<Stage>.Inst.player.AI.GetGCD().completeRate;
            }
            else if ((Singleton<Stage>.Inst.player != null) && (Singleton<Stage>.Inst.player.AI != null) && Singleton<Stage>.Inst.player.AI.GetGCD() != null)
            {
                skillRate = Singleton<Stage>.Inst.player.AI.GetGCD().completeRate;
            }
            // set cool value
            m_BtnSkillAy[i].SetFillAmount(1f - skillRate, Shiny);
        }
    }

    /// <summary>
    /// Applies the same rule to scroll buttons, with the shared scroll cooldown in place of the
    /// AI's global one. A slot without its own cooldown shows only m_ScrollerGCD.
    /// </summary>
    public void UpdateScrollSkillCD()
    {
        if (m_Skillcdlock)
        {
            for (int i = 0; i < m_BtnSrollSkillAy.Length; i++)
            {
                m_BtnSrollSkillAy[i].StopPartical();
            }
            return;
        }
        for (int i = 0; i < m_BtnSrollSkillAy.Length; i++)
        {
            float skillRate = 1f;
            if (m_ScrollSkillCD[i] == null)
            {
                if (m_ScrollerGCD != null)
                {
                    skillRate = m_ScrollerGCD.completeRate;
                }
            }
            else
            {
                skillRate = (m_ScrollSkillCD[i].completeTime > m_ScrollerGCD.completeTime) ? m_ScrollSkillCD[i].completeRate : m_ScrollerGCD.completeRate;
            }
            // set cool value
            m_BtnSrollSkillAy[i].SetFillAmount(1f - skillRate, Shiny);
        }
    }

	public void Attack_OnPress()
	{
		holdAttack = true;
	}

	public void Attack_OnRelease()
	{
		holdAttack = false;
	}

	/// <summary>
	/// Ignored outside the Normal state or without a player AI. Otherwise it uses hotkey 0 and
	/// records a time half a second ahead in sendAttackTime.
	/// </summary>
	public void Attack_OnClick()
    {
        if (Singleton<Stage>.Inst.state != EStageState.Normal)
        {
            return;
        }

		if (Singleton<Stage>.Inst.player == null)
		{
			return;
		}

		if (Singleton<Stage>.Inst.player.AI == null)
        {
            return;
        }

        sendAttackTime = Time.time + 0.5f;
        Singleton<Stage>.Inst.player.AI.UseHotKey(0);
    }

    /// <summary>
    /// Summons only when m_Friend.CallFriend returns true, then sends the CallFriend request and
    /// sets the friend button's role.
    /// </summary>
    public void Friend_OnClick()
    {
        if (Singleton<Stage>.Inst.player == null)
        {
            return;
        }
        if (Singleton<Stage>.Inst.player.AI == null)
        {
            return;
        }
        if (Singleton<Stage>.Inst.state != EStageState.Normal)
        {
            return;
        }

        if (m_Friend.CallFriend())
        {
            ActionParas paras = new ActionParas();
            RoleAction_CallFriend.Inst.AskToDo(null, ref paras, ProtocolIndex.CallFriend);
            m_Friend.SetFriendRole();
        }
    }

    /// <summary>
    /// Passes the completion time, 0 by default, to the friend button's ResetHero.
    /// </summary>
    public void FriendExit(float i_completeTime = 0)
    {
        m_Friend.ResetHero(i_completeTime);
    }

    /// <summary>
    /// Confirmation callback. The check box always closes, and only a Yes answer clears waiting UI
    /// and leaves the stage.
    /// </summary>
    private void CloseCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();

        if (result != UICheckBox.ECheckResult.Yes)
        {
            return;
        }

        UIs.ClearWaitUI();
        BattleManager.Inst.LeaveStage();
    }

	/// <summary>
	/// Pauses the battle and shows the pause panel. Chat is closed through ChatBtnShow, which does
	/// nothing when chat is disabled for the stage.
	/// </summary>
	public void OnClick_Pause()
	{
        D.Log("OnClick_Pause");
        if (Singleton<Stage>.Inst.state != EStageState.Normal)
        {
            return;
        }
        BattleManager.Inst.Pause();
        m_UI_Pause.m_Show_Pause = true;
        ChatBtnShow(false);
        m_UI_Pause.Click_Update();
	}

	/// <summary>
	/// Advances the auto mode one step and saves it. The m_IsAuto setter wraps any value past
	/// AtkAndSkill back to None, and the stored value is what gets saved and sent to the AI.
	/// </summary>
	public void OnClick_AutoBattle()
    {
        if (Singleton<Stage>.Inst.state != EStageState.Normal)
        {
            return;
        }
        m_IsAuto += 1;
        Singleton<Setting>.Inst.AutoBattle = m_IsAuto;
        if (Singleton<Stage>.Inst.player && Singleton<Stage>.Inst.player.AI)
        {
            Singleton<Stage>.Inst.player.AI.AutoBattle = Singleton<Setting>.Inst.AutoBattle;
        }
    }

    /// <summary>
    /// Plays the skill banner tinted by the captain's sect; an empty or null name is ignored. With
    /// i_Scam, the skill camera flag is set and the auto particle hidden until SkillinfoBack.
    /// Rewinding before activating restarts the animation from its first frame even if it was still
    /// playing.
    /// </summary>
    public void ShowSkillInfo(string iSkillName, bool i_Scam = false)
    {
        if (iSkillName == string.Empty || iSkillName == null)
        {
            return;
        }

        if (i_Scam)
        {
            m_SKillCam = true;
            AutoBattleParticle.SetActive(false);
        }
        m_Label_SkillInfo.text = iSkillName;
        m_Sprite_SkillBG.color = Consts.m_SkillColorAy[(byte)m_Captain.m_Sect].Color_BG;
        m_Sprite_SkillCloud.color = Consts.m_SkillColorAy[(byte)m_Captain.m_Sect].Color_Cloud;
        m_Label_SkillInfo.gradientTop = Consts.m_SkillColorAy[(byte)m_Captain.m_Sect].Color_LabelTop;
        m_Label_SkillInfo.effectColor = Consts.m_SkillColorAy[(byte)m_Captain.m_Sect].Color_LabelSide;
        m_Ani_SkillInfo.Rewind();
        m_Ani_SkillInfo.gameObject.SetActive(true);
        m_Ani_SkillInfo.Play();
    }

    /// <summary>
    /// Ends skill camera mode. Shiny becomes true again, subject to the panel being visible.
    /// </summary>
    public void SkillinfoBack()
    {
        m_SKillCam = false;
        Shiny = true;
    }

    /// <summary>
    /// The pause panel is hidden whenever the game is paused, even if the name then turns out to be
    /// empty. The name's GameObject stays active after the animation stops, until BOSSNameHide
    /// hides it.
    /// </summary>
    public void ShowBOSSNAME(string iBOSSName)
    {
        if (m_Pause)
        {
            m_UI_Pause.PausePanel_Show(false);
        }

        if (iBOSSName == string.Empty || iBOSSName == null)
        {
            return;
        }
        m_Label_BOSSNAME.text = iBOSSName;
        m_Ani_BOSS.gameObject.SetActive(true);
        m_Ani_BOSS.Play();
        CoroutineMgr.StartCoroutineEx(BOSSShowOver());
    }
    /// <summary>
    /// Stops the name animation after half a second; WaitForSeconds counts scaled time, so the wait
    /// stretches while time scale is lowered.
    /// </summary>
    System.Collections.IEnumerator BOSSShowOver()
    {
        yield return new WaitForSeconds(0.5f);
        m_Ani_BOSS.Stop();
    }

    public void BOSSNameHide()
    {
        m_Ani_BOSS.gameObject.SetActive(false);
    }

    /// <summary>
    /// NGUI's UIButton.current identifies which scroll button was clicked. Only a button in the
    /// Ready state sends a UseSkill request with its skill ID.
    /// </summary>
    public void OnClick_ScrollSkillBtn()
    {
        if (Singleton<Stage>.Inst.player == null)
        {
            return;
        }
        if (Singleton<Stage>.Inst.player.AI == null)
        {
            return;
        }
        if (Singleton<Stage>.Inst.state != EStageState.Normal)
        {
            return;
        }

        MBtnSkill of = UIButton.current.GetComponent<MBtnSkill>();
        if (of._CD != EBtnCDType.Ready)
        {
            return;
        }

        ActionParas paras = new ActionParas(of.m_SKillID);
        RoleAction_UseSkill.Inst.AskToDo(null, ref paras, ProtocolIndex.UseSkill);
    }

    /// <summary>
    /// Starts the cooldown of the scroll slot holding this skill, then plays the scroll entrance,
    /// shows the buff icon and restarts the shared scroll cooldown.
    /// </summary>
    public void MysteryScroll_Show(ushort i_Scroll_Skill_ID, int i_CDSEC)
    {
        int j = 0;
        for (int i = 0; i < m_BtnSrollSkillAy.Length; i++)
        {
            if (i_Scroll_Skill_ID == m_BtnSrollSkillAy[i].m_SKillID)
            {
                j = i;
            }
        }
        m_ScrollSkillCD[j] = new CastDelay(i_CDSEC);

        // UITexture set
        UITexture _UITexture = m_ScrollT.GetComponent<UITexture>();

        UIMysteryScroll.EActivePage _EActivePage = UIMysteryScroll.EActivePage.Talent_Attack;
        // Skill ID ranges choose the artwork: 361 to 368 attack, 369 to 376 defense and 377 to 384
        // support. Any other ID keeps the attack page.
        if (i_Scroll_Skill_ID >= 361 && i_Scroll_Skill_ID < 369)
        {
            _EActivePage = UIMysteryScroll.EActivePage.Talent_Attack;
        }
        if (i_Scroll_Skill_ID >= 369 && i_Scroll_Skill_ID < 377)
        {
            _EActivePage = UIMysteryScroll.EActivePage.Talent_Defense;
        }
        if (i_Scroll_Skill_ID >= 377 && i_Scroll_Skill_ID < 385)
        {
            _EActivePage = UIMysteryScroll.EActivePage.Talent_Support;
        }

		SkillData scrollSkillData;
		// Without skill data, the method logs and returns after the slot cooldown has already
		// started, so the animation and the shared cooldown restart are skipped.
		if (!Singleton<Data>.Inst.m_SkillData.TryGetValue(i_Scroll_Skill_ID, out scrollSkillData))
		{
			D.LogError(" SkillData Is Not Find: " + i_Scroll_Skill_ID);
			return;
		}

        bool inData = true;

		StatusData _Temp2;
		// Only the first status the skill adds is checked. When it exists, the matching small icon
		// is shown and tracked through m_PlayID, so m_CheckScrollerBuff can hide it once the
		// status is gone.
		if (!Singleton<Data>.Inst.m_StatusData.TryGetValue(scrollSkillData.statusAdds[0].statusID, out _Temp2))
		{
			inData = false;
		}

        switch (_EActivePage)
        {
            case UIMysteryScroll.EActivePage.Talent_Attack:
                TextureManager.Load("dense_b", _UITexture);
                _UITexture.SetDimensions(223, 237);
                if (inData)
                {
                    m_ScrollT_Small[0].SetActive(true);
                }
                break;
            case UIMysteryScroll.EActivePage.Talent_Defense:
                TextureManager.Load("dense_c", _UITexture);
                _UITexture.SetDimensions(199, 204);
                if (inData)
                {
                    m_ScrollT_Small[1].SetActive(true);
                }
                break;
            case UIMysteryScroll.EActivePage.Talent_Support:
                TextureManager.Load("dense_a", _UITexture);
                _UITexture.SetDimensions(312, 196);
                if (inData)
                {
                    m_ScrollT_Small[2].SetActive(true);
                }
                break;
        }

        // UITexture Animation
        m_ScrollT.GetComponent<TweenAlpha>().ResetToBeginning();
        // Each tween is reset before being enabled, so the entrance replays from its start on
        // every use.
        m_ScrollT.GetComponent<TweenAlpha>().enabled = true;
        m_ScrollT.GetComponent<TweenScale>().ResetToBeginning();
        m_ScrollT.GetComponent<TweenScale>().enabled = true;
        Audio.PlaySound(scrollSkillData.roleSoundId);

        // 持續狀態圖示
        if (inData)
        {
            m_CheckScroll = true;
            m_PlayID = _Temp2.Id;
        }

        // A new CastDelay restarts the 1.5-second cooldown shared by all scroll buttons.
        m_ScrollerGCD = new CastDelay(SCrollerGCDMAX);
    }

    /// <summary>
    /// Called from m_showTime while m_CheckScroll is set. When the player's status list no longer
    /// holds m_PlayID, tracking stops and the m_CheckScroll setter hides the small icons.
    /// </summary>
    private void m_CheckScrollerBuff()
    {
        foreach (ushort tStatus in Singleton<Stage>.Inst.player.status)
        {
            if (tStatus == m_PlayID)
            {
                return;
            }
        }
        m_CheckScroll = false;
        m_PlayID = 0;
    }

    /// <summary>
    /// Same guards as the scroll button. A ready skill button sends its m_TriggerInfo to the AI as
    /// a hotkey.
    /// </summary>
    public void OnClick_SkiillBtn()
    {
        if (Singleton<Stage>.Inst.player == null)
        {
            return;
        }
        if (Singleton<Stage>.Inst.player.AI == null)
        {
            return;
        }
        if (Singleton<Stage>.Inst.state != EStageState.Normal)
        {
            return;
        }

        MBtnSkill of = UIButton.current.GetComponent<MBtnSkill>();
        if (of._CD != EBtnCDType.Ready)
        {
            return;
        }
        Singleton<Stage>.Inst.player.AI.UseHotKey(of.m_TriggerInfo);
    }

    /// <summary>
    /// Fades the background in over half a second. CurtainDownOVER is removed before CurtainUPOVER
    /// is added, so only one of the two finish handlers stays registered.
    /// </summary>
    public void CurtainUP()
    {
        m_BackgroundTweenAlpha.duration = 0.5f;
        m_BackgroundTweenAlpha.from = 0f;
        m_BackgroundTweenAlpha.to = 1f;
        m_BackgroundTweenAlpha.gameObject.SetActive(true);
        m_BackgroundTweenAlpha.enabled = true;
        EventDelegate.Remove(m_BackgroundTweenAlpha.onFinished, CurtainDownOVER);
        EventDelegate.Add(m_BackgroundTweenAlpha.onFinished, CurtainUPOVER);
    }

    /// <summary>
    /// Fades back toward transparent from the tween's from value, which CurtainUPOVER sets to 1.
    /// The delay is zeroed so the 10 seconds set there does not hold back the fade-out. When the
    /// fade finishes, CurtainDownOVER runs.
    /// </summary>
    public void CurtainDown()
    {
        m_BackgroundTweenAlpha.delay = 0f;
        m_BackgroundTweenAlpha.ResetToBeginning();
        m_BackgroundTweenAlpha.duration = 0.5f;
        m_BackgroundTweenAlpha.to = 0f;
        EventDelegate.Remove(m_BackgroundTweenAlpha.onFinished, CurtainUPOVER);
        EventDelegate.Add(m_BackgroundTweenAlpha.onFinished, CurtainDownOVER);
        m_BackgroundTweenAlpha.enabled = true;
    }

    /// <summary>
    /// Runs when the fade-in finishes. Afterwards from and to are both 1, so the background stays
    /// opaque until CurtainDown.
    /// </summary>
    public void CurtainUPOVER()
    {
        m_BackgroundTweenAlpha.gameObject.SetActive(true);
        m_BackgroundTweenAlpha.enabled = true;
        m_BackgroundTweenAlpha.from = 1f;
        m_BackgroundTweenAlpha.delay = 10f;
    }

    /// <summary>
    /// Hides and resets the background, then starts the stage's WaitStart coroutine, so the stage
    /// continues only after the fade-out ends.
    /// </summary>
    public void CurtainDownOVER()
    {
        m_BackgroundTweenAlpha.gameObject.SetActive(false);
        m_BackgroundTweenAlpha.enabled = false;
        m_BackgroundTweenAlpha.ResetToBeginning();
        CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.WaitStart());
    }

    /// <summary>
    /// Swaps heroes only in the Normal state, with the swap cooldown at zero, for a living button
    /// that is not already selected, and outside a tutorial control lock. m_TriggerInfo is 1-based,
    /// so it is passed minus one, and skill icons are then refilled for the new hero.
    /// </summary>
    public void OnClick_RoleBtn(GameObject iObj)
    {
        if (Singleton<Stage>.Inst.state != EStageState.Normal)
        {
            return;
        }

        if (Singleton<Stage>.Inst.ChangePlayerCD != 0)
        {
            return;
        }
        MBtnRole UBC = iObj.GetComponent<MBtnRole>();
        if (UBC.Select || UBC.m_isDead)
        {
            return;
        }
        if (Singleton<RookieGuideMgr>.Inst.IsLockBattleControl)
        {
            return;
        }
        Singleton<Stage>.Inst.ChangePlayerControlHero(UBC.m_TriggerInfo - 1);

        for (int i = 0; i < m_BtnRoleAy.Length; i++)
        {
            if (m_BtnRoleAy[i].gameObject.GetInstanceID() == iObj.GetInstanceID())
            {
                m_Captain = m_BtnRoleAy[i];
            }
        }
        SetSkillIcon();
    }

    /// <summary>
    /// Picks the first button in array order that is neither dead nor locked, which can be the
    /// current captain, and makes its hero the controlled one.
    /// </summary>
    public void ChangeToNEXT()
    {
        for (int i = 0; i < m_BtnRoleAy.Length; i++)
        {
            if (m_BtnRoleAy[i].m_isDead == false && m_BtnRoleAy[i].m_IsLock == false)
            {
                m_Captain = m_BtnRoleAy[i];
                Singleton<Stage>.Inst.ChangePlayerControlHero(m_BtnRoleAy[i].m_TriggerInfo - 1);
                SetSkillIcon();
                break;
            }
        }
    }

    /// <summary>
    /// All hero buttons share one swap cooldown, so each gets the same fill rate.
    /// </summary>
    private void UpdateRoleHead()
    {
        float totalRate = Singleton<Stage>.Inst.ChangPlayerCDRate;
        for (int i = 0; i < m_BtnRoleAy.Length; i++)
        {
            m_BtnRoleAy[i].SetFillAmount(totalRate);
        }
    }

    /// <summary>
    /// The role is passed to every hero button and to the friend button.
    /// </summary>
    public void UpdateRoleheadHP(RoleController iRoleCon)
    {
        for (int i = 0; i < m_BtnRoleAy.Length; i++)
        {
            m_BtnRoleAy[i].UpdateHP(iRoleCon);
        }
        m_Friend.UpdateHP(iRoleCon);
    }

    /// <summary>
    /// Fills the skill buttons from the controlled hero's settingSkills, using each button's
    /// 1-based m_TriggerInfo as the index. Slot 0, and any button whose index is past the end of
    /// the list, is locked. Each other button gets the skill's icon name (0 when the skill has no
    /// data), the skill ID and an empty fill. Without a player AI, no button changes.
    /// </summary>
    private void SetSkillIcon()
    {
        ushort SkillIconId = 0;
        for (int i = 0; i < m_BtnSkillAy.Length; i++)
        {
            if (Singleton<Stage>.Inst.player != null && Singleton<Stage>.Inst.player.AI != null)
            {
                if (m_BtnSkillAy[i].m_TriggerInfo <= Singleton<Stage>.Inst.player.AI.settingSkills.Length)
                {
                    if (i > 0)
                    {
                        SkillIconId = Singleton<Stage>.Inst.player.AI.settingSkills[m_BtnSkillAy[i].m_TriggerInfo - 1];
                        SkillData SD;
                        uint SIconID = 0;
                        if (Singleton<Data>.Inst.m_SkillData.TryGetValue(SkillIconId, out SD))
                        {
                            SIconID = SD.icon;
                        }
                        if (m_BtnSkillAy[i].gameObject.FindChild("Animation/ICON") != null)
                        {
                            m_BtnSkillAy[i].gameObject.FindChild("Animation/ICON").GetComponent<UISprite>().spriteName = SIconID.ToString();
                        }
                        m_BtnSkillAy[i].m_IsLock = false;
                        m_BtnSkillAy[i].m_SKillID = SkillIconId;
                        m_BtnSkillAy[i].SetFillAmount(0, Shiny);
                    }
                    else
                    {
                        m_BtnSkillAy[i].m_IsLock = true;
                    }
                }
                else
                {
                    m_BtnSkillAy[i].m_IsLock = true;
                }
            }
        }
    }

    /// <summary>
    /// Sets up the scroll buttons from the role's active scrolls. The entrance tween's end is set
    /// to its current value, and any tracked buff is cleared first.
    /// </summary>
    private void SetScrollSkill()
    {
        m_ScrollT.GetComponent<TweenAlpha>().SetEndToCurrentValue();
        m_CheckScroll = false;
        m_PlayID = 0;

        ushort SkillIconId = 0;
        for (int i = 0; i < m_BtnSrollSkillAy.Length; i++)
        {
            m_BtnSrollSkillAy[i].gameObject.SetActive(m_ScrollSkill_Show);

            // Hidden buttons are locked and skipped.
            if (!m_ScrollSkill_Show)
            {
                m_BtnSrollSkillAy[i].m_IsLock = true;
                continue;
            }
            // An empty slot shows an empty frame depending on role level: from level 20 all three
            // slots, from 10 slots 0 and 1, from 2 slot 0 only, and below 2 none. For example,
            // level 12 shows slots 0 and 1 but not slot 2. Empty slots are locked with their icon
            // hidden.
            if (Singleton<Role>.Inst.m_MysteryScrollActive[i] == 0)
            {
                if (Singleton<Role>.Inst.roleData.level >= 20)
                {
                    m_BtnSrollSkillAy[i].m_ShowEmpty = true;
                }
                if (Singleton<Role>.Inst.roleData.level < 20 && Singleton<Role>.Inst.roleData.level >= 10)
                {
                    m_BtnSrollSkillAy[i].m_ShowEmpty = (i > 1) ? false : true;
                }
                if (Singleton<Role>.Inst.roleData.level < 10 && Singleton<Role>.Inst.roleData.level >= 2)
                {
                    m_BtnSrollSkillAy[i].m_ShowEmpty = (i > 0) ? false : true;
                }
                if (Singleton<Role>.Inst.roleData.level < 2)
                {
                    m_BtnSrollSkillAy[i].m_ShowEmpty = false;
                }
                m_BtnSrollSkillAy[i].m_IsLock = true;
                m_BtnSrollSkillAy[i].gameObject.FindChild("Icon").SetActive(false);
                continue;
            }
            else
            {
                m_BtnSrollSkillAy[i].m_IsLock = false;
                m_BtnSrollSkillAy[i].gameObject.FindChild("Icon").SetActive(true);

                // m_MysteryScrollActive holds a 1-based series number. The skill ID counts back
                // from the series' final ID by 4 minus the series level, so level 4 gives the
                // final ID and level 1 gives the final ID minus 3.
                byte seriesNumber = (byte)(Singleton<Role>.Inst.m_MysteryScrollActive[i] - 1);
                ushort ScrollskillID = (ushort)(Consts.MysteryScroll_Series_Final[seriesNumber] - (4 - Singleton<Role>.Inst.m_MysteryScrollLevel[seriesNumber]));

                SkillData temp;
                if (Singleton<Data>.Inst.m_SkillData.TryGetValue(ScrollskillID, out temp))
                {
                    SkillIconId = temp.icon;
                }
                if (m_BtnSrollSkillAy[i].gameObject.FindChild("Icon") != null)
                {
                    m_BtnSrollSkillAy[i].gameObject.FindChild("Icon").GetComponent<UISprite>().spriteName = SkillIconId.ToString();
                }
                m_BtnSrollSkillAy[i].m_IsLock = false;
                m_BtnSrollSkillAy[i].m_SKillID = ScrollskillID;
                m_BtnSrollSkillAy[i].SetFillAmount(0, Shiny);
                // A cooldown already stored for this slot gets a completion time of now.
                if (m_ScrollSkillCD[i] != null)
                {
                    m_ScrollSkillCD[i].completeTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// For each slot, GetHeroHeadIconID returns a series number and outputs the icon, role and
    /// sect. A slot with a nonzero role and series is initialized with that warrior's save data,
    /// looked up by the role value cast to a byte. Every other slot's button is closed.
    /// </summary>
    public void SetRoleHeadIcon()
    {
        ushort Role;
        ushort Series;
        ESect Sect = (ESect)0;
        uint Icon = 0;

        for (int i = 0; i < m_BtnRoleAy.Length; i++)
        {
            Series = Singleton<Stage>.Inst.GetHeroHeadIconID(out Icon, out Role, out Sect, i);

            if (Role != 0 && Series != 0)
            {
                WarriorSaveData War = Singleton<Warrior>.Inst.GetWarriorByID((byte)Role);
                m_BtnRoleAy[i].initBtn(Icon, Sect, War);
            }
            else
            {
                m_BtnRoleAy[i].CloseBtn();
            }
        }
    }
}
