public static partial class Tables
{
    static void VipData_C()
    {
        Table("VipData_C", StructReader.ReadVipDataArray, @"
            Id:u8 require:u32 freeGiftID:u16 buyGiftID:u16 buyGiftPrice:u16 buyWLFlagCount:u8 buyEnergyCount:u8
            buyCoinCount:u8 freeTicketNum:u8 PVPExtraCount:u8 freeRefineCount:u8 freeEnchantCount:u8
            resetMissionCount:u8 refreshSecretShopCount:u8 keep:u8 eventExtraCount:34*u8 buyCoinBaseValue:u16
            buyCoinMaxValue:u16 buyCoinRate:u8 missionRefreshCount:u8 secretShopExtraItem:u8
            GuildActivitySalaryAddtion:u8 flag:2*u8 description:u32", @"
# Id require freeGiftID buyGiftID buyGiftPrice buyWLFlagCount buyEnergyCount buyCoinCount ...
0 0 0 0 0 1 1 3 PVPExtraCount=2 buyCoinBaseValue=100 buyCoinMaxValue=100
1 100 0 0 0 2 2 5 PVPExtraCount=3 buyCoinBaseValue=100 buyCoinMaxValue=100 buyCoinRate=20 description=640201
");
    }
}
