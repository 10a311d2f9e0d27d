/// <summary>
/// Main kinds of protocol; heroes are 8 (Protocol_008_*).
/// </summary>
public enum NetType : byte
{
	Send_And_Receive_Client2Game = 8
}
