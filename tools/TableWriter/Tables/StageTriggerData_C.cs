public static partial class Tables
{
    static void StageTriggerData_C()
    {
        // Declares the trigger layout: two flag bytes, a kind and two u32 parameters, with no
        // rows.
        Table("StageTriggerData_C", StructReader.ReadStageTriggerDataArray, @"
            Id:u16 functionFlag:2*u8 kind:u8 parameters:2*u32", @"
");
    }
}
