public enum EAddWarriorExpItem : ushort
{
	AddExp,
	Permanent
}
