/// <summary>
/// Byte enum of skill slots; GetBattleSkills plays slot 0 at level 1, later slots read skillLv[i -
/// 1].
/// </summary>
public enum ESkillIndex : byte
{
	Common,
	Special,
	Active1
}
