public static partial class Tables
{
    // Issue 20's world map: one random event on it (WorldData type 2, EWorldMapObjType.RandomEvent), which the
    // game server stand-in opens as the daily event; the map's texts.
    static void WorldRows()
    {
        Rows("WorldData_C", @"
101 310601 2 0 500 0 500 0 M_WORLD_101 T_STAGEBG_001 1 0 0 0 0 310602
");
        Rows("TextData_C", @"
310005 ""已經是第一章了""
310006 ""已經是最後一章了""
310501 ""出現了新的事件！""
310504 ""這個事件尚未開啟""
310601 ""山賊出沒""
310602 ""江湖事件""
");
    }
}
