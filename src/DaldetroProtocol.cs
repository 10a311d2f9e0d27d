public enum DaldetroProtocol : byte
{
	Surprise
}
