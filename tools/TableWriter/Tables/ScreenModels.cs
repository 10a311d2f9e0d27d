public static partial class Tables
{
    // The NPC models that screens show by a fixed NpcData id: the login award's host (UILoginAward.Get3DModel:
    // 5011 for a man's role, 5020 for a woman's), the mall's shopkeeper (UIMall.Init3DModel: 5002) and a plunder's
    // duel when fought again (UIIndianaSingleRunReward.Query_ModelID: 5030 a man, 5031 a woman).
    static void ScreenModels()
    {
        Rows("NpcData_C", @"
5002 0 true M_NPC_5002 T_NPC_5002 Man None icon=5002 scale=100 radius=50 height=180
5011 0 true M_NPC_5011 T_NPC_5011 Man None icon=5011 scale=100 radius=50 height=180
5020 0 true M_NPC_5020 T_NPC_5020 Woman None icon=5020 scale=100 radius=45 height=165
5030 0 true M_NPC_5030 T_NPC_5030 Man None icon=5030 scale=100 radius=50 height=180
5031 0 true M_NPC_5031 T_NPC_5031 Woman None icon=5031 scale=100 radius=45 height=165
");
    }
}
