public static partial class Tables
{
    // The count in front is that of the lines; the reader makes a record of each ten (levels of one Id),
    // so rows come ten at a time, each with its Id. (Read back row by row only while there are none.)
    static void EnchantingData_C()
    {
        Table("EnchantingData_C", DataReader.ReadEnchantingDataArray, @"
            Id:u8 LV:u8 Effect:4*u16 Exp:u16", @"
");
    }
}
