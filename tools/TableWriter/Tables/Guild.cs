public static partial class Tables
{
    // Issue 25's rows: the guild screens' texts, the guild levels (member cap, deputies, the reputation
    // an upgrade needs), and role levels 11-20 for a grown role (GameServer's "wanderer").
    static void Guild()
    {
        Rows("TextData_C", @"
510001 ""已加入幫會""
510008 ""幫會名稱已被使用""
510015 ""請輸入幫會名稱""
510017 ""幫會創建成功""
510019 ""你已被逐出幫會""
510022 ""幫會名稱最多六個字""
510023 ""簡介最多二十個字""
510039 ""幫主須先讓位才能退出幫會""
510063 ""編輯公告""
510064 ""閱讀公告""
510065 ""幫主""
510066 ""副幫主""
510067 ""幫眾""
510078 ""確定要退出幫會嗎？""
510108 ""幫主退出後幫會將解散，確定嗎？""
510116 ""留言最多四十個字""
510122 ""幫會名稱含有不能使用的字""
510183 ""你已經有幫會了""
");
        Rows("OrganizeData_C", @"
# GuildLv GuildDevelope GuildSecBossNum GuildMemberNum buschNum buschMaxNum ActivityOpen
1 0 1 20 1 1 1 0
2 1000 1 25 1 2 1 1
3 3000 2 30 2 2 1 1
");
        Rows("LVData_C", @"
11 102400 102400 80 80 30 0
12 120000 120000 80 80 30 0
13 140000 140000 82 82 31 0
14 160000 160000 82 82 31 0
15 180000 180000 84 84 32 0
16 200000 200000 84 84 32 0
17 220000 220000 86 86 33 0
18 240000 240000 86 86 33 0
19 260000 260000 88 88 34 0
20 280000 280000 88 88 34 0
");
    }
}
