// Stand-in for the DcGCM push-notification plug-in (DcGCM, DcGCMManager): no push service is reachable here, so registration reports an error and gives no id.
using System;

public static class DcGCM
{
	static string senderId;

	public static void Init(string gcmSenderId)
	{
		senderId = gcmSenderId;
	}

	/// <summary>Asks for this device's registration id; the answer comes through DcGCMManager's events.</summary>
	public static void RegistrationId()
	{
		DcGCMManager.ReportError(senderId == null ? "not initialised" : "SERVICE_NOT_AVAILABLE");
	}
}

public static class DcGCMManager
{
	// Without a push service only onErrorEvent is ever raised.
#pragma warning disable 0067
	public static event Action<string> onGetRegIdEvent;
	public static event Action<string> onUnRegIdEvent;
	public static event Action<string> onErrorEvent;
	public static event Action<string> onRecoverableErrorEvent;
#pragma warning restore 0067

	internal static void ReportError(string errorId)
	{
		if (onErrorEvent != null)
			onErrorEvent(errorId);
	}
}
