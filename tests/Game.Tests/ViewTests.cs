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

	[Fact]
	public void TheSiegesModelHoldsItsTurnWhileAFingerDragsIt()
	{
		// UI_StageInfo's 3D part (the siege's and the martial contest's model): its trigger's drag start and end.
		GameObject screen = (GameObject)Resources.Load("UI/UI_StageInfo");
		UIStageInfo info = screen.GetComponent<UIStageInfo>();
		System.Reflection.FieldInfo dragged = typeof(UIStageInfo).GetField("m_IsDrag3DObj", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		GameObject model = screen.transform.Find("AS/3D/Obj").gameObject;
		FrameLoop.SendTo(model, "OnDragStart", null);
		Assert.True((bool)dragged.GetValue(info));
		FrameLoop.SendTo(model, "OnDragEnd", null);
		Assert.False((bool)dragged.GetValue(info));
	}

	[Fact]
	public void ASkillFramesCopyIsChosenByItsOwnButton()
	{
		// UI_Frame's skill frame, copied as MSkillInfo's pages copy it (UIFrame.GetSkillFrameObj): its button (m_Btn) calls
		// the copy's OnClickFashion, which hands the page its own skill.
		GameObject template = ((GameObject)Resources.Load("UI/UI_Frame")).transform.Find("SkillFrame").gameObject;
		UISkillFrame skill = ((GameObject)UnityEngine.Object.Instantiate(template, Vector3.zero, Quaternion.identity)).GetComponent<UISkillFrame>();
		object[] chosen = null;
		skill.SetFashion(data => chosen = data, new object[] { skill, 2 });
		FrameLoop.SendTo(skill.m_Btn.gameObject, "OnClick", null);
		Assert.Same(skill, chosen[0]);
		UnityEngine.Object.DestroyImmediate(skill.gameObject);
	}
}
