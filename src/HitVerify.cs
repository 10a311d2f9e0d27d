/// <summary>
/// The last hit a unit took, as the battle check sends it: who hit whom, with what, and the
/// random draws and damage of the hit. HitKind is 1 for a skill, 2 for a status, 3 for a counter.
/// </summary>
public struct HitVerify
{
	public byte AttackID;
	public UnitVerify Attacker;
	public byte BeAttackerID;
	public UnitVerify BeAttacker;
	public byte HitKind;
	public ushort HitDataID;
	public ushort HitLevel;
	public uint OriDamage;
	public ushort FluctuantRate;
	public ushort CritRandom;
	public ushort BlockRandom;
	public byte HalfDamage;
	public uint RealDamage;
}
