public static partial class Tables
{
    static void IndianaPageData_C()
    {
        // Open is a u8, not a bool; Indiana.cs writes 1 into it and uses TextIndex values 286-288.
        Table("IndianaPageData_C", StructReader.ReadIndianaPageDataArray, @"
            ID:u8 Open:u8 MainKind:u8 SubKind:u8 TextIndex:u32", @"
");
    }
}
