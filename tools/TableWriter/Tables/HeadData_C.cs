public static partial class Tables
{
    static void HeadData_C()
    {
        // Read by DataReader, not StructReader; the row block is empty.
        Table("HeadData_C", DataReader.ReadHeadIconDataTypeArray, @"
            ID:u8 Type:u8 Option:u8 Limit:u32 IconNo:u16 Function:u32", @"
");
    }
}
