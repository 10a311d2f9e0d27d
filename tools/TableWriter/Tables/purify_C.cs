public static partial class Tables
{
    static void purify_C()
    {
        // Weights holds five u8 values, and WashPracticeValue repeats a {Value, Weights} pair 148
        // times.
        Table("purify_C", DataReader.ReadPurifyDataArray, @"
            Id:u16 Value:u8 BasisValue:u16 MaxValue:u16 Weights:5*u8 WashPracticeValue:148*{Value:u16
            Weights:u8}", @"
");
    }
}
