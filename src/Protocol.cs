public enum Protocol : byte
{
	WELFARE_REQUEST
}
