/// <summary>
/// The skills one hero takes into a fight, kept per account.
/// </summary>
public class c_FightingSkillData
{
	public ushort[] m_FightingSkill = new ushort[Consts.Warrior_FightingSkill_Max];
}
