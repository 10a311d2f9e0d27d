/// <summary>
/// Main kinds of protocol; AppAuth is the system kind 1, as EPacketReceiver.AppAuth; Plunder is
/// the treasure hunt's kind 6 (Protocol_006_057 answers the search); Delegate is the role kind 2,
/// whose notification settings (Protocol_002_099 to 101) the device token joins.
/// </summary>
public enum EProtocol : byte
{
	AppAuth = 1,
	Plunder = 6,
	Delegate = 2
}
