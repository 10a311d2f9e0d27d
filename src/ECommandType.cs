/// <summary>
/// Byte enum: None is 0, then two command kinds as 1 and 2.
/// </summary>
public enum ECommandType : byte
{
	None,
	Move,
	Skill
}
