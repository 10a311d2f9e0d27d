public static partial class Tables
{
    static void Organizebuilding_C()
    {
        // Read through DataReader.ReadBuildDataArray: twelve columns, Id to BuildStr, and no rows.
        Table("Organizebuilding_C", DataReader.ReadBuildDataArray, @"
            Id:u16 ChuldTab:u8 Kind:u8 LimitLv:u8 BuildLv:u8 NeedExp:u32 AttributesId:u16 BuildValue:u16
            BuildPicId:u32 MainAttribStr:u32 SecAttribStr:u32 BuildStr:u32", @"
");
    }
}
