public partial class Role
{
	/// <summary>
	/// Bits of roleData.dailyAwardFlag.
	/// </summary>
	public enum EDailyAward : byte
	{
		Login
	}
}
