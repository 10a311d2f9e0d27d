public static partial class Tables
{
    // The arena: the activities up to the three arenas (CArenaData.CatchTableData and UIActivity read
    // the keys 1..N without a gap; 4-14 and 18 stay closed), the arenas' rank rewards, the screens' texts.
    static void Arena()
    {
        // The arena's stages: 54100 + 1..4 + five a mode (ProtocolController.Protocol_031_001), type 12
        // (EStage.Arena), the hard level naming the mode on UIBattle_PVP; one branch, its scene the
        // bamboo grove's and its placement the two sides' points, won when the other side is cleared.
        Rows("StageData_C", @"
54101 80040 54101 12 m_HardLevel=1 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54102 80040 54101 12 m_HardLevel=1 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54103 80040 54101 12 m_HardLevel=1 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54104 80040 54101 12 m_HardLevel=1 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54106 80040 54101 12 m_HardLevel=2 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54107 80040 54101 12 m_HardLevel=2 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54108 80040 54101 12 m_HardLevel=2 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54109 80040 54101 12 m_HardLevel=2 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54111 80040 54101 12 m_HardLevel=3 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54112 80040 54101 12 m_HardLevel=3 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54113 80040 54101 12 m_HardLevel=3 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
54114 80040 54101 12 m_HardLevel=3 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
");
        Rows("StageLogicData_C", @"
54101 1011 54101 1 SucceussRequirement=1 ContinueRequirement=1
");
        Plant(54101, @"
StartPoint 1 0 """" 0 0 0 0
EnemyPoint 1 0 """" 0 0 800 180
");
        Rows("PVPRewardData_C", @"
# ID ArenaMode RankOn RankDown SilverCount CashCount ArenaCoinCount (1 to 3: the three-, six- and nine-hero arenas, as UIArena_Reward reads them; each pay a box of UIArena_Award;
# ranks 1, 2 and 3 a row each, UIArena_Pool's three places)
1 1 1 1 250 50 100
2 1 2 2 200 20 60
3 1 3 3 180 10 40
4 1 4 10000 150 5 20
5 2 1 1 250 60 120
6 2 2 2 220 30 80
7 2 3 3 200 20 50
8 2 4 10000 180 5 30
9 3 1 1 250 80 150
10 3 2 2 240 40 100
11 3 3 3 220 30 70
12 3 4 10000 200 5 40
");
        // UIArena's purchases (5-90): a tries refill of each arena (ActivityData's UiSellId, in cash, five a day: the
        // dialog counts them against buyLimit), the challenge cooldown cleared (cash) and the opponents changed (silver,
        // the button's label).
        Rows("UISellData_C", @"
28 true Cash 50 0 5
29 true Cash 20
30 true Cash 50 0 5
31 true Cash 50 0 5
39 true Money 100
");
        // The cash and the arena coins as the award's boxes show them (RewardData.itemId).
        Rows("ItemData_C", @"
65402 80076 true ForValueUse 65402 stackLimit=9999 color=3 description=80076
65424 80077 true ForValueUse 65424 stackLimit=9999 color=2 description=80077
");
        Rows("TextData_C", @"
15015 ""三人比武""
80003 ""隊伍人數不足""
80004 ""比武隊伍的人數不足，請先編輯隊伍""
80008 ""比武尚未開放""
80014 ""比武商店""
80028 ""比武失敗，目前排名第{0}名""
80031 ""比武幣不足""
80042 ""挑戰冷卻 {0:00}:{1:00}""
80049 ""藍方""
80050 ""紅方""
80051 ""{0}的{1}擊敗了{2}的{3}""
80069 ""戰鬥中無法使用此功能""
15016 ""六人比武""
15017 ""九人比武""
80027 ""第{0}名""
# the cooldown's and tries' purchase boxes (UIArena.CatchStr: title, text with the price, the buy button, the other) and a change refused
80001 ""重置冷卻""
80002 ""是否花費{0}金葉重置挑戰冷卻時間？""
80005 ""購買挑戰次數""
80006 ""是否花費{0}金葉購買挑戰次數？（今日剩餘{1}/{2}）""
80043 ""今日購買次數已用完（{0}/{1}）""
700052 ""確定""
700053 ""取消""
700176 ""更換對手失敗""
80029 ""剩餘次數""
80039 ""未上榜""
80040 ""競技場""
80044 ""冠軍獎勵""
80045 ""名次獎勵""
80048 ""{0}級開啟""
80052 ""英雄不足""
80053 ""尚未開放""
80075 ""獲得獎勵""
80076 ""金葉""
80077 ""比武幣""
");
    }
}
