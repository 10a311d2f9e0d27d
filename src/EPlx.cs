public enum EPlx : byte
{
	Execute
}
