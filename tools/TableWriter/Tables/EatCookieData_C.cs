public static partial class Tables
{
    static void EatCookieData_C()
    {
        Table("EatCookieData_C", StructReader.ReadEatCookieDataArray, @"
            id:u8 isOpen:u8 kind:u8 stringID:u32 startTime:u8 endTime:u8", @"
");
    }
}
