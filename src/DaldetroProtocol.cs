/// <summary>
/// Main kinds of protocol; the welfare surprises are 9 (Protocol_009_050 to 055).
/// </summary>
public enum DaldetroProtocol : byte
{
	Surprise = 9
}
