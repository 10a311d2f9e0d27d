public static partial class Tables
{
    static void MallEventData_C()
    {
        // Mall event layout with no rows. welfaredata holds six pairs of item id and count, and
        // five title text columns follow the f64 times.
        Table("MallEventData_C", StructReader.ReadMallEventDataArray, @"
            Id:u16 Open:bool MainKind:u8 Days:u8 TargetKind:u8 TargetNum:u32 welfaredata:6*{Item_ID:u16
            Item_Count:u16} TagKind:u16 TagID:u16 StartTime:f64 EndTime:f64 TitleID_Str1:u32 TitleID_Str2:u32
            TitleID_Str3:u32 TitleID_Str4:u32 TitleID_Str5:u32 ServerID:u8", @"
");
    }
}
