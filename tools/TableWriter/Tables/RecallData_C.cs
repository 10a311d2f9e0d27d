public static partial class Tables
{
    static void RecallData_C()
    {
        Table("RecallData_C", DataReader.ReadRecallDataArray, @"
            ChapterID:u16 ChapterTitle:u32 ChapterName:u32 BackgroundSavePackName:str ChapterUnlockFlag:u16
            IsSharedFlag:u16 DialogData:25*{OpenFlag:u16 DialogName:u32 DialogID:u16} WarriorStory:4*u16
            ShareIconURL:str ShareMainTitle:u32 ShareSecondTitle:u32", @"
# ChapterID ChapterTitle ChapterName BackgroundSavePackName (a page of RecordEditorData) ChapterUnlockFlag (stage 1011's, 1021's sign) IsSharedFlag
1 29001 29002 BG_9001_1 3 1239 DialogData.0.OpenFlag=3 DialogData.0.DialogName=29005 DialogData.0.DialogID=1 ShareMainTitle=29001 ShareSecondTitle=29002
2 29003 29004 BG_9001_2 4 1240 ShareMainTitle=29003 ShareSecondTitle=29004
");
        Rows("TextData_C", @"
144 ""回憶錄""
2322 ""此章節尚未開啟""
2323 ""首次分享可獲得獎勵！""
29001 ""第一章""
29002 ""初入江湖""
29003 ""第二章""
29004 ""風雲再起""
29005 ""初見""
29006 ""江湖路遠""
10509 ""江湖往事都記在武林記實裡，去找劉老頭聽聽吧！""
10510 ""翻開武林記實。""
10511 ""點一下第一章。""
10512 ""點一下記事，重溫當時的對話。""
10513 ""點一下畫，放大來看。""
10514 ""點一下分享，把這一頁分享給朋友。""
");
        // The town's lesson of the record (RookieGuideMgr's Record_01_FindNpc to _06_ShareToFB, 64-69: from level 7
        // the camera goes to the old man, then the record opens, its first chapter, its first record's dialogue, the
        // page enlarged and shared), one flag; chapter 1's record is the first stage's dialogue (DialogData 1).
        Rows("RookieGuideData_C", @"
64 64 GuideKind=MGirlDialog MaskAlpha=128 DialogIfo.0.Context.ContextID=10509 NextLessonID=65
65 64 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10510 NextLessonID=66
66 64 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10511 NextLessonID=67
67 64 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10512 NextLessonID=68
68 64 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10513 NextLessonID=69
69 64 GuideKind=ArrowDialog MaskAlpha=64 DialogIfo.0.Context.ContextID=10514
");
    }
}
