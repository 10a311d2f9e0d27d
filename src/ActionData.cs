/// <summary>
/// Skill action row (ActionData_C): spell and attack animations, effects, timings in
/// milliseconds and the hit times.
/// </summary>
public class ActionData
{
	public ushort m_Id;
	public byte m_SpellId;
	public byte m_AttackId;
	public SkillEffect[] m_Effects;
	public ushort m_SpellTime;
	public ushort m_MoveStart;
	public ushort m_MoveEnd;
	public ushort m_TotalTime;
	public ushort[] m_Hits;
	public byte m_CloseUpRate;
	public ushort m_VoiceId;
}
