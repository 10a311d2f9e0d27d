public static partial class Tables
{
    static void RandomTable_C()
    {
        Table("RandomTable_C", DataReader.ReadRandomDataArray, @"
            ID:u16 Value:u16", @"
");
    }
}
