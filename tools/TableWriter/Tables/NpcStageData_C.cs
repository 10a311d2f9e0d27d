public static partial class Tables
{
    static void NpcStageData_C()
    {
        Table("NpcStageData_C", StructReader.ReadNpcStageDataArray, @"
            Id:u16 npcId:u16 name:u32 title:u32 rank:u8 rankAdd:u8 levelCorrection:u16 mode:u8
            appearMissionId:u16 appearMissionState:u8 disappearMissionId:u16 disappearMissionState:u8 faction:u8
            distributionRange:u16 distributionCount:u16 hpBarCount:u8 Clearance:u8 hpAlert:u32", @"
# Id npcId name title rank rankAdd levelCorrection mode ... faction distributionRange distributionCount hpBarCount
1001 101 12001 12101 Soldier levelCorrection=0 mode=ActiveAttack faction=2 hpBarCount=1
1002 102 12002 12102 Captain levelCorrection=1 mode=ActiveAttack faction=2 hpBarCount=2
2001 103 12003 12103 Exchange mode=NoAttack faction=1 hpBarCount=1
2002 104 12004 12104 Mission mode=NoAttack faction=1 hpBarCount=1
");
    }
}
