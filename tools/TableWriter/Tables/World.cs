public static partial class Tables
{
    // The world map: one random event on it (WorldData type 7, ERandomEventType.DailyLimited), which the
    // game server stand-in opens as the daily event; the map's texts.
    static void WorldRows()
    {
        Rows("WorldData_C", @"
101 310601 7 0 500 0 500 0 M_WORLD_101 T_STAGEBG_001 1 0 0 5101 0 310602
");
        // The event's stage (type 8, EStage.WorldRandomEvent: ended by 10-62): the bamboo grove's branch, its energy, rewards and summary
        // as UIWorldRandomEventInfo shows them.
        Rows("StageData_C", @"
5101 310601 1011 8 m_StorySummary=310603 m_StageLevel=1 m_LevelOfEnter=1 m_Energy=6 m_LimitTime=300 m_MaxDistantOfClose=30 m_BonusRewardData.0.kind=Money m_BonusRewardData.0.parameters.1=200 m_ArrayTresureInfo.0.m_ID=1101 m_ArrayTresureInfo.0.m_Count=1 m_LoadingTip=10201 m_AdviceLevel=2
");
        Rows("TextData_C", @"
2029 ""建議等級 {0}""
2123 ""需要{0}顆星才能前往""
2274 ""隊伍平均等級 {0}""
2377 ""{0}擔任隊長""
310005 ""已經是第一章了""
310006 ""已經是最後一章了""
310501 ""出現了新的事件！""
310504 ""這個事件尚未開啟""
310601 ""山賊出沒""
310602 ""江湖事件""
310603 ""竹林裡山賊攔路，擊退他們！""
");
    }
}
