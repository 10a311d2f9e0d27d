public static partial class Tables
{
    // Rows that the start, login, create role, town and settings read.
    static void StartLoginTown()
    {
        // the system screen's frames (types 1, 4) and icons (2, 3: 3 for one gender), UISystem.CreateIconComponent
        Rows("HeadData_C", @"
1 1 0 0 1 0
2 2 0 0 2 0
3 3 1 0 3 0
4 3 2 0 4 0
");
        Rows("TextData_C", @"
248 ""等級 {0}""
50524 ""金葉不足""
50767 ""綁定帳號""
50765 ""綁定帳號可以保護你的遊戲資料，是否立即綁定？""
50766 ""立即綁定""
249 ""角色編號 {0}""
250 ""領獎編號 {0}""
253 ""{0}%""
261 ""登出""
262 ""客服""
263 ""禮物卡""
329 ""確定要登出並回到登入畫面嗎？""
379 ""帳號 {0} 的密碼""
437 ""目前分流：""
438 ""分流 ""
537 ""資源下載""
543 ""部分資源尚未下載，要現在下載嗎？""
539 ""Facebook""
540 ""推播通知""
2072 ""資源已全部下載""
2073 ""等級 {0} 才能開啟""
5166 ""世界地圖尚未開放""
10002 ""城市""
");
        // The city (Consts.CITY_PUZZLE_ID, entered from level 14), its six NPCs (Consts.CITY_UINPC_MAX), one screen each (the drum and its seller:
        // Tables.Society).
        Rows("StageData_C", @"
2 10002 2 1 m_StageLevel=1 m_LevelOfEnter=14 m_LoadingTip=10201
");
        Rows("StageLogicData_C", @"
2 1 2 1
");
        Plant(2, @"
StartPoint 1 0 """" 0 0 0 0
Npc 1 2014 """" -1000 0 1000 180
Npc 1 2015 """" -1000 0 1100 180
Npc 1 2003 """" -200 0 1000 180
Npc 1 2006 """" 200 0 1000 180
Npc 1 2010 """" 600 0 1000 180
Npc 1 2013 """" 0 0 -500 0
");
        // its gate's guard, who takes the role back to the town (EInterFaceKind.Town)
        Rows("NpcStageData_C", @"
2013 115 12204 0 Exchange mode=NoAttack faction=1 hpBarCount=1
");
        Rows("NpcData_C", @"
115 12204 true M_NPC_115 T_NPC_115 Man None icon=115 scale=100 radius=50 height=180 AIID=13 grow=103
");
        Rows("UINpcData_C", @"
13 2 200 200 200 0 100 0 100 Method=Town
");
    }
}
