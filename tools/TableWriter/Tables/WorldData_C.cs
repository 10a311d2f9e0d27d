public static partial class Tables
{
    static void WorldData_C()
    {
        // The single row gives all 16 columns in schema order: ID 1, AreaName 10302, Type 1
        // (chapter), StartStage 1011, StageCount 2, ChaptersStr 10301; rows in World.cs and
        // WorldBoss.cs follow this order.
        Table("WorldData_C", DataReader.ReadWorldDataArray, @"
            ID:u16 AreaName:u32 Type:u8 AreaPreface:u8 Coord_X:u16 Coord_Y:u16 Coord_Z:u16 Rotate_Y:u16
            ModelName:str StageBGName:str LevelLimit:u16 PrefaceSign:u16 StarLimit:u16 StartStage:u16
            StageCount:u8 ChaptersStr:u32", @"
# ID AreaName Type(1: chapter) AreaPreface Coord_X Coord_Y Coord_Z Rotate_Y ModelName StageBGName LevelLimit PrefaceSign StarLimit StartStage StageCount ChaptersStr
1 10302 1 0 0 0 0 0 M_WORLD_001 T_STAGEBG_001 1 0 0 1011 2 10301
");
    }
}
