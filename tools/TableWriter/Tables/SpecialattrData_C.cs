public static partial class Tables
{
    static void SpecialattrData_C()
    {
        // Declares the layout of eight (kind, value) pairs a row, and gives no rows.
        Table("SpecialattrData_C", DataReader.ReadSpecialattrDataArray, @"
            Id:u16 SpecialWeaponsEffect:8*{kind:u16 value:u16}", @"
");
    }
}
