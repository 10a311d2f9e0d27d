public static partial class Tables
{
    // The drinking contest: the four heroes at its tables (UIActivity_Pinjiu.PinjiuGame.m_HeroNpcId), on the blank model.
    static void PinjiuRows()
    {
        Rows("NpcData_C", @"
25049 0 true M_NPC_25049 T_NPC_25049 Man None icon=25049 scale=100 radius=45 height=165 grow=103
25050 0 true M_NPC_25050 T_NPC_25050 Man None icon=25050 scale=100 radius=45 height=165 grow=103
25051 0 true M_NPC_25051 T_NPC_25051 Woman None icon=25051 scale=100 radius=45 height=165 grow=103
25052 0 true M_NPC_25052 T_NPC_25052 Big None icon=25052 scale=100 radius=45 height=165 grow=103
");
        // Its titles (UIStar_Activities, the reward reply counts those that the best combo reaches), hidden from the feats screen.
        Rows("AchievementData_C", @"
41 1 1 None 0 0 1 feat_1 0 0 WineFraction ConditionParamete.0=5 UILinkID=0 CompleteMark=2611 AwardMark=2661
42 1 1 None 0 0 2 feat_1 0 0 WineFraction ConditionParamete.0=10 UILinkID=0 CompleteMark=2612 AwardMark=2662
43 1 1 None 0 0 3 feat_1 0 0 WineFraction ConditionParamete.0=20 UILinkID=0 CompleteMark=2613 AwardMark=2663
");
    }
}
