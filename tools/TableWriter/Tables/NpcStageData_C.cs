public static partial class Tables
{
    static void NpcStageData_C()
    {
        // Each stage NPC points at an NpcData_C row by npcId and reuses its name text. 1001 and
        // 1002 point at enemies 101 and 102. 2001 to 2012 point at lobby NPCs 103 to 114, the ids
        // Plants places on stage 1. Rows give Id through rank by position, with rank as a name.
        // The enemies take mode ActiveAttack and faction 2; the lobby NPCs take NoAttack and
        // faction 1. Captain 1002 gets two health bars and levelCorrection 1.
        Table("NpcStageData_C", StructReader.ReadNpcStageDataArray, @"
            Id:u16 npcId:u16 name:u32 title:u32 rank:u8 rankAdd:u8 levelCorrection:u16 mode:u8
            appearMissionId:u16 appearMissionState:u8 disappearMissionId:u16 disappearMissionState:u8 faction:u8
            distributionRange:u16 distributionCount:u16 hpBarCount:u8 Clearance:u8 hpAlert:u32", @"
# Id npcId name title rank rankAdd levelCorrection mode ... faction distributionRange distributionCount hpBarCount
1001 101 12001 12101 Soldier levelCorrection=0 mode=ActiveAttack faction=2 hpBarCount=1
1002 102 12002 12102 Captain levelCorrection=1 mode=ActiveAttack faction=2 hpBarCount=2
2001 103 12003 12103 Exchange mode=NoAttack faction=1 hpBarCount=1
2002 104 12004 12104 Mission mode=NoAttack faction=1 hpBarCount=1
2003 105 12200 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2004 106 12201 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2005 107 12202 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2006 108 12203 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2007 109 12204 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2008 110 12205 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2009 111 12206 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2010 112 12207 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2011 113 12208 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2012 114 12209 0 Exchange mode=NoAttack faction=1 hpBarCount=1
");
    }
}
