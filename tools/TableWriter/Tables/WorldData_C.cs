public static partial class Tables
{
    static void WorldData_C()
    {
        Table("WorldData_C", DataReader.ReadWorldDataArray, @"
            ID:u16 AreaName:u32 Type:u8 AreaPreface:u8 Coord_X:u16 Coord_Y:u16 Coord_Z:u16 Rotate_Y:u16
            ModelName:str StageBGName:str LevelLimit:u16 PrefaceSign:u16 StarLimit:u16 StartStage:u16
            StageCount:u8 ChaptersStr:u32", @"
");
    }
}
