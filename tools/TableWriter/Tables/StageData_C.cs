public static partial class Tables
{
    /// <summary>
    /// Declares the stage table and its first three stages: the town 1, the new-hand stage 102 and
    /// chapter 1's first stage 1011. StageRows adds 1021, and StartLoginTown adds the city 2.
    /// </summary>
    static void StageData_C()
    {
        // m_StageBranchId names the stage's StageLogicData_C row, so 102 uses logic row 102.
        // Stages chain through flags: 102 sets m_StageSign 2, which 1011 lists as
        // m_PreposStageSignOne, and 1011's sign 3 is in turn 1021's. In 1011, m_BonusRewardData.0
        // is Money with its amount in parameters.1 (100), and .1 is Exp 30. m_ArrayTresureInfo.0
        // gives one of item 1101 and leaves the other nine slots unset.
        Table("StageData_C", StructReader.ReadStageDataArray, @"
            m_ID:u16 m_Name:u32 m_StageBranchId:u16 m_StageType:u8 m_Area:u8 m_StagePreface:u8 m_HardLevel:u8
            m_PosX:u16 m_PosY:u16 m_StageTypeToBigorSmall:u8 m_StageSign:u16 m_PreposStageSignOne:u16
            m_PreposStageSignTwo:u16 m_StageSignCount:u16 m_WhatNumberIsBigStage:u8 m_ChallengCount:u8
            m_StorySummary:u32 m_ArrayFriendOfWar:3*{m_ID:u16 m_AttrEffect:{kind:u8 value:u16}} m_StageLevel:u16
            m_LevelOfEnter:u16 m_Energy:u16 m_LimitTime:u16 m_FirstPresentType:u8 m_FirstPresentId:u32
            m_FirstPresentValue:u32 m_BonusRewardData:2*{kind:u8 parameters:2*u32}
            m_ArrayShareTresure:3*{kind:u8 parameters:2*u32} m_ArrayTresureInfo:10*{m_ID:u32 m_Count:u32}
            m_DeathFlag:u8 m_LoadingTip:u32 m_AdviceLevel:u32 m_PkSetting:u8 m_expertSetting:u8
            m_InternalHanggingSetting:u8 m_MaxDistantOfClose:u8 m_BattleUIInfo:u8 m_BUFF:u16 m_BossTextrue:u16
            m_DialogueID:u16 m_TroopHealthPoints:u32", @"
# m_ID m_Name m_StageBranchId(StageLogicData) m_StageType(EStage: 1 town, 2 quest, 5 new hand) ... (m_StageSign: the role flag set once cleared)
1 10001 1 1 m_StageLevel=1 m_LoadingTip=10201
102 10102 102 5 m_StageSign=2 m_DialogueID=1 m_StageLevel=1 m_LimitTime=300 m_MaxDistantOfClose=30 m_LoadingTip=10201 m_AdviceLevel=1
# chapter (WorldData) W's stages are W*1000 + 10*n + 1 (normal)
1011 10103 1011 2 m_HardLevel=1 m_WhatNumberIsBigStage=1 m_ChallengCount=5 m_StageTypeToBigorSmall=2 m_StageSign=3 m_PreposStageSignOne=2 m_StageSignCount=1 m_StageLevel=1 m_LevelOfEnter=1 m_Energy=6 m_LimitTime=300 m_MaxDistantOfClose=30 m_BonusRewardData.0.kind=Money m_BonusRewardData.0.parameters.1=100 m_BonusRewardData.1.kind=Exp m_BonusRewardData.1.parameters.1=30 m_ArrayTresureInfo.0.m_ID=1101 m_ArrayTresureInfo.0.m_Count=1 m_LoadingTip=10201 m_AdviceLevel=2 m_DialogueID=1
");
    }
}
