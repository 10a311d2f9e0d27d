public enum ESkillIndex
{
	Common,
	Special,
	Active1
}
