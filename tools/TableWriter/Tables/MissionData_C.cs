public static partial class Tables
{
    static void MissionData_C()
    {
        // Lays out the mission table. Its rows come from Missions, which sets Parametric and
        // Reward by index path.
        Table("MissionData_C", StructReader.ReadMissionDataArray, @"
            Id:u16 Seitch:u8 Type:u8 Name:u32 Explanation:u32 Sort:u8 Reset:u8 FlagId:u16 Condition:u8
            Parametric:3*u32 Reward:{kind:u8 parameters:2*u32} Fraction:u8 GoUI:u8 ICon:str", @"
");
    }
}
