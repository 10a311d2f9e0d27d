public static partial class Tables
{
    static void GuildActivityRewardData_C()
    {
        // The row block is empty here; Guild.cs's rows fill it, and row 22's Level 10 19 fills
        // conditionKind and condition's two u32s.
        Table("GuildActivityRewardData_C", StructReader.ReadGuildActivityRewardDataArray, @"
            id:u8 kind:u8 openTime:u8 conditionKind:u8 condition:2*u32 rewardData:4*{kind:u8 parameters:2*u32}
            icon:u32 rewardString:u32", @"
");
    }
}
