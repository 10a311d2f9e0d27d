public static partial class Tables
{
    static void MoneyRollData_C()
    {
        // Four columns and no rows: a u8 Id and three u16 values.
        Table("MoneyRollData_C", StructReader.ReadMoneyRollDataArray, @"
            Id:u8 Cost:u16 Basis:u16 Total:u16", @"
");
    }
}
