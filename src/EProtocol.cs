/// <summary>
/// Main kinds of protocol; AppAuth is the system kind 1, as EPacketReceiver.AppAuth.
/// </summary>
public enum EProtocol : byte
{
	AppAuth = 1,
	Plunder,
	Delegate
}
