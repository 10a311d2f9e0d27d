using System.Linq;

// Rows of the shop's jobs: the mall's goods, the interface sales with the gashapon's kinds and items, the
// top-up packs and the VIP levels, the items they sell and the texts their screens show.
public static partial class Tables
{
    static void Shop()
    {
        // Permanent goods on sale from 2020 to 2099; cost type 1 money, 2 cash; limit 1 a day per flag.
        Rows("MallData_C", @"
# id open kind itemId itemNum storeTypeStr sortOrder itemTag limitedType limitedTimes limitDayBuyFlag buyLimitType buyLimitLevel costType ...
1 1 0 1101 5 1 1 2 0 0 0 0 0 2 originPrice=60 startTime=43831 endTime=73050
2 1 0 1301 1 1 2 3 0 0 0 0 0 2 originPrice=200 startTime=43831 endTime=73050
3 1 0 1101 1 2 1 7 1 2 1 0 0 1 originPrice=300 startTime=43831 endTime=73050
4 1 0 33037 1 2 2 2 0 0 0 0 0 1 originPrice=100 startTime=43831 endTime=73050
5 1 0 1401 10 2 3 0 0 0 0 0 0 1 originPrice=5000 startTime=43831 endTime=73050
6 1 0 1102 1 3 1 0 3 1 0 0 0 1 originPrice=150 startTime=43831 endTime=73050
");
        // Interface sales by EUISell: stamina and energy (1, 3) for cash, once a day as VIP 0's buyWLFlagCount and
        // buyEnergyCount allow; the gashapon's draws (4-12: legend box with cash, hero and tael boxes with money).
        Rows("UISellData_C", @"
# Id available currency price formulaId buyLimit
1 true Cash 50 0 1
# silver for cash (UIBuy_interface): the nth of the day at formula 291's price, as many a day as the VIP level's buyCoinCount
2 true Cash 0 291 0
3 true Cash 50 0 1
4 true Cash 280
5 true Cash 2500
6 true Cash 100
7 true Money 200
8 true Money 1800
9 true Money 100
10 true Money 100
11 true Money 900
12 true Money 50
# the limited sale of level 26 (Consts.Sale_PurchaseID 63)
63 true Money 600
");
        // The limited sale's lucky bag (Consts.Sale_LuckyBagID 681): eight hero box coupons and seven more goods, the eight UISale shows.
        Rows("LuckyBagData_C", @"
681 922681 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=33037 rewards.0.parameters.1=8 rewards.1.kind=Item rewards.1.parameters.0=1101 rewards.1.parameters.1=5 rewards.2.kind=Item rewards.2.parameters.0=1102 rewards.2.parameters.1=3 rewards.3.kind=Item rewards.3.parameters.0=1201 rewards.3.parameters.1=1 rewards.4.kind=Item rewards.4.parameters.0=1301 rewards.4.parameters.1=1 rewards.5.kind=Item rewards.5.parameters.0=1401 rewards.5.parameters.1=10 rewards.6.kind=Item rewards.6.parameters.0=33036 rewards.6.parameters.1=1 rewards.7.kind=Item rewards.7.parameters.0=1103 rewards.7.parameters.1=2
");
        Rows("HeroBox2Data_C", @"
# Kind Illustrate Ensure (the box page's draws left to the guarantee) Material
VipBox 620016 620060 ""BOX_01""
HeroBox 620017 620061 ""BOX_02""
TaelBox 620018 0 ""BOX_03""
");
        // 36 items a kind, as the draw's board holds: the legend box (kind 1) the two heroes' cards only, the hero box goods and the
        // cards, the tael box (3) goods and experience pills. Ensure: the items that a box's tenth draw since its last guarantee
        // gives (the first of each card in the legend and hero boxes; UIGashapon's hint names them).
        ushort[] prizes = { 1101, 1102, 1201, 1301, 1401, 43001, 1101, 1102, 1201, 43002, 1301, 1401 };
        ushort[] taels = { 1101, 1102, 1201, 1301, 1401, 33003 };
        Rows("HeroBoxData_C", string.Join("\n", Enumerable.Range(0, 108).Select(i =>
            (i + 1) + " " + (i / 36 + 1) + " " + (i < 36 ? 43001 + i % 2 : i < 72 ? prizes[i % 12] : taels[i % 6]) + " 1 "
            + (i == 0 || i == 1 || i == 41 || i == 45 ? 1 : 0) + " " + (i % 36 < 5 ? 1 : 0))));
        Rows("IAGold_C", @"
# Id buyFlag prePaidKind currency price immediatelyCash icon titleID beforeBuyContentID afterBuyContentID feedbackPic ... sortOrder
1 0 0 2 3 60 1 640110 640111 640112 1 sortOrder=1
2 1 0 2 15 330 2 640113 640114 640115 3 sortOrder=2
");
        // VIP levels 2-15 (0 and 1 are the start's rows): what they ask, their gifts, the merchant's extra goods, silver's
        // purchases a day (buyCoinCount) with their silver per cash (buyCoinBaseValue) and a crit's chance in percent
        // (buyCoinRate) and extra percent (buyCoinMaxValue).
        Rows("VipData_C", string.Join("\n", Enumerable.Range(2, 14).Select(i =>
            i + " " + (i * i * 100) + " 1101 1301 " + (i * 50) + " buyCoinCount=" + (3 + 2 * i) + " buyCoinBaseValue=100 buyCoinMaxValue=100 buyCoinRate=20"
            + " secretShopExtraItem=" + (i < 3 ? 0 : 2) + " description=" + (640200 + i))));
        // silver's price (EUISell.BuySilver): 20 cash more for each purchase of the day (20, 40, 60, ...)
        Rows("FormulaData_C", @"
291 2 0 20
");
        Rows("ItemData_C", @"
# Id name available kind icon ...: the gashapon's coupons, the first two heroes' tokens (42000 + id) and cards
33036 923036 true Passive icon=33036 stackLimit=99 color=3
33037 923037 true Passive icon=33037 stackLimit=99 color=2
42002 942002 true HeroOrder icon=42002 stackLimit=999 color=2 description=14209
43001 943001 true Hero icon=43001 stackLimit=1 color=3
43002 943002 true Hero icon=43002 stackLimit=1 color=3
");
        Rows("TextData_C", @"
139 ""儲值""
610002 ""金葉商城""
610003 ""銀兩商城""
610004 ""神秘商店""
610005 ""幫會商店""
610019 ""花費{0}金葉刷新神秘商店的商品？""
610020 ""刷新商店""
610021 ""使用{0}個許願石刷新神秘商店的商品？""
610024 ""免費刷新神秘商店的商品？""
610025 ""今日刷新次數已用完，需要許願石才能刷新""
610026 ""沒有許願石，無法刷新""
611061 ""{0} 後刷新商品""
611215 ""購買成功""
620014 ""再開一次{0}""
620023 ""再抽一次""
620025 ""再抽十次""
701047 ""使用傳說寶箱券""
701048 ""使用俠客寶箱券""
620037 ""VIP 1 以上才能購買俠客""
620038 ""購買成功，今日剩餘次數：{0}/{1}""
620045 ""{0}開啟了{1}，獲得{2}""
621066 ""購買VIP禮包""
621084 ""花費{0}金葉購買VIP{1}禮包？""
621079 ""購買失敗，錯誤碼：""
621082 ""VIP禮包購買成功，道具已送到背包""
621083 ""已購買過此VIP禮包""
621120 ""花費{0}金葉購買？""
621121 ""儲值金葉：{0}""
621122 ""贈送金葉：{0}""
622033 ""開啟{1}必得{0}""
622035 ""背包中沒有開啟所需的道具""
622042 ""幫貢""
622043 ""比武幣""
622045 ""道具使用成功""
640001 ""購買銀兩""
640006 ""使用""
640007 ""獲得""
640013 ""購買{0}次""
640014 ""取消""
640025 ""金葉不足""
640027 ""花費{0}金葉購買{1}銀兩""
640075 ""VIP購買有機會暴擊，獲得更多銀兩""
640095 ""最高{0}倍暴擊""
640101 ""今日到期""
52257 ""體力已滿，仍要購買體力嗎？""
38897 ""幫貢不足""
21053 ""今日購買次數已達上限""
50628 ""VIP特權""
50629 ""VIP {0} 才能使用此功能，是否前往儲值？""
52204 ""前往儲值""
50535 ""VIP等級不足，無法使用此功能""
50966 ""此物品目前無法使用""
610016 ""剩餘：{0}""
610017 ""已售完""
610018 ""已購買""
611214 ""已達購買次數上限""
612007 ""無法再持有更多此道具""
612017 ""剩餘{0}小時{1}分""
620013 ""傳說寶箱僅限VIP會員開啟""
620016 ""傳說寶箱""
620048 ""首次十連抽必得傳說俠客""
620049 ""首次十連抽必得稀有俠客""
620041 ""十連抽必得{0}或{1}""
620042 ""十連抽必得{0}""
620039 ""卡片""
620040 ""信物""
620043 ""碎片""
620017 ""俠客寶箱""
620018 ""交流寶箱""
620050 ""今日抽取次數已達上限""
620060 ""再抽{0}次，必得保底俠客""
620061 ""再抽{0}次，必得保底物品""
621078 ""道具已送到你的背包""
621080 ""VIP等級不足""
621129 ""金葉不足""
622040 ""金葉""
622041 ""銀兩""
640003 ""今日剩餘次數：{0}/{1}""
640004 ""取消""
640005 ""購買""
640008 ""前往儲值""
640009 ""今日購買次數已用完""
640010 ""提升VIP等級可增加次數""
640012 ""購買精力""
640017 ""花費{0}金葉購買{1}點體力""
640020 ""花費{0}金葉購買{1}點精力""
640024 ""購買體力""
640096 ""等級{0}開放購買精力""
640076 ""金葉不足""
640077 ""金葉不足，是否前往儲值？""
640078 ""銀兩不足""
640079 ""銀兩不足，是否前往取得？""
640105 ""儲值完成""
640110 ""60金葉""
640111 ""購物用的金葉""
640112 ""購物用的金葉""
640113 ""月卡""
640114 ""330金葉，之後每日再得10金葉""
640115 ""生效中""
700120 ""此道具已不在販售中""
923036 ""傳說寶箱優惠券""
923037 ""俠客寶箱優惠券""
942002 ""槍客信物""
943001 ""劍客""
943002 ""槍客""
922681 ""八抽禮包""
622039 ""購買""
621076 ""已購買""
622265 ""{0}銀兩""
622266 ""限定禮包已過期""
622267 ""限定""
622268 ""禮包""
622278 ""花費{0}銀兩購買{1}？""
622287 ""價值1600銀兩""
622288 ""價值16000銀兩""
622289 ""價值60000銀兩""
" + string.Join("\n", Enumerable.Range(2, 14).Select(i => (640200 + i) + " \"VIP " + i + "：神秘商店" + (6 + (i < 3 ? 0 : 2)) + "件商品\"")));
    }
}
