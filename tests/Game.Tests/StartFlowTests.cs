using UnityEngine;
using Xunit;

// Main's time-scale rules: reward speed-ups and the pause around them.
public class StartFlowTests
{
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
