public static partial class Tables
{
    static void NpcData_C()
    {
        Table("NpcData_C", DataReader.ReadNpcDataArray, @"
            Id:u16 name:u32 available:bool ModelName:str MaterialName:str AnimatorIndex:u8 Weapon:u8 icon:u16
            scale:u16 radius:u16 height:u16 approach:u8 approachParticle:u16 chaseDistance:u16 AIID:u16
            AIIntervalTime:u16 MoveIntervalTime:u16 moveSpeed:u16 NormalSkill:u16 ActiveSkills:5*u16
            PassiveSkills:2*u16 SkillMultiple:u16 grow:u16 ResistFlag:u16 ResistRate:u8 ImmuneFlag:u16
            ImmuneRate:u8 Score:u16", @"
");
    }
}
