/*
 * Shows the frame rate and the ping time to the current server on two labels, using repeating
 * timers started when the UI opens. Each timer starts only if it is not already running, so
 * reopening the UI does not stack them. ReNewPing replaces the Ping every five seconds, and
 * UpdatePing shows its time once it completes.
 */
using UnityEngine;

public class UIDetector : UIController
{
	private const float FPS_UPDATE_TIME = 0.2f;
	private const float PING_UPDATE_TIME = 0.5f;
	
	
	public UILabel fpsLab;
	public UILabel pingLab;

	ProfilerUtils.FPSCounter fpscon;
	Ping ping;
	
	void UpdateFps()
    {
        fpsLab.text = fpscon.FPS.ToString();
    }

    void UpdatePing()
    {
        if (ping != null)
        {
            if (!ping.ip.Equals("0.0.0.0"))
            {
                pingLab.text = ping.isDone ? ping.time.ToString() : string.Empty;
            }
            else
            {
                pingLab.text = string.Empty;
            }
        }
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        if (!IsInvoking("UpdateFps"))
        {
            InvokeRepeating("UpdateFps", 0.5f, FPS_UPDATE_TIME);
        }

        ReNewPing();
        if (!IsInvoking("UpdatePing"))
        {
            InvokeRepeating("UpdatePing", 0.5f, PING_UPDATE_TIME);
        }

        if (!IsInvoking("ReNewPing"))
        {
            InvokeRepeating("ReNewPing", 5f, 5f);
        }
    }

    private void ReNewPing()
    {
        // Without a server address no new Ping is made, and any earlier Ping stays in place.
        if (string.IsNullOrEmpty(MonoSingleton<ClientSocket>.Inst.GetCurrentServerAddress()))
        {
            return;
        }

        ping = new Ping(MonoSingleton<ClientSocket>.Inst.GetCurrentServerAddress());
    }

	protected override void OnLoadComplete() 
    {
        // The FPS counter must sit on the same GameObject as this UI.
        fpscon = GetComponent<ProfilerUtils.FPSCounter>();
	}
}
