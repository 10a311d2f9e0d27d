// Rows of the bag's jobs: the items a new role starts with (GameServer.Item.cs), the lucky
// bag they open, the recipe that merges the scraps, and their names.
public static partial class Tables
{
    /// <summary>
    /// Adds rows to six tables that refer to each other by id. Item 41002 opens lucky bag 41002,
    /// which yields 41006 scraps. Those scraps and the 41101 gems name their merge results 41007
    /// and 41102 in equipNextLevelItem. The items' names and descriptions are TextData ids defined
    /// at the end of the method.
    /// </summary>
    static void BagRows()
    {
        // Id, name, available, kind and icon are positional; the other fields are set by name.
        // Both lucky bags name bag 41002 in effects.0.kind, and their effects.1.kind is 1 and 30,
        // the second matching the level-30 text of 941103. A text id need not follow its item id:
        // 41008 uses 941010, 33016 uses 941009, and both gems share description 941111. The merge
        // results carry their own id as equipMergeID.
        Rows("ItemData_C", @"
            # Id name available kind icon modelType stackLimit ...
            41001 941001 true Tonic 1 stackLimit=99 effects.1.kind=0 effects.1.value=20 description=941101
            41002 941002 true LuckyBag 2 stackLimit=99 effects.0.kind=41002 effects.1.kind=1 description=941102
            41003 941003 true LuckyBag 2 stackLimit=99 effects.0.kind=41002 effects.1.kind=30 description=941103
            41004 941004 true Normal 3 stackLimit=99 price=150 description=941104 tip.0=1011
            41005 941005 true SellMoney 4 stackLimit=99 price=40 effects.0.kind=1 effects.0.value=40 description=941105
            41006 941006 true NotCaptureScrap 5 stackLimit=99 price=10 equipNextLevelItem=41007 description=941106
            41007 941007 true Sword 6 stackLimit=1 price=500 color=Blue equipMergeID=41007 enchantValueID=1 description=941107
            41008 941010 true Sword 6 stackLimit=1 price=800 color=Purple description=941110
            41101 941011 true Gem 9 stackLimit=99 price=100 color=Green effects.0.kind=1 effects.0.value=10 effects.0.refinedID=1 equipNextLevelItem=41102 description=941111
            41102 941012 true Gem 9 stackLimit=99 price=300 color=Blue effects.0.kind=1 effects.0.value=25 effects.0.refinedID=2 equipMergeID=41102 description=941111
            33016 941009 true Stone 7 stackLimit=999 price=10 description=941109
            # money as a reward shows as this item (RewardData.itemId)
            65401 941008 true ForValueUse 65401 stackLimit=9999 description=941108
        ");
        // Weapons and other gear each use a pair of ids, so changing one cost means editing both
        // rows of its pair.
        Rows("FormulaData_C", @"
            # strengthening a level (MEquipment.SendStrengthen): money and stones, weapons 235/236, other gear 283/284
            235 2 100 100
            236 1 1
            283 2 80 80
            284 1 1
            # enchanting (UIEnchanting): silver and gold for the experience
            298 2 0 1
            299 2 0 1
        ");
        // Key 13 sells bag room for 50 cash and, unlike the arena refills, gives no fifth or sixth
        // value.
        Rows("UISellData_C", @"
            # more room in the bag (EUISell.BuyBagSpace), for cash
            13 true Cash 50
        ");
        // GetAll with two rewards yields three 41006 scraps (Item: id in parameters.0, count in
        // parameters.1) and 300 silver (Money: amount in parameters.1), as text 941102 states.
        Rows("LuckyBagData_C", @"
            # Id name available kind broadcastIndex rewards
            41002 941002 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=41006 rewards.0.parameters.1=3 rewards.1.kind=Money rewards.1.parameters.1=300
        ");
        // Merge 41007 takes five 41006 scraps and 200 money, the five that scrap text 941106 asks
        // for, while 41102 takes two 41101 gems and 100. Only materialData index 1 is set in each
        // row.
        Rows("MergeData_C", @"
            # id itemId itemStrId btnShowType materialData
            41007 41007 941007 0 materialData.1.materialID=41006 materialData.1.num=5 compositeMoney=200
            41102 41102 941012 0 materialData.1.materialID=41101 materialData.1.num=2 compositeMoney=100
        ");
        // Each row is an id and a quoted string. The 9410xx names and 9411xx descriptions belong
        // to the items above, and the {0} and {1} placeholders are filled in by the screens that
        // show them.
        Rows("TextData_C", @"
            941001 ""體力丹""
            700022 ""{0}已達持有上限""
            700024 ""獲得{0}點好感度""
            700067 ""等級不足，無法使用此道具""
            700068 ""已達上限，無法使用此道具""
            700058 ""背包已滿""
            700059 ""背包空間不足，請擴充背包或出售物品""
            700061 ""前往背包""
            700122 ""使用{0}擴充背包？""
            700029 ""效果：""
            50908 ""金""
            50909 ""木""
            50910 ""水""
            50911 ""火""
            50912 ""土""
            700094 ""此道具無法直接使用""
            700106 ""此物品沒有合成配方""
            440001 ""點擊物品可查看詳細資訊""
            941002 ""紅包""
            941003 ""長老紅包""
            941004 ""玉珮""
            941005 ""鏽銅錢""
            941006 ""劍之碎片""
            941007 ""精鋼劍""
            941008 ""銀兩""
            941009 ""強化石""
            941010 ""紫電劍""
            941011 ""一階攻擊寶石""
            941012 ""二階攻擊寶石""
            941101 ""回復20點體力。""
            941102 ""內含3個劍之碎片與300銀兩。""
            941103 ""30級方可開啟。""
            941104 ""可賣得150銀兩。""
            941105 ""雜物：可賣得40銀兩。""
            941106 ""集滿5個可合成精鋼劍。""
            941107 ""以碎片合成的劍。""
            941108 ""江湖通用的貨幣。""
            941109 ""強化裝備所需的材料。""
            941110 ""可鑲嵌一顆寶石的劍。""
            941111 ""鑲嵌於裝備上可增加攻擊。""
            # the bag's labels and messages
            118 ""分解""
            127 ""詳情""
            154 ""背包 ""
            199 ""出售""
            200 ""合成""
            201 ""使用""
            217 ""花費""
            218 ""擁有：{0}""
            1027 ""銀兩""
            700021 ""獲得{0}銀兩！""
            700050 ""獲得{0}個洗練石！""
            700100 ""背包擴充成功！""
            700023 ""使用了{0}，尚餘{1}個。""
            700026 ""合成成功！""
            700027 ""合成材料不足""
            700032 ""銀兩不足""
            700055 ""出售所有雜物，可得""
            700066 ""此物品無法出售""
            700096 ""第{0}章""
            700099 ""此物品無法合成""
            700146 ""碎片不足，無法合成""
            700182 ""等級不足，無法開啟""
            700060 ""擴充背包""
            700062 ""花費{0}金葉擴充背包？""
            700124 ""背包已達上限""
            # the gems' slots and messages (EquipGem, MGem)
            700158 ""不可裝備相同類型的寶石""
            610022 ""開啟了{0}""
            622026 ""請選擇開啟數量""
            622030 ""請選擇使用數量""
            622031 ""開啟後隨機獲得以下其中一項：""
            622032 ""開啟後獲得以下所有物品：""
            622046 ""道具使用失敗""
            622047 ""獲得{0} x{1}""
        ");
    }
}
