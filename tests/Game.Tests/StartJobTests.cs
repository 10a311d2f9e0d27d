using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

// The start and the login run from Main, as the player starts them, against the patch and game server stand-ins,
// through the screens' views: the contract is refused until it is checked and is kept once accepted; the login
// screen lists the servers, a tap on one makes a quick account and opens create role, whose empty name is stopped.
public class StartJobTests
{
	static readonly string Repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));

	static void RunUntil(Func<bool> done)
	{
		for (DateTime end = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < end; )
		{
			FrameLoop.RunFrame(0.05f);
			Thread.Sleep(2);
		}
		Assert.True(done());
	}

	static void Click(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.NotNull(go);
		FrameLoop.SendTo(go, "OnClick", null);
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void TheStartReachesLoginAndAQuickLoginOpensCreateRole()
	{
		string assets = Resources.AssetRoot, data = Application.DataRoot;
		IWebProxy proxy = HttpClient.DefaultProxy;
		// A first start: no saved settings, no account.
		Application.DataRoot = Directory.CreateTempSubdirectory().FullName;
		Singleton<Setting>.Inst.Load();
		Resources.AssetRoot = Path.Combine(Repo, "Assets/Resources");
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + PatchServer.Start(Path.Combine(Repo, "stubs/PatchServer/WL")));
		GameServer.Start(29100);
		Singleton<Setting>.Inst.SelectDLType = EBundleDLType.Normal;
		// The first scene's objects, as the player makes them.
		GameObject main = new GameObject("Main");
		main.AddComponent<Main>();
		GameObject combine = new GameObject("CombineManager");
		combine.AddComponent<CombineManager>();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		CameraController controller = camera.AddComponent<CameraController>();
		controller.m_FishEye = camera.AddComponent<Fisheye>();
		controller.m_WanPathPos = new GameObject("WanPathPos");
		controller.m_WanPathPos.SetActive(false);
		controller.m_WanPathPos.AddComponent<TweenPosition>().enabled = false;
		controller.m_WanPathPos.AddComponent<TweenScale>().enabled = false;
		GameObject uiRoot = new GameObject("UIRoot");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.transform.parent = uiRoot.transform;
		new GameObject("UILight").AddComponent<UILightController>().transform.parent = uiRoot.transform;
		uiRoot.AddComponent<UIs>().m_Camera = uiCamera.AddComponent<Camera>();
		try
		{
			// The contract, from Contract.txt: refused while unchecked, then checked and accepted.
			RunUntil(() => UIs.Visible<UIContract>() && Text("UIRoot/UIContract/ScrollView/Lab_ScrollView") != "");
			Click("UIRoot/UIContract/Btn_Yes");
			Assert.False(Singleton<Setting>.Inst.acceptedContract);
			Click("UIRoot/UIContract/Btn_Check");
			Click("UIRoot/UIContract/Btn_Yes");
			Singleton<Setting>.Inst.Load();
			Assert.True(Singleton<Setting>.Inst.acceptedContract);

			// The login screen: the server list names the two servers; a tap on the second logs in quickly.
			RunUntil(() => Main.state == EScene.Login && UIs.Visible<UILogin>());
			Click("UIRoot/UILogin/ServerList/Btn_QuickLogin");
			Assert.Equal("[ffcc00]白虎[-]", Text("UIRoot/UILogin/ServerList/ScrollView_Server/ScrollController/Item1/Label_Name"));
			Click("UIRoot/UILogin/ServerList/ScrollView_Server/ScrollController/Item1/Sprite_BG");
			Assert.Equal((ushort)2, MonoSingleton<ClientSocket>.Inst.serverList[0].Id);
			RunUntil(() => Main.state == EScene.CreateRole && UIs.Visible<UICreateRole>());

			// Create role: an empty name is the client's own refusal; a random name from RandomNameData is taken.
			RunUntil(() => UIs.GetUI<UICreateRole>().m_GenderStatus != EGender.Max);
			Click("UIRoot/UICreateRole/Bottom/Btn_Create");
			RunUntil(() => GameObject.Find("UIRoot/UIMessage/CenterMsg/Label") != null && Text("UIRoot/UIMessage/CenterMsg/Label") == global::Text.Get(2022));
			Click("UIRoot/UICreateRole/Bottom/Btn_RandomName");
			string name = GameObject.Find("UIRoot/UICreateRole/Bottom/Input_Name").GetComponent<UIInput>().value;
			Assert.NotEqual("", name);
			Click("UIRoot/UICreateRole/Bottom/Btn_Create");
			RunUntil(() => Singleton<Role>.Inst.appearanceData.name == name);
		}
		finally
		{
			MonoSingleton<ClientSocket>.Inst.Reset();
			UIs.UnloadDownloadUI();
			foreach (string local in new[] { "UIWaiting", "UICheckBox", "UILogin", "UIDLAssetsBundle", "UIDLBox" }) UIs.FreeUI(local);
			foreach (GameObject go in new[] { main, combine, camera, controller.m_WanPathPos, uiRoot }) UnityEngine.Object.DestroyImmediate(go);
			HttpClient.DefaultProxy = proxy;
			Resources.AssetRoot = assets;
			Application.DataRoot = data;
			Singleton<Setting>.Inst.Load();
		}
	}
}
