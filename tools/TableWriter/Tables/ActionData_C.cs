public static partial class Tables
{
    static void ActionData_C()
    {
        // Rows give m_Id, m_SpellId and m_AttackId by position and the timings by name. Actions
        // 1001 to 1003 hit once, twice and three times, and every hit falls before its
        // m_TotalTime.
        Table("ActionData_C", DataReader.ReadActionDataArray, @"
            m_Id:u16 m_SpellId:u8 m_AttackId:u8 m_Effects:6*{timing:u8 particlePart:{flag:u8} particleId:u16
            soundId:u16} m_SpellTime:u16 m_MoveStart:u16 m_MoveEnd:u16 m_TotalTime:u16 m_Hits:3*u16
            m_CloseUpRate:u8 m_VoiceId:u16", @"
# m_Id m_SpellId m_AttackId m_Effects(6) m_SpellTime m_MoveStart m_MoveEnd m_TotalTime m_Hits(3) m_CloseUpRate m_VoiceId
1001 1 1 m_SpellTime=200 m_TotalTime=600 m_Hits.0=300
1002 1 2 m_SpellTime=300 m_TotalTime=900 m_Hits.0=400 m_Hits.1=600
1003 1 3 m_SpellTime=400 m_TotalTime=1200 m_Hits.0=500 m_Hits.1=700 m_Hits.2=900
1004 1 1 m_SpellTime=400 m_TotalTime=1000 m_Hits.0=600
");
    }
}
