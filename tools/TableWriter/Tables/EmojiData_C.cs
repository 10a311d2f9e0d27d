public static partial class Tables
{
    static void EmojiData_C()
    {
        // Each record is an id and a string name, and no rows are given.
        Table("EmojiData_C", StructReader.ReadEmojiDataArray, @"
            Id:u16 name:str", @"
");
    }
}
