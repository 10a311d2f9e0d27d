using UnityEngine;
using Xunit;

// The start: the version check before loading and login, the screen history, Main's time scale.
public class StartFlowTests
{
	[Fact]
	public void StartStopsAtTheVersionCheckWhenThePatchServerIsOutOfReach()
	{
		RMSGlobal.ResetRMS();
		GameObject main = new GameObject("Main");
		main.AddComponent<Main>();
		for (int frame = 0; frame < 200 && RMS.VersionState != RMSGlobal.EVersionState.NetworkError; frame++)
		{
			FrameLoop.RunFrame(0.05f);
			System.Threading.Thread.Sleep(5);
		}
		for (int frame = 0; frame < 10; frame++)
			FrameLoop.RunFrame(0.05f);

		// Logo, then loading: the check fails, so neither loading nor login starts.
		Assert.Equal(RMSGlobal.EVersionState.NetworkError, RMS.VersionState);
		Assert.False(RMSGlobal.CheckVersionState());
		Assert.Equal(EScene.ToLoadData, Main.state);
		Assert.Equal(EGameState.None, Main.Loadstate);
		Object.DestroyImmediate(main);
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
