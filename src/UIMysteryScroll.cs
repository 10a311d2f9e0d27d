/*
 * Drives a Unity tabbed screen for a talent tree of six skill series and a hero-collection bonus
 * list, and sends the player's upgrade, reset and active-slot choices to the server as protocol 8
 * messages. OnLoadComplete first caches each series as four SkillData tiers and builds one
 * collection row per goal. Every tab change then runs OnClickPageButton, which redraws the page
 * and calls ResetAllPageData. ResetAllPageData clears the selection and reselects the first left
 * tier. Player state is read from the Role singleton's level, point, series-level and active-slot
 * arrays. Series are 1-based in the Role active array and in the selection fields, but 0-based in
 * m_SkillData_AllSeries and the level array.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class UIMysteryScroll : UIController
{
    // 當前分頁
    public enum EActivePage
    {
        /// <summary>
        /// The integer values double as indexes into the four tab arrays and as the page order that
        /// OnClickArrow steps through.
        /// </summary>
        Talent_Attack = 0,
        Talent_Defense = 1,
        Talent_Support = 2,
        HeroBox = 3,
    }
    /// <summary>
    /// The current tab. It changes only when OnClickPageButton receives one of the four tab
    /// buttons.
    /// </summary>
    private EActivePage m_ActivePage = EActivePage.Talent_Attack;
    
    // 各按鈕主要物件
    public UnityEngine.Transform m_Page_Talent;
    public UnityEngine.Transform m_Page_HeroBox;
    public UnityEngine.Transform m_Page_Reset;
    public UIButton[] m_Button_TitleTab = new UIButton[4];
    public UILabel[] m_Label_ActiveTab = new UILabel[4];
    public UILabel[] m_Label_InactiveTab = new UILabel[4];
    public UITexture[] m_Texture_TabIcon = new UITexture[4];
    public UnityEngine.Transform m_Button_Upgrade;
    public UnityEngine.Transform m_Button_Reset;
    public UnityEngine.Transform m_Button_Back;
    public UnityEngine.Transform m_Button_Hint;
    // 主動技能
    public UnityEngine.Transform[] m_Button_ActiveSkill = new UnityEngine.Transform[3];
    public UnityEngine.Transform[] m_Select_ActiveSkill = new UnityEngine.Transform[3];
    public UnityEngine.Transform[] m_Lock_ActiveSkill = new UnityEngine.Transform[3];
    public UISprite[] m_Plus_ActiveSkill = new UISprite[3];
    public UISprite[] m_Sprite_ActiveSkill = new UISprite[3];
    /// <summary>
    /// 1-based active slot (1..3) whose chooser panel is open, or 0 after ResetAllPageData.
    /// OnClickChooseSkill subtracts 1 from it, so a slot must be picked through OnClickActiveSkill
    /// first.
    /// </summary>
    private byte m_LastSelectActiveIndex = 0;
    public UnityEngine.Transform m_Transform_ChooseSkill;
    public UnityEngine.Transform m_Transform_ChosseSkillMask;
    public UnityEngine.Transform[] m_Button_ChooseSkill = new UnityEngine.Transform[6];
    public UISprite[] m_Sprite_ChooseSkill = new UISprite[6];
    public UILabel[] m_Label_ChooseSkillMask = new UILabel[6];
    public UnityEngine.Transform m_Button_ArrowLeft;
    public UnityEngine.Transform m_Button_ArrowRight;
    // 天賦類
    public UnityEngine.Transform[] m_Button_Series_1 = new UnityEngine.Transform[4];
    public UnityEngine.Transform[] m_Button_Series_2 = new UnityEngine.Transform[4];
    public UnityEngine.Transform[] m_Select_Series_1 = new UnityEngine.Transform[4];
    public UnityEngine.Transform[] m_Select_Series_2 = new UnityEngine.Transform[4];
    public UnityEngine.Transform[] m_Plus_Series_1 = new UnityEngine.Transform[4];
    public UnityEngine.Transform[] m_Plus_Series_2 = new UnityEngine.Transform[4];
    public UISprite[] m_Sprite_Series_1 = new UISprite[4];
    public UISprite[] m_Sprite_Series_2 = new UISprite[4];
    /// <summary>
    /// 1-based series (1..6) of the highlighted talent. Odd numbers are the left column and even
    /// numbers the right.
    /// </summary>
    public byte m_NowSelectSeries = 0;
    /// <summary>
    /// 1-based tier (1..4) of the highlighted talent. It is compared directly against the learned
    /// count in m_MysteryScrollLevel.
    /// </summary>
    public byte m_NowSelectLevel = 0;
    public SkillData m_NowSelectSkill = null;
    /// <summary>
    /// Six entries indexed by 0-based series, each holding four SkillData ordered tier 1 to tier 4.
    /// The list is filled once in OnLoadComplete.
    /// </summary>
    public List<SkillData[]> m_SkillData_AllSeries = new List<SkillData[]>();
    
    // 技能說明
    public UISprite m_Sprite_SkillSelect;
    public UILabel m_Label_Collect;
    public UILabel m_Label_TalentPointRemain;
    public UILabel m_Label_SkillName;
    public UILabel m_Label_SkillDescription_1;
    public UILabel m_Label_SkillDescription_2;
    // 主角收集頁
    public GameObject m_CollectBaseObject;
    public UIScrollView m_CollectScrollView;
    /// <summary>
    /// Parallel to Consts.MysteryScroll_CollectGoal: row i shows goal i. SetHeroCollectData indexes
    /// both with the same i.
    /// </summary>
    private List<UISprite> m_Sprite_CollectList = new List<UISprite>();
    private List<UILabel> m_Label_CollectList = new List<UILabel>();
    //重置秘卷
    public UILabel m_Label_ResetDescription;
    public UILabel m_Label_ResetCost;

    /// <summary>
    /// Skill tables must be cached before base.OnLoadComplete runs, because every redraw indexes
    /// m_SkillData_AllSeries.
    /// </summary>
    protected override void OnLoadComplete()
    {
        for (int i = 0; i < 6; i++)
        {
            m_SkillData_AllSeries.Add(GetAllSkillDataBySeriesIndex((byte)i));
        }
        for (int i = 0; i < Consts.MysteryScroll_CollectGoal.Length; i++)
        {
            GameObject m_GenerateCollect = (GameObject)UnityEngine.Object.Instantiate(m_CollectBaseObject);
            m_GenerateCollect.transform.parent = m_CollectBaseObject.transform.parent;
            m_GenerateCollect.transform.localScale = Vector3.one;
            // Rows are stacked 60 units apart from y = 90 down: row 0 at 90, row 1 at 30, row 2 at
            // -30.
            m_GenerateCollect.transform.localPosition = new Vector3(0, 90 - 60 * i, 0);
            MMysteryScrollCollect _MMysteryScrollCollect = m_GenerateCollect.GetComponent<MMysteryScrollCollect>();
            _MMysteryScrollCollect.m_Label_Effect.text = Text.Get(Consts.MysteryScroll_CollectEffect[i]);
            m_Sprite_CollectList.Add(_MMysteryScrollCollect.m_Sprite_Collect);
            m_Label_CollectList.Add(_MMysteryScrollCollect.m_Label_Collect);
        }
        m_CollectBaseObject.SetActive(false);
        // The scroll view is enabled only when there are four or more rows.
        m_CollectScrollView.enabled = (Consts.MysteryScroll_CollectGoal.Length >= 4);

        base.OnLoadComplete();
    }
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // Opening always starts on the attack tab and runs its full redraw before the guide
        // lessons are checked.
        OnClickPageButton(m_Button_TitleTab[0].gameObject);
        //  轉職引導
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(27);
        //  一統名俠引導:秘卷id
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(48);
        //  活動結束引導:秘捲升級
        Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(83);
        Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.MartialartsCheats);
    }
    public override bool CanOpenUI(object[] paramList)
    {
        // The screen opens only at role level 2 or higher. Below that, message 2073 is shown with
        // 2 as the required level.
        if (Singleton<Role>.Inst.roleData.level < 2)
        {
            UIs.AddCenterMessage(string.Format(Text.Get(2073), 2));
        }
        return (Singleton<Role>.Inst.roleData.level >= 2);
    }
    public void OnClickBackButton()
    {
        UIs.CloseUI<UIMysteryScroll>();
    }
    private void SetActiveSkill()
    {
        // m_MysteryScrollPoint[1] is the count shown as remaining. SetPageData and
        // SetUpgradeButton also require it to be above 0 before an upgrade is offered.
        m_Label_TalentPointRemain.text = string.Format(Text.Get(20948), Singleton<Role>.Inst.m_MysteryScrollPoint[1]);
        for (int i = 0; i < 3; i++)
        {
            // m_MysteryScrollActive holds a 1-based series per slot, with 0 for empty.
            // GetCurrentSkillDataBySeriesIndex turns it into that series' current tier, or null.
            SkillData _SkillData = GetCurrentSkillDataBySeriesIndex(Singleton<Role>.Inst.m_MysteryScrollActive[i]);
            m_Sprite_ActiveSkill[i].spriteName = (_SkillData == null) ? string.Empty : _SkillData.icon.ToString();
            m_Sprite_ActiveSkill[i].gameObject.SetActive(_SkillData != null);
            // Slot i unlocks at level i*10. Slot 0 is never locked, slot 1 opens at level 10 and
            // slot 2 at level 20.
            m_Lock_ActiveSkill[i].SetActive(Singleton<Role>.Inst.roleData.level < i * 10);
            m_Plus_ActiveSkill[i].transform.parent.gameObject.SetActive((_SkillData == null && Singleton<Role>.Inst.roleData.level >= i * 10));
            m_Plus_ActiveSkill[i].spriteName = Consts.MysteryScroll_GrayPlus;
            // The plus icon stays gray until at least one series has a learned tier. Only then can
            // a slot actually be filled.
            for (int j = 0; j < Singleton<Role>.Inst.m_MysteryScrollLevel.Length; j++)
            {
                if (Singleton<Role>.Inst.m_MysteryScrollLevel[j] > 0)
                {
                    m_Plus_ActiveSkill[i].spriteName = "ICON_079";
                    break;
                }
            }
        }
    }
    /// <summary>
    /// When iObj is not a tab button, m_ActivePage keeps its old value and that page is redrawn.
    /// </summary>
    public void OnClickPageButton(GameObject iObj)
    {
        for (int i = 0; i < 4; i++)
        {
            if (iObj == m_Button_TitleTab[i].gameObject)
            {
                SetTabButton(i);
                m_ActivePage = (EActivePage)i;
            }
        }
        // Tabs 0 to 2 share the talent page. Only the content loaded by SetPageData differs.
        m_Page_Talent.gameObject.SetActive((iObj == m_Button_TitleTab[0].gameObject || iObj == m_Button_TitleTab[1].gameObject || iObj == m_Button_TitleTab[2].gameObject));
        m_Page_HeroBox.gameObject.SetActive((iObj == m_Button_TitleTab[3].gameObject));
        SetPageData(m_ActivePage);
        // ResetAllPageData redraws the page again and clears the previous selection, so switching
        // tabs never leaves a highlight from another page.
        ResetAllPageData();
    }
    private void SetTabButton(int iSelectTabIndex)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == iSelectTabIndex)
            {
                // Inactive tabs get a fully transparent default color (alpha 0), so only the
                // selected tab shows its button background.
                m_Button_TitleTab[i].defaultColor = (Color.white);
                m_Label_ActiveTab[i].gameObject.SetActive(true);
                m_Label_InactiveTab[i].gameObject.SetActive(false);
                m_Texture_TabIcon[i].gameObject.SetActive(true);
            }
            else
            {
                m_Button_TitleTab[i].defaultColor = new Color32(255, 255, 255, 00);
                m_Label_ActiveTab[i].gameObject.SetActive(false);
                m_Label_InactiveTab[i].gameObject.SetActive(true);
                m_Texture_TabIcon[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary> 目前選擇哪個分頁 </summary>
    private void SetPageData(EActivePage iActivePage)
    {
        switch (iActivePage)
        {
            case EActivePage.Talent_Attack:
            case EActivePage.Talent_Defense:
            case EActivePage.Talent_Support:
                // Each talent tab shows a pair of 1-based series: attack gets 1 and 2, defense 3
                // and 4, support 5 and 6.
                int _LeftSeriesIndex = (iActivePage == EActivePage.Talent_Attack) ? 1 : ((iActivePage == EActivePage.Talent_Defense) ? 3 : 5);
                int _RightSeriesIndex = (iActivePage == EActivePage.Talent_Attack) ? 2 : ((iActivePage == EActivePage.Talent_Defense) ? 4 : 6);
                SkillData[] _SkillData_LeftSeries = m_SkillData_AllSeries[_LeftSeriesIndex - 1];
                SkillData[] _SkillData_RightSeries = m_SkillData_AllSeries[_RightSeriesIndex - 1];

                for (int i = 0; i < 4; i++)
                {
                    // A series level is the count of learned tiers, so tier i (0-based) is learned
                    // when level > i. With level 2, tiers 0 and 1 are learned, and tier 2's
                    // prerequisite is met because 2 > 1.
                    bool _LeftIsLearned = Singleton<Role>.Inst.m_MysteryScrollLevel[_LeftSeriesIndex - 1] > i;
                    bool _LeftIsPreLearned = (i == 0) ? true : Singleton<Role>.Inst.m_MysteryScrollLevel[_LeftSeriesIndex - 1] > (i - 1);
                    // Role level and points are checked against the tier's own learnLv. Any
                    // remaining point is enough here; no per-tier cost is read.
                    bool _LeftIsLeve = Singleton<Role>.Inst.roleData.level >= _SkillData_LeftSeries[i].learnLv && Singleton<Role>.Inst.m_MysteryScrollPoint[1] > 0;
                    bool _RightIsLearned = Singleton<Role>.Inst.m_MysteryScrollLevel[_RightSeriesIndex - 1] > i;
                    bool _RightIsPreLearned = (i == 0) ? true : Singleton<Role>.Inst.m_MysteryScrollLevel[_RightSeriesIndex - 1] > (i - 1);
                    bool _RightIsLeve = Singleton<Role>.Inst.roleData.level >= _SkillData_RightSeries[i].learnLv && Singleton<Role>.Inst.m_MysteryScrollPoint[1] > 0;
                    
                    m_Sprite_Series_1[i].spriteName = _SkillData_LeftSeries[i].icon.ToString();
                    m_Sprite_Series_1[i].color = _LeftIsLearned ? Color.white : Consts.MysteryScroll_DarkGray;
                    // The plus marks exactly one tier per column at most: the next unlearned one.
                    // It appears only if the role meets its level and still has points.
                    // SetUpgradeButton applies the same rule.
                    m_Plus_Series_1[i].gameObject.SetActive(!_LeftIsLearned && _LeftIsPreLearned && _LeftIsLeve);
                    m_Sprite_Series_2[i].spriteName = _SkillData_RightSeries[i].icon.ToString();
                    m_Sprite_Series_2[i].color = _RightIsLearned ? Color.white : Consts.MysteryScroll_DarkGray;
                    m_Plus_Series_2[i].gameObject.SetActive(!_RightIsLearned && _RightIsPreLearned && _RightIsLeve);
                }
                break;
            case EActivePage.HeroBox:
                SetHeroCollectData();
                break;
            default:
                break;
        }
        // 前後翻頁鍵
        m_Button_ArrowLeft.SetActive((m_ActivePage != EActivePage.Talent_Attack));
        m_Button_ArrowRight.SetActive((m_ActivePage != EActivePage.HeroBox));
    }
    public void OnClickArrow(GameObject iObj)
    {
        // This holds the target page index, not an offset. The arrow objects must be named exactly
        // "Arrow_Left" or "Arrow_Right" to change it.
        int _ShiftDis = -1;
        switch (iObj.name)
        {
            case "Arrow_Left":
                _ShiftDis = (int)m_ActivePage - 1;
                break;
            case "Arrow_Right":
                _ShiftDis = (int)m_ActivePage + 1;
                break;
            default:
                break;
        }
        // The range check tests the current page, not the target. Staying in bounds depends on
        // SetPageData hiding the edge arrows.
        if ((int)m_ActivePage >= 0 && (int)m_ActivePage <= 3)
        {
            OnClickPageButton(m_Button_TitleTab[_ShiftDis].gameObject);
        }
    }

    public void OnClickActiveSkill(GameObject iObj)
    {
        for (int i = 0; i < 3; i++)
        {
            if (iObj == m_Button_ActiveSkill[i].gameObject)
            {
                // Whether a slot is locked is read from the lock object that SetActiveSkill
                // toggled, so the two stay consistent only while that redraw is current. The
                // message gives i*10 as the required level.
                if (m_Lock_ActiveSkill[i].gameObject.activeSelf)
                {
                    UIs.AddCenterMessage(string.Format(Text.Get(2073), i * 10));
                    return;
                }
                // The slot index is stored 1-based, so slot 0 becomes 1.
                m_LastSelectActiveIndex = (byte)(i + 1);
            }
        }
        for (int i = 0; i < 6; i++)
        {
            int _Level = Singleton<Role>.Inst.m_MysteryScrollLevel[i];
            // Unlearned series (level 0) show their tier-1 icon, darkened and masked. Learned
            // series show the icon of their highest learned tier, level - 1.
            SkillData _SkillData = (_Level == 0) ? null : m_SkillData_AllSeries[i][_Level - 1];
            if (_SkillData == null)
            {
                m_Sprite_ChooseSkill[i].spriteName = m_SkillData_AllSeries[i][0].icon.ToString();
                m_Sprite_ChooseSkill[i].color = Consts.MysteryScroll_DarkGray;
                m_Label_ChooseSkillMask[i].gameObject.SetActive(true);
            }
            else
            {
                m_Sprite_ChooseSkill[i].spriteName = m_SkillData_AllSeries[i][_Level - 1].icon.ToString();
                m_Sprite_ChooseSkill[i].color = Color.white;
                m_Label_ChooseSkillMask[i].gameObject.SetActive(false);
            }
        }
        // The chooser is placed under the chosen slot: x = -200, -100 or 0 for slots 1, 2 and 3.
        m_Transform_ChooseSkill.localPosition = new Vector3(-300 + m_LastSelectActiveIndex * 100, -30, 0f);
        m_Transform_ChooseSkill.SetActive(true);
        return;
    }
    public void OnClickChooseSkill(GameObject iObj)
    {
        for (int i = 0; i < 6; i++)
        {
            if (iObj == m_Button_ChooseSkill[i].gameObject)
            {
                // An unlearned series cannot be assigned. The method returns before the panel is
                // hidden, so the chooser stays open.
                if (Singleton<Role>.Inst.m_MysteryScrollLevel[i] == 0)
                {
                    UIs.AddCenterMessage(Text.Get(2069));
                    return;
                }
                // Picking the series already in this slot sends nothing and just closes the panel.
                if (Singleton<Role>.Inst.m_MysteryScrollActive[m_LastSelectActiveIndex - 1] == i + 1)
                {
                    break;
                }
                // Each series may sit in only one slot, so a series already equipped elsewhere is
                // swapped. Example: active [1,3,0], slot 3 open, pick series 1 gives [0,3,1].
                if (Singleton<Role>.Inst.m_MysteryScrollActive.Contains((byte)(i + 1)))
                {
                    byte _SwapTargetIndex = (byte)System.Array.IndexOf(Singleton<Role>.Inst.m_MysteryScrollActive, (byte)(i + 1));
                    // This variable refers to the Role's own array, not a copy. The swap therefore
                    // changes the local active slots before the server replies.
                    byte[] _NewSkillArray = Singleton<Role>.Inst.m_MysteryScrollActive;
                    byte _Swap = _NewSkillArray[_SwapTargetIndex];
                    _NewSkillArray[_SwapTargetIndex] = _NewSkillArray[m_LastSelectActiveIndex - 1];
                    _NewSkillArray[m_LastSelectActiveIndex - 1] = _Swap;
                    // [ 8 - 8 ] 新主動技能設定
                    SendProtocol_8_8(_NewSkillArray);
                }
                else
                {
                    byte[] _NewSkillArray = Singleton<Role>.Inst.m_MysteryScrollActive;
                    _NewSkillArray[m_LastSelectActiveIndex - 1] = (byte)(i + 1);
                    // [ 8 - 8 ] 新主動技能設定
                    SendProtocol_8_8(_NewSkillArray);
                }
            }
        }
        // Reached after a send, after a same-slot pick, or when iObj matches no chooser button.
        m_Transform_ChooseSkill.SetActive(false);
        return;
    }
    public void OnClickCloseChooseSkill()
    {
        m_Transform_ChooseSkill.SetActive(false);
        return;
    }
    ///<summary>左右兩個乘項滑鼠點選時觸發</summary>
    public void OnClickSeriesSkill(GameObject iObj)
    {
        // The highlight is set first, so a non-series iObj clears every highlight but keeps the
        // previous m_NowSelect values.
        SetAllSelect(iObj);
        for (int i = 0; i < 4; i++)
        {
            if (iObj == m_Button_Series_1[i].gameObject)
            {
                // The left column maps to odd series (1, 3, 5) and the right column to even series
                // (2, 4, 6), following SetPageData's pairing.
                m_NowSelectSeries = (m_ActivePage == EActivePage.Talent_Attack) ? (byte)1 : ((m_ActivePage == EActivePage.Talent_Defense) ? (byte)3 : (byte)5);
                m_NowSelectLevel = (byte)(i + 1);
                m_NowSelectSkill = GetSelectSkillData(m_NowSelectSeries, m_NowSelectLevel);
            }
            if (iObj == m_Button_Series_2[i].gameObject)
            {
                m_NowSelectSeries = (m_ActivePage == EActivePage.Talent_Attack) ? (byte)2 : ((m_ActivePage == EActivePage.Talent_Defense) ? (byte)4 : (byte)6);
                m_NowSelectLevel = (byte)(i + 1);
                m_NowSelectSkill = GetSelectSkillData(m_NowSelectSeries, m_NowSelectLevel);
            }
        }
        m_Button_Upgrade.gameObject.SetActive(SetUpgradeButton());
        ChangeSkillDescription(m_NowSelectSkill);
    }
    ///<summary>按鈕升級判定</summary>
    private bool SetUpgradeButton()
    {
        // These checks match SetPageData's plus rule with the tier written 1-based: learned means
        // level >= tier, and the prerequisite means level >= tier - 1.
        bool _IsLearned = Singleton<Role>.Inst.m_MysteryScrollLevel[m_NowSelectSeries - 1] >= m_NowSelectLevel;
        bool _IsPreLearned = (m_NowSelectLevel == 1) ? true : Singleton<Role>.Inst.m_MysteryScrollLevel[m_NowSelectSeries - 1] >= (m_NowSelectLevel - 1);
        bool _IsLeve = Singleton<Role>.Inst.roleData.level >= m_SkillData_AllSeries[m_NowSelectSeries - 1][m_NowSelectLevel - 1].learnLv && Singleton<Role>.Inst.m_MysteryScrollPoint[1] > 0;
        bool _IsShowing = !(_IsLearned) && _IsPreLearned && _IsLeve;
        return _IsShowing;
    }
    public void OnClickUpgradeButton()
    {
        // [ 8 - 7 ] 升級秘卷技能
        SendProtocol_8_7(m_NowSelectSeries);
    }
    private void OnClickCheckBoxButton(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        if (iResult == UICheckBox.ECheckResult.Yes)
        {
            // iParam must be a boxed byte holding the 1-based series; any other boxed type throws
            // InvalidCastException on this unboxing.
            byte _SeriesIndex = (byte)iParam;
            SendProtocol_8_7(_SeriesIndex);
        }
    }
    private void SetHeroCollectData()
    {
        int _HeroCount = Singleton<Warrior>.Inst.warriors.Count;
        // The loop adds 1 for each goal reached, so this ends as that count minus 1. If goals are
        // ascending, that is the index of the highest goal reached, and -1 when none is met.
        int _NowGoal = -1;
        for (int i = 0; i < Consts.MysteryScroll_CollectGoal.Length; i++)
        {
            m_Sprite_CollectList[i].gameObject.SetActive(_HeroCount >= Consts.MysteryScroll_CollectGoal[i]);
            m_Label_CollectList[i].gameObject.SetActive(_HeroCount >= Consts.MysteryScroll_CollectGoal[i]);
            m_Sprite_CollectList[i].color = new Color32(54, 190, 192, 255);
            m_Label_CollectList[i].text = Text.Get(20949);
            // Example: when only the first two goals are met, _NowGoal ends at 1. Row 1 then gets
            // the red highlight and text 20950, and the summary quotes goal 1's hero count and
            // seconds.
            _NowGoal += (_HeroCount >= Consts.MysteryScroll_CollectGoal[i]) ? 1 : 0;
        }
        // With no goal reached, the summary shows goal 0 in gray as the next target.
        if (_NowGoal >= 0)
        {
            m_Sprite_CollectList[_NowGoal].color = new Color32(255, 40, 39, 255);
            m_Label_CollectList[_NowGoal].text = Text.Get(20950);
            m_Label_Collect.text = string.Format(Text.Get(21054), Consts.MysteryScroll_CollectGoal[_NowGoal], Consts.MysteryScroll_CollectEffectSecond[_NowGoal]);
            m_Label_Collect.color = new Color32(108, 255, 00, 255);
        }
        else
        {
            m_Label_Collect.text = string.Format(Text.Get(21054), Consts.MysteryScroll_CollectGoal[0], Consts.MysteryScroll_CollectEffectSecond[0]);
            m_Label_Collect.color = Color.gray;
        }

    }
    //重置秘卷
    public void OnClickResetButton()
    {
        // A reset needs m_MysteryScrollPoint[0] to be nonzero. That same value also sets the
        // price.
        if (Singleton<Role>.Inst.m_MysteryScrollPoint[0] == 0)
        {
            UIs.AddCenterMessage(Text.Get(21045));
            return;
        }
        m_Page_Reset.SetActive(true);
        if (Singleton<Role>.Inst.roleData.level > 20)
        {
            m_Label_ResetDescription.text = string.Format(Text.Get(20951), Singleton<Role>.Inst.m_MysteryScrollPoint[0]);
            // Above level 20, a reset costs 100 cash per point: 5 points cost 500. At level 20 or
            // below, the reset is free and the cost label is hidden.
            m_Label_ResetCost.text = string.Format(Text.Get(20952), Singleton<Role>.Inst.m_MysteryScrollPoint[0] * 100);
            m_Label_ResetCost.SetActive(true);
        }
        else
        {
            m_Label_ResetDescription.text = Text.Get(9065);
            m_Label_ResetCost.SetActive(false);
        }
    }
    public void OnClickConfirmButton()
    {
        if (Singleton<Role>.Inst.roleData.level > 20)
        {
            // This level test matches OnClickResetButton's, so the charge equals the cost that was
            // displayed.
            uint _Cost = Singleton<Role>.Inst.m_MysteryScrollPoint[0] * 100u;
            if (!Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, _Cost))
            {
                return;
            }
            Singleton<Mall>.Inst.Send_UIConsume(EUISell.ResetMysteryScroll, 1, _Cost);
        }
        else
        {
            // The free reset sends protocol 8-6 with no payload.
            ClientSocket.Send((byte)8, (byte)6, true, true);
        }
        m_Page_Reset.SetActive(false);
    }
    public void OnClickCancelButton()
    {
        m_Page_Reset.SetActive(false);
    }
    /// <summary>
    /// Selection state is cleared before the redraws. Selecting tier 1 of the left column last
    /// leaves it highlighted, shows its description and sets the upgrade button for it.
    /// </summary>
    public void ResetAllPageData()
    {
        SetAllSelect(null);
        m_LastSelectActiveIndex = 0;
        ChangeSkillDescription(null);
        SetPageData(m_ActivePage);
        SetActiveSkill();
        SetHeroCollectData();
        m_Transform_ChooseSkill.SetActive(false);
        OnClickSeriesSkill(m_Button_Series_1[0].gameObject);
    }

    public void SetAllSelect(GameObject iObj)
    {
        for (int i = 0; i < 3; i++)
        {
            // Passing null turns every highlight off, because no button object equals null.
            m_Select_ActiveSkill[i].SetActive(iObj == m_Button_ActiveSkill[i].gameObject);
        }
        for (int i = 0; i < 4; i++)
        {
            m_Select_Series_1[i].SetActive(iObj == m_Button_Series_1[i].gameObject);
            m_Select_Series_2[i].SetActive(iObj == m_Button_Series_2[i].gameObject);
        }
    }
    private void ChangeSkillDescription(SkillData iSkillData)
    {
        if (iSkillData == null)
        {
            m_Sprite_SkillSelect.spriteName = string.Empty;
            m_Label_SkillName.text = string.Empty;
            m_Label_SkillDescription_1.text = string.Empty;
            m_Label_SkillDescription_2.text = string.Empty;
            return;
        }
        m_Sprite_SkillSelect.spriteName = iSkillData.icon.ToString();
        m_Label_SkillName.text = Text.Get(iSkillData.name);
        m_Label_SkillDescription_1.text = Text.Get(iSkillData.description);
        // The required level is shown only while the role is below learnLv, so in this branch the
        // color always resolves to red.
        if (Singleton<Role>.Inst.roleData.level < iSkillData.learnLv)
        {
            m_Label_SkillDescription_2.text = String.Format(Text.Get(21047), iSkillData.learnLv);
            m_Label_SkillDescription_2.color = (Singleton<Role>.Inst.roleData.level >= iSkillData.learnLv) ? Color.white : Consts.MysteryScroll_Red;
        }
        else
        {
            m_Label_SkillDescription_2.text = string.Empty;
        }
    }

    private SkillData[] GetAllSkillDataBySeriesIndex(byte iSeriesIndex)
    {
        // Filled backwards along the prerequisite chain: index 3 is the series' final skill from
        // Consts, and each lower index is the PreSkillID of the one above. Here iSeriesIndex is
        // 0-based.
        SkillData[] _SkillDatas = new SkillData[4];
        ushort _SkillID = Consts.MysteryScroll_Series_Final[iSeriesIndex];
        for (int i = _SkillDatas.Length - 1; i >= 0; i--)
        {
            _SkillDatas[i] = GetSkillDataBySkillID(_SkillID);
            // When PreSkillID is 0, the ID is not advanced. Every remaining lower tier then
            // repeats the same skill.
            if (_SkillDatas[i].UpgradeCond.PreSkillID != 0)
            {
                _SkillID = _SkillDatas[i].UpgradeCond.PreSkillID;
            }
        }
        return _SkillDatas;
    }
    private SkillData GetCurrentSkillDataBySeriesIndex(byte iSeriesIndex)
    {
        // Takes a 1-based series, with 0 meaning an empty slot. Returns null for an empty slot or
        // an unlearned series, otherwise the tier at the current level.
        byte _Level = (iSeriesIndex == 0) ? (byte)0 : Singleton<Role>.Inst.m_MysteryScrollLevel[iSeriesIndex - 1];
        SkillData _SkillData = null;
        if (iSeriesIndex != 0 && _Level != 0)
        {
            _SkillData = m_SkillData_AllSeries[iSeriesIndex - 1][_Level - 1];
        }
        return _SkillData;
    }
    private SkillData GetSelectSkillData(byte iSeriesIndex, byte iSkillLevel)
    {
        // Unlike GetCurrentSkillDataBySeriesIndex, a zero argument yields a new empty SkillData
        // instead of null, so ChangeSkillDescription takes its filled path.
        SkillData _SkillData = new SkillData();
        if (iSeriesIndex != 0 && iSkillLevel != 0)
        {
            _SkillData = m_SkillData_AllSeries[iSeriesIndex - 1][iSkillLevel - 1];
        }
        return _SkillData;
    }
    public byte GetSeriesIndexBySkillData(SkillData iSkillData)
    {
        // Returns a 0-based series index. It is 0 both for the first series and when the skill is
        // found in no series; when several series contain it, the last one wins.
        byte _SkillIndex = 0;
        for (int i = 0; i < m_SkillData_AllSeries.Count; i++)
        {
            if (m_SkillData_AllSeries[i].Contains(iSkillData))
            {
                _SkillIndex = (byte)i;
            }
        }
        return _SkillIndex;
    }
    public SkillData GetSkillDataBySkillID(ushort iSkillID)
    {
        // ID 0 marks the end of a prerequisite chain and yields null without a lookup.
        if (iSkillID == 0)
        {
            return null;
        }
        SkillData _SkillData;
        // An ID missing from the skill table leaves _SkillData at its default value.
        Singleton<Data>.Inst.m_SkillData.TryGetValue(iSkillID, out _SkillData);
        return _SkillData;
    }

    private void SendProtocol_8_7(byte iUpgradeSeriesIndex)
    {
        Packet _Packet = new Packet();
        // The payload is a single byte: the 1-based series to raise by one tier.
        _Packet.Add(iUpgradeSeriesIndex);
        ClientSocket.Send((byte)8, (byte)7, _Packet, true, true);
    }

    private void SendProtocol_8_8(byte[] iNewActiveSkill)
    {
        Packet _Packet = new Packet();
        // Exactly three bytes are sent, one 1-based series (or 0) per active slot, in slot order.
        for (int i = 0; i < 3; i++)
        {
            _Packet.Add(iNewActiveSkill[i]);
        }
        ClientSocket.Send((byte)8, (byte)8, _Packet, true, true);
    }
}
