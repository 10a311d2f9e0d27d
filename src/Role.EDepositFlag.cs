public partial class Role
{
	/// <summary>
	/// Bits of m_DepositBuyFlag.
	/// </summary>
	public enum EDepositFlag
	{
		MONTH_CARD
	}
}
