public static partial class Tables
{
    static void TextData_C()
    {
        Table("TextData_C", StructReader.ReadUseTextDataArray, @"
            idx:u32 text:str", @"
");
    }
}
