public static partial class Tables
{
    static void MCGold_C()
    {
        // Declares twelve columns, from Id to sortOrder, and gives no rows.
        Table("MCGold_C", StructReader.ReadMCGoldDataArray, @"
            Id:u8 buyFlag:u8 prePaidKind:u8 currency:u8 price:u16 getGold:u16 icon:u16 itemName:u32
            BeforeBuyDescription:u32 AfterBuyDescription:u32 bonusTag:u16 sortOrder:u8", @"
");
    }
}
