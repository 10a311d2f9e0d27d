public static partial class Tables
{
    static void LVupData_C()
    {
        // countUp holds six u32s, and nextLvOpen and curLvOpen hold four each; the row block is
        // empty.
        Table("LVupData_C", StructReader.ReadLVUpDataArray, @"
            level:u16 levelStarStr:u32 countUp:6*u32 nextLvOpen:4*u32 curLvOpen:4*u32", @"
");
    }
}
