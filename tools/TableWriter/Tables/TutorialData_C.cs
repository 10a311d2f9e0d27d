public static partial class Tables
{
    static void TutorialData_C()
    {
        Table("TutorialData_C", StructReader.ReadTutorialDataArray, @"
            ID:u8 Kind:u8 Name:u32 IsOpen:bool Content_Terms:u32 Content_Award:u32 Content:u32", @"
");
    }
}
