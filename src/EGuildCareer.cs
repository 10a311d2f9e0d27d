/// <summary>
/// Byte enum of guild ranks: None 0, Boss 1, SecondBoss 2, Normal 3.
/// </summary>
public enum EGuildCareer : byte
{
	None = 0,
	Boss = 1,
	SecondBoss = 2,
	Normal = 3
}
