/// <summary>
/// Sub numbers of the requests that the client sends under DaldetroProtocol (main kind 9), as
/// their answers: the stamina 50 (Protocol_009_050), the first purchase 51 (Protocol_009_051).
/// </summary>
public static class Client
{
	public enum Surprise : byte
	{
		GettingPhysical = 50,
		Receive_First_Spend = 51,
		/// <summary>
		/// The claim of a welfare row is FirstSpend plus the row's main kind (EMallEventType 2 to
		/// 5), answered by Protocol_009_052 to 055; first purchase (1) gives Receive_First_Spend.
		/// </summary>
		FirstSpend = 50,
	}
}
