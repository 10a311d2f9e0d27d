public static partial class Tables
{
    // Issue 20's arena: the activities up to the three arenas (CArenaData.CatchTableData and UIActivity read
    // the keys 1..N without a gap; 4-14 and 18 stay closed), the arenas' rank rewards, the screens' texts.
    static void Arena()
    {
        Rows("ActivityData_C", @"
# Id available name activityKind requireLv timesLimit ...: the arenas (15-17, EActivityType.Arena3/6/9) open all day, no challenge cooldown
4 0 15004 Normal
5 0 15005 PVP
6 0 15006 Normal
7 0 15007 Normal
8 0 15008 Normal
9 0 15009 Normal
10 0 15010 Guild
11 0 15011 Normal
12 0 15012 Normal
13 0 15013 Normal
14 0 15014 Normal
15 1 15015 Arena 1 2 parameter.0=0 parameter.1=60 endHour=0 descriptionText=15115
16 1 15016 Arena 1 2 parameter.0=0 parameter.1=60 endHour=0 descriptionText=15116
17 1 15017 Arena 1 2 parameter.0=0 parameter.1=60 endHour=0 descriptionText=15117
18 0 15018 Normal
");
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
