/// <summary>
/// One hit as the target receives it: who hit, with which skill or status, the hit flags and the
/// HP change (negative is damage, positive is healing).
/// </summary>
public struct BeAttackParas
{
	public uint AttackerRoleID;
	public ushort SkillID;
	public ushort StatusID;
	public HitFlag Flag;
	public EAttackOrigin BeAttackOrigin;
	public BitSingleFlag SpecFlag;
	public int VampireRate;
	public int RealVampire;
	public EDamageType DamageType;
	public int StatusCounter;
	public int HitValue;
}
