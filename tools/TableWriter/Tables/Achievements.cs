public static partial class Tables
{
    // The achievements (UIFeats): the first tab's growth (the role's level) and companions (heroes) pages,
    // an achievement (Leve 0) or a title (Leve 1 and up) each; the game server stand-in marks one done (CompleteMark)
    // when the role meets it (GameServer.Achievement.cs) and pays it once (17-2, AwardMark); one not met links to its screen
    // (UILinkID, EUILink: 11 the heroes' overview, where they are recruited; 33 the chapters' screen, where levels are won).
    static void Achievements()
    {
        Rows("AchievementData_C", @"
# Id Seitch Hide ETab ChildTab ChildTabID Leve PicStr PicId Explanation Condition ConditionParamete UILinkID CompleteMark AwardMark Reward
1 1 0 Sky 1 550401 0 feat_1 550411 550421 Leve ConditionParamete.0=10 UILinkID=33 CompleteMark=2601 AwardMark=2651 Reward.0.kind=Money Reward.0.parameters.1=1000
2 1 0 Sky 1 550401 0 feat_1 550412 550421 Leve ConditionParamete.0=20 UILinkID=33 CompleteMark=2602 AwardMark=2652 Reward.0.kind=Item Reward.0.parameters.0=42101 Reward.0.parameters.1=2
3 1 0 Sky 1 550401 0 feat_1 550413 550421 Leve ConditionParamete.0=40 UILinkID=33 CompleteMark=2603 AwardMark=2653 Reward.0.kind=Money Reward.0.parameters.1=5000
4 1 0 Sky 2 550402 2 feat_2 550414 550422 Heronumber ConditionParamete.0=1 UILinkID=0 CompleteMark=2604 AwardMark=2654 Reward.0.kind=Money Reward.0.parameters.1=300
5 1 0 Sky 2 550402 0 feat_2 550415 550423 Heronumber ConditionParamete.0=4 UILinkID=11 CompleteMark=2605 AwardMark=2655 Reward.0.kind=Money Reward.0.parameters.1=400
");
        Rows("TextData_C", @"
550060 ""成就""
550046 ""{0}達成了成就【{1}·{2}】""
550065 ""達成成就：{0}""
550061 ""稱號""
550063 ""已佩戴""
550064 ""佩戴""
550401 ""成長""
550402 ""夥伴""
550411 ""初出茅廬""
550412 ""小有名氣""
550413 ""一代宗師""
550414 ""領袖""
550415 ""廣納賢才""
550421 ""等級達到{0}""
550422 ""擁有{0}名俠客""
550423 ""招募{0}名俠客""
");
    }
}
