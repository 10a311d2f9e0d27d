using System;
using System.IO;
using UnityEngine;
using Xunit;

// Views: a screen loaded from its prefab binds the widgets of its own copy, and a tap reaches the handler the prefab wires.
public class ViewTests
{
	[Fact]
	public void ALoadedScreenBindsItsCopyAndItsButtonRunsTheWiredHandler()
	{
		string root = Resources.AssetRoot;
		Resources.AssetRoot = Path.Combine(AppContext.BaseDirectory, "../../../Assets");
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		try
		{
			UIs.LoadLocalUI();
			UIs.OpenUI<UIDLBox>();
			for (int i = 0; i < 5; i++) FrameLoop.RunFrame(0.05f);
			Assert.True(UIs.Visible("UIDLBox"));

			GameObject screen = GameObject.Find("UI Root/UIDLBox");
			Assert.Equal("資源下載", screen.transform.Find("Title").GetComponent<UILabel>().text);
			Assert.Equal("確定", screen.transform.Find("OK/Label").GetComponent<UILabel>().text);
			GameObject template = (GameObject)Resources.Load("LocalUI/UI_DLBox");
			Assert.Equal("", template.transform.Find("Title").GetComponent<UILabel>().text);

			Setting.Inst.SelectDLType = EBundleDLType.Full;
			screen.transform.Find("OK").gameObject.SendMessage("OnClick");
			Assert.False(UIs.Visible("UIDLBox"));
			Assert.Equal(EBundleDLType.Sample, Setting.Inst.SelectDLType);
		}
		finally
		{
			UIs.FreeUI<UIDLBox>();
			UnityEngine.Object.DestroyImmediate(uiRoot);
			Resources.AssetRoot = root;
		}
	}
}
