public static partial class Tables
{
    static void RecallData_C()
    {
        Table("RecallData_C", DataReader.ReadRecallDataArray, @"
            ChapterID:u16 ChapterTitle:u32 ChapterName:u32 BackgroundSavePackName:str ChapterUnlockFlag:u16
            IsSharedFlag:u16 DialogData:25*{OpenFlag:u16 DialogName:u32 DialogID:u16} WarriorStory:4*u16
            ShareIconURL:str ShareMainTitle:u32 ShareSecondTitle:u32", @"
");
    }
}
