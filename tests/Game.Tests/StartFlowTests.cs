using System.Collections;
using UnityEngine;
using Xunit;

// The start: the version check before loading and login, the screen history, Main's time scale.
public class StartFlowTests
{
	[Fact]
	public void UnreachablePatchServerStopsTheStart()
	{
		RMSGlobal.ResetRMS();
		Assert.True(RMSGlobal.CheckVersionState());
		IEnumerator check = RMSGlobal.LoadResourcePath();
		while (check.MoveNext())
		{
			WWW download = check.Current as WWW;
			while (download != null && !download.isDone)
				System.Threading.Thread.Sleep(10);
		}
		Assert.Equal(RMSGlobal.EVersionState.NetworkError, RMS.VersionState);
		Assert.False(RMSGlobal.CheckVersionState());
	}

	[Fact]
	public void ClearingTheHistoryPopsDownToTheNamedScreen()
	{
		UIs.ClearUIStack();
		UIs.AddUIStack(typeof(UIMain));
		UIs.AddUIStack(typeof(UIBag));
		UIs.AddUIStack(typeof(UIMall));
		UIs.ClearUIStack(typeof(UIFriends));
		Assert.Equal(3, UIs.prevUIStackNum);
		UIs.ClearUIStack(typeof(UIBag));
		Assert.Equal(1, UIs.prevUIStackNum);
		UIs.ClearUIStack();
		Assert.Equal(0, UIs.prevUIStackNum);
	}

	[Fact]
	public void SpeedUpNeedsADurationAndPauseRestoresIt()
	{
		Main.SetTimeScale(1f);
		Main.SetTimeScale(2f);
		Assert.Equal(1f, Time.timeScale);

		Main.SetTimeScale(2f, 30f);
		Assert.Equal(2f, Time.timeScale);

		Main.SetGamePauseState(true);
		Main.SetGamePauseState(true);
		Assert.Equal(0f, Time.timeScale);
		Main.SetGamePauseState(false);
		Assert.Equal(2f, Time.timeScale);

		Main.SetTimeScale(1f);
		Assert.Equal(1f, Time.timeScale);
	}
}
