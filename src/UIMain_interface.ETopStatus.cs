public partial class UIMain_interface
{
	/// <summary>
	/// Values of TopStatus: Status_Normal shows energy, Status_SubFunction the guild currency.
	/// </summary>
	public static class ETopStatus
	{
		public const byte Status_Normal = 1;
		public const byte Status_SubFunction = 2;
	}
}
