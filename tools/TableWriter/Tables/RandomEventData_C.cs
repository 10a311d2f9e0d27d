public static partial class Tables
{
    static void RandomEventData_C()
    {
        // Three columns, the last a u32 eventString; no rows.
        Table("RandomEventData_C", StructReader.ReadRandomEventDataArray, @"
            id:u8 kind:u8 eventString:u32", @"
");
    }
}
