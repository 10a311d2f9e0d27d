public enum ActivityCommand : byte
{
	DrunkardWine
}
