public static partial class Tables
{
    // The stages' own rows: chapter 1's second stage 1021 (its treasure a swordswoman's token), opened by
    // clearing 1011 and lost when its 20 seconds run out; 1011's second phase with its cut-scene SEQ_00001;
    // the dialogue that 1011 opens once cleared (UIPuzzle.CheckDialog).
    static void StageRows()
    {
        Rows("StageData_C", @"
1021 10104 1021 2 m_HardLevel=1 m_PosX=400 m_WhatNumberIsBigStage=2 m_ChallengCount=5 m_StageTypeToBigorSmall=2 m_StageSign=4 m_PreposStageSignOne=3 m_StageLevel=3 m_LevelOfEnter=1 m_Energy=6 m_LimitTime=20 m_MaxDistantOfClose=30 m_BonusRewardData.0.kind=Money m_BonusRewardData.0.parameters.1=150 m_BonusRewardData.1.kind=Exp m_BonusRewardData.1.parameters.1=40 m_ArrayTresureInfo.0.m_ID=42003 m_ArrayTresureInfo.0.m_Count=1 m_LoadingTip=10201 m_AdviceLevel=3
");
        Rows("StageLogicData_C", @"
# Id sceneId plantId phase ... Animation (SEQ_%05d) ... SucceussRequirement (1: the enemies cleared) ... ContinueRequirement
1012 1011 1011 2 Animation=1 SucceussRequirement=1 ContinueRequirement=1
1021 1011 1021 1 MessageOfStart=10202 SucceussRequirement=1 ContinueRequirement=1
");
        // The auto-battle's attack-only AI (AIController.UpdateAIID): the hero's first skill when it can.
        Rows("AIData", @"
0 101 1 Behaviors.0.CDTime=1000 Behaviors.0.Probability=100 Behaviors.0.Action.ActionKind=CastRoleSkill Behaviors.0.Action.Paras.0=0
");
        // The normal attacks, three a weapon (EWeapon.GetNormalAttackID, FightUnit.SetNormalSkillID's combo): the
        // attacker's normal attack in full (EDamageType.Normal, 100%), no cool-down.
        Rows("SkillData_C", @"
1 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
2 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
3 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
4 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
5 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
6 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
7 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
8 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
9 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
10 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
11 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
12 13001 Active Normal attackKind=Normal TargetKind=Role MaxDistanceFormula=3 HitRate=1000 description=13101 SkillMultiple=100 ActionDataID=1001
");
        // Chapter 2 (no stages yet, 30 stars to open; its own model on the world map, M_WORLD_002): UIPuzzle's chapter title on a first opening plays only while the
        // current chapter is not the last (InvokeKeyIn_Title), and only its end shows the stages.
        Rows("WorldData_C", @"
2 10304 1 0 1000 0 500 0 M_WORLD_002 T_STAGEBG_001 10 0 30 0 0 10303
");
        Rows("DialogData_C", @"
# m_ID m_Caller(EPortrait) m_NpcDataID m_Name m_Color m_Content m_NextDialog
1 Designation 0 12002 0 10401 2
2 Player 0 0 1 10402 0
");
        // The first battle's lessons (RookieGuideMgr's FristBattle_01 to _07, one flag): a tap starts the battle
        // (2); once it starts the fighters stop while the guide girl (3) has the hero attack (4), use his two
        // skills (5, 6) and attack again (7), which lets them fight on; the next phase, in another scene, starts
        // (Stage.WaitStart after its curtain) with dragging the stick (8), which ends the lessons, their flag sent
        // with the stage's result. The guide girls are NPCs 5032 and 5033 (MRookieGuideDialog).
        Rows("StageLogicData_C", @"
103 103 102 2 SucceussRequirement=1 ContinueRequirement=1
");
        Rows("RookieGuideData_C", @"
# LessonID LessonFlagID ... GuideKind MotionID MaskAlpha DialogIfo.0.Context.ContextID NextLessonID
2 102 GuideKind=MGirlDialog MaskAlpha=128 DialogIfo.0.Context.ContextID=10501 NextLessonID=3
3 102 GuideKind=MGirlDialog MaskAlpha=128 DialogIfo.0.Context.ContextID=10502 NextLessonID=4
4 102 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10503 NextLessonID=5
5 102 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10504 NextLessonID=6
6 102 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10505 NextLessonID=7
7 102 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10506 NextLessonID=8
8 102 GuideKind=ArrowDialog DialogIfo.0.Context.ContextID=10507
");
        Rows("NpcData_C", @"
5032 12007 true M_NPC_5032 T_NPC_5032 Woman None icon=5032 scale=100 radius=45 height=165 grow=103
5033 12007 true M_NPC_5033 T_NPC_5033 Woman None icon=5033 scale=100 radius=45 height=165 grow=103
");
        Rows("TextData_C", @"
2037 ""掃蕩{0}次""
2038 ""挑戰""
31163 ""自動攻擊""
31164 ""全自動""
31165 ""手動""
31155 ""困難""
31156 ""英雄""
550013 ""免費挑戰""
550042 ""今日免費挑戰：{0}次""
550043 ""今日次數已用完""
550034 ""免費重置：{0}次""
550004 ""重置需要{0}金葉""
550030 ""掃蕩立即完成""
550121 ""活動目前未開放""
550018 ""掃蕩中，無法挑戰""
550009 ""目前關卡已達最佳紀錄，無法掃蕩""
550010 ""立即完成掃蕩""
550031 ""花費{0}金葉立即完成掃蕩？""
550005 ""提示""
550006 ""VIP {0} 才能使用此功能，是否前往儲值？""
550008 ""是否花費{0}金葉？""
550021 ""今日剩餘購買次數：{0}/{1}""
550016 ""目前在第一關，無須重置""
550027 ""掃蕩剩餘時間：{0}""
550029 ""重置成功""
550050 ""不限次數""
550116 ""需消耗道具""
550119 ""寶箱內容""
550120 ""開啟寶箱可獲得以下物品""
550062 ""助陣""
700063 ""需先通關前一個關卡""
38983 ""對方已離線""
52338 ""對方正在關卡中""
38966 ""邀請已過期""
38982 ""對方已進入房間""
52244 ""對方正在房間中""
2039 ""今日次數：""
2041 ""確定""
2043 ""獲得物品""
2113 ""挑戰失敗，強化俠客後再來吧！""
2160 ""等級 ""
10303 ""第二章""
10304 ""山道""
10501 ""山賊來了！點一下畫面，開始戰鬥。""
10502 ""別怕，我教你出招。""
10503 ""點一下，出一招攻擊。""
10504 ""這是你的第一個武功。""
10505 ""再來是第二個武功。""
10506 ""再攻擊一次，接下來就看你的了！""
10507 ""拖動搖桿，走到敵人身邊。""
2178 ""請先通過前一關""
20962 ""距離太遠""
20964 ""氣血不足""
20965 ""武功尚未冷卻""
21048 ""距離太近""
12007 ""引導少女""
10104 ""竹林深處""
10401 ""可惡……這片竹林還有我的兄弟把守！""
10402 ""那就一併收拾了。""
");
    }
}
