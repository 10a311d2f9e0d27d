public static partial class Tables
{
    static void AchievementData_C()
    {
        // Only the layout is given here; the rows come from Achievements' Rows call on the same
        // table name.
        Table("AchievementData_C", StructReader.ReadAchievementDataArray2, @"
            Id:u16 Seitch:u8 Hide:u8 ETab:u8 ChildTab:u8 ChildTabID:u32 Leve:u8 PicStr:str PicId:u32
            Explanation:u32 Condition:u8 ConditionParamete:4*u32 UILinkID:u8 CompleteMark:u16 AwardMark:u16
            Reward:3*{kind:u8 parameters:2*u32}", @"
");
    }
}
