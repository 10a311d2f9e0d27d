public static partial class Tables
{
    static void DailyLoginReward_C()
    {
        // startTime and endTime are 8-byte doubles, and no rows follow, so only the layout is
        // declared.
        Table("DailyLoginReward_C", StructReader.ReadLoginRewareDataArray, @"
            Id:u16 kind:u8 activityId:u32 activityTab:u32 activityHint:u32 startTime:f64 endTime:f64 days:u16
            rewardData:{kind:u8 parameters:2*u32} vipLevel:u8", @"
");
    }
}
