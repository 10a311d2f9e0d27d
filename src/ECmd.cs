/// <summary>
/// Main kinds of protocol; friends are 15 (the Protocol_015_* replies).
/// </summary>
public enum ECmd : byte
{
	Friend = 15
}
