/*
 * Receives string callbacks from the native layer and passes them to the matching UI. Login tokens
 * go to the login screen and billing results to the deposit screen. Share results become messages
 * shown after a delay.
 */
using UnityEngine;
using Newtonsoft.Json;

public class MyCardBilling : MonoBehaviour
{
	class LoginBack
	{
		public string G_GameId;
		public string G_AcceptToken;
	}

    public void LoginCallback(string param)
    {
		LoginBack back = JsonConvert.DeserializeObject<LoginBack>(param);

        // The token is dropped if the login screen is not visible.
        if (UIs.Visible<UILogin> ())
        {
            UILogin login = UIs.GetUI<UILogin> ();
            login.TWLoginCallback(back.G_GameId, back.G_AcceptToken);
        }
    }

	public void BillingResultCallback(string coin)
	{
		if (UIs.Visible<UIDeposit> ())
		{
			UIs.GetUI<UIDeposit> ().UpdateAction();
		}
	}
	public void CallbackShareLink(string iFBID) {
		// Invoke looks the method up by name after one second, so renaming SuccessMessage breaks
		// this call.
		Invoke("SuccessMessage", 1);
		
	}
	
	void SuccessMessage() {
		UIs.GetUI<UIRecord>().ShareRewardCheck();
		UIs.AddCenterMessage(Text.Get(2326), false);
	}

	public void CallbackShareLinkFail(string iErrorMsg) {
		Invoke("FailureMessage", 1);
		
	}

	void FailureMessage() {
		UIs.AddCenterMessage(Text.Get(2399), false);
	}
}
