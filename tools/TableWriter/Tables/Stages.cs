public static partial class Tables
{
    // The stages' own rows: chapter 1's second stage 1021, opened by clearing 1011 and lost when its
    // 20 seconds run out; 1011's second phase with its cut-scene SEQ_00001; the dialogue that 1011
    // opens once cleared (UIPuzzle.CheckDialog).
    static void StageRows()
    {
        Rows("StageData_C", @"
1021 10104 1021 2 m_PosX=400 m_StageTypeToBigorSmall=2 m_StageSign=4 m_PreposStageSignOne=3 m_StageLevel=3 m_LevelOfEnter=1 m_Energy=6 m_LimitTime=20 m_MaxDistantOfClose=30 m_BonusRewardData.0.kind=Money m_BonusRewardData.0.parameters.1=150 m_BonusRewardData.1.kind=Exp m_BonusRewardData.1.parameters.1=40 m_LoadingTip=10201 m_AdviceLevel=3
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
        // The heroes' normal attacks, one a weapon (EWeapon.GetNormalAttackID), as the hand skill 1001 hits.
        Rows("SkillData_C", @"
1 13001 Active TargetKind=Role MaxDistanceFormula=3 CoolDownFormula=5 DurationFormula=0 HitRate=1000 DamageFormula=1 description=13101 ActionDataID=1001
2 13001 Active TargetKind=Role MaxDistanceFormula=3 CoolDownFormula=5 DurationFormula=0 HitRate=1000 DamageFormula=1 description=13101 ActionDataID=1001
");
        // Their cool-down: a second (CoolDownSecs).
        Rows("FormulaData_C", @"
5 1 1
");
        Rows("DialogData_C", @"
# m_ID m_Caller(EPortrait) m_NpcDataID m_Name m_Color m_Content m_NextDialog
1 Designation 0 12002 0 10401 2
2 Player 0 0 1 10402 0
");
        // The first battle's lesson (RookieGuideMgr's FristBattle_01_Illustration_1): the guide girl's
        // words; a tap starts the battle. The guide girls are NPCs 5032 and 5033 (MRookieGuideDialog).
        Rows("RookieGuideData_C", @"
# LessonID LessonFlagID ... GuideKind MotionID MaskAlpha DialogIfo.0.Context.ContextID
2 102 GuideKind=MGirlDialog MaskAlpha=128 DialogIfo.0.Context.ContextID=10501
");
        Rows("NpcData_C", @"
5032 12007 true M_NPC_5032 T_NPC_5032 Woman None icon=5032 scale=100 radius=45 height=165 grow=103
5033 12007 true M_NPC_5033 T_NPC_5033 Woman None icon=5033 scale=100 radius=45 height=165 grow=103
");
        Rows("TextData_C", @"
10501 ""山賊來了！點一下畫面，開始戰鬥。""
12007 ""引導少女""
10104 ""竹林深處""
10401 ""可惡……這片竹林還有我的兄弟把守！""
10402 ""那就一併收拾了。""
");
    }
}
