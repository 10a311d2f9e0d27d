public static partial class Tables
{
    static void OrganizeData_C()
    {
        // Layout with no rows; ActivityOpen holds two u8 values per row.
        Table("OrganizeData_C", StructReader.ReadOrganizeDataArray, @"
            GuildLv:u16 GuildDevelope:u32 GuildSecBossNum:u8 GuildMemberNum:u8 buschNum:u8 buschMaxNum:u8
            ActivityOpen:2*u8", @"
");
    }
}
