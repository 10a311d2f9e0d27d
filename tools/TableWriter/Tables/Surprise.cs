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
        Rows("MoneyRollData_C", @"
# Id Cost Basis Total
1 100 110 200
2 300 320 600
3 1000 1050 2000
");
        Rows("TextData_C", @"
611001 ""福利大派送""
611009 ""領取體力""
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
