/// <summary>
/// Byte enum of two guild challenge purchase kinds, numbered 0 and 1.
/// </summary>
public enum EGuildChallengePurchaseKind : byte
{
	AttackBuff,
	Resurrection
}
