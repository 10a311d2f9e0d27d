public static partial class Tables
{
    static void HeroBox2Data_C()
    {
        // Material is the only str field; the row block is empty.
        Table("HeroBox2Data_C", DataReader.ReadGashaponKindDataTypeArray, @"
            Kind:u8 Illustrate:u32 Ensure:u32 Material:str", @"
");
    }
}
