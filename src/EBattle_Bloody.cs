public enum EBattle_Bloody : byte
{
	Other,
	Enter,
	Rank
}
