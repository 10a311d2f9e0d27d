/// <summary>
/// Byte enum of three skill targets, numbered 0 to 2.
/// </summary>
public enum ESkillTarget : byte
{
	Enemy,
	Friend,
	Self
}
