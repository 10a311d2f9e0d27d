public static partial class Tables
{
    static void LeaderboardData_C()
    {
        // Events.cs's rows stop at ValueInfo and leave out StartTime and EndTime, both f64.
        Table("LeaderboardData_C", StructReader.ReadLeaderboardDataArray, @"
            Id:u8 group:u8 RankKind:u8 RankName:u32 RankInfo:u32 ValueInfo:u32 StartTime:f64 EndTime:f64", @"
");
    }
}
