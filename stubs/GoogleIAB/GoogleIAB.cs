// Stand-in for the Google Play billing plug-in (GooglePurchase, CashFlowManage): a store with no payment here, so nothing is ever bought.
public class GooglePurchase
{
	public string productId;
}

public static class CashFlowManage
{
	/// <summary>Starts buying productId; the purchase is never paid, so no GooglePurchase results.</summary>
	public static void BuyMobileItem(string productId)
	{
		UnityEngine.Debug.Log("CashFlowManage.BuyMobileItem(" + productId + "): not paid, no store here");
	}
}
