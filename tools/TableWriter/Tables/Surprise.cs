public static partial class Tables
{
    // Issue 26's surprise page (UIWelfare_Surprise) and issue 27's money tree on it: the first purchase's row (MainKind 1,
    // no gift bag: it needs a deposit), the money tree's row (Id 2, which ReadMallEventData takes), the tree's three
    // stages (cost, least and most given back) and the texts that the page and the tree show.
    static void SurpriseRows()
    {
        Rows("MallEventData_C", @"
# Id Open MainKind Days TargetKind TargetNum welfaredata TagKind TagID
1 true 1 0 0 0 TagID=1205
2 true 7 0 0 0 TagID=10455
");
        // The growth funds (UIWelfare_Surprise's Btn_7 and Btn_8, Welfare_Surprise.m_Primary and m_Advanced; prePaidKind 3,
        // which the top-up screen leaves out): bought with deposited cash, their eight gifts by level.
        Rows("IAGold_C", @"
# Id buyFlag prePaidKind currency price ...
10 10 3 2 1150 0 0 611008 sortOrder=10 growingData.0.Gold=100 growingData.0.LuckybagID=41002 growingData.0.Num=1 growingData.1.Gold=200 growingData.1.LuckybagID=41002 growingData.1.Num=2 growingData.2.Gold=300 growingData.2.LuckybagID=41002 growingData.2.Num=3 growingData.3.Gold=400 growingData.3.LuckybagID=41002 growingData.3.Num=4 growingData.4.Gold=500 growingData.4.LuckybagID=41002 growingData.4.Num=5 growingData.5.Gold=600 growingData.5.LuckybagID=41002 growingData.5.Num=6 growingData.6.Gold=700 growingData.6.LuckybagID=41002 growingData.6.Num=7 growingData.7.Gold=800 growingData.7.LuckybagID=41002 growingData.7.Num=8
11 11 3 2 3000 0 0 611010 sortOrder=11 growingData.0.Gold=100 growingData.0.LuckybagID=41002 growingData.0.Num=1 growingData.1.Gold=200 growingData.1.LuckybagID=41002 growingData.1.Num=2 growingData.2.Gold=300 growingData.2.LuckybagID=41002 growingData.2.Num=3 growingData.3.Gold=400 growingData.3.LuckybagID=41002 growingData.3.Num=4 growingData.4.Gold=500 growingData.4.LuckybagID=41002 growingData.4.Num=5 growingData.5.Gold=600 growingData.5.LuckybagID=41002 growingData.5.Num=6 growingData.6.Gold=700 growingData.6.LuckybagID=41002 growingData.6.Num=7 growingData.7.Gold=800 growingData.7.LuckybagID=41002 growingData.7.Num=8
");
        Rows("MoneyRollData_C", @"
# Id Cost Basis Total
1 100 110 200
2 300 320 600
3 1000 1050 2000
");
        Rows("TextData_C", @"
611001 ""福利大派送""
611008 ""成長基金""
611009 ""領取體力""
611010 ""成長基金+""
611049 ""領取""
611176 ""等級達到即可領取""
611196 ""購買基金""
611210 ""花費 1150 儲值金葉購買成長基金？""
611048 ""體力領取成功""
611053 ""獲得 {0} 金葉""
611054 ""當日儲值 {0} 金葉可搖一次，至少得 {1} 金葉""
611055 ""搖錢樹已搖完""
611059 ""體力已滿，無法領取""
611164 ""每日三餐""
611165 ""準時領取體力""
611204 ""還可搖出 {0} 金葉""
611207 ""搖一搖""
611208 ""當日儲值金額不足""
611209 ""本階段需儲值 {0}""
611216 ""當日已儲值 {0}""
");
    }
}
