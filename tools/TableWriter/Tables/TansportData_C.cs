public static partial class Tables
{
    static void TansportData_C()
    {
        // Only the layout is set here; TransportRows adds runs 1 to 3, and each reward there is a
        // kind with its amount in parameters.1.
        Table("TansportData_C", DataReader.ReadTansportDataArray, @"
            Id:u16 available:bool MissionSrtId:u32 OpenLevel:u8 NpcIconAry:4*u16 NpcTotalFP:u32 PointHeroId:u16
            PointSuggestFP:u16 PointMaxFP:u16 TansportHour:u8 TansportMin:u8 RewardDataAry:5*{kind:u8
            parameters:2*u32}", @"
");
    }
}
