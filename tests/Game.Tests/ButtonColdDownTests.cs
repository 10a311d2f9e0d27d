using UnityEngine;
using Xunit;

// The game's click cooldown on a UIButton (MBtnColdDown, set up by UIButton.InitColdDown).
public class ButtonColdDownTests
{
	[Fact]
	public void ButtonTakesNoClickUntilItsCooldownHasPassed()
	{
		GameObject go = new GameObject("Btn_Test");
		UIButton button = go.AddComponent<UIButton>();
		int clicks = 0;
		string clicked = null;
		EventDelegate.Add(button.onClick, () => { clicks++; clicked = UIButton.current.name; });
		button.InitColdDown(2f);
		FrameLoop.RunFrame(0.1f);

		button.SimulateOnClick();
		button.SimulateOnClick();
		Assert.Equal(1, clicks);
		Assert.Equal("Btn_Test", clicked);
		Assert.NotNull(go.GetComponent<MBtnColdDown>());

		for (int i = 0; i < 21; i++) FrameLoop.RunFrame(0.1f);
		button.SimulateOnClick();
		Assert.Equal(2, clicks);
		Object.Destroy(go);
	}
}
