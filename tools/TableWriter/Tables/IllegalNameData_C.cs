public static partial class Tables
{
    static void IllegalNameData_C()
    {
        // Text is a str field, so a refused name may be non-ASCII, as 管理員 is; the ids are u16.
        Table("IllegalNameData_C", StructReader.ReadIllegalNameDataArray, @"
            Id:u16 Text:str", @"
# Id Text (a name holding it is refused)
1 admin
2 GM
3 管理員
");
    }
}
