public static partial class Tables
{
    static void IAGold_C()
    {
        // growingData is eight groups of Gold, LuckybagID and Num, each a u16, before the single
        // u8 sortOrder; the row block is empty.
        Table("IAGold_C", StructReader.ReadIAGoldDataArray, @"
            Id:u8 buyFlag:u8 prePaidKind:u8 currency:u8 price:u16 immediatelyCash:u16 icon:u16 titleID:u32
            beforeBuyContentID:u32 afterBuyContentID:u32 feedbackPic:u16 buyLevelLimit:u8
            growingData:8*{Gold:u16 LuckybagID:u16 Num:u16} sortOrder:u8", @"
");
    }
}
