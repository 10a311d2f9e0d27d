public partial class Role
{
	/// <summary>
	/// Bits of roleData.dailyAwardFlag, as Function.GetFlag counts them from 1 (UILoginAward reads the day's gift as 1).
	/// </summary>
	public enum EDailyAward : byte
	{
		Login = 1
	}
}
