/// <summary>
/// Main kinds of protocol; the welfare requests are 9 (Protocol_009_057).
/// </summary>
public enum Protocol : byte
{
	WELFARE_REQUEST = 9
}
