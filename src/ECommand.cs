public enum ECommand : byte
{
	Steel,
	Activity
}
