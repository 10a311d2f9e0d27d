public enum Activity : byte
{
	Sc_ChestComplete
}
