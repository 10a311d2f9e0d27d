public static partial class Tables
{
    static void HeroBoxData_C()
    {
        // HeroOnSale is one braced group of two f64 dates and a u16 Price; no rows follow.
        Table("HeroBoxData_C", DataReader.ReadGashaponItemDataTypeArray, @"
            ID:u8 Kind:u8 ItemID:u16 ItemRank:u8 Ensure:u8 Reveal:u8 HeroOnSale:{OnSaleDate:f64 ShelvesDate:f64
            Price:u16}", @"
");
    }
}
