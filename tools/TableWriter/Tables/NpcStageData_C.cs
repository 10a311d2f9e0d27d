public static partial class Tables
{
    static void NpcStageData_C()
    {
        Table("NpcStageData_C", StructReader.ReadNpcStageDataArray, @"
            Id:u16 npcId:u16 name:u32 title:u32 rank:u8 rankAdd:u8 levelCorrection:u16 mode:u8
            appearMissionId:u16 appearMissionState:u8 disappearMissionId:u16 disappearMissionState:u8 faction:u8
            distributionRange:u16 distributionCount:u16 hpBarCount:u8 Clearance:u8 hpAlert:u32", @"
");
    }
}
