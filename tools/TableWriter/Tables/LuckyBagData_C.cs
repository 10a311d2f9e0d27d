public static partial class Tables
{
    /// <summary>
    /// Lays out the lucky bag table: twenty reward slots, each holding a kind and two u32
    /// parameters.
    /// </summary>
    static void LuckyBagData_C()
    {
        // Rows give the first five columns by position, then fill slots by index path; bag 2 sets
        // slots 0-2, and its Money slot sets only parameters.0.
        Table("LuckyBagData_C", StructReader.ReadLuckyBagDataArray, @"
            Id:u16 name:u32 available:bool kind:u8 broadcastIndex:u8 rewards:20*{kind:u8 parameters:2*u32}", @"
# Id name available kind broadcastIndex rewards (kind parameters.0 parameters.1)
1 14005 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=1101 rewards.0.parameters.1=3 rewards.1.kind=Money rewards.1.parameters.0=500
2 14012 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=1103 rewards.0.parameters.1=2 rewards.1.kind=Item rewards.1.parameters.0=1301 rewards.1.parameters.1=1 rewards.2.kind=Money rewards.2.parameters.0=2000
");
    }
}
