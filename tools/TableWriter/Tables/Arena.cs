public static partial class Tables
{
    // Issue 20's arena: the activities up to the three arenas (CArenaData.CatchTableData and UIActivity read
    // the keys 1..N without a gap; 4-14 and 18 stay closed), the arenas' rank rewards, the screens' texts.
    static void Arena()
    {
        Rows("PVPRewardData_C", @"
# ID ArenaMode RankOn RankDown SilverCount CashCount ArenaCoinCount
1 3 1 1 0 50 100
2 3 2 3 0 20 60
3 3 4 10000 200 0 20
4 6 1 1 0 60 120
5 6 2 3 0 30 80
6 6 4 10000 220 0 30
7 9 1 1 0 80 150
8 9 2 3 0 40 100
9 9 4 10000 250 0 40
");
        Rows("TextData_C", @"
15015 ""三人比武""
15016 ""六人比武""
15017 ""九人比武""
80027 ""第{0}名""
80029 ""剩餘次數""
80039 ""未上榜""
80040 ""競技場""
80048 ""{0}級開啟""
80052 ""英雄不足""
80053 ""尚未開放""
80075 ""獲得獎勵""
");
    }
}
