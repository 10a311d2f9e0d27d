public partial class Consts
{
	/// <summary>
	/// Currency of a purchase record: New Taiwan dollar, US dollar, Hong Kong dollar.
	/// </summary>
	public enum CurrencysType : uint
	{
		cST_CTW,
		cST_CUS,
		cST_CHK
	}
}
