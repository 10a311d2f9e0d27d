/// <summary>
/// A byte enum whose single value, NormalAttack, is zero.
/// </summary>
public enum EBattleAttribute : byte
{
	NormalAttack
}
