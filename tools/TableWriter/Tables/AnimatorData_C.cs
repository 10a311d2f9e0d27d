public static partial class Tables
{
    static void AnimatorData_C()
    {
        // Each record holds ten pairs of hit and total times after its approach time.
        Table("AnimatorData_C", StructReader.ReadAnimatorDataArray, @"
            Id:u16 approachTime:u16 attackTime:10*{hitTime:u16 totalTime:u16}", @"
");
    }
}
