public static partial class Tables
{
    static void MergeData_C()
    {
        // Recipe layout with no rows: four material slots, each a u16 id and a u8 count.
        Table("MergeData_C", StructReader.ReadMergeDataArray, @"
            id:u16 itemId:u16 itemStrId:u32 btnShowType:u8 materialData:4*{materialID:u16 num:u8}
            compositeMoney:u32", @"
");
    }
}
