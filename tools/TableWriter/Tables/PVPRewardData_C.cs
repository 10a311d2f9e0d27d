public static partial class Tables
{
    static void PVPRewardData_C()
    {
        // Read through StructReader.ReadArenaRewardDataArray; rank bounds and three reward counts,
        // no rows.
        Table("PVPRewardData_C", StructReader.ReadArenaRewardDataArray, @"
            ID:u16 ArenaMode:u8 RankOn:u16 RankDown:u16 SilverCount:u32 CashCount:u32 ArenaCoinCount:u32", @"
");
    }
}
