public static partial class Tables
{
    static void StatusData_C()
    {
        // Status 1, the one that skill 1002 puts on its enemy, has IsGood false and group 1. It
        // takes its duration from formula 4 and shows icon 1 at priority 1; the rest is unset.
        Table("StatusData_C", DataReader.ReadStatusDataArray, @"
            Id:u16 IsGood:bool GroupID:u16 ReplaceRule:u8 Kind:u8 DurationFormula:u16 IntervalFormula:u16
            hurtKind:u8 hurtValueFormula:u16 attributeAdd:3*{kind:u8 value:u16} VampireRateFormula:u16
            effects:2*{timing:u8 particlePart:{flag:u8} particleId:u16 soundId:u16} roleAnimation:u8
            roleScale:u16 roleColor:u8 roleAlpha:u8 CannotRemove:bool icon:u16 priority:u8", @"
# Id IsGood GroupID ReplaceRule Kind DurationFormula IntervalFormula hurtKind hurtValueFormula ...
1 false 1 0 0 4 icon=1 priority=1
");
    }
}
