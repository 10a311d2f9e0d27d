public static partial class Tables
{
    // Rows that the start, login, create role, town and settings (issue 18) read.
    static void StartLoginTown()
    {
        // the create-role screen's two models (UICreateRole.Load3DModel: 5012 the man, 5013 the woman)
        Rows("NpcData_C", @"
5012 12005 true A01 A01 Man None icon=5012 scale=100 radius=50 height=180
5013 12006 true A02 A02 Woman None icon=5013 scale=100 radius=50 height=170
");
        // the activities, keyed 1 to 19 without a gap (ActivityRedDot reads key i+1 for each of the table's rows):
        // the role data's end reads the guild's build and continue events' and 19's opening level (Role.Send_20_060,
        // Twenty.SendSteelTodayScore) and sends the drinking game's id (UIActivity_DrinkWineData.GetPinJinData);
        // the others stay closed; the guild's kind is kept out of the 18 red-dot counts (Role.ActivityRedPoint)
        Rows("ActivityData_C", @"
1 activityKind=Guild requireLv=20
2 activityKind=Guild requireLv=20
3
4 requireLv=99
5 requireLv=99
6 requireLv=99
7 requireLv=99
8 requireLv=99
9 requireLv=99
10 requireLv=99
11 requireLv=99
12 requireLv=99
13 requireLv=99
14 requireLv=99
15 requireLv=99
16 requireLv=99
17 requireLv=99
18 requireLv=99
19 activityKind=Guild requireLv=20
");
        // the system screen's frames (types 1, 4) and icons (2, 3: 3 for one gender), UISystem.CreateIconComponent
        Rows("HeadData_C", @"
1 1 0 0 1 0
2 2 0 0 2 0
3 3 1 0 3 0
4 3 2 0 4 0
");
        Rows("TextData_C", @"
248 ""等級 {0}""
249 ""角色編號 {0}""
250 ""領獎編號 {0}""
261 ""登出""
329 ""確定要登出並回到登入畫面嗎？""
379 ""帳號 {0} 的密碼""
437 ""目前分流：""
438 ""分流 ""
2072 ""資源已全部下載""
2073 ""等級 {0} 才能進城""
5166 ""世界地圖尚未開放""
12005 ""少俠""
12006 ""女俠""
440015 ""小提示：點選敵人即可攻擊""
440016 ""小提示：每天登入可領取獎勵""
440017 ""小提示：俠客升級後可學習新技能""
440018 ""小提示：裝備強化可提升戰力""
440019 ""小提示：體力每隔一段時間會回復""
440020 ""小提示：加入幫會可參加幫會活動""
440021 ""小提示：完成任務可獲得經驗與銀兩""
440022 ""小提示：好友可以互相贈送體力""
440023 ""小提示：競技場每天都有獎勵""
440024 ""小提示：福袋中可能開出稀有道具""
440025 ""小提示：寶石可以鑲嵌在裝備上""
440026 ""小提示：精力用於挑戰特殊關卡""
440027 ""小提示：商店每天會刷新商品""
440028 ""小提示：俠客的星級越高能力越強""
440029 ""小提示：陣型會影響戰鬥的勝負""
440030 ""小提示：城鎮中可以和其他玩家相遇""
440031 ""小提示：系統設定中可以調整音量""
440032 ""小提示：成就可以換取稱號""
440033 ""小提示：參加活動有機會獲得大獎""
440034 ""小提示：記得常常回來看看公告""
");
    }
}
