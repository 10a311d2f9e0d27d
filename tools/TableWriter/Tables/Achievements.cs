public static partial class Tables
{
    // The achievements (issue 26, UIFeats): the first tab's growth (the role's level) and companions (heroes) pages,
    // an achievement (Leve 0) or a title (Leve 1 and up) each; the game server stand-in marks one done (CompleteMark)
    // when the role meets it (GameServer.Achievement.cs) and pays it once (17-2, AwardMark); one not met links to its screen
    // (UILinkID, EUILink: 11 the heroes' overview, where they are recruited).
    static void Achievements()
    {
        Rows("AchievementData_C", @"
# Id Seitch Hide ETab ChildTab ChildTabID Leve PicStr PicId Explanation Condition ConditionParamete UILinkID CompleteMark AwardMark Reward
1 1 0 Sky 1 550401 0 feat_1 550411 550421 Leve ConditionParamete.0=10 UILinkID=0 CompleteMark=2601 AwardMark=2651 Reward.0.kind=Money Reward.0.parameters.1=1000
2 1 0 Sky 1 550401 0 feat_1 550412 550421 Leve ConditionParamete.0=20 UILinkID=0 CompleteMark=2602 AwardMark=2652 Reward.0.kind=Item Reward.0.parameters.0=42101 Reward.0.parameters.1=2
3 1 0 Sky 1 550401 0 feat_1 550413 550421 Leve ConditionParamete.0=40 UILinkID=0 CompleteMark=2603 AwardMark=2653 Reward.0.kind=Money Reward.0.parameters.1=5000
4 1 0 Sky 2 550402 2 feat_2 550414 550422 Heronumber ConditionParamete.0=1 UILinkID=0 CompleteMark=2604 AwardMark=2654 Reward.0.kind=Money Reward.0.parameters.1=300
5 1 0 Sky 2 550402 0 feat_2 550415 550423 Heronumber ConditionParamete.0=4 UILinkID=11 CompleteMark=2605 AwardMark=2655 Reward.0.kind=Money Reward.0.parameters.1=400
");
        Rows("TextData_C", @"
550060 ""Achievement""
550061 ""Title""
550063 ""Worn""
550064 ""Wear""
550401 ""Growth""
550402 ""Companions""
550411 ""Novice""
550412 ""Journeyman""
550413 ""Master""
550414 ""Captain""
550415 ""Recruiter""
550421 ""Reach level {0}""
550422 ""Have {0} heroes""
550423 ""Recruit up to {0} heroes""
");
    }
}
