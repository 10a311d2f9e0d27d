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
        // The guild activities' rows, read by place (id - 1): 1 the teacher, 22 the salary (its level),
        // 31-34 the gathering's lucky bags and 35-38 its exp and money by how many gathered.
        Rows("GuildActivityRewardData_C", @"
1 0 0 0 0 0
2 0 0 0 0 0
3 0 0 0 0 0
4 0 0 0 0 0
5 0 0 0 0 0
6 0 0 0 0 0
7 0 0 0 0 0
8 0 0 0 0 0
9 0 0 0 0 0
10 0 0 0 0 0
11 0 0 0 0 0
12 0 0 0 0 0
13 0 0 0 0 0
14 0 0 0 0 0
15 0 0 0 0 0
16 0 0 0 0 0
17 0 0 0 0 0
18 0 0 0 0 0
19 0 0 0 0 0
20 0 0 0 0 0
21 0 0 0 0 0
22 0 0 0 10 0
23 0 0 0 0 0
24 0 0 0 0 0
25 0 0 0 0 0
26 0 0 0 0 0
27 0 0 0 0 0
28 0 0 0 0 0
29 0 0 0 0 0
30 0 0 0 0 0
31 0 0 0 5 9 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=1
32 0 0 0 10 19 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=2
33 0 0 0 20 29 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=3
34 0 0 0 30 45 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=4
35 0 0 0 5 9 rewardData.0.kind=Money rewardData.0.parameters.1=5
36 0 0 0 10 19 rewardData.0.kind=Money rewardData.0.parameters.1=10
37 0 0 0 20 29 rewardData.0.kind=Money rewardData.0.parameters.1=15
38 0 0 0 30 45 rewardData.0.kind=Money rewardData.0.parameters.1=20
39 0 0 0 0 0
40 0 0 0 0 0
41 0 0 0 0 0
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
