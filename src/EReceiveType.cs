public enum EReceiveType
{
	Once,
	All
}
