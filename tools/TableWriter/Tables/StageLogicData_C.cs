public static partial class Tables
{
    /// <summary>
    /// Declares the stage-logic table, with one row per phase of a stage.
    /// </summary>
    static void StageLogicData_C()
    {
        // SuccessBranch chains the phases: 102 goes on to 103 (phase 2, scene 103), and 1011 goes
        // on to 1012 (phase 2 in the same scene), both defined in StageRows. Row 1, the town, sets
        // only its first four fields.
        Table("StageLogicData_C", DataReader.ReadStageLogicDataArray, @"
            Id:u16 sceneId:u16 plantId:u16 phase:u16 LightMap:u8 cameraAngle:u8 cameraRotation:u16
            cameraDistance:u8 WideAngel:u8 music:u16 musicOfBoss:u16 MessageOfStart:u32 Animation:u16
            PhaseEffect:u16 PhaseParaOne:u32 PhaseParaTwo:u32 PhaseRequirement:u8 SucceussRequirement:u8
            SuccessParameter:u16 FailRequirement:u8 FailParameter:u16 ContinueRequirement:u8
            ContinueParameter:u16 BranchRequirement:u8 BranceParameter:u16 SuccessBranch:u16 FailBranch:u16
            AcomplishSign:u16", @"
# Id sceneId plantId phase ... MessageOfStart ... SuccessBranch FailBranch (0: the last phase)
1 0 1 1
102 102 102 1 MessageOfStart=10202 ContinueRequirement=1 SuccessBranch=103
1011 1011 1011 1 MessageOfStart=10202 ContinueRequirement=1 SuccessBranch=1012
");
    }
}
