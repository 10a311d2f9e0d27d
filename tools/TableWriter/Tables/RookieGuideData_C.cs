public static partial class Tables
{
    static void RookieGuideData_C()
    {
        // Lesson layout with no rows here. RecallData_C adds lessons 64-69 through Rows, each
        // setting DialogIfo.0's text by path and naming its successor in NextLessonID.
        Table("RookieGuideData_C", DataReader.ReadRookieGuideDataTypeArray, @"
            LessonID:u16 LessonFlagID:u16 Condition:3*{Kind:u8 Value_1:u16 Value_2:u16} SoundID:u16 GuideKind:u8
            MotionID:u8 MaskAlpha:u8 DialogIfo:3*{Arrow:{Rotation:u16 FromPosX:u16 FromPosY:u16 ToPosX:u16
            ToPosY:u16 Duration:u8} Context:{ContextID:u32 ContentPosX:u16 ContentPosY:u16}} NextLessonID:u16", @"
");
    }
}
