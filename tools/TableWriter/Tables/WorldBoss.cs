public static partial class Tables
{
    // The world boss (UIWorldBossHUD on the world map, UIBloody_Octagon): the weekday boss (WorldData type 5)
    // and the weekend boss (type 6), both on one model (M_WORLD_201, a placeholder); their troops are the StageCount
    // stages from StartStage, three a wave (MBloody_EnemyInfoSystem), each with its health (m_TroopHealthPoints).
    static void WorldBossRows()
    {
        Rows("WorldData_C", @"
5 310701 5 0 1500 0 1500 0 M_WORLD_201 T_STAGEBG_001 1 0 0 5201 3 310702
6 310701 6 0 1500 0 1500 0 M_WORLD_201 T_STAGEBG_001 1 0 0 5201 6 310702
");
        Rows("StageData_C", @"
5201 310711 1011 0 m_StorySummary=310717 m_LoadingTip=10201 m_TroopHealthPoints=30000
5202 310712 1011 0 m_StorySummary=310717 m_LoadingTip=10201 m_TroopHealthPoints=30000
5203 310713 1011 0 m_StorySummary=310717 m_LoadingTip=10201 m_TroopHealthPoints=50000
5204 310714 1011 0 m_StorySummary=310718 m_LoadingTip=10201 m_TroopHealthPoints=40000
5205 310715 1011 0 m_StorySummary=310718 m_LoadingTip=10201 m_TroopHealthPoints=40000
5206 310716 1011 0 m_StorySummary=310718 m_LoadingTip=10201 m_TroopHealthPoints=80000
");
        Rows("TextData_C", @"
310015 ""今日的八卦之場已結束""
310016 ""明日21:00再戰""
310017 ""八卦之場尚未開始""
310018 ""每日21:00開戰""
310701 ""八卦之場""
310702 ""世界王""
310711 ""青龍陣""
310712 ""白虎陣""
310713 ""八卦陣主""
310714 ""朱雀陣""
310715 ""玄武陣""
310716 ""八卦真主""
310717 ""八卦陣的先鋒，擊退他們！""
310718 ""八卦陣的主力，擊退他們！""
");
    }
}
