public static partial class Tables
{
    // The transport (the escort): two runs open from level 30 (a short one that a three-hero team
    // wins and a long one beyond its fighting power) and one from level 40; the screen's texts.
    static void TransportRows()
    {
        Rows("TansportData_C", @"
# Id available MissionSrtId OpenLevel NpcIconAry(4) NpcTotalFP PointHeroId PointSuggestFP PointMaxFP TansportHour TansportMin RewardDataAry(5)
1 true 550141 30 NpcIconAry.0=1001 NpcIconAry.1=1001 NpcIconAry.2=1002 NpcTotalFP=1000 PointHeroId=1 PointSuggestFP=40 PointMaxFP=80 TansportMin=1 RewardDataAry.0.kind=Money RewardDataAry.0.parameters.1=300 RewardDataAry.1.kind=Exp RewardDataAry.1.parameters.1=100
2 true 550142 30 NpcIconAry.0=1002 NpcIconAry.1=1002 NpcTotalFP=500 PointHeroId=2 PointSuggestFP=200 PointMaxFP=400 TansportMin=2 RewardDataAry.0.kind=Money RewardDataAry.0.parameters.1=800
3 true 550143 40 NpcIconAry.0=1002 NpcTotalFP=900 PointHeroId=3 TansportHour=1 RewardDataAry.0.kind=Money RewardDataAry.0.parameters.1=1500
");
        // Experience as a reward shows as this item (RewardData.itemId).
        Rows("ItemData_C", @"
65400 550145 true ForValueUse 65400 stackLimit=9999 description=550145
");
        // The cart on the screen (UITransport.CreatUIModel), on the blank model.
        Rows("NpcData_C", @"
5034 550144 true M_NPC_5034 T_NPC_5034 Man None icon=5034 scale=100 radius=45 height=165 grow=103
");
        Rows("TextData_C", @"
550071 ""可運送""
550072 ""運送中""
550073 ""已完成""
550075 ""剩餘運送次數：{0}""
550078 ""遇劫機率：{0}%""
550080 ""派遣中""
550084 ""鏢車轆轆，一路向西。""
550085 ""前方山路崎嶇，小心慢行。""
550086 ""鏢師們輪流守夜。""
550087 ""遠處似有人影晃動。""
550088 ""過了這座橋便是驛站。""
550089 ""天色已晚，就地紮營。""
550090 ""鏢旗迎風，無人敢擋。""
550091 ""山賊聞風而逃。""
550092 ""補給充足，士氣高昂。""
550093 ""目的地就在前方。""
550117 ""{0}時{1}分""
550122 ""推薦""
550123 ""{0}:{1}:{2}""
550124 ""對手戰力：{0}""
550130 ""請先編輯隊伍""
550131 ""隊伍資料有誤""
550141 ""護送糧草""
550142 ""押送官銀""
550143 ""鏢送玉璽""
550144 ""鏢車""
550145 ""經驗""
");
    }
}
