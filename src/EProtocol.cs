public enum EProtocol : byte
{
	Plunder,
	Delegate,
	AppAuth
}
