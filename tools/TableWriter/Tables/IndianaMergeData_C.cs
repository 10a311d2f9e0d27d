public static partial class Tables
{
    static void IndianaMergeData_C()
    {
        // materialData has six slots of materialID and num; Indiana.cs's two maps fill three and
        // two of them.
        Table("IndianaMergeData_C", StructReader.ReadIndianaMergeDataArray, @"
            ID:u16 MainKind:u8 SubKind:u8 ItemID:u16 materialData:6*{materialID:u16 num:u8} ItemDescribe:u32", @"
");
    }
}
