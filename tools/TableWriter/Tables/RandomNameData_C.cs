public static partial class Tables
{
    static void RandomNameData_C()
    {
        Table("RandomNameData_C", StructReader.ReadRandomNameDataArray, @"
            groupIndex:u8 combineName:bool lastName:str firstNameBoySingle:str firstNameGirlSingle:str
            firstNameBoyDouble:str firstNameGirlDouble:str", @"
");
    }
}
