public static partial class Tables
{
    static void RecallData_C()
    {
        Table("RecallData_C", DataReader.ReadRecallDataArray, @"
            ChapterID:u16 ChapterTitle:u32 ChapterName:u32 BackgroundSavePackName:str ChapterUnlockFlag:u16
            IsSharedFlag:u16 DialogData:25*{OpenFlag:u16 DialogName:u32 DialogID:u16} WarriorStory:4*u16
            ShareIconURL:str ShareMainTitle:u32 ShareSecondTitle:u32", @"
# ChapterID ChapterTitle ChapterName BackgroundSavePackName (a page of RecordEditorData) ChapterUnlockFlag (stage 1011's, 1021's sign) IsSharedFlag
1 29001 29002 BG_9001_1 3 1239 DialogData.0.OpenFlag=3 DialogData.0.DialogName=29005
2 29003 29004 BG_9001_2 4 1240
");
        Rows("TextData_C", @"
144 ""回憶錄""
2322 ""此章節尚未開啟""
29001 ""第一章""
29002 ""初入江湖""
29003 ""第二章""
29004 ""風雲再起""
29005 ""初見""
29006 ""江湖路遠""
");
    }
}
