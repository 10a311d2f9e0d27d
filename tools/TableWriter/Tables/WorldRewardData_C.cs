public static partial class Tables
{
    static void WorldRewardData_C()
    {
        // Each row holds a RewardKind, a ranking span from upper to lower bound, and three amounts
        // stored as u32.
        Table("WorldRewardData_C", DataReader.ReadWorldRewardDataArray, @"
            ID:u16 RewardKind:u8 RankingUpperBound:u16 RankingLowerBound:u16 SilverMoneyAmount:u32
            GoldMoneyAmount:u32 BattleAchievementToken:u32", @"
");
    }
}
