/// <summary>
/// Sub numbers of the requests that the client sends under DaldetroProtocol.
/// </summary>
public static class Client
{
	public enum Surprise : byte
	{
		GettingPhysical,
		Receive_First_Spend,
		/// <summary>
		/// The claim of a welfare row is FirstSpend plus the row's main kind, so FirstSpend stays last.
		/// </summary>
		FirstSpend,
	}
}
