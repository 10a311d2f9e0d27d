public static partial class Tables
{
    /// <summary>
    /// Declares VIP levels 0 and 1 and builds VIP 1's two gift bags in the item, lucky-bag and text
    /// tables.
    /// </summary>
    static void VipData_C()
    {
        // Row 1 requires 100 and raises buyWLFlagCount and buyEnergyCount from level 0's 1 to 2,
        // and buyCoinCount from 3 to 5. eventExtraCount is 34 bytes, all unset here.
        Table("VipData_C", StructReader.ReadVipDataArray, @"
            Id:u8 require:u32 freeGiftID:u16 buyGiftID:u16 buyGiftPrice:u16 buyWLFlagCount:u8 buyEnergyCount:u8
            buyCoinCount:u8 freeTicketNum:u8 PVPExtraCount:u8 freeRefineCount:u8 freeEnchantCount:u8
            resetMissionCount:u8 refreshSecretShopCount:u8 keep:u8 eventExtraCount:34*u8 buyCoinBaseValue:u16
            buyCoinMaxValue:u16 buyCoinRate:u8 missionRefreshCount:u8 secretShopExtraItem:u8
            GuildActivitySalaryAddtion:u8 flag:2*u8 description:u32", @"
# Id require freeGiftID buyGiftID buyGiftPrice buyWLFlagCount buyEnergyCount buyCoinCount ...
0 0 0 0 0 1 1 3 PVPExtraCount=2 buyCoinBaseValue=100 buyCoinMaxValue=100
1 100 41301 41302 50 2 2 5 PVPExtraCount=3 buyCoinBaseValue=100 buyCoinMaxValue=100 buyCoinRate=20 description=640201
");
        // VIP 1's gifts (UIDeposit's two frames: freeGiftID, and buyGiftID for buyGiftPrice cash), lucky bags that the bag opens.
        Rows("ItemData_C", @"
41301 941301 true LuckyBag 41301 stackLimit=99 color=Blue effects.0.kind=41301 effects.1.kind=1 description=941311
41302 941302 true LuckyBag 41302 stackLimit=99 color=Purple effects.0.kind=41302 effects.1.kind=1 description=941312
");
        // Each bag's id matches its item, whose effects.0.kind points here. Bag 41301 lists two of
        // item 41001 and Money 1000, and bag 41302 lists two of item 41101 and five of item 33016.
        Rows("LuckyBagData_C", @"
41301 941301 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=41001 rewards.0.parameters.1=2 rewards.1.kind=Money rewards.1.parameters.1=1000
41302 941302 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=41101 rewards.0.parameters.1=2 rewards.1.kind=Item rewards.1.parameters.0=33016 rewards.1.parameters.1=5
");
        // Items and bags share the names 941301 and 941302, and descriptions 941311 and 941312
        // spell out the bag contents, so they must change with the rows above.
        Rows("TextData_C", @"
941301 ""VIP1禮包""
941302 ""VIP1特惠禮包""
941311 ""內含2個體力丹與1000銀兩。""
941312 ""內含2個一階攻擊寶石與5個強化石。""
");
    }
}
