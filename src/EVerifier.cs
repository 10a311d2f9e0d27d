public enum EVerifier
{
	None,
	Client,
	Server
}
