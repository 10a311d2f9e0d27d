public static partial class Tables
{
    static void DirtywordData_C()
    {
        // Each row is an id followed by an unquoted one-word string.
        Table("DirtywordData_C", StructReader.ReadIllegalNameDataArray, @"
            Id:u16 Text:str", @"
# Id Text (masked in chat)
1 混蛋
");
    }
}
