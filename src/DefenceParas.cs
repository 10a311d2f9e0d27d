/// <summary>
/// The defending side's figures for one damage roll.
/// </summary>
public struct DefenceParas
{
	public int Defence;
	public int DodgeRate;
	public int AntiCriticalRate;
	public int BlockRate;
	public int DamageReduRate;
	public int ExtraDamageRedu;
	public BitSingleFlag StatusFlag;
}
