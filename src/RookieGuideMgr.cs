/*
 * Runs a step-by-step tutorial whose lesson records come from the shared data table, keyed by
 * lesson ID. Each record carries trigger conditions, a server flag and a NextLessonID. Ordinary
 * lesson chains are cached per UI link by RefreshLessonCacheArrays and started through
 * SearchTriggerLesson and CheckTriggerLesson once IsLessonCanTrigger passes. Table IDs up to
 * ESpecailLessonID.Max go instead through SpecialLessonHandel, which scripts UI clicks, camera
 * tours and battle AI switches for each step. A finished lesson is reported by sending its flag to
 * the server, and RcvFlagChage closes the lesson when that flag comes back. Lessons finished
 * during a fight are parked in m_BattleCompleteLessonID until SendBattleLessonFlagToServer runs.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the only tutorial state in the game: the lesson on screen, the per-link cache of
/// unfinished chains, and the flags the battle and movement code polls through the Is* properties.
/// Every public entry point reads and writes this shared state, so calls from UI and network code
/// change each other's outcome.
/// </summary>
public class RookieGuideMgr : Singleton<RookieGuideMgr>
{
    /// <summary>
    /// Keyed by the UI link stored in a lesson's first condition (Condition[0].Value_1). Each list
    /// holds the first and last IDs of unfinished ordinary chains that start when that UI opens.
    /// RefreshLessonCacheArrays fills it, RemoveLessonID trims it and SearchTriggerLesson reads it.
    /// </summary>
    private Dictionary<EUILink, List<LessonInfo>> m_CacheLessons;

    /// <summary>
    /// Set to the next step's ID just before a step opens a UI that will call CheckTriggerLesson
    /// for that step. While a lesson is still current, CheckTriggerLesson lets only this ID
    /// through, and it completes the current lesson if this ID is already finished. Only the
    /// force-close path in OnPressAnyKey resets it to 0.
    /// </summary>
    private ushort m_PreNextLessonID;                   // 緩存NextLessonID
    private RookieGuideDataType m_CurrentLessonData;    // 新手引導進行中的課程資料
    private bool m_NeedStopBattleAI;                    // 戰鬥中AI需關閉
    private bool m_NeedJoyStick;                        // 須顯示虛擬遙桿
    private bool m_LockPositionMove;                    // 無法移動，NPC隱藏！
    private bool m_LockBattleControl;                   // 無法操作戰鬥技能
    private bool m_OnlyJustInBattle;                    // 只在戰鬥中確認課程
    /// <summary>
    /// Zero means nothing is parked. A non-zero value is the lesson whose flag
    /// SendBattleLessonFlagToServer sends after a fight. RcvFlagChage clears it only when the
    /// server echoes that lesson's flag, so repeated sends before the echo resend the same flag.
    /// </summary>
    private ushort m_BattleCompleteLessonID;            // 戰鬥中課程已確認
    /// <summary>
    /// Written only when SwitchBattleAI turns AI off and read when it turns AI back on. An "on"
    /// call with no earlier "off" call therefore restores the field's default, false.
    /// </summary>
    private bool m_PreAutoBattle;                       // 上次儲存的自動戰鬥狀態


    /// <summary>
    /// LessonComplete and the in-battle completion path write LessonID 0, which is the "no lesson"
    /// marker. Any table lesson with ID 0 could never count as in progress.
    /// </summary>
    public bool IsInLesson { get { return m_CurrentLessonData.LessonID != 0; } }
    public bool IsNeedStopBattleAI { get { return m_NeedStopBattleAI; } }
    public bool IsNeedJoyStick { get { return m_NeedJoyStick; } }
    public bool IsLockPositionMove { get { return m_LockPositionMove; } }
    public bool IsLockBattleControl { get { return m_LockBattleControl; } }
    public bool IsOnlyJustInBattle
    {
        get { return m_OnlyJustInBattle; }
        set { m_OnlyJustInBattle = value; }
    }

    /// <summary>
    /// Creates the cache dictionary that RefreshLessonCacheArrays and SearchTriggerLesson
    /// dereference without null checks, so this must have run before either is called. It starts
    /// with no current lesson, because the new record's LessonID is taken as 0, and with no parked
    /// battle lesson.
    /// </summary>
    protected override void Init()
    {
        m_CacheLessons = new Dictionary<EUILink, List<LessonInfo>>();
        m_CurrentLessonData = new RookieGuideDataType();
        m_NeedStopBattleAI = false;
        m_NeedJoyStick = false;
        m_LockPositionMove = false;
        m_BattleCompleteLessonID = 0;
    }

    /// <summary>
    /// A lesson is a middle step of a chain when the record whose ID is one lower names it as
    /// NextLessonID. Example: if lesson 1202 has NextLessonID 1203, then 1203 is a relay step. A
    /// chain head whose lower neighbour ends another chain with NextLessonID 0 is not a relay step.
    /// An ID missing from the table returns false. RefreshLessonCacheArrays uses this so that only
    /// chain heads are cached.
    /// </summary>
    public bool IsRelayStepLesson(ushort iLessonID)
    {
        RookieGuideDataType lessonData;
        if (Singleton<Data>.Inst.m_RookieGuideData.TryGetValue(iLessonID, out lessonData))
        {
            // The predecessor is found only by numeric adjacency. A chain that jumps across
            // non-consecutive IDs is not recognised as a relay step beyond its first jump.
            if (Singleton<Data>.Inst.m_RookieGuideData.ContainsKey((ushort)(lessonData.LessonID - 1)))
            {
                if (Singleton<Data>.Inst.m_RookieGuideData[(ushort)(lessonData.LessonID - 1)].NextLessonID == iLessonID)
                {
                    // 是過程步驟
                    return true;
                }
            }
        }
        // 不是過程步驟
        return false;
    }

    /// <summary>
    /// Completion normally means the lesson's flag bit is set in the player's flag bytes, and IDs
    /// missing from the table count as not complete. Because all steps of an ordinary chain share
    /// one flag (RefreshLessonCacheArrays relies on this), completing any step marks the whole
    /// chain done.
    /// </summary>
    public bool IsCompleteLesson(ushort iLessonID)
    {
        if (Singleton<Data>.Inst.m_RookieGuideData.ContainsKey(iLessonID))
        {
            // Lessons with flag ID 1262 ignore the flag bytes. They count as complete on every
            // stage except 102. Since CheckTriggerLesson refuses completed lessons unless forced,
            // such lessons can only be triggered while on stage 102.
            if (Singleton<Data>.Inst.m_RookieGuideData[iLessonID].LessonFlagID == 1262)
            {
                return Singleton<Stage>.Inst.stageId != 102;  // 裝備工房關卡中，不重導向關卡任務
            }
            else
            {
                return Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Singleton<Data>.Inst.m_RookieGuideData[iLessonID].LessonFlagID);
            }
        }
        return false;
    }

    /// <summary>
    /// Evaluates each condition of the record into the slot of the same index, then requires every
    /// slot to be true. An ID missing from the table cannot trigger. Condition kinds not listed
    /// below pass automatically.
    /// </summary>
    public bool IsLessonCanTrigger(ushort iLessonID, byte iPanelMode)
    {
        RookieGuideDataType lessonData;
        if (!Singleton<Data>.Inst.m_RookieGuideData.TryGetValue(iLessonID, out lessonData))
        {
            return false;
        }

        // Each slot starts false and is overwritten by exactly one case per condition. The array
        // holds three slots, matching the condition count the table records are indexed up to
        // here.
        bool[] checkConditions = new bool[3];

        // 檢查觸發課程所需條件
        for (int i = 0; i < lessonData.Condition.Length; ++i)
        {
            // Each case compares live game state with Value_1 and Value_2 of the condition. Their
            // meaning depends on Kind, as noted for each case.
            switch (lessonData.Condition[i].Kind)
            {
                case ERGCheckKind.OpenUI: 
                    if (checkConditions[i] && lessonData.Condition[i].Value_2 == 0)
                    {
                        checkConditions[i] = true;
                    }
                    else
                    {
                        // OpenUI passes when the caller's panel mode equals Value_2. Callers that
                        // pass the default iPanelMode 0 therefore match only conditions whose
                        // Value_2 is 0. For example, a condition with Value_2 2 fails unless the
                        // UI reports mode 2.
                        checkConditions[i] = (iPanelMode == lessonData.Condition[i].Value_2);
                    }
                    break;
                // VIP and Level are "at least" checks: level 5 passes Value_1 5 and fails Value_1
                // 6.
                case ERGCheckKind.VIP:      checkConditions[i] = (Singleton<Role>.Inst.roleData.vip >= lessonData.Condition[i].Value_1); break;
                case ERGCheckKind.Level:    checkConditions[i] = (Singleton<Role>.Inst.roleData.level >= lessonData.Condition[i].Value_1); break;
                case ERGCheckKind.Flag:
                    // Value_2 picks the required flag state. 1 requires flag Value_1 to be set,
                    // and any other value requires it to be clear. For example, Value_1 500 with
                    // Value_2 0 passes only while flag 500 is off.
                    bool value_2 = lessonData.Condition[i].Value_2 == 1;
                    checkConditions[i] = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, lessonData.Condition[i].Value_1) == value_2;
                    break;
                case ERGCheckKind.GuildLevel:       checkConditions[i] = (Singleton<Society>.Inst.GetCurGuildLv() >= lessonData.Condition[i].Value_1); break;
                // Value_1 selects the guild building, truncated to a byte, and Value_2 is the
                // minimum level that building must have.
                case ERGCheckKind.GuildBuild:       checkConditions[i] = (Singleton<Society>.Inst.GetBuildLv((byte)lessonData.Condition[i].Value_1) >= lessonData.Condition[i].Value_2); break;
                // Value_1 is the item ID and Value_2 the minimum count held in the bag. Example:
                // Value_1 3001 with Value_2 2 passes with 2 or more of item 3001.
                case ERGCheckKind.Item:             checkConditions[i] = (Singleton<Bag>.Inst.GetItemCount(lessonData.Condition[i].Value_1) >= lessonData.Condition[i].Value_2); break;
                // Gold and Cash defer to Role.CheckPrice with Value_1 as the amount, so the rule
                // for "enough" is whatever CheckPrice applies.
                case ERGCheckKind.Gold:             checkConditions[i] = (Singleton<Role>.Inst.CheckPrice(ECurrency.Money, lessonData.Condition[i].Value_1)); break;
                case ERGCheckKind.Cash:             checkConditions[i] = (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, lessonData.Condition[i].Value_1)); break;
                default:                            checkConditions[i] = true; break;
            }
        }

        // Returns false at the first failed slot. A record with an empty Condition array skips
        // both loops and triggers unconditionally.
        for (int i = 0; i < lessonData.Condition.Length; ++i)
        {
            if (!checkConditions[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Acts only right after the player has moved one stage past the saved stage, and only while
    /// the puzzle UI is open in Simple mode. It then tries the chapter-download lesson tied to the
    /// saved stage.
    /// </summary>
    public void IntoNextStageLesson()
    {
        // The difference must be exactly 1. Equal values, or a lead of two or more, trigger
        // nothing.
        if (Singleton<Role>.Inst.m_HighestStageID[0] - Singleton<Setting>.Inst.SaveStageID == 1)
        {
            if (UIs.GetUI<UIPuzzle>() != null && UIs.GetUI<UIPuzzle>().m_PuzzleLevel == EPuzzleLevel.Simple)
            {
                // Lesson ID = 551 + SaveStageID - 1. With SaveStageID 2 the ID is 552
                // (DwonloadAssets_Chapters03). An ID outside the table triggers nothing, because
                // CheckTriggerLesson finds neither a special record nor a passing condition check
                // for it.
                CheckTriggerLesson((ushort)(((ushort)ESpecailLessonID.DwonloadAssets_Chapters02 + Singleton<Setting>.Inst.SaveStageID) - 1));
            }
        }
    }

    /// <summary>
    /// Any table ID at or below 600 is special, including IDs with no named enum member.
    /// SpecialLessonHandel has no case for those, so their Entry returns false and they never start
    /// unless forced.
    /// </summary>
    public bool IsSpecialLesson(ushort iLessonID)
    {
        if (Singleton<Data>.Inst.m_RookieGuideData.ContainsKey(iLessonID))
        {
            // Compares the record's own LessonID rather than the key. The two are treated as equal
            // throughout this class.
            return (Singleton<Data>.Inst.m_RookieGuideData[iLessonID].LessonID <= (ushort)ESpecailLessonID.Max);
        }
        return false;
    }

    /// <summary>
    /// Turning AI off saves the player's auto-battle setting, disables auto on every role that has
    /// an AI, and sets the player's auto to iPlayerAIOn. Turning it on ignores iPlayerAIOn and
    /// restores the saved setting, while every other role gets auto true. m_NeedStopBattleAI
    /// mirrors the off state for battle code to poll.
    /// </summary>
    private void SwitchBattleAI(bool iIsOn, bool iPlayerAIOn = false)
    {
        if (!iIsOn)
        {
            // The save happens before the loop rewrites auto on every role, so the player's
            // setting from before the switch is captured even if the player is among the roles.
            m_PreAutoBattle = Singleton<Stage>.Inst.player.AI.auto;     // 開 -> 關。 緩存目前自動戰鬥狀態
        }
        else
        {
            // The incoming argument is overwritten here. A call such as SwitchBattleAI(true, true)
            // still gives the player whatever auto state was saved by the last "off" call.
            iPlayerAIOn = m_PreAutoBattle;                              // 關 -> 開。 調用緩存的自動戰鬥狀態
        }
        // Roles whose AI reference tests false are skipped, so only roles with an AI component are
        // switched.
        foreach (RoleController iRC in Singleton<Stage>.Inst.roles.Values)
        {
            if (iRC.AI)
            {
                iRC.AI.auto = iIsOn;
            }
        }
        // The player's AI is written after the loop, so its value wins over whatever the loop set
        // for the same object.
        Singleton<Stage>.Inst.player.AI.auto = iPlayerAIOn;
        // Stays true from an "off" call until the next "on" call. IsNeedStopBattleAI reports it.
        m_NeedStopBattleAI = !iIsOn;
    }

    /// <summary>
    /// 特殊課程處理。
    /// </summary>
    /// <param name="iLessonID">新手引導課程ID</param>
    /// <param name="iKind">處理方式</param>
    /// <param name="iDecided">是否往下一步驟</param>
    private void SpecialLessonHandel(ESpecailLessonID iLessonID, ESpecialHandelKind iKind, out bool iDecided)
    {
        // The out value defaults to false, so any lesson and kind pair with no matching branch
        // neither starts (Entry) nor advances (other kinds). The four kinds come from
        // CheckTriggerLesson (Entry), OnPressAnyKey (PressAnyKey), SpecialLessonContinue
        // (Continue) and RcvFlagChage (Complete).
        iDecided = false;
        RookieGuideDataType iLessonData;
        // A special ID with no table record returns before touching any UI or sending anything.
        if (!Singleton<Data>.Inst.m_RookieGuideData.TryGetValue((ushort)iLessonID, out iLessonData))
        {
            return;
        }

        // Defaults to the table's NextLessonID. LearnMystery_04 and ResetMystery_02 overwrite it
        // to skip steps. If the result is not in the table, the lesson counts as finished.
        ESpecailLessonID _iNextGuideLesson = (ESpecailLessonID)iLessonData.NextLessonID;
        // When true, the guide UI is only hidden between steps. Steps that hand control to the
        // player set it false so the guide UI is closed.
        bool _iMaskBlock = true;
        // Base delay before the next step opens: 0 for Entry and 0.3 s for other kinds. Cases add
        // to it or reset it to 0. For example, FristBattle_04 on a press gives 0.3 + 1.5 = 1.8 s.
        float _iNextDelaySeconds = (iKind == ESpecialHandelKind.Entry) ? 0f : 0.3f;
        // A non-empty reason makes the common tail log it and mark the lesson done without running
        // it, by sending the flag or parking it for after the fight.
        string _iSkipLogInfo = string.Empty;
        // Only chooses between the error log and the warning log for a skipped lesson. Both paths
        // skip the lesson the same way.
        bool _iSkipThisLesson = false;
        switch (iLessonID)
        {
            // Entry starts this lesson only when some stored server account has level 16 or more.
            // A press returns early, so the guide UI is left as it is. Continue closes the lesson
            // through LessonComplete without sending any flag. All three paths return before the
            // common tail.
            case ESpecailLessonID.SkipBattleCheckBox:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // 等級16以上的帳號有登入過，則視為舊玩家，不跳新手引導。
                    foreach (ServerAccountData iSAD in UILogin.serverAccountData.Values)
                    {
                        // Stops at the first account at or above level 16. An empty account
                        // collection leaves iDecided false, so the lesson does not start.
                        if (iSAD.level >= 16)
                        {
                            iDecided = true;
                            return;
                        }
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    return;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    LessonComplete();
                    return;
                }
                break;
            // Entry always starts this lesson. A press starts the first stage and keeps the step
            // open until a Continue call. Continue advances only for players without the
            // Highest_Stage_Clear flag.
            case ESpecailLessonID.FristBattle_01_Illustration_1:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (iLessonID == ESpecailLessonID.FristBattle_01_Illustration_1);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // iDecided stays false, so the tail only hides the guide UI. Moving on
                    // requires a later Continue through SpecialLessonContinue.
                    Singleton<Stage>.Inst.FIRST_Stage_Start();
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // 挑戰過任一關卡，代表「已學會操作戰鬥」，不提示此課程。
                    iDecided = !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (ushort)EFlag.Highest_Stage_Clear);
                    if (iDecided)
                    {
                        // Turns AI off for every role and the player before the scripted battle
                        // steps. FristBattle_06 turns it back on.
                        SwitchBattleAI(false, false);   // 關閉Player副本AI；且首關為新手引導戰鬥，關閉戰鬥中AI。
                        iDecided = true;
                    }
                }
                break;
            // A press moves straight to the next table step with the base 0.3 s delay.
            case ESpecailLessonID.FristBattle_02_MGril:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // On a press in a fight scene, steps 03 to 06 fire the matching hotkey for the player
            // and extend the delay so the action plays out first. Continue shows the joystick,
            // locks movement and battle controls, and advances. FristBattle_07 releases those
            // locks.
            case ESpecailLessonID.FristBattle_03_Attack:
            case ESpecailLessonID.FristBattle_04_Skill_1:
            case ESpecailLessonID.FristBattle_05_Skill_2:
            case ESpecailLessonID.FristBattle_06_Attack:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Outside a fight scene no hotkey fires and the delay stays at the base 0.3 s,
                    // but the step still advances.
                    if (Singleton<Stage>.Inst.IsFightScene())
                    {
                        // Skill steps wait 1.5 s more and plain attacks 0.75 s more. Example:
                        // FristBattle_03 advances after 0.3 + 0.75 = 1.05 s.
                        if (iLessonID == ESpecailLessonID.FristBattle_04_Skill_1)
                        {
                            Singleton<Stage>.Inst.player.AI.UseHotKey(1, false);
                            _iNextDelaySeconds += 1.5f;
                        }
                        else if (iLessonID == ESpecailLessonID.FristBattle_05_Skill_2)
                        {
                            Singleton<Stage>.Inst.player.AI.UseHotKey(2, false);
                            _iNextDelaySeconds += 1.5f;
                        }
                        else
                        {
                            Singleton<Stage>.Inst.player.AI.UseHotKey(0, false);
                            _iNextDelaySeconds += 0.75f;
                        }
                    }
                    // This check runs whether or not the scene is a fight, so step 06 always ends
                    // the scripted sequence on a press.
                    if (iLessonID == ESpecailLessonID.FristBattle_06_Attack)
                    {
                        // Restores the player's auto setting saved when FristBattle_01 switched AI
                        // off. The false argument is replaced inside SwitchBattleAI.
                        SwitchBattleAI(true, false);   // 開啟Player副本AI；戰鬥中AI部分沒開。
                        iDecided = false;
                        _iMaskBlock = false;
                        break;
                    }
                    iDecided = true;
                    break;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // The three lock flags are set on every Continue for steps 03 to 06. Battle
                    // and movement code polls them through IsNeedJoyStick, IsLockPositionMove and
                    // IsLockBattleControl.
                    iDecided = true;
                    m_NeedJoyStick = true;
                    m_LockPositionMove = true;
                    m_LockBattleControl = true;
                }
                break;
            // A press does nothing but hide the guide UI. Continue, the signal that the drag was
            // done, lifts the three locks and advances.
            case ESpecailLessonID.FristBattle_07_DragMove:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = false;
                    break;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // Clearing these here is the only place the scripted battle locks are
                    // released, so skipping this step would leave the player unable to move.
                    m_NeedJoyStick = false;
                    m_LockPositionMove = false;
                    m_LockBattleControl = false;
                    iDecided = true;
                }
                break;
            // Entry requires coupon item index 1 in the bag, no MaZhen warrior owned, and stage 1.
            // Otherwise a skip reason is set, and the tail marks the lesson done so it is not
            // offered again.
            case ESpecailLessonID.Gashop_01_Welcome:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // 寶庫內持有俠客體驗券，並尚未持有完整版，就觸發課程。
                    if (Singleton<Bag>.Inst.IsBagHasItem((ushort)UIGashapon.COUPON_ITEM_ID[1])
                        && !Singleton<Warrior>.Inst.warriors.ContainsKey((ushort)WarriorID.MaZhen)
                        && Singleton<Stage>.Inst.stageId == 1)
                    {
                        iDecided = true;
                    }
                    else
                    {
                        // Because this is set on Entry, the tail sends the lesson's flag at once
                        // outside a fight, and the lesson never appears.
                        _iSkipLogInfo = "玩家寶庫內無俠客體驗券or已獲得甄舞!!";
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.Gashop_02_UIIllustration_1:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // A press starts a camera tour from the joystick's current drag offset and waits.
            // Advancing needs a Continue call.
            case ESpecailLessonID.Gashop_03_UIIllustration_2:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = false;
                    if (UIs.GetUI<UIJoystick>() != null)
                    {
                        // The cast binds to localPosition.x before the negation. Example: x =
                        // 240.6 gives (int)240.6 = 240, then -240.
                        int iModifyValue = (int)UIs.GetUI<UIJoystick>().m_2DDrag.transform.localPosition.x * -1;
                        CoroutineMgr.StartCoroutineEx(CameraController.Inst.CameraTour(iModifyValue, 160, 0.05f, 0f, 0.054f, 0f, iLessonData.LessonID));
                    }
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                }
                break;
            // A press opens the gashapon UI and waits. Continue advances with 0.3 + 0.5 = 0.8 s of
            // delay.
            case ESpecailLessonID.Gashop_04_OpenUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    UIs.OpenUI<UIGashapon>();
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    // The extra half second gives the newly opened UI time before the next step's
                    // guide is shown.
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press uses the coupon through the gashapon UI if it is open. The step still waits
            // for Continue even when the UI is missing.
            case ESpecailLessonID.Gashop_05_Coupon:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIGashapon>() != null)
                    {
                        UIs.GetUI<UIGashapon>().RookieGuideUseCoupn();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press advances. Complete, sent by RcvFlagChage after the server echoes this
            // lesson's flag, closes the hero-reveal and gashapon UIs.
            case ESpecailLessonID.Gashop_06_GetHero:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                else if (iKind == ESpecialHandelKind.Complete)
                {
                    // On Complete, iDecided stays false, so the tail only hides or closes the
                    // guide UI and starts nothing further.
                    if (UIs.GetUI<UIGetHero>() != null)
                    {
                        UIs.GetUI<UIGetHero>().RookieGuide_CloseUI();
                    }
                    if (UIs.GetUI<UIGashapon>() != null)
                    {
                        UIs.GetUI<UIGashapon>().RookieGuide_CloseUI();
                    }
                }
                break;
            // Entry always starts this lesson. A press opens the puzzle UI and waits. Continue
            // advances immediately.
            case ESpecailLessonID.Puzzle_01_OpenPuzzleUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = true;
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    UIs.OpenUI<UIPuzzle>(true);
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    // Replaces the base 0.3 s, so the next step opens with no delay.
                    _iNextDelaySeconds = 0;
                }
                break;
            // Step 02 advances on a press. Step 03 calls the puzzle UI's CheckDialog on a press,
            // closes the guide UI and waits. Continue advances only step 03.
            case ESpecailLessonID.Puzzle_02_UIIllustration_1:
            case ESpecailLessonID.Puzzle_03_UIIllustration_2:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Clearing _iMaskBlock here makes the tail close the guide UI rather than hide
                    // it, which returns input to the puzzle UI's dialog.
                    if (iLessonID == ESpecailLessonID.Puzzle_03_UIIllustration_2)
                    {
                        if (UIs.GetUI<UIPuzzle>() != null)
                        {
                            UIs.GetUI<UIPuzzle>().CheckDialog();
                        }
                        iDecided = false;
                        _iMaskBlock = false;
                    }
                    else
                    {
                        iDecided = true;
                    }
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // For step 02, Continue yields false, so the tail only hides the guide UI and
                    // stays on the step.
                    iDecided = (iLessonID == ESpecailLessonID.Puzzle_03_UIIllustration_2);
                }
                break;
            // A press selects puzzle 1011 and opens its stage info, then waits. Continue advances
            // with 0.8 s of delay.
            case ESpecailLessonID.Puzzle_04_OpenStageInfoUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Set before OpenUI and also passed to it, so the role's current puzzle and
                    // the opened panel agree.
                    Singleton<Role>.Inst.m_CurPuzzleID = 1011;
                    UIs.OpenUI<UIStageInfo>(EStageInfoType.Puzzle, Singleton<Role>.Inst.m_CurPuzzleID);
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press clicks the team editor button in stage info and waits. Continue advances and
            // starts the team UI's base guide.
            case ESpecailLessonID.Puzzle_05_OpenTeamUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIStageInfo>() != null)
                    {
                        UIs.GetUI<UIStageInfo>().OnClick_EditorTeam();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // The base team guide is started on the Continue path, after the team UI
                    // reported it had opened.
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                    if (UIs.GetUI<UITeam>() != null)
                    {
                        UIs.GetUI<UITeam>().BaseTeamGuide();
                    }
                }
                break;
            case ESpecailLessonID.Puzzle_06_TeamIllustration_1:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // A press runs the team UI's guided hero selection, then advances with the base delay.
            case ESpecailLessonID.Puzzle_07_SelectHero:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // 點擊選英雄(編號1)
                    if (UIs.GetUI<UITeam>() != null)
                    {
                        UIs.GetUI<UITeam>().TeamGuide();
                    }
                    iDecided = true;
                }
                break;
            // A press confirms the team and waits for Continue, which advances with 0.8 s of
            // delay.
            case ESpecailLessonID.Puzzle_08_ConfirmTeam:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UITeam>() != null)
                    {
                        // 點擊決定按鈕
                        UIs.GetUI<UITeam>().Click_OK();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press triggers the stage challenge, then advances to the table's next step.
            case ESpecailLessonID.Puzzle_09_Challenge:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIStageInfo>() != null)
                    {
                        UIs.GetUI<UIStageInfo>().OnClick_Challenge();
                    }
                    iDecided = true;
                }
                break;
            // Entry starts only for players who have the Highest_Stage_Clear flag, and it turns AI
            // off for the explanation. A press turns AI back on, simulates the auto-battle button
            // and advances.
            case ESpecailLessonID.AutoBattle_01_Illustration:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // 課程結束於 FristBattle_06_Attack
                    if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (ushort)EFlag.Highest_Stage_Clear))
                    {
                        // Saves the player's current auto setting so that the press branch can
                        // restore it.
                        SwitchBattleAI(false, false);
                        iDecided = true;
                    }
                    else
                    {
                        iDecided = false;
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Restoring AI comes before the simulated auto-battle click, so the click acts
                    // on the restored player state.
                    SwitchBattleAI(true, false);

                    if (UIs.GetUI<UIBattle>() != null)
                    {
                        // 模擬觸發自動戰鬥點擊，加速技能冷卻。
                        UIs.GetUI<UIBattle>().OnClick_AutoBattle();
                    }
                    iDecided = true;
                }
                break;
            // Entry needs level 2. A press records the next step in m_PreNextLessonID and opens
            // the puzzle UI, and the step waits.
            case ESpecailLessonID.LearnMystery_01_OpenPuzzleUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 2);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // When the opened UI later calls CheckTriggerLesson for this recorded ID, it
                    // passes even though this lesson is still current.
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    UIs.OpenUI<UIPuzzle>(true);
                }
                break;
            case ESpecailLessonID.LearnMystery_02_OpenUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 2);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMysteryScroll);
                    }
                }
                break;
            case ESpecailLessonID.LearnMystery_03_UIIlustration_1:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 2);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // A press advances. The target depends on the first mystery-scroll point value.
            case ESpecailLessonID.LearnMystery_04_UIIlustration_2:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                    if (Singleton<Role>.Inst.m_MysteryScrollPoint[0] != 0)
                    {
                        // With a non-zero point value the next lesson becomes 30, skipping 29
                        // (LearnMystery_05). With 0 the table's NextLessonID is used.
                        _iNextGuideLesson = ESpecailLessonID.LearnMystery_06_OpenEquipBox;  // 有天賦點數，跳過吞噬武學的教學。
                    }
                }
                break;
            case ESpecailLessonID.LearnMystery_05_LearnSkill:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMysteryScroll>() != null)
                    {
                        UIs.GetUI<UIMysteryScroll>().OnClickUpgradeButton();
                    }
                    iDecided = true;
                }
                break;
            // Steps 06 and 07 click the first active-skill button and the first choose-skill
            // button of the open mystery-scroll UI, then advance.
            case ESpecailLessonID.LearnMystery_06_OpenEquipBox:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMysteryScroll>() != null)
                    {
                        UIs.GetUI<UIMysteryScroll>().OnClickActiveSkill(UIs.GetUI<UIMysteryScroll>().m_Button_ActiveSkill[0].gameObject);
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.LearnMystery_07_EquipSkill:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMysteryScroll>() != null)
                    {
                        UIs.GetUI<UIMysteryScroll>().OnClickChooseSkill(UIs.GetUI<UIMysteryScroll>().m_Button_ChooseSkill[0].gameObject);
                    }
                    iDecided = true;
                }
                break;
            // A press clicks the back button and waits. Continue advances with the base delay.
            case ESpecailLessonID.LearnMystery_08_UIIlustration_3:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMysteryScroll>() != null)
                    {
                        UIs.GetUI<UIMysteryScroll>().OnClickBackButton();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                }
                break;
            // A press selects puzzle 1021 and opens its stage info, then waits. Continue advances
            // with 0.8 s of delay.
            case ESpecailLessonID.LearnMystery_09_NextStageInfo:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    Singleton<Role>.Inst.m_CurPuzzleID = 1021;    // 第一章簡單關卡第二關
                    UIs.OpenUI<UIStageInfo>(EStageInfoType.Puzzle, Singleton<Role>.Inst.m_CurPuzzleID);
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.LearnMystery_10_Challenge:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIStageInfo>() != null)
                    {
                        UIs.GetUI<UIStageInfo>().OnClick_Challenge();
                    }
                    iDecided = true;
                }
                break;
            // Entry starts only when some mystery-scroll slot is active. A press turns AI on and
            // waits. Continue repeats the slot check and advances with no delay.
            case ESpecailLessonID.BattleMystery_01_Illustration:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // The loop does not stop at the first active slot. Each non-zero slot repeats
                    // the switch and sets iDecided true.
                    for (int i = 0; i < Singleton<Role>.Inst.m_MysteryScrollActive.Length; ++i)
                    {
                        if (Singleton<Role>.Inst.m_MysteryScrollActive[i] != 0)
                        {
                            SwitchBattleAI(false, false);   // 關閉Player副本AI；玩家雖無法主動出招，但Role會用預設AI放武功。
                            iDecided = true;
                        }
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // The second argument has no effect. The player's auto state comes back from
                    // the value SwitchBattleAI saved.
                    SwitchBattleAI(true, true);             // 開啟Player副本AI；開啟戰鬥中AI。
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // If no slot is active, Continue leaves iDecided false and the tail only hides
                    // the guide UI.
                    for (int i = 0; i < Singleton<Role>.Inst.m_MysteryScrollActive.Length; ++i)
                    {
                        if (Singleton<Role>.Inst.m_MysteryScrollActive[i] != 0)
                        {
                            SwitchBattleAI(false, false);   // 關閉Player副本AI；玩家雖無法主動出招，但Role會用預設AI放武功。
                            iDecided = true;
                            _iNextDelaySeconds = 0;
                        }
                    }
                }
                break;
            // A press turns AI on and asks to cast the skill of the first scroll button, then
            // advances.
            case ESpecailLessonID.BattleMystery_02_Fire:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    SwitchBattleAI(true, false);            // 開啟Player副本AI；戰鬥中AI不打開。

                    if (UIs.GetUI<UIBattle>() != null)
                    {
                        // Uses the skill ID held by button 0 of UIBattle. The request goes through
                        // RoleAction_UseSkill with no target object.
                        ActionParas tPara = new ActionParas(UIs.GetUI<UIBattle>().m_BtnSrollSkillAy[0].m_SKillID);
                        RoleAction_UseSkill.Inst.AskToDo(null, ref tPara, ProtocolIndex.UseSkill);
                    }
                    iDecided = true;
                }
                break;
            // These three chains share logic. Entry is gated by a prerequisite lesson:
            // BattleMystery_01 for 1_3, Mission_01_OpenUI_PuzzleUI for 1_4 and
            // ResetMystery_01_OpenUI for 1_5.
            case ESpecailLessonID.IntoStage1_3_01_OpenPuzzleUI:
            case ESpecailLessonID.IntoStage1_4_01_OpenPuzzleUI:
            case ESpecailLessonID.IntoStage1_5_01_OpenPuzzleUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // IsCompleteLesson reads the prerequisite's flag, so the gate opens once that
                    // lesson's flag is set, whether or not it ran in this session.
                    if (iLessonID == ESpecailLessonID.IntoStage1_3_01_OpenPuzzleUI)
                    {
                        iDecided = IsCompleteLesson((ushort)ESpecailLessonID.BattleMystery_01_Illustration);
                    }
                    else if (iLessonID == ESpecailLessonID.IntoStage1_4_01_OpenPuzzleUI)
                    {
                        iDecided = IsCompleteLesson((ushort)ESpecailLessonID.Mission_01_OpenUI_PuzzleUI);
                    }
                    else if (iLessonID == ESpecailLessonID.IntoStage1_5_01_OpenPuzzleUI)
                    {
                        iDecided = IsCompleteLesson((ushort)ESpecailLessonID.ResetMystery_01_OpenUI);
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // A press records the next step and opens the puzzle UI, using the same
                    // m_PreNextLessonID handoff as the other OpenPuzzleUI steps.
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    UIs.OpenUI<UIPuzzle>(true);
                }
                break;
            // Entry uses the same prerequisites as the 01 steps. A press picks the puzzle for each
            // chain and opens its stage info. Continue advances with 0.8 s of delay.
            case ESpecailLessonID.IntoStage1_3_02_NextStageInfo:
            case ESpecailLessonID.IntoStage1_4_02_NextStageInfo:
            case ESpecailLessonID.IntoStage1_5_02_NextStageInfo:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    if (iLessonID == ESpecailLessonID.IntoStage1_3_02_NextStageInfo)
                    {
                        iDecided = IsCompleteLesson((ushort)ESpecailLessonID.BattleMystery_01_Illustration);
                    }
                    else if (iLessonID == ESpecailLessonID.IntoStage1_4_02_NextStageInfo)
                    {
                        iDecided = IsCompleteLesson((ushort)ESpecailLessonID.Mission_01_OpenUI_PuzzleUI);
                    }
                    else if (iLessonID == ESpecailLessonID.IntoStage1_5_02_NextStageInfo)
                    {
                        iDecided = IsCompleteLesson((ushort)ESpecailLessonID.ResetMystery_01_OpenUI);
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    // Reset before the per-lesson choice. Each of the three case labels then
                    // assigns its own puzzle ID.
                    Singleton<Role>.Inst.m_CurPuzzleID = 0;
                    if (iLessonID == ESpecailLessonID.IntoStage1_3_02_NextStageInfo)
                    {
                        Singleton<Role>.Inst.m_CurPuzzleID = 1031;    // 第一章簡單關卡第三關
                    }
                    else if (iLessonID == ESpecailLessonID.IntoStage1_4_02_NextStageInfo)
                    {
                        Singleton<Role>.Inst.m_CurPuzzleID = 1041;    // 第一章簡單關卡第四關
                    }
                    else if (iLessonID == ESpecailLessonID.IntoStage1_5_02_NextStageInfo)
                    {
                        Singleton<Role>.Inst.m_CurPuzzleID = 1051;    // 第一章簡單關卡第五關
                    }
                    UIs.OpenUI<UIStageInfo>(EStageInfoType.Puzzle, Singleton<Role>.Inst.m_CurPuzzleID);
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press triggers the challenge through stage info if it is open, and always
            // advances.
            case ESpecailLessonID.IntoStage1_3_03_Challenge:
            case ESpecailLessonID.IntoStage1_4_03_Challenge:
            case ESpecailLessonID.IntoStage1_5_03_Challenge:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIStageInfo>() != null)
                    {
                        // 點擊挑戰
                        UIs.GetUI<UIStageInfo>().OnClick_Challenge();
                    }
                    iDecided = true;
                }
                break;
            // Both entry variants need level 3. A press records the next step and opens the
            // mission UI from the main UI.
            case ESpecailLessonID.Mission_01_OpenUI_MainUI:
            case ESpecailLessonID.Mission_01_OpenUI_PuzzleUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 3);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMission);
                    }
                }
                break;
            // Entry needs level 3. A press advances.
            case ESpecailLessonID.Mission_02_Illustration:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 3);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // A press runs the mission UI's reward lesson with argument 1 and advances.
            case ESpecailLessonID.Mission_03_GetPrize:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // 在任務介面教學
                    if (UIs.GetUI<UIMission>() != null)
                    {
                        UIs.GetUI<UIMission>().TeachAward(1);
                    }
                    iDecided = true;
                }
                break;
            // Entry needs level 4 plus completed LearnMystery_02 and BattleMystery_01. A press
            // records the next step and opens the mystery-scroll UI.
            case ESpecailLessonID.ResetMystery_01_OpenUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // The && chain short-circuits, so below level 4 the flags are not read.
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 4)
                        && IsCompleteLesson((ushort)ESpecailLessonID.LearnMystery_02_OpenUI)
                        && IsCompleteLesson((ushort)ESpecailLessonID.BattleMystery_01_Illustration);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMysteryScroll);
                    }
                }
                break;
            // A press always advances. With a non-zero first scroll point it clicks reset and goes
            // to the table's next step, which confirms the reset. With 0 it jumps to
            // ResetMystery_04 and skips the confirm step.
            case ESpecailLessonID.ResetMystery_02_Reset:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 4)
                        && IsCompleteLesson((ushort)ESpecailLessonID.LearnMystery_02_OpenUI)
                        && IsCompleteLesson((ushort)ESpecailLessonID.BattleMystery_01_Illustration);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                    // Example: points 0 → next lesson 50, so step 49 never shows. Points 2 → reset
                    // is clicked and the table's next step follows.
                    if (Singleton<Role>.Inst.m_MysteryScrollPoint[0] != 0)
                    {
                        if (UIs.GetUI<UIMysteryScroll>() != null)
                        {
                            UIs.GetUI<UIMysteryScroll>().OnClickResetButton();
                        }
                    }
                    else
                    {
                        // Overrides the table's NextLessonID.
                        _iNextGuideLesson = ESpecailLessonID.ResetMystery_04_Illustration;
                    }
                }
                break;
            case ESpecailLessonID.ResetMystery_03_Confirm:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMysteryScroll>() != null)
                    {
                        UIs.GetUI<UIMysteryScroll>().OnClickConfirmButton();
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.ResetMystery_04_Illustration:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // Entry needs level 5 and a non-null player record from F_TEAMData. A press opens the
            // teammate view from stage info and waits. Continue advances with 0.8 s of delay.
            case ESpecailLessonID.Teammate_01_OpenList:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // Without that record the Entry fails and the lesson stays available for a
                    // later check.
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 5)
                        && Singleton<F_TEAMData>.Inst.m_GetPlayerDataV2() != null;
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIStageInfo>() != null)
                    {
                        UIs.GetUI<UIStageInfo>().RookieGuideTeammate();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.Teammate_02_Illustration:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break; 
            // Both entry variants need level 6 and ownership of warrior MaZhen. A press records
            // the next step and opens the role list.
            case ESpecailLessonID.EquipFoundry_01_OpenUI_Puzzle:
            case ESpecailLessonID.EquipFoundry_01_OpenUI_MainUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // Owning MaZhen is required because later steps open that warrior's equipment
                    // panel by ID.
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 6)
                        && Singleton<Warrior>.Inst.warriors.ContainsKey((ushort)WarriorID.MaZhen);  // 身上有甄舞。此課程只教特定英雄
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickMyRoles();
                    }
                }
                break;
            case ESpecailLessonID.EquipFoundry_02_OpenEquipUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 6)
                        && Singleton<Warrior>.Inst.warriors.ContainsKey((ushort)WarriorID.MaZhen);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Opens the equipment tab for MaZhen, passing the warrior's index array from
                    // Warrior so the panel can locate it. The step then waits for Continue.
                    UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UIEquipmentInfo, (int)WarriorID.MaZhen, Singleton<Warrior>.Inst.GetWarriorIndexAy((ushort)WarriorID.MaZhen));
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press fires the click handler of equipment slot 0's item frame, with a null
            // sender, and advances.
            case ESpecailLessonID.EquipFoundry_03_WeaponInfo:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // 第二排，第二個裝備(武器)
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        // Reaches the frame through the child path "ItemFrameObj". Renaming that
                        // child in the UI breaks this step.
                        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Equipment[0].FindChild("ItemFrameObj").GetComponent<UIEventListener>().onClick(null);
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.EquipFoundry_04_Foundry:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Hint.OnClick_FoundryBtn();
                    }
                    iDecided = true;
                }
                break;
            // A press clicks material slot 1 only if that slot is active. The step advances
            // whether or not anything was clicked.
            case ESpecailLessonID.EquipFoundry_05_MaterialSource:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    UIMaterialItem _iMaterial = null;
                    // Slot 1 is read only after checking the role UI exists and that the slot is
                    // active. Otherwise _iMaterial stays null.
                    if (UIs.GetUI<UIRoleMoreInfo>() != null
                        && UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_MergeInfo.m_MaterialScriptAy[1].gameObject.activeSelf)
                    {
                        _iMaterial = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_MergeInfo.m_MaterialScriptAy[1];
                    }
                    // The material's "Material" child is both the listener host and the sender
                    // passed to onClick.
                    if (_iMaterial != null)
                    {
                        _iMaterial.FindChild("Material").GetComponent<UIEventListener>().onClick(_iMaterial.FindChild("Material").gameObject);
                    }
                    iDecided = true;
                }
                break;
            // A press opens the source stage of detail item 1 when the player may challenge it.
            // Otherwise the lesson is skipped with a warning. Continue advances with 0.8 s of
            // delay.
            case ESpecailLessonID.EquipFoundry_06_OpenStageInfo:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Stays false unless every check below passes, which routes the step to the
                    // skip path.
                    bool _iCanOpen = false;
                    UIMergeDetailItem _iDetailItem = null;
                    if (UIs.GetUI<UIRoleMoreInfo>() != null
                        && UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_MergeInfo.m_DetailItemScriptList.Count >= 2)
                    {
                        _iDetailItem = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_MergeInfo.m_DetailItemScriptList[1];
                    }

                    // 出處關卡不是商城，則判斷玩家是否能挑戰
                    if (_iDetailItem != null 
                        && _iDetailItem.gameObject.activeSelf 
                        && !_iDetailItem.m_DetailItemData.m_IsFromMall)
                    {
                        ushort _iStageID = _iDetailItem.m_DetailItemData.m_StageData.m_ID;
                        // Stage IDs from 201 to 299 are never opened: 250 is refused, while 200
                        // and 300 go on to CheckStageSign.
                        if (!(_iStageID > 200 && _iStageID < 300))
                        {
                            _iCanOpen = Singleton<Role>.Inst.CheckStageSign(_iStageID);
                        }
                    }

                    // When this is true, _iDetailItem is non-null, because _iCanOpen is only set
                    // inside the branch that tested it.
                    if (_iCanOpen)
                    {
                        // 玩家能挑戰出處關卡 : 出處 + 名稱(秀台)
                        iDecided = false;
                        // The step closes the guide UI only if the mask was cleared. Here
                        // _iMaskBlock stays true, so the guide UI is hidden and the step waits for
                        // Continue.
                        _iDetailItem.GetComponent<UIEventListener>().onClick(_iDetailItem.gameObject);
                    }
                    else
                    {
                        // 無法挑戰出處關卡 : 出處 (加說明)
                        _iSkipLogInfo = "無法開啟出處關卡!!";
                    }
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.EquipFoundry_07_Challenge:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIStageInfo>() != null)
                    {
                        UIs.GetUI<UIStageInfo>().OnClick_Challenge();
                    }
                    iDecided = true;
                }
                break;
            // Entry needs level 7 and stage 1. If the Rookie_SaveRecord flag is already set, the
            // lesson is skipped. A press starts a camera tour and waits. Continue advances.
            case ESpecailLessonID.Record_01_FindNpc:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // The && chain means the skip check below runs only for players who would
                    // otherwise start the lesson.
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 7)
                        && Singleton<Stage>.Inst.stageId == 1;      // 居住殿可追蹤到NPC。

                    // 若玩家已閱讀過此引導，則略過
                    if (iDecided && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (ushort)EFlag.Rookie_SaveRecord))
                    {
                        // Set during Entry, so the tail sends this lesson's flag (or parks it in a
                        // fight) and the lesson never shows.
                        _iSkipLogInfo = "略過武林記實引導";
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Waits for a Continue call after the camera tour. The tour receives this
                    // lesson's ID.
                    iDecided = false;
                    if (UIs.GetUI<UIJoystick>() != null)
                    {
                        // 自動移動到劉老頭身邊並跳過對話
                        int iModifyValue = (int)UIs.GetUI<UIJoystick>().m_2DDrag.transform.localPosition.x * -1;
                        CoroutineMgr.StartCoroutineEx(CameraController.Inst.CameraTour(iModifyValue, 2998, 0.05f, 0f, 1f, 0f, iLessonData.LessonID));
                    }
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // 當出現對話且劉俊儒高亮秀出來時，繼續。
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.Record_02_OpenUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIRecord);
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press selects chapter 0 in the record UI and advances after 0.3 + 1.2 = 1.5 s.
            case ESpecailLessonID.Record_03_SelectChapter0:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIRecord>() != null)
                    {
                        UIs.GetUI<UIRecord>().RookieGuide_SelectChapter0();
                    }
                    iDecided = true;
                    _iNextDelaySeconds += 1.2f;
                }
                break;
            // A press selects a record and closes the guide UI so the player can act. Continue
            // advances.
            case ESpecailLessonID.Record_04_SelectRecord:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIRecord>() != null)
                    {
                        UIs.GetUI<UIRecord>().RookieGuid_SelectRecord();
                    }
                    iDecided = false;
                    _iMaskBlock = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                }
                break;
            // A press expands the record background and advances after 0.3 + 0.2 = 0.5 s.
            case ESpecailLessonID.Record_05_ExtendBG:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIRecord>() != null)
                    {
                        UIs.GetUI<UIRecord>().OnClick_BackgroundTextureExtend();
                    }
                    iDecided = true;
                    _iNextDelaySeconds += 0.2f;
                }
                break;
            case ESpecailLessonID.Record_06_ShareToFB:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // 點擊分享(FB)按鈕
                    if (UIs.GetUI<UIRecord>() != null)
                    {
                        UIs.GetUI<UIRecord>().OnClick_ShareToFacebook();
                    }
                    iDecided = true;
                }
                break;
            // Both entry variants need level 8 and MaZhen. A press records the next step and opens
            // the role list, like the foundry chain.
            case ESpecailLessonID.EquipUpgrade_01_OpenUI_Puzzle:
            case ESpecailLessonID.EquipUpgrade_01_OpenUI_MainUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 8)
                        && Singleton<Warrior>.Inst.warriors.ContainsKey((ushort)WarriorID.MaZhen);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickMyRoles();
                    }
                }
                break;
            case ESpecailLessonID.EquipUpgrade_02_OpenEquipUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 8)
                        && Singleton<Warrior>.Inst.warriors.ContainsKey((ushort)WarriorID.MaZhen);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UIEquipmentInfo, (int)WarriorID.MaZhen, Singleton<Warrior>.Inst.GetWarriorIndexAy((ushort)WarriorID.MaZhen));
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press clicks equipment slot 1's item frame and advances. It needs the same
            // "ItemFrameObj" child as the foundry step.
            case ESpecailLessonID.EquipUpgrade_03_GloveInfo:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // 第二排，第三個裝備(手套)
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Equipment[1].FindChild("ItemFrameObj").GetComponent<UIEventListener>().onClick(null);
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.EquipUpgrade_04_UpgradeInfo:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Hint.OnClickm_StrengthenBtn();
                    }
                    iDecided = true;
                }
                break;
            // A press runs one strengthen with false, then returns from the strengthen panel, in
            // that order, so the next step sees the equipment info again.
            case ESpecailLessonID.EquipUpgrade_05_Upgrade:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        // Runs only when the role UI is open. The step advances either way.
                        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Strengthen.OnClick_Strengthen(false);
                        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Strengthen.OnClick_Return();
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.EquipUpgrade_06_OneKeyUpgrade:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.OnClick_Strengthen();
                    }
                    iDecided = true;
                }
                break;
            // Entry needs level 9. Players already in a guild are skipped with a warning. A press
            // opens the society UI and waits. Continue advances with 0.8 s of delay.
            case ESpecailLessonID.Guild_01_OpenUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 9);
                    if (iDecided && Singleton<Society>.Inst.m_IsHaveGuild)
                    {
                        // Checked only after the level test passed, so under-level players are
                        // simply not triggered and keep the lesson for later.
                        _iSkipLogInfo = "玩家已加入幫會!!";
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickSecretSociety();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.Guild_02_OneKeyApply:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UISociety>() != null)
                    {
                        UIs.GetUI<UISociety>().m_GuildListUI.OnClick_OneKeyApply();
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.Guild_03_Illustration:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // Entry needs level 10. A press records the next step and opens the mystery-scroll UI.
            case ESpecailLessonID.MysterySecond_01_OpenUI_Puzzle:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 10);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMysteryScroll);
                    }
                }
                break;
            // Entry needs level 10. A press starts a camera tour and leaves iDecided at its false
            // default. Continue advances.
            case ESpecailLessonID.MysterySecond_01_OpenUI_MainUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 10);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Uses the same drag-offset computation as the other tours, with a different
                    // target and timing.
                    if (UIs.GetUI<UIJoystick>() != null)
                    {
                        int iModifyValue = (int)UIs.GetUI<UIJoystick>().m_2DDrag.transform.localPosition.x * -1;
                        CoroutineMgr.StartCoroutineEx(CameraController.Inst.CameraTour(iModifyValue, 620, 0.05f, 0f, 0.207f, 0f, iLessonData.LessonID));
                    }
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.MysterySecond_02_OpenMysteryUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMysteryScroll);
                    }
                }
                break;
            case ESpecailLessonID.MysterySecond_02_Illustration:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 10);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // Entry needs level 11, the Highest_Puzzle_Clear flag, and the puzzle UI open in
            // Simple mode. A press clicks the hard-mode button, or skips the lesson with an error
            // if the button is missing.
            case ESpecailLessonID.PuzzleHard_01_SelectHardMode:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // Both terms must hold before the UI mode is examined.
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 11)
                        && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (ushort)EFlag.Highest_Puzzle_Clear);
                    if (iDecided)
                    {
                        // 只能於首章簡單關卡切換難度。
                        if (UIs.GetUI<UIPuzzle>() == null || UIs.GetUI<UIPuzzle>().m_PuzzleLevel != EPuzzleLevel.Simple)
                        {
                            iDecided = false;
                        }
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // Found by the child path "Contents/TOP/Btn_Hard_2" under the puzzle UI. A
                    // missing UI or a renamed node leaves it null.
                    Transform _iBtn = null;
                    if (UIs.GetUI<UIPuzzle>() != null)
                    {
                        _iBtn = UIs.GetUI<UIPuzzle>().FindChild("Contents/TOP/Btn_Hard_2");
                    }
                    if (_iBtn != null)
                    {
                        _iBtn.GetComponent<UIButton>().SimulateOnClick();
                        iDecided = true;
                        _iNextDelaySeconds += 0.2f;
                    }
                    else
                    {
                        // With the skip flag set this is logged as an error. The lesson is still
                        // marked done, and no retry happens.
                        _iSkipLogInfo = "Error!找不到切換菁英關卡的元件!!!";
                        _iSkipThisLesson = true;
                    }
                }
                break;
            case ESpecailLessonID.PuzzleHard_02_Illustration:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // Both entry variants need level 12 and MaZhen. A press records the next step and
            // opens the role list.
            case ESpecailLessonID.SkillUpgrade_01_OpenUI_Puzzle:
            case ESpecailLessonID.SkillUpgrade_01_OpenUI_MainUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 12)
                        && Singleton<Warrior>.Inst.warriors.ContainsKey((ushort)WarriorID.MaZhen);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickMyRoles();
                    }
                }
                break;
            case ESpecailLessonID.SkillUpgrade_02_OpenHeroInfo:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 12)
                        && Singleton<Warrior>.Inst.warriors.ContainsKey((ushort)WarriorID.MaZhen);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UIMoreInfo, (int)WarriorID.MaZhen, Singleton<Warrior>.Inst.GetWarriorIndexAy((ushort)WarriorID.MaZhen));
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // A press advances and switches the role UI to skill page 0 if it is open.
            case ESpecailLessonID.SkillUpgrade_03_OpenSkillInfo:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        // 切換到武學
                        UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.OnUISkillInfo(0);
                    }
                }
                break;
            // A press clicks the button of skill entry 1. If the entry or its "Skill/Btn_Skill"
            // child is missing, the lesson is skipped with an error.
            case ESpecailLessonID.SkillUpgrade_04_SelectSkill:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    Transform _iBtn = null;
                    // The length check must come before indexing entry 1, since fewer than two
                    // entries leaves _iBtn null and takes the skip path.
                    if (UIs.GetUI<UIRoleMoreInfo>() != null && UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.m_SkillParent.Length > 1)
                    {
                        _iBtn = UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.m_SkillParent[1].FindChild("Skill/Btn_Skill");
                    }
                    if (_iBtn != null)
                    {
                        _iBtn.GetComponent<UIButton>().SimulateOnClick();
                        iDecided = true;
                    }
                    else
                    {
                        _iSkipLogInfo = "Error!找不到武學：蓮華千劍";
                        _iSkipThisLesson = true;
                    }
                }
                break;
            // All three illustration steps advance on a press. Step 07 also runs the one-click
            // skill upgrade first.
            case ESpecailLessonID.SkillUpgrade_05_Illustration_1:
            case ESpecailLessonID.SkillUpgrade_07_Illustration_2:
            case ESpecailLessonID.SkillUpgrade_08_Illustration_3:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                    if (iLessonID == ESpecailLessonID.SkillUpgrade_07_Illustration_2
                        && UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.OnClock_OnceUpgrade();
                    }
                }
                break;
            case ESpecailLessonID.SkillUpgrade_06_Upgrade:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                    if (UIs.GetUI<UIRoleMoreInfo>() != null)
                    {
                        // 點擊升級
                        UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.OnClock_SkillLVUP();
                    }
                }
                break;
            // Entry needs level 13. A press opens the leaderboard and waits. Continue advances
            // with 0.8 s of delay.
            case ESpecailLessonID.Leaderboard_01_OpenUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 13);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickLeaderboard();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.Leaderboard_02_Illustration_1:
            case ESpecailLessonID.Leaderboard_03_Illustration_2:
            case ESpecailLessonID.Leaderboard_04_Illustration_3:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            // Entry needs level 13 and a completed Leaderboard_01. Players without hero experience
            // items are skipped with a warning. A press opens the bag and waits.
            case ESpecailLessonID.UseExpPill_01_OpenBag:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 13)
                        && IsCompleteLesson((ushort)ESpecailLessonID.Leaderboard_01_OpenUI);  // 要先總覽過排行版
                    // The bag check runs only when the other terms passed, so an under-level
                    // player is not skipped and can get the lesson later.
                    if (iDecided && !Singleton<Bag>.Inst.IsBagHasHeroExpItem())
                    {
                        _iSkipLogInfo = "玩家寶庫裡已無經驗丹!!";
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIBag);
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.UseExpPill_02_SelectItem:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIBag>() != null)
                    {
                        UIs.GetUI<UIBag>().RookieGuide_SelectItem();
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.UseExpPill_03_OpenTeamHeroUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIBag>() != null)
                    {
                        UIs.GetUI<UIBag>().OnLeftBtnClicked(null);
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.UseExpPill_04_UseItem:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UITeamHero>() != null)
                    {
                        UIs.GetUI<UITeamHero>().ExpPillGuide();
                    }
                    iDecided = true;
                }
                break;
            // Entry needs level 14 and stage 1. A press starts a camera tour and waits. Continue
            // advances.
            case ESpecailLessonID.IntoDaDou_01_FindDoor:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 14)
                        && Singleton<Stage>.Inst.stageId == 1;      // 居住殿可追蹤到NPC。
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = false;
                    if (UIs.GetUI<UIJoystick>() != null)
                    {
                        // 自動移動到傳送門
                        int iModifyValue = (int)UIs.GetUI<UIJoystick>().m_2DDrag.transform.localPosition.x * -1;
                        CoroutineMgr.StartCoroutineEx(CameraController.Inst.CameraTour(iModifyValue, 1320, 0.05f, 0f, 0.442f, 0f, iLessonData.LessonID));
                    }
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                }
                break;
            // A press asks Role to enter city 0 and waits. Continue advances once arrival is
            // reported.
            case ESpecailLessonID.IntoDaDou_02_LetsGo:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // 傳送到鎮江城
                    Singleton<Role>.Inst.SendToEnterCity(0);
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                }
                break;
            // A press walks the player beside the arena NPC and opens the arena UI through its
            // link after 3 s. Continue advances with 0.8 s of delay.
            case ESpecailLessonID.IntoDaDou_03_MoveToNPC:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    // The NPC list is a static lookup on UIMain keyed by interface kind. A missing
                    // UIArena entry raises an exception here.
                    Vector3 _iLeaderPosition = UIMain.m_SecneNpcList[EInterFaceKind.UIArena].m_ModelController.transform.localPosition;
                    // The offset is added to the NPC's local position. Example: NPC at (5, 0, 2)
                    // gives a target of (4, 0.1, 2.2).
                    _iLeaderPosition = _iLeaderPosition + new Vector3(-1f, 0.1f, 0.2f);
                    Singleton<Stage>.Inst.player.MoveToPosition(_iLeaderPosition, true, EMoveSender.Player, null);

                    // The coroutine is started after the move order, so the UI opens 3 s later
                    // whether or not the walk has finished.
                    CoroutineMgr.StartCoroutineEx(OpenUIByUILink(EUILink.arena, 3f));
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            // Steps 04 to 08 each call one scripted action on the arena or team UI if it is open.
            // Steps that open a new UI wait for Continue and then add 0.5 s.
            case ESpecailLessonID.IntoDaDou_04_Select3PVP:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIArena_Hall>() != null)
                    {
                        UIs.GetUI<UIArena_Hall>().RookieGuide_Into3PVP();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.IntoDaDou_05_ClickPVPTeam:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIArena>() != null)
                    {
                        UIs.GetUI<UIArena>().Click_PVP_Team();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.IntoDaDou_06_EditTeam:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UITeam>() != null)
                    {
                        UIs.GetUI<UITeam>().Arena3Guide();
                    }
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.IntoDaDou_07_Confrim:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UITeam>() != null)
                    {
                        UIs.GetUI<UITeam>().Click_OK();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.IntoDaDou_08_Challenge:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIArena>() != null)
                    {
                        UIs.GetUI<UIArena>().ChallengeGuide();
                    }
                    iDecided = true;
                }
                break;
            // Entry needs level 15 and a visible entry button on the main UI. A press fakes a
            // "True" answer on its checkbox callback and records the next step.
            case ESpecailLessonID.TenshaDan_01_OpenUI:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // Both the UIMain null check and the button test sit inside the parentheses,
                    // so a missing main UI makes Entry false instead of throwing.
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 15)
                        && (UIs.GetUI<UIMain>() != null && UIs.GetUI<UIMain>().m_BtnTenShaDan.gameObject.activeSelf); // 有開啟天傷蛋
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().TenShanDanCheckboxCallBack(UICheckBox.ECheckResult.True, Singleton<Stage>.Inst.stageId, false);
                    }
                    m_PreNextLessonID = iLessonData.NextLessonID;
                    iDecided = false;
                }
                break;
            // Only step 02 can start through Entry, at level 14, and starting it opens the help
            // page. All three steps advance on a press.
            case ESpecailLessonID.TenshaDan_02_Illustration_1:
            case ESpecailLessonID.TenshaDan_03_Illustration_2:
            case ESpecailLessonID.TenshaDan_04_Illustration_3:
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // The comparison with TenshaDan_02 makes Entry false for steps 03 and 04
                    // regardless of level.
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 14)
                        && iLessonID == ESpecailLessonID.TenshaDan_02_Illustration_1;
                    if (iDecided && UIs.GetUI<UITenshaDan>() != null)
                    {
                        UIs.GetUI<UITenshaDan>().OnClickHelpPage();
                    }
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.Indiana_01_FindNPC:
                // Entry needs level 16, stage 1 and energy at least Indiana_Open_Energy (converted
                // to a byte). A press starts a camera tour. Continue advances.
                if (iKind == ESpecialHandelKind.Entry)
                {
                    // 若玩家已體力小於2，則略過
                    iDecided = (Singleton<Role>.Inst.roleData.level >= 16)
                        && Singleton<Stage>.Inst.stageId == 1
                        && (Singleton<Role>.Inst.roleData.energy >= (byte)EConstValue.Indiana_Open_Energy);
                }
                else if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = false;
                    if (UIs.GetUI<UIJoystick>() != null)
                    {
                        // 自動移動到劉老頭身邊並跳過對話
                        int iModifyValue = (int)UIs.GetUI<UIJoystick>().m_2DDrag.transform.localPosition.x * -1;
                        CoroutineMgr.StartCoroutineEx(CameraController.Inst.CameraTour(iModifyValue, 2998, 0.05f, 0f, 1f, 0f, iLessonData.LessonID));
                    }
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    // 當出現對話且劉俊儒高亮秀出來時，繼續。
                    iDecided = true;
                }
                break;
            case ESpecailLessonID.Indiana_02_OpenActivityUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIMain>() != null)
                    {
                        UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIActivity_Melee);
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.Indiana_03_OpenIndianaUI:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    if (UIs.GetUI<UIActivity>() != null)
                    {
                        UIs.GetUI<UIActivity>().IndianaGuide();
                    }
                    iDecided = false;
                }
                else if (iKind == ESpecialHandelKind.Continue)
                {
                    iDecided = true;
                    _iNextDelaySeconds += 0.5f;
                }
                break;
            case ESpecailLessonID.Indiana_04_Illustration_1:
            case ESpecailLessonID.Indiana_05_Illustration_2:
            case ESpecailLessonID.Indiana_06_Illustration_3:
                if (iKind == ESpecialHandelKind.PressAnyKey)
                {
                    iDecided = true;
                }
                break;
        }
        
        // The nine chapter-download lessons (551 to 559) have no case in the switch and are
        // handled here. Entry always starts them. A press clicks the puzzle UI's next-stage button
        // or skips with an error, then shows the dialog again.
        if (iLessonID >= ESpecailLessonID.DwonloadAssets_Chapters02 
            && iLessonID <= ESpecailLessonID.DwonloadAssets_Chapters10)     // 新檔案(含雷劍夫人)下載提示。
        {
            if (iKind == ESpecialHandelKind.Entry)
            {
                iDecided = true;
            }
            else if (iKind == ESpecialHandelKind.PressAnyKey)
            {
                // Found by the child path "Contents/PanelExtra/Btn_NextStage". A missing puzzle UI
                // gives null and takes the error path.
                Transform t_Button = null;
                if (UIs.GetUI<UIPuzzle>() != null)
                {
                    t_Button = UIs.GetUI<UIPuzzle>().FindChild("Contents/PanelExtra/Btn_NextStage");
                }

                if (t_Button != null)
                {
                    t_Button.GetComponent<UIButton>().SimulateOnClick();
                    iDecided = true;
                }
                else
                {
                    _iSkipLogInfo = "Error!找不到切換章節的元件!!!";
                    _iSkipThisLesson = true;
                }

                // Shows the dialog content again, because LessonStartCallback hides it when the
                // chapter package is already downloaded.
                if (UIs.GetUI<UIRookieGuide>() != null)
                {
                    UIs.GetUI<UIRookieGuide>().m_MGrilDialog.ContentObj.SetActive(true);
                }
            }
        }

        // Common tail. A skip reason takes priority over the step's own result: iDecided is forced
        // false and the lesson is marked done without being shown further.
        if (!Extension.IsNullOrEmpty(_iSkipLogInfo))
        {
            if (_iSkipThisLesson)
            {
                D.LogError(string.Format("Error!!!!! Skip RookieGuide，ID：{0}，Flag：{1}，Reson：{2}",
                   iLessonData.LessonID, iLessonData.LessonFlagID, _iSkipLogInfo));
            }
            else
            {
                D.LogWarning(string.Format("Warning! Skip RookieGuide，ID：{0}，Flag：{1}，Reson：{2}",
                    iLessonData.LessonID, iLessonData.LessonFlagID, _iSkipLogInfo));
            }

            // Forcing false here also makes CheckTriggerLesson not start a lesson skipped on
            // Entry.
            iDecided = false;
            // In a fight the flag is not sent. The ID is parked and the guide UI closed, and
            // SendBattleLessonFlagToServer sends it later.
            if (Singleton<Stage>.Inst.IsFightScene())
            {
                m_BattleCompleteLessonID = iLessonData.LessonID;    // 戰鬥中等待Battle結束跳過課程
                UIs.CloseUI<UIRookieGuide>();
            }
            else
            {
                // Outside a fight the guide UI stays until the server echoes the flag and
                // RcvFlagChage completes the current lesson. A lesson skipped on Entry was never
                // current, so nothing stays open.
                SendLessonFlagToServer(iLessonData.LessonID);       // 非戰鬥中立即跳過課程
            }
        }
        else if (iKind != ESpecialHandelKind.Entry)
        {
            // 遮罩阻擋時僅隱藏課程元件，否則關閉課程介面。
            if (_iMaskBlock && UIs.GetUI<UIRookieGuide>() != null)
            {
                UIs.GetUI<UIRookieGuide>().HideAllComponent();
            }
            else
            {
                UIs.CloseUI<UIRookieGuide>();
            }

            // Entry is excluded from this branch because CheckTriggerLesson starts the lesson
            // itself. Other kinds hide or close the guide UI first, then move on when iDecided is
            // true.
            if (iDecided)
            {
                // A next ID found in the table starts after the computed delay. A missing one,
                // including 0, means the lesson is finished.
                if (Singleton<Data>.Inst.m_RookieGuideData.ContainsKey((ushort)_iNextGuideLesson))
                {
                    LessonStart((ushort)_iNextGuideLesson, _iNextDelaySeconds);
                }
                else if (Singleton<Stage>.Inst.IsFightScene())  // 戰鬥中完成課程，待戰鬥結束後再送出
                {
                    // Clearing the current ID here frees IsInLesson during the fight, because no
                    // server echo will arrive to clear it until the flag is sent.
                    m_BattleCompleteLessonID = (ushort)iLessonID;
                    m_CurrentLessonData.LessonID = 0;
                    UIs.CloseUI<UIRookieGuide>();
                }
                else
                {
                    // Outside a fight the current lesson stays set until RcvFlagChage receives
                    // this flag back.
                    SendLessonFlagToServer((ushort)iLessonID);
                }
            }
        }
    }

    /// <summary>
    /// 給予特殊課程判斷開關於成功時是否往下一課程。
    /// </summary>
    /// <param name="iLessonID">課程ID。</param>
    /// <returns></returns>
    public bool SpecialLessonContinue(ESpecailLessonID iLessonID)
    {
        // Acts only when the given lesson is the one on screen. A Continue for any other lesson is
        // ignored and returns false.
        bool _iResult = false;
        // The enum value and the table ID share the same number.
        if ((ushort)iLessonID == m_CurrentLessonData.LessonID)
        {
            SpecialLessonHandel(iLessonID, ESpecialHandelKind.Continue, out _iResult);
        }
        return _iResult;
    }

    /// <summary>
    /// 延遲後根據介面連結開啟介面。
    /// </summary>
    /// <param name="iLinkID">介面連結編號。</param>
    /// <param name="iSeconds">延遲秒數。</param>
    private IEnumerator OpenUIByUILink(EUILink iLinkID, float iSeconds = 0)
    {
        // Waits the given seconds before opening, so the player's walk toward the NPC can happen
        // first.
        yield return new WaitForSeconds(iSeconds);
        // Opens by link ID with EWhereToGuild.Main. The link enum is truncated to a byte.
        Singleton<UILink>.Inst.OpenUI((byte)iLinkID, false, EWhereToGuild.Main);
    }

    /// <summary>
    /// 根據課程ID條件檢查後判斷是否觸發課程第一頁秀出。
    /// </summary>
    /// <param name="iLessonID">課程ID。</param>
    /// <param name="iPanelMode">介面模式編號。</param>
    /// <param name="iIsForceTrigger">強制觸發。</param>
    /// <returns>成功觸發為true，反之為false。</returns>
    public bool CheckTriggerLesson(ushort iLessonID, byte iPanelMode = 0, bool iIsForceTrigger = false)
    {
        // Unforced calls refuse completed lessons and lessons blocked by the current one, then
        // check special or ordinary conditions. A lesson that passes starts after 0.35 s. Example:
        // if lesson 26 records 27 in m_PreNextLessonID and a UI then calls this with 27, the
        // in-lesson block is bypassed and Entry for 27 decides.
        bool success = true;
        if (!iIsForceTrigger)
        {
            // The completion test runs before the in-lesson test, so a recorded next step that is
            // already done ends the current lesson rather than being blocked by it.
            if( IsCompleteLesson(iLessonID) )
            {
                // 課程已完成
                if( m_PreNextLessonID == iLessonID )
                {
                    LessonComplete();
                }
                return false;
            }

            // While a lesson is current, only the recorded next step or any call made after the
            // current lesson's flag is already set can proceed. Everything else returns false.
            if( IsInLesson )
            {
                // This branch only logs. Control falls through to the normal trigger checks for
                // the next step.
                if( m_PreNextLessonID == iLessonID )
                {
                    D.Log(string.Format("新手引導ID：{0}進行至下一步驟", m_CurrentLessonData.LessonID));
                }
                else if( !IsCompleteLesson(m_CurrentLessonData.LessonID) )
                {
                    // Blocks unrelated lessons while an unfinished one is on screen.
                    return false;
                }
            }

            // Special lessons decide through their Entry branch, which can also skip and mark them
            // done. Ordinary lessons use the table conditions with the caller's panel mode.
            if (IsSpecialLesson(iLessonID))         // 特殊課程
            {
                SpecialLessonHandel((ESpecailLessonID)iLessonID, ESpecialHandelKind.Entry, out success);
            }
            else                                    // 一般課程
            {
                success = IsLessonCanTrigger(iLessonID, iPanelMode);
            }
        }
        else
        {
            // A forced trigger reports success even for an ID missing from the table, because
            // LessonStart then returns without showing anything.
            success = true;
            D.Log(string.Format("新手引導ID：{0}，強制開啟！", iLessonID));
        }
        
        if (success)
        {
            // The fixed 0.35 s delay applies to every lesson started from here, including forced
            // ones.
            LessonStart(iLessonID, 0.35f);
        }
        return success;
    }


    /// <summary>
    /// 觸發任一鍵進行接續課程檢查。
    /// </summary>
    public bool OnPressAnyKey(ushort iLessonID, bool iIsForceColse = false)
    {
        // Force close, or a press with no lesson current, clears the recorded next step and closes
        // the guide UI. Both count as handled.
        if (iIsForceColse || !IsInLesson)           // 若課程強制關閉或無進行中課程，則直接關閉。
        {
            m_PreNextLessonID = 0;
            LessonComplete();
            return true;
        }
        else if (!IsInLesson || UIs.GetUI<UIRookieGuide>() == null || UIs.GetUI<UIRookieGuide>().IsDisablePressAnyKey)
        {
            // Presses are ignored while the guide UI is missing or has presses disabled.
            return false;
        }

        // A press for an ID not in the table is ignored, without closing the current lesson.
        if (!Singleton<Data>.Inst.m_RookieGuideData.ContainsKey(iLessonID))
        {
            return false;
        }
        
        // Already complete: RcvFlagChage is called with the lesson's flag as if the server had
        // echoed it, which closes the lesson and looks for the next one on the same link.
        if (IsCompleteLesson(iLessonID))            // 課程已完成
        {
            // This only has an effect when that flag belongs to the current lesson or to the
            // parked battle lesson.
            RcvFlagChage(Singleton<Data>.Inst.m_RookieGuideData[iLessonID].LessonFlagID);
            return true;
        }

        // Special lessons return the handler's decision to advance instead of the generic true.
        if (IsSpecialLesson(iLessonID))             // 特殊課程
        {
            bool _iResult;
            SpecialLessonHandel((ESpecailLessonID)iLessonID, ESpecialHandelKind.PressAnyKey, out _iResult);
            return _iResult;
        }


        // For ordinary steps, the next ID is recorded first so that CheckTriggerLesson treats it
        // as the expected next step and is not blocked by the current lesson.
        if (Singleton<Data>.Inst.m_RookieGuideData[iLessonID].NextLessonID != 0)
        {
            m_PreNextLessonID = Singleton<Data>.Inst.m_RookieGuideData[iLessonID].NextLessonID;
            CheckTriggerLesson(Singleton<Data>.Inst.m_RookieGuideData[iLessonID].NextLessonID);
        }
        else
        {
            // A step with NextLessonID 0 ends the chain. The flag is sent and the guide UI stays
            // until RcvFlagChage handles the reply.
            SendLessonFlagToServer(iLessonID);      // 無下一步驟表示課程完成
        }
        // Ordinary lessons report true even when CheckTriggerLesson refuses the next step.
        return true;
    }


    /// <summary>
    /// 判斷語音進度檔案是否已下載。
    /// </summary>
    /// <param name="iLessonID">課程ID。</param>
    /// <returns>已下載為true，反之為false。</returns>
    public bool IsPlaySound(ushort iLessonID)
    {
        // Only the two dialog guide kinds can play sound, and IDs missing from the table return
        // false.
        if (Singleton<Data>.Inst.m_RookieGuideData.ContainsKey(iLessonID))
        {
            if (Singleton<Data>.Inst.m_RookieGuideData[iLessonID].GuideKind == ERGuideKind.LGirlDialog ||
                Singleton<Data>.Inst.m_RookieGuideData[iLessonID].GuideKind == ERGuideKind.MGirlDialog)
            {
                // Download lessons play sound only while their chapter package is not yet
                // downloaded. All other dialog lessons always play.
                if (iLessonID >= (ushort)ESpecailLessonID.DwonloadAssets_Chapters02 
                    && iLessonID <= (ushort)ESpecailLessonID.DwonloadAssets_Chapters10)     // 後續章節檔案下載課程撥音為假。
                {
                    // The package number comes from the current lesson's ID, not from iLessonID:
                    // 552 - 551 + 2 = package 3.
                    bool _iDLFinish = RMSGlobal.IsDLPackage((EBundlePackage)(m_CurrentLessonData.LessonID - (ushort)ESpecailLessonID.DwonloadAssets_Chapters02 + 2));
                    return !_iDLFinish;
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 送出至伺服器處理
    /// </summary>
    /// <param name="iLessonID"></param>
    private void SendLessonFlagToServer(ushort iLessonID)
    {
        // Sends the lesson's flag ID in a FlagChange packet under the Flag protocol. An ID missing
        // from the table sends nothing.
        if (Singleton<Data>.Inst.m_RookieGuideData.ContainsKey(iLessonID))
        {
            Packet sendPacket = new Packet();
            // Only the flag ID is sent, so steps that share a flag send identical packets.
            sendPacket.Add(Singleton<Data>.Inst.m_RookieGuideData[iLessonID].LessonFlagID);
            ClientSocket.Send((byte)ProtocolKind.Flag, (byte)ProtocolIndex.FlagChange, sendPacket);
        }
    }

    /// <summary>
    /// 送出至伺服器處理 : 課程在戰鬥中完成時
    /// </summary>
    public void SendBattleLessonFlagToServer()
    {
        // Nothing is parked, so there is nothing to send.
        if (m_BattleCompleteLessonID == 0)
        {
            return;   
        }

        // The parked ID is kept until RcvFlagChage sees the echo, so calling this again before
        // then resends the same flag.
        SendLessonFlagToServer(m_BattleCompleteLessonID);
    }

    /// <summary>
    /// 解譯控制對象 : 識別字串、欲顯示狀態。
    /// </summary>
    /// <param name="iControl">控制對象。</param>
    /// <param name="iList">顯示控制對象。</param>
    /// <returns>可用的控制對象為true，反之為false。</returns>
    public bool GetControlsList(string iControl, out List<RGControlInfo> iList)
    {
        // Parses a control string of entries each ending in ']'. In each entry, the last character
        // is the visibility ('Y' means visible) and everything before the separator character
        // ahead of it is the component name. Example: "Btn_Ok,Y]Panel,N]" gives ("Btn_Ok",
        // visible) and ("Panel", hidden).
        iList = new List<RGControlInfo>();
        RGControlInfo _iRGControlInfo;
        // Text after the last ']' is never read, because the loop stops one element short of the
        // split result's length.
        string[] t_ControlItems = iControl.Split(']');
        // An empty string splits into one element, so the loop runs zero times and the method
        // returns false. Each entry must be at least two characters long for the Substring calls
        // below.
        for (int i = 0; i < t_ControlItems.Length - 1; ++i)
        {
            // Drops the last two characters, which are the separator and the Y/N mark. For
            // example, "Panel,N" gives "Panel".
            _iRGControlInfo.Component = t_ControlItems[i].Substring(0, (t_ControlItems[i].Length - 2));
            // Any mark other than an exact uppercase "Y", including "y", counts as hidden.
            _iRGControlInfo.IsVisible = t_ControlItems[i].Substring((t_ControlItems[i].Length - 1)).Equals("Y");
            iList.Add(_iRGControlInfo);
        }

        // True only if at least one entry was parsed. The list is created even when false is
        // returned.
        return iList.Count > 0;
    }

    /// <summary>
    /// 遊戲課程開始時觸發。
    /// </summary>
    /// <param name="iLessonID">課程ID。</param>
    /// <param name="iDelaySeconds">延遲開啟時間。</param>
    private void LessonStart(ushort iLessonID, float iDelaySeconds = 0.35f)
    {
        // TryGetValue writes into m_CurrentLessonData even on failure, replacing the current
        // record with the type's default before returning.
        if (!Singleton<Data>.Inst.m_RookieGuideData.TryGetValue(iLessonID, out m_CurrentLessonData))
        {
            return;
        }

        // If no guide UI is visible, it is opened for this lesson with the delay and callback.
        // Otherwise the visible guide UI is switched to the new lesson in place. Both paths use
        // LessonStartCallback.
        if (UIs.GetUI<UIRookieGuide>() == null || !UIs.GetUI<UIRookieGuide>().isVisible)
        {
            // The lesson ID is read from the record just stored, so m_CurrentLessonData must be
            // set before this call.
            UIs.OpenUI<UIRookieGuide>(m_CurrentLessonData.LessonID, iDelaySeconds, new UIRookieGuide.UIRookieGuideCallback(LessonStartCallback));
        }
        else
        {
            // 非延遲一般課程 : 畫面盾平上已有課程，則更新課程
            CoroutineMgr.StartCoroutineEx(UIs.GetUI<UIRookieGuide>().SetLessonInfo(m_CurrentLessonData.LessonID, iDelaySeconds, LessonStartCallback));
        }
    }

    /// <summary>
    /// 遊戲課程開始時間到時，關閉或開啟課程UI。
    /// </summary>
    private void LessonStartCallback()
    {
        // Only download lessons need work here. If their chapter package is already downloaded,
        // the dialog content is hidden, and the PressAnyKey handling for these lessons shows it
        // again.
        if (IsSpecialLesson(m_CurrentLessonData.LessonID)
            && m_CurrentLessonData.LessonID >= (ushort)ESpecailLessonID.DwonloadAssets_Chapters02 
            && m_CurrentLessonData.LessonID <= (ushort)ESpecailLessonID.DwonloadAssets_Chapters10)      // 後續章節檔案下載課程撥音為假。
        {
            // Example: current lesson 553 checks package 553 - 551 + 2 = 4.
            bool _iDLFinish = RMSGlobal.IsDLPackage((EBundlePackage)(m_CurrentLessonData.LessonID - (ushort)ESpecailLessonID.DwonloadAssets_Chapters02 + 2));
            if (_iDLFinish && UIs.GetUI<UIRookieGuide>() != null)
            {
                UIs.GetUI<UIRookieGuide>().m_MGrilDialog.ContentObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flag變更回覆。
    /// </summary>
    /// <param name="iFlagID">Flag ID</param>
    public void RcvFlagChage(ushort iFlagID)
    {
        // Handles the server's echo of a flag. Only the current lesson's flag closes the lesson.
        // Ordinary lessons then try the next cached lesson on the same UI link, and special
        // lessons get a Complete call.
        if (IsInLesson && iFlagID == m_CurrentLessonData.LessonFlagID)
        {
            // The record is kept in a local so the steps below can still use the finished lesson's
            // data after LessonComplete resets the current ID.
            RookieGuideDataType _iLessonData = m_CurrentLessonData;
            // Runs before the follow-up search so that IsInLesson is false and the next lesson is
            // not blocked by the finished one.
            LessonComplete();
            // Removes the cached chain only if this ID is the chain's final step. Special lessons
            // are never cached and return at once.
            RemoveLessonID(_iLessonData.LessonID);

            // Special lessons get their Complete handling, for example closing the hero-reveal UIs
            // after Gashop_06.
            if (IsSpecialLesson(_iLessonData.LessonID))                 // 特殊課程
            {
                bool _iResult;
                SpecialLessonHandel((ESpecailLessonID)_iLessonData.LessonID, ESpecialHandelKind.Complete, out _iResult);
            }

            if (!IsSpecialLesson(_iLessonData.LessonID))                // 一般課程
            {
                // Uses the same link key that RefreshLessonCacheArrays derives from the first
                // condition, with panel mode 0.
                SearchTriggerLesson((EUILink)(byte)_iLessonData.Condition[0].Value_1);
            }
        }

        // Runs independently of the block above. It compares the flag ID with the stored lesson's
        // flag, so a clear happens only when the server echoes that lesson's flag.
        RookieGuideDataType _iBattleLessonData;
        // Also runs when no lesson is current, since the parked lesson was already cleared from
        // m_CurrentLessonData.
        if (m_BattleCompleteLessonID != 0
            && Singleton<Data>.Inst.m_RookieGuideData.TryGetValue(m_BattleCompleteLessonID, out _iBattleLessonData)
            && iFlagID == _iBattleLessonData.LessonFlagID)
        {
            // After this, SendBattleLessonFlagToServer has nothing left to send.
            m_BattleCompleteLessonID = 0;
        }
    }

    /// <summary>
    /// 遊戲課程結束時觸發。
    /// </summary>
    private void LessonComplete()
    {
        // Closes the guide UI and clears the current ID only. It sends no flag and leaves
        // m_PreNextLessonID as it is.
        UIs.CloseUI<UIRookieGuide>();
        // Setting LessonID to 0 is what makes IsInLesson false.
        m_CurrentLessonData.LessonID = 0;
    }

    /// <summary>
    /// 緩存所有新手引導課程內容，皆為課程起始ID。
    /// </summary>
    public void RefreshLessonCacheArrays()
    {
        // Rebuilds the cache from scratch from the current flags, so lessons completed since the
        // last refresh drop out.
        m_CacheLessons.Clear();
        foreach (var key in Singleton<Data>.Inst.m_RookieGuideData.Values)
        {
            // Kept only if unfinished, ordinary and the head of its chain. Mid-chain steps are
            // reached through NextLessonID instead.
            if (IsCompleteLesson(key.LessonID) || IsSpecialLesson(key.LessonID) || IsRelayStepLesson(key.LessonID))
            {   // 已完成工作、需特殊檢查、為過程步驟，則不需加入快取。
                continue;
            }

            // Only lessons whose first condition is OpenUI can be found by link. Other ordinary
            // lessons must be triggered by ID.
            if (key.Condition[0].Kind != ERGCheckKind.OpenUI)
            {
                continue;
            }

            // Value_1 is truncated to a byte before the cast, so 257 would become link 1.
            EUILink _LinkID = (EUILink)(byte)key.Condition[0].Value_1;
            // Link None and any value at or above MAX are logged as errors and not cached.
            if (_LinkID == EUILink.None || _LinkID >= EUILink.MAX)
            {
                D.LogError(string.Format("新手引導 LessonID:{0}，介面連結列舉錯誤!!!", key.LessonID));
                continue;
            }

            // 建立集合
            if (!m_CacheLessons.ContainsKey(_LinkID))
            {
                m_CacheLessons.Add(_LinkID, new List<LessonInfo>());
            }

            LessonInfo _LessonInfo;
            _LessonInfo.StartLessonID = key.LessonID;
            // A single-step lesson (NextLessonID 0) is its own final step, and the search loop
            // below does not run.
            _LessonInfo.FinalLeesonID = (key.NextLessonID == 0) ? key.LessonID : (ushort)0;
            _LessonInfo.PanelMode = (byte)key.Condition[0].Value_2;

            // Steps are looked for at consecutive IDs after the head, each sharing the head's
            // flag. Example: head 1201 with flag F, 1202 (F, next 1203) and 1203 (F, next 0) give
            // a final step of 1203.
            ushort _SearchLessonID = key.LessonID;
            // The loop ends when a final step is found or the consecutive run breaks.
            while (_LessonInfo.FinalLeesonID == 0)
            {
                ++_SearchLessonID;
                // A gap in IDs or a change of flag stops the walk. The entry then has no final
                // step and is rejected below.
                if( !Singleton<Data>.Inst.m_RookieGuideData.ContainsKey(_SearchLessonID) || 
                    Singleton<Data>.Inst.m_RookieGuideData[_SearchLessonID].LessonFlagID != key.LessonFlagID )
                {   // 課程ID不存在或Flag不一致則跳出。
                    break;
                }

                // The first step with NextLessonID 0 ends the chain, even if later consecutive IDs
                // share the flag.
                if (Singleton<Data>.Inst.m_RookieGuideData[_SearchLessonID].NextLessonID == 0)
                {   // 接續課程為 0，表示結束於此課程。
                    _LessonInfo.FinalLeesonID = (ushort)Singleton<Data>.Inst.m_RookieGuideData[_SearchLessonID].LessonID;
                }
            }

            // Chains with no end found are logged and left out, so they can never be triggered by
            // link.
            if(_LessonInfo.FinalLeesonID == 0)
            {
                D.LogError(string.Format("新手引導 LessonID:{0}，找不到結束步驟ID!!!", key.LessonID));
                continue;
            }

            // Chains are added in table enumeration order, which is the order SearchTriggerLesson
            // tries them.
            m_CacheLessons[_LinkID].Add(_LessonInfo);
        }
    }

    /// <summary>
    /// 搜索符合條件課程，是否符合條件觸發課程第一頁。
    /// </summary>
    /// <param name="iLinkID">課程連結Key值。</param>
    /// <param name="iPenelMode">課程模式。</param>
    /// <returns>是否觸發成功。</returns>
    public bool SearchTriggerLesson(EUILink iLinkID, byte iPenelMode = 0)
    {
        // A link with no cached chains, or whose list was emptied by RemoveLessonID, triggers
        // nothing.
        if (!m_CacheLessons.ContainsKey(iLinkID))
        {
            return false;
        }

        // Tries each chain head in list order and stops at the first one that starts.
        for (int i = 0; i < m_CacheLessons[iLinkID].Count; ++i )
        {
            // CheckTriggerLesson refuses heads that are already complete or blocked by the current
            // lesson, so stale entries are skipped here.
            if (CheckTriggerLesson(m_CacheLessons[iLinkID][i].StartLessonID, iPenelMode))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 於課程完成後移除 m_CacheLessons 對應的集合資料。
    /// </summary>
    /// <param name="iLessonID">課程ID。</param>
    public void RemoveLessonID(ushort iLessonID)
    {
        // 特殊課程於開局無快取
        if (IsSpecialLesson(iLessonID))
        {
            // Special lessons are never cached, so there is nothing to remove.
            return;
        }

        // The ID must exist in the table, because the record is read by indexer here. The link is
        // derived the same way as when caching.
        EUILink _iLinkID = (EUILink)(byte)Singleton<Data>.Inst.m_RookieGuideData[iLessonID].Condition[0].Value_1;
        if (!m_CacheLessons.ContainsKey(_iLinkID))
        {
            return;
        }

        // Matches on the chain's final step only. Completing a middle step leaves the chain
        // cached, and its shared flag makes CheckTriggerLesson refuse it.
        for (int i = 0; i < m_CacheLessons[_iLinkID].Count; ++i )
        {
            if(m_CacheLessons[_iLinkID][i].FinalLeesonID == iLessonID)
            {
                m_CacheLessons[_iLinkID].RemoveAt(i);
                // An emptied list is removed along with its key, so SearchTriggerLesson returns
                // false for that link at once.
                if (m_CacheLessons[_iLinkID].Count == 0)
                {
                    // Stops after the first match. A second chain with the same final ID would
                    // stay cached.
                    m_CacheLessons.Remove(_iLinkID);
                }
                return;
            }
        }
    }


    /// <summary>
    /// 新手引導特殊結果課程 (RookieGuide)
    /// </summary>
    public enum ESpecailLessonID : ushort
    {
        /// <summary>
        /// None (0) matches the "no lesson" marker used by IsInLesson.
        /// </summary>
        None = 0,
        SkipBattleCheckBox = 1,                 // 跳過戰鬥教學，勾了則結束課程
        /// <summary>
        /// Values 1 to 120 are contiguous. Several adjacent values share case labels in
        /// SpecialLessonHandel, so renumbering one changes which branch handles it.
        /// </summary>
        FristBattle_01_Illustration_1 = 2,
        FristBattle_02_MGril = 3,
        FristBattle_03_Attack = 4,
        FristBattle_04_Skill_1 = 5,
        FristBattle_05_Skill_2 = 6,
        FristBattle_06_Attack = 7,
        FristBattle_07_DragMove = 8,
        Gashop_01_Welcome = 9,
        Gashop_02_UIIllustration_1 = 10,
        Gashop_03_UIIllustration_2 = 11,        // 回到正上方
        Gashop_04_OpenUI = 12,
        Gashop_05_Coupon = 13,
        Gashop_06_GetHero = 14,
        Puzzle_01_OpenPuzzleUI = 15,
        Puzzle_02_UIIllustration_1 = 16,
        Puzzle_03_UIIllustration_2 = 17,        // 回到正上方 
        Puzzle_04_OpenStageInfoUI = 18,
        Puzzle_05_OpenTeamUI = 19,
        Puzzle_06_TeamIllustration_1 = 20,
        Puzzle_07_SelectHero = 21,
        Puzzle_08_ConfirmTeam = 22,
        Puzzle_09_Challenge = 23,
        AutoBattle_01_Illustration = 24,
        LearnMystery_01_OpenPuzzleUI = 25,      // 回到正上方 
        LearnMystery_02_OpenUI = 26,
        LearnMystery_03_UIIlustration_1 = 27,
        LearnMystery_04_UIIlustration_2 = 28,
        LearnMystery_05_LearnSkill = 29,
        LearnMystery_06_OpenEquipBox = 30,
        LearnMystery_07_EquipSkill = 31,
        LearnMystery_08_UIIlustration_3 = 32,
        LearnMystery_09_NextStageInfo = 33,
        LearnMystery_10_Challenge = 34,
        BattleMystery_01_Illustration = 35,
        BattleMystery_02_Fire = 36,
        IntoStage1_3_01_OpenPuzzleUI = 37,
        IntoStage1_3_02_NextStageInfo = 38,
        IntoStage1_3_03_Challenge = 39,
        Mission_01_OpenUI_MainUI = 40,
        Mission_01_OpenUI_PuzzleUI = 41,        // 回到正上方
        Mission_02_Illustration = 42,
        Mission_03_GetPrize = 43,
        IntoStage1_4_01_OpenPuzzleUI = 44,
        IntoStage1_4_02_NextStageInfo = 45,
        IntoStage1_4_03_Challenge = 46,
        ResetMystery_01_OpenUI = 47,
        ResetMystery_02_Reset = 48,
        ResetMystery_03_Confirm = 49,
        ResetMystery_04_Illustration = 50,
        IntoStage1_5_01_OpenPuzzleUI = 51,
        IntoStage1_5_02_NextStageInfo = 52,
        IntoStage1_5_03_Challenge = 53,
        Teammate_01_OpenList = 54,              // 回到正上方
        Teammate_02_Illustration = 55,
        EquipFoundry_01_OpenUI_Puzzle = 56,
        EquipFoundry_01_OpenUI_MainUI = 57,     // 回到正上方
        EquipFoundry_02_OpenEquipUI = 58,       // 回到正上方
        EquipFoundry_03_WeaponInfo = 59,
        EquipFoundry_04_Foundry = 60,
        EquipFoundry_05_MaterialSource = 61,
        EquipFoundry_06_OpenStageInfo = 62,
        EquipFoundry_07_Challenge = 63,
        Record_01_FindNpc = 64,
        Record_02_OpenUI = 65,
        Record_03_SelectChapter0 = 66,
        Record_04_SelectRecord = 67,            // 回到正上方
        Record_05_ExtendBG = 68,
        Record_06_ShareToFB = 69,
        EquipUpgrade_01_OpenUI_Puzzle = 70,
        EquipUpgrade_01_OpenUI_MainUI = 71,     // 回到正上方
        EquipUpgrade_02_OpenEquipUI = 72,       // 回到正上方
        EquipUpgrade_03_GloveInfo = 73,
        EquipUpgrade_04_UpgradeInfo = 74,
        EquipUpgrade_05_Upgrade = 75,
        EquipUpgrade_06_OneKeyUpgrade = 76,
        Guild_01_OpenUI = 77,
        Guild_02_OneKeyApply = 78,
        Guild_03_Illustration = 79,
        MysterySecond_01_OpenUI_Puzzle = 80,
        MysterySecond_01_OpenUI_MainUI = 81,
        MysterySecond_02_OpenMysteryUI = 82,
        MysterySecond_02_Illustration = 83,
        PuzzleHard_01_SelectHardMode = 84,
        PuzzleHard_02_Illustration = 85,
        SkillUpgrade_01_OpenUI_Puzzle = 86,
        SkillUpgrade_01_OpenUI_MainUI = 87,     // 回到正上方
        SkillUpgrade_02_OpenHeroInfo = 88,      // 回到正上方
        SkillUpgrade_03_OpenSkillInfo = 89,
        SkillUpgrade_04_SelectSkill = 90,
        SkillUpgrade_05_Illustration_1 = 91,
        SkillUpgrade_06_Upgrade = 92,
        SkillUpgrade_07_Illustration_2 = 93,
        SkillUpgrade_08_Illustration_3 = 94,
        Leaderboard_01_OpenUI = 95,             // 回到正上方
        Leaderboard_02_Illustration_1 = 96,
        Leaderboard_03_Illustration_2 = 97,
        Leaderboard_04_Illustration_3 = 98,     // 回到正上方
        UseExpPill_01_OpenBag = 99,             // 回到正上方
        UseExpPill_02_SelectItem = 100,
        UseExpPill_03_OpenTeamHeroUI = 101,
        UseExpPill_04_UseItem = 102,
        IntoDaDou_01_FindDoor = 103,
        IntoDaDou_02_LetsGo = 104,
        IntoDaDou_03_MoveToNPC = 105,
        IntoDaDou_04_Select3PVP = 106,
        IntoDaDou_05_ClickPVPTeam = 107,
        IntoDaDou_06_EditTeam = 108,
        IntoDaDou_07_Confrim = 109,
        IntoDaDou_08_Challenge = 110,
        TenshaDan_01_OpenUI = 111,
        TenshaDan_02_Illustration_1 = 112,
        TenshaDan_03_Illustration_2 = 113,
        TenshaDan_04_Illustration_3 = 114,
        Indiana_01_FindNPC = 115,
        Indiana_02_OpenActivityUI = 116,    // 回到正上方
        Indiana_03_OpenIndianaUI = 117,
        Indiana_04_Illustration_1 = 118,
        Indiana_05_Illustration_2 = 119,
        Indiana_06_Illustration_3 = 120,

        // 額外特殊課程，於其他地方獨立觸發
        DwonloadAssets_Chapters02 = 551,        // 第二章關卡切換
        /// <summary>
        /// The nine download lessons starting at 551 are found by the range check 551 to 559 in
        /// SpecialLessonHandel, IsPlaySound and LessonStartCallback. IntoNextStageLesson derives
        /// them from the saved stage, and the package number is computed as the offset from 551
        /// plus 2, so the block must stay contiguous.
        /// </summary>
        DwonloadAssets_Chapters03 = 552,        // 第三章關卡切換
        DwonloadAssets_Chapters04 = 553,        // 第四章關卡切換
        DwonloadAssets_Chapters05 = 554,        // 第五章關卡切換
        DwonloadAssets_Chapters06 = 555,        // 第六章關卡切換
        DwonloadAssets_Chapters07 = 556,        // 第七章關卡切換
        DwonloadAssets_Chapters08 = 557,        // 第八章關卡切換
        DwonloadAssets_Chapters09 = 558,        // 第九章關卡切換
        DwonloadAssets_Chapters10 = 559,        // 第十章關卡切換
        /// <summary>
        /// IsSpecialLesson treats every table ID at or below 600 as special, so ordinary lessons
        /// need IDs above 600.
        /// </summary>
        Max = 600,
    }

    /// <summary>
    /// 新手引導特殊結果課程觸發方式
    /// </summary>
    public enum ESpecialHandelKind : byte
    {
        /// <summary>
        /// Sent by CheckTriggerLesson to decide whether the lesson starts. The common tail does not
        /// touch the guide UI for this kind.
        /// </summary>
        Entry,
        /// <summary>
        /// Sent by OnPressAnyKey when the player presses during this lesson. Most steps perform
        /// their scripted action here.
        /// </summary>
        PressAnyKey,
        /// <summary>
        /// Sent through SpecialLessonContinue when outside code reports that a waiting step's
        /// action has finished.
        /// </summary>
        Continue,
        /// <summary>
        /// Sent by RcvFlagChage after the server echoes the lesson's flag and the lesson has
        /// already been closed.
        /// </summary>
        Complete,
    }

    /// <summary>
    /// 課程快取容器
    /// </summary>
    private struct LessonInfo
    {
        /// <summary>
        /// The chain head that SearchTriggerLesson passes to CheckTriggerLesson.
        /// </summary>
        public ushort StartLessonID;    // 起始課程ID
        /// <summary>
        /// The chain's last step, which RemoveLessonID matches. Entries are added only with a
        /// non-zero value.
        /// </summary>
        public ushort FinalLeesonID;    // 結束課程ID
        public byte PanelMode;          // 介面分頁
    }
}
