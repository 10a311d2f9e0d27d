public static partial class Tables
{
    static void intensify_C()
    {
        // Each row carries a fixed run of 101 u16 values in eachLvValue.
        Table("intensify_C", DataReader.ReadIntensifyDataArray, @"
            id:u16 valueType:u8 eachLvValue:101*u16", @"
");
    }
}
