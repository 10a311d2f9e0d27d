/// <summary>
/// Message kinds sent to the server, by main protocol number.
/// </summary>
public class Message
{
	public static class MsgType
	{
		// The hidden treasure history is asked for on main protocol 6 and answered as Protocol_006_050.
		public const byte HiddenTreasure = 6;
	}
}
