public static partial class Tables
{
    static void MallData_C()
    {
        // Only the mall table's 23 columns are set here, with no rows; Shop's Rows call supplies
        // the goods, giving the first fourteen columns by position.
        Table("MallData_C", StructReader.ReadMallDataArray, @"
            id:u16 open:u8 kind:u8 itemId:u32 itemNum:u32 storeTypeStr:u8 sortOrder:u16 itemTag:u8
            limitedType:u8 limitedTimes:u16 limitDayBuyFlag:u16 buyLimitType:u8 buyLimitLevel:u8 costType:u8
            anotherItemId:u32 originPrice:u32 discountPrice:u32 monthCardPrice:u32 saleType:u8 startTime:f64
            endTime:f64 showCount:u8 SaleCycleDay:u8", @"
");
    }
}
