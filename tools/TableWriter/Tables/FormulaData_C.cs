public static partial class Tables
{
    static void FormulaData_C()
    {
        Table("FormulaData_C", StructReader.ReadFormulaDataArray, @"
            Id:u16 formulaNo:u8 A:u16 B:u16 C:u16 D:u16 E:u16", @"
");
    }
}
