public enum ECommandType
{
	None,
	Move,
	Skill
}
