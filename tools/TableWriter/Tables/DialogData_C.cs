public static partial class Tables
{
    static void DialogData_C()
    {
        // Only the nine-field layout is given; the row text is empty.
        Table("DialogData_C", StructReader.ReadDialogDataArray, @"
            m_ID:u16 m_Caller:u8 m_NpcDataID:u16 m_Name:u32 m_Color:u8 m_Content:u32 m_NextDialog:u16
            m_AudioID:u16 m_ClearModel:u8", @"
");
    }
}
