public static partial class Tables
{
    static void UISellData_C()
    {
        // price is a signed i32; WashRows adds sales 40 and 41, both at price 0.
        Table("UISellData_C", StructReader.ReadUISellDataArray, @"
            Id:u16 available:bool currency:u8 price:i32 formulaId:u16 buyLimit:u8", @"
");
    }
}
