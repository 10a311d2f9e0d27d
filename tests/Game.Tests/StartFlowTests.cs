using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The start: the version check before loading and login, the screen history, Main's time scale.
public class StartFlowTests
{
	[Fact]
	public void StartStopsAtTheVersionCheckWhenThePatchServerIsOutOfReach()
	{
		// No proxy: the patch server's address has no route here.
		HttpClient.DefaultProxy = new WebProxy();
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

	// The version check against the patch server stand-in: its own folder's version passes and
	// names the platform's folder; another version is the game-version error.
	[Fact]
	public void TheVersionCheckPassesOnlyTheClientsVersion()
	{
		string served = Path.Combine(System.AppContext.BaseDirectory, "../../../../../stubs/PatchServer/WL");
		string other = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(other, "VersionData.txt"), "[{\"Platform\":\"Android\",\"Version\":\"1.0.6\"}]");
		IWebProxy proxy = HttpClient.DefaultProxy;
		try
		{
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + PatchServer.Start(served));
			Run(RMSGlobal.LoadResourcePath());
			Assert.Equal(RMSGlobal.EVersionState.Normal, RMS.VersionState);
			Assert.Equal("/Android/", RMSGlobal.RESOURCES_VERSION_PATH);

			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + PatchServer.Start(other));
			Run(RMSGlobal.LoadResourcePath());
			Assert.Equal(RMSGlobal.EVersionState.GameVersionError, RMS.VersionState);
			Assert.False(RMSGlobal.CheckVersionState());
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
			RMSGlobal.ResetRMS();
			Directory.Delete(other, true);
		}
	}

	static void Run(IEnumerator routine)
	{
		while (routine.MoveNext())
			for (WWW www = routine.Current as WWW; www != null && !www.isDone; )
				System.Threading.Thread.Sleep(5);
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
