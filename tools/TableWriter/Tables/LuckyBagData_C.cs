public static partial class Tables
{
    static void LuckyBagData_C()
    {
        Table("LuckyBagData_C", StructReader.ReadLuckyBagDataArray, @"
            Id:u16 name:u32 available:bool kind:u8 broadcastIndex:u8 rewards:20*{kind:u8 parameters:2*u32}", @"
");
    }
}
