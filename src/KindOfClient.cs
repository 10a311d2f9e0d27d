public enum KindOfClient : byte
{
	USER,
	STAGE
}
