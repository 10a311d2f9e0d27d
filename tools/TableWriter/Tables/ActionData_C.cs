public static partial class Tables
{
    static void ActionData_C()
    {
        Table("ActionData_C", DataReader.ReadActionDataArray, @"
            m_Id:u16 m_SpellId:u8 m_AttackId:u8 m_Effects:6*{timing:u8 particlePart:{flag:u8} particleId:u16
            soundId:u16} m_SpellTime:u16 m_MoveStart:u16 m_MoveEnd:u16 m_TotalTime:u16 m_Hits:3*u16
            m_CloseUpRate:u8 m_VoiceId:u16", @"
");
    }
}
