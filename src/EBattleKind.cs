/// <summary>
/// Battle kinds that BattleKind is cast to: PVE is zero, PVP is one.
/// </summary>
public enum EBattleKind : byte
{
	PVE,
	PVP
}
