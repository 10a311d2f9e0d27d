public static partial class Tables
{
    static void IllegalNameData_C()
    {
        Table("IllegalNameData_C", StructReader.ReadIllegalNameDataArray, @"
            Id:u16 Text:str", @"
");
    }
}
