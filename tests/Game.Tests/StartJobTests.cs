using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The start, login, town, connection and settings run from Main, as the player starts them, against the patch and game server
// stand-ins, through the screens' views.
public class StartJobTests
{
	static readonly string Repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));

	static void RunUntil(Func<bool> done)
	{
		LoginTests.RunUntil(done, 20, 0.05f, 2);
	}

	static void Click(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.NotNull(go);
		FrameLoop.SendTo(go, "OnClick", null);
	}

	// A tap on the screen at PATH whose ray into the scene lands on the object under the finger (a role).
	static void Tap(string path, GameObject under)
	{
		FrameLoop.Pointed = under;
		Click(path);
		FrameLoop.Pointed = null;
	}

	// A finger on the joystick's pad dragged up over 30 frames.
	static void DragJoystick()
	{
		FrameLoop.Pointed = GameObject.Find("UIRoot/UIJoystick/Joystick");
		FrameLoop.Touches = new[] { new Touch { position = new Vector2(640, 360), phase = TouchPhase.Began } };
		for (int i = 0; i < 30; i++)
		{
			FrameLoop.RunFrame(0.05f);
			FrameLoop.Touches[0].position += new Vector2(0, 10);
			FrameLoop.Touches[0].phase = i < 29 ? TouchPhase.Moved : TouchPhase.Ended;
		}
		FrameLoop.RunFrame(0.05f);
		FrameLoop.Touches = new Touch[0];
		FrameLoop.Pointed = null;
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	// A message in any of UIMessage's center slots (they are used in turn) or its other labels.
	static bool Shown(string message) { return Array.Exists(GameObject.Find("UIRoot/UIMessage").GetComponentsInChildren<UILabel>(), l => l.text == message); }

	static string s_Assets, s_Data, s_Patch;
	static IWebProxy s_Proxy;
	static GameObject[] s_Scene;

	// A first start of the player (no saved settings or account) with the patch and game server stand-ins.
	static void Start(bool contractAccepted)
	{
		// What tests before may have left: the stage logic rows that Data adds to, the models that CombineManager keeps.
		Singleton<Data>.Inst.m_DicStageLogicData = null;
		foreach (System.Reflection.FieldInfo cache in typeof(CombineManager).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
			(cache.GetValue(null) as System.Collections.IDictionary)?.Clear();
		s_Assets = Resources.AssetRoot;
		s_Data = Application.DataRoot;
		s_Proxy = HttpClient.DefaultProxy;
		Application.DataRoot = Directory.CreateTempSubdirectory().FullName;
		// The installed app's scripts, where FileVerify reads them (the player installs them so).
		Directory.CreateDirectory(Application.dataPath + "/assets/bin/Data/Managed");
		File.Copy(typeof(Main).Assembly.Location, Application.dataPath + "/assets/bin/Data/Managed/Assembly-CSharp.dll");
		Singleton<Setting>.Inst.Load();
		Singleton<Setting>.Inst.acceptedContract = contractAccepted;
		Singleton<Setting>.Inst.SelectDLType = EBundleDLType.Normal;
		Resources.AssetRoot = Path.Combine(Repo, "Assets/Resources");
		// The patch server's folder, its server list pointing at a game server on a free port.
		if (s_Patch == null)
		{
			s_Patch = Directory.CreateTempSubdirectory().FullName;
			foreach (string f in Directory.GetFiles(Path.Combine(Repo, "stubs/PatchServer/WL"), "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(s_Patch, Path.GetRelativePath(Path.Combine(Repo, "stubs/PatchServer/WL"), f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.WriteAllText(to, File.ReadAllText(f).Replace(":29100,", ":" + GameServer.Start(0) + ","));
			}
		}
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + PatchServer.Start(s_Patch));
		// The first scene's objects, as the player makes them.
		GameObject main = new GameObject("Main");
		main.AddComponent<Main>();
		GameObject combine = new GameObject("CombineManager");
		combine.AddComponent<CombineManager>();
		CameraController controller = MainCamera();
		GameObject camera = controller.gameObject;
		GameObject uiRoot = new GameObject("UIRoot");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.transform.parent = uiRoot.transform;
		new GameObject("UILight").AddComponent<UILightController>().transform.parent = uiRoot.transform;
		uiRoot.AddComponent<UIs>().m_Camera = uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		GameObject mask = new GameObject("UI_Mask");
		mask.transform.parent = uiRoot.transform;
		new GameObject("Collider").transform.parent = mask.transform;
		s_Scene = new[] { main, combine, camera, controller.m_WanPathPos, uiRoot };
	}

	// The main camera with its controller, its fisheye and its camera path object, as the player makes them.
	internal static CameraController MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		CameraController controller = camera.AddComponent<CameraController>();
		controller.m_FishEye = camera.AddComponent<Fisheye>();
		controller.m_WanPathPos = new GameObject("WanPathPos");
		controller.m_WanPathPos.SetActive(false);
		controller.m_WanPathPos.AddComponent<TweenPosition>().enabled = false;
		controller.m_WanPathPos.AddComponent<TweenScale>().enabled = false;
		return controller;
	}

	static void Stop()
	{
		CoroutineMgr.StopAllCustomCoroutineEx(null);
		MonoSingleton<ClientSocket>.Inst.Reset();
		UIs.UnloadDownloadUI();
		foreach (string local in new[] { "UIWaiting", "UICheckBox", "UILogin", "UIDLAssetsBundle", "UIDLBox" }) UIs.FreeUI(local);
		foreach (GameObject go in s_Scene) UnityEngine.Object.DestroyImmediate(go);
		HttpClient.DefaultProxy = s_Proxy;
		Resources.AssetRoot = s_Assets;
		Application.DataRoot = s_Data;
		Singleton<Setting>.Inst.Load();
	}

	// From the login screen of a first start: a quick login on the second server, then create role.
	static void QuickLoginAndCreateRole()
	{
		RunUntil(() => Main.state == EScene.Login && UIs.Visible<UILogin>());
		Click("UIRoot/UILogin/ServerList/Btn_QuickLogin");
		Assert.Equal("[ffcc00]白虎[-]", Text("UIRoot/UILogin/ServerList/ScrollView_Server/ScrollController/Item1/Label_Name"));
		Click("UIRoot/UILogin/ServerList/ScrollView_Server/ScrollController/Item1/Sprite_BG");
		Assert.Equal((ushort)2, MonoSingleton<ClientSocket>.Inst.serverList[0].Id);
		RunUntil(() => Main.state == EScene.CreateRole && UIs.Visible<UICreateRole>());

		// Create role: the start-up's choice (the man) ends, so the woman's button turns it; an empty name is the client's
		// own refusal; a random name from RandomNameData is taken, and the role is made a woman.
		RunUntil(() =>
		{
			Click("UIRoot/UICreateRole/BottomIitf/Collider/Women");
			return UIs.GetUI<UICreateRole>().m_GenderStatus == EGender.Girl;
		});
		Click("UIRoot/UICreateRole/Bottom/Btn_Create");
		RunUntil(() => GameObject.Find("UIRoot/UIMessage") != null && Shown(global::Text.Get(2022)));
		Click("UIRoot/UICreateRole/Bottom/Btn_RandomName");
		string name = GameObject.Find("UIRoot/UICreateRole/Bottom/Input_Name").GetComponent<UIInput>().value;
		Assert.NotEqual("", name);
		Click("UIRoot/UICreateRole/Bottom/Btn_Create");
		RunUntil(() => Singleton<Role>.Inst.appearanceData.name == name);
		Assert.Equal(EGender.Girl, GameServer.accounts[Singleton<Role>.Inst.loginAccount].role.gender);
	}

	// One start (the game keeps its state in statics, so the player starts once a process), its jobs in turn.
	[Fact]
	public void StartLoginTownAwardMissionsConnectionAndSettingsRunFromMain()
	{
		Start(false);
		try
		{
			// The main screens are loaded before the start goes on past them, the waiting screen's progress whole.
			RunUntil(() => Main.Loadstate > EGameState.LoadUI);
			Assert.True(UIs.GetUI<UIFrame>() != null && UIs.loadProgress == 1f);
			// Start-up: the contract, from Contract.txt, refused while unchecked, then checked and kept.
			RunUntil(() => UIs.Visible<UIContract>() && Text("UIRoot/UIContract/ScrollView/Lab_ScrollView") != "");
			Click("UIRoot/UIContract/Btn_Yes");
			Assert.False(Singleton<Setting>.Inst.acceptedContract);
			Click("UIRoot/UIContract/Btn_Check");
			Click("UIRoot/UIContract/Btn_Yes");
			Singleton<Setting>.Inst.Load();
			Assert.True(Singleton<Setting>.Inst.acceptedContract);

			// Login and create role; the new role's first stage (102): the first lesson's tap starts the battle, the
			// guide's lessons (a tap each) have the hero attack and use his skills, auto battle (attacks and skills)
			// fights on until the bandits fall to the client's own battle code; the second phase, in another scene, opens
			// the last lesson, which a drag on the stick ends; the result (10/59) sets the stage's flag, the lessons' flag
			// goes with it, and the town is entered. Then the role loses its connection, whose dialog's confirm goes back
			// to login, and its saved account logs in again into the town.
			QuickLoginAndCreateRole();
			Func<uint, bool> lessonShown = lesson => UIs.Visible<UIRookieGuide>() && !UIs.GetUI<UIRookieGuide>().IsDisablePressAnyKey
				&& Array.Exists(UIs.GetUI<UIRookieGuide>().GetComponentsInChildren<UILabel>(), l => l.text == global::Text.Get(lesson));
			for (uint lesson = 10501; lesson <= 10506; lesson++)
			{
				RunUntil(() => lessonShown(lesson));
				Click("UIRoot/UIRookieGuide/Mask");
			}
			RunUntil(() => !UIs.Visible<UIRookieGuide>());
			Click("UIRoot/UIBattle/Btn_Auto");
			Click("UIRoot/UIBattle/Btn_Auto");
			Assert.Equal(EBattle_Auto.AtkAndSkill, Singleton<Stage>.Inst.player.AI.AutoBattle);
			RunUntil(() => lessonShown(10507));
			ushort lessons = Singleton<Data>.Inst.m_RookieGuideData[8].LessonFlagID;
			Assert.False(Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, lessons));
			DragJoystick();
			ushort sign = Singleton<Data>.Inst.stageData[102].m_StageSign;
			RunUntil(() => Main.state == EScene.ToLobby && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, sign));
			GameServer.Account account = GameServer.accounts[Singleton<Role>.Inst.loginAccount];
			Assert.True(Function.GetFlag(account.role.flags.m_FlagsByteArray, sign));
			Assert.True(Function.GetFlag(account.role.flags.m_FlagsByteArray, lessons));
			Assert.True(Singleton<RookieGuideMgr>.Inst.IsCompleteLesson(8));
			uint money = Singleton<Role>.Inst.roleData.money;

			// The login award opens while today's gift is unclaimed and takes it (day 1: 100) and the streak's (50) by
			// itself (the money comes before the streak's reply, whose flag ends the auto-claim); a second claim the same day
			// is refused.
			RunUntil(() => UIs.Visible("UILoginAward") && Singleton<Role>.Inst.roleData.money == money + 150 && Function.GetFlag(Singleton<Role>.Inst.roleData.dailyAwardFlag, 3));
			Click("UIRoot/UILoginAward/Btn_Receive");
			RunUntil(() => Shown(global::Text.Get(550035)));
			Click("UIRoot/UILoginAward/Btn_Back");
			Assert.Equal(money + 150, account.role.data.money);
			RunUntil(() => Main.state == EScene.Lobby);
			account.role.data.money = 12345;
			Main.DisconnectCheckCallback(UICheckBox.ECheckResult.True, null, false);
			RunUntil(() => Main.state == EScene.Login && UIs.Visible<UILogin>());
			Click("UIRoot/UILogin/UILogin/UILoginAlpha/ServerList_Group/Btn_ChangeAccount");
			// A wrong password: the server's refusal (1-1, error 3) shows 2009, whose words tell of the password.
			UIInput password = GameObject.Find("UIRoot/UILogin/UILogin/UILoginAlpha/Login2/Inp_Password").GetComponent<UIInput>();
			string right = password.value;
			password.value = right + "9";
			Click("UIRoot/UILogin/UILogin/UILoginAlpha/Login2/Btn_Login");
			RunUntil(() => Shown(global::Text.Get(2009)));
			Assert.Contains("密碼", global::Text.Get(2009));
			password.value = right;
			Click("UIRoot/UILogin/UILogin/UILoginAlpha/Login2/Btn_Login");
			RunUntil(() => Main.state == EScene.Lobby && UIs.Visible<UIMain>() && UIs.Visible<UIMain_interface>());
			// An asset loaded in the background by its listed name (RMS.LoadAsyncResource) is handed over.
			UnityEngine.Object loaded = null;
			CoroutineMgr.StartCoroutineEx(RMS.LoadAsyncResource((name, obj) => loaded = obj, "UI_HUD"));
			RunUntil(() => loaded != null);

			// Town: the top bar and the role's frame show its state as the server holds it; a function column
			// (the bag) opens its screen.
			Assert.Equal(Function.NumKComma(12345), Text("UIRoot/UIMain_interface/Top/ObjSilver/Label_MeLing"));
			Assert.Equal("1", Text("UIRoot/UIMain/UI/Left/HeroFrameObj/HeroFrame(Clone)/LVObj/LVLabel"));
			// The login award's and the deposit's town buttons open their screens; the lines' list closes by its back button.
			Click("UIRoot/UIMain/UI/BtnDailyLoginAward");
			RunUntil(() => UIs.Visible("UILoginAward"));
			Click("UIRoot/UILoginAward/Btn_Back");
			Click("UIRoot/UIMain/UI/BtnDeposit");
			RunUntil(() => UIs.Visible<UIDeposit>());
			UIs.CloseUI<UIDeposit>();
			UIs.GetUI<UIMain>().m_MBypass.ShowBypass(2, 20, new byte[20]);
			Click("UIRoot/UIMain/Bypass/Btn_Return");
			Assert.False(UIs.GetUI<UIMain>().m_MBypass.gameObject.activeSelf);
			// A screen queued for the town opens there: the push service's prompt (2-12, common flag 28 set), its yes closing it.
			Singleton<Role>.Inst.commonFlag.SetFlag(28, true);
			new ProtocolController().Protocol_002_012(new Packet());
			RunUntil(() => UIs.Visible<UICheckBox>() && Array.Exists(UIs.GetUI<UICheckBox>().GetComponentsInChildren<UILabel>(), l => l.text == global::Text.Get(50767u)));
			FrameLoop.SendTo(UIs.GetUI<UICheckBox>().m_Button_1.gameObject, "OnClick", null);
			RunUntil(() => !UIs.Visible<UICheckBox>());
			Singleton<Role>.Inst.commonFlag.SetFlag(28, false);

			// Daily missions, dealt from MissionData: the stage mission (one stage cleared) is finished and sorted
			// first, and pays 500 and 20 points; an unfinished one is refused; the 20 points' milestone pays 1000 once.
			Click("UIRoot/UIMain/UI/Btn_DailyMission");
			RunUntil(() => UIs.Visible<UIMission>());
			Assert.Equal(new[] { "1/1", "0/100" }, new[] { Text("UIRoot/UIMission/Panel/Grid/Bin_0/Label_Count"), Text("UIRoot/UIMission/Panel/Grid/Bin_1/Label_Count") });
			Mission mission = Singleton<Mission>.Inst;
			Packet unfinished = new Packet();
			unfinished.Add((byte)mission.GetDailyMissionData[1].index);
			Click("UIRoot/UIMission/Panel/Grid/Bin_0/Btn_LinkOrReward");
			RunUntil(() => mission.GetScore == 20 && Singleton<Role>.Inst.roleData.money == 12345 + 500 && mission.GetCompleteCount == 1);
			ClientSocket.Send((byte)ECSType.Mission, 51, unfinished);
			Click("UIRoot/UIMission/Btn_Receive");
			RunUntil(() => Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2506) && Singleton<Role>.Inst.roleData.money == 12345 + 1500);
			Assert.Equal(new object[] { (ushort)20, 12345u + 1500 }, new object[] { account.role.missionScore, account.role.data.money });
			Assert.Equal("button_4or5_D", GameObject.Find("UIRoot/UIMission/Btn_Receive").GetComponent<UISprite>().spriteName);
			UIs.CloseUI<UIMission>();

			// Achievements, from AchievementData: the stand-in marks the one-hero title done, so its tab's red dot is lit
			// and the screen jumps to it; claimed (300), the dot is out; a level-10 one (not done) and the same one again
			// are refused; the title is then worn (17-3).
			Click("UIRoot/UIMain/UI/Btn_Achievement");
			RunUntil(() => UIs.Visible<UIFeats>() && Text("UIRoot/UIFeats/List/Grid/Row_0/Label_Name") == global::Text.Get(550414));
			Assert.True(GameObject.Find("UIRoot/UIFeats/Tabs/Tab_1/Red").activeInHierarchy);
			Click("UIRoot/UIFeats/List/Grid/Row_0/Btn");
			RunUntil(() => Singleton<Role>.Inst.roleData.money == 12345 + 1800 && !GameObject.Find("UIRoot/UIFeats/Tabs/Tab_1").transform.Find("Red").gameObject.activeSelf);
			foreach (ushort id in new ushort[] { 1, 4 })
			{
				Packet claim = new Packet();
				claim.Add(id);
				ClientSocket.Send(17, 2, claim);
			}
			Click("UIRoot/UIFeats/List/Grid/Row_0/Btn");
			RunUntil(() => Text("UIRoot/UIFeats/List/Grid/Row_0/Btn/Label").Contains(global::Text.Get(550063)));
			Assert.Equal(12345u + 1800, account.role.data.money);
			Click("UIRoot/UIFeats/Btn_Back");

			// The leaderboard: each board (19-3) ranks the stand-in's roles by its value, highest first, ties by id; the
			// role's own rank is shown, and on the next look the rank it had.
			Click("UIRoot/UIMain/UI/Btn_Leaderboard");
			Func<uint, bool> shown = info => GameObject.Find("UIRoot/UILeaderboard/Contents/Scroll/0") != null
				&& Text("UIRoot/UILeaderboard/Contents/Scroll/0/Animation/Label_Info") == global::Text.Get(info);
			RunUntil(() => shown(500201));
			Click("UIRoot/UILeaderboard/MainPage/Btn_2");
			RunUntil(() => shown(500203));
			var ranked = new System.Collections.Generic.List<GameServer.Account>(GameServer.accounts.Values).FindAll(a => a.role != null);
			ranked.Sort((a, b) => a.role.data.money != b.role.data.money ? b.role.data.money.CompareTo(a.role.data.money) : a.roleId.CompareTo(b.roleId));
			Assert.Equal(new[] { ranked[0].role.name, ranked[1].role.data.money.ToString() },
				new[] { Text("UIRoot/UILeaderboard/Contents/Scroll/0/Animation/Label_Name"), Text("UIRoot/UILeaderboard/Contents/Scroll/1/Animation/Label_Value") });
			string rank = (ranked.IndexOf(account) + 1).ToString();
			Assert.Equal(rank, Text("UIRoot/UILeaderboard/Contents/Label_Rank"));
			Click("UIRoot/UILeaderboard/MainPage/Btn_1");
			RunUntil(() => shown(500201));
			Click("UIRoot/UILeaderboard/MainPage/Btn_2");
			RunUntil(() => shown(500203));
			Assert.Equal("0", Text("UIRoot/UILeaderboard/Contents/Label_Grade"));
			Assert.Equal(rank, Text("UIRoot/UILeaderboard/Contents/Label_Rank"));
			UIs.CloseUI<UILeaderboard>();

			// VIP shown: the stand-in's VIP level follows the role's deposits (150 meets VipData's need for VIP 1); the
			// top-up screen's bar shows the total against the next level's need.
			account.role.data.totalDepositCash = 150;
			Click("UIRoot/UIMain/UI/BtnDeposit");
			RunUntil(() => GameObject.Find("UIRoot/UIDeposit/Bar/Exp") != null && Text("UIRoot/UIDeposit/Bar/Exp") == "150 / 400");
			Assert.Equal(new[] { "1", "2" }, new[] { Text("UIRoot/UIDeposit/Bar/NowVIP"), Text("UIRoot/UIDeposit/Bar/NextVIP") });
			UIs.CloseUI<UIDeposit>();

			// Activities, from ActivityData: below level 22 the events tab is refused with the game's message; at 26 it lists
			// its kind's open rows (the drinking contest and the siege among them) with their red dots lit while tries are left; the
			// server's count of today's contests (20-59) clears the contest's dot.
			Click("UIRoot/UIMain/UI/Btn_NormalActivity");
			RunUntil(() => Shown(string.Format(global::Text.Get(2073), 22)));
			ushort level = Singleton<Role>.Inst.roleData.level;
			Singleton<Role>.Inst.roleData.level = 26;
			Click("UIRoot/UIMain/UI/Btn_NormalActivity");
			RunUntil(() => GameObject.Find("UIRoot/UIActivity/Contents/Slide/Grid/Card(Clone)") != null);
			MActivityGUI[] cards = GameObject.Find("UIRoot/UIActivity/Contents/Slide/Grid").GetComponentsInChildren<MActivityGUI>();
			MActivityGUI contest = Array.Find(cards, c => c.m_ActivityName.text == global::Text.Get(15003));
			MActivityGUI siege = Array.Find(cards, c => c.m_ActivityName.text == global::Text.Get(15001));
			Assert.True(contest.m_RedDot.gameObject.activeSelf);
			Packet contests = new Packet();
			contests.Add(new byte[] { (byte)EActivityType.PinJiu, 3 }, 0, 2);
			new ProtocolController().Protocol_020_059(contests);
			RunUntil(() => !contest.m_RedDot.gameObject.activeSelf);
			Assert.True(siege.m_RedDot.gameObject.activeSelf);
			UIs.CloseUI<UIActivity>();
			Singleton<Role>.Inst.roleData.level = level;

			// The newcomers' welfare, opened by the server at login (9-60): the first day's gift is claimed (9-56) once;
			// the second day's, not yet due, and the first again are refused with the game's messages.
			Click("UIRoot/UIMain/UI/BtnWelfare");
			RunUntil(() => GameObject.Find("UIRoot/UIWelfare/Free/Scroll/0/Animation/Btn") != null);
			Click("UIRoot/UIWelfare/Free/Scroll/0/Animation/Btn");
			RunUntil(() => Text("UIRoot/UIWelfare/Free/Scroll/0/Animation/Btn/Animation/Label") == global::Text.Get(114));
			Assert.True(Function.GetFlag(account.role.flags.m_FlagsByteArray, 2701));
			foreach (ushort id in new ushort[] { 602, 601 })
			{
				Packet claim = new Packet();
				claim.Add(id);
				ClientSocket.Send(9, 56, claim);
			}
			RunUntil(() => Shown(global::Text.Get(611058)) && Shown(global::Text.Get(611150)));
			// The level gifts are titled by their goal (their Days' title), not by a day.
			Click("UIRoot/UIWelfare/MainPage/Btn_4");
			RunUntil(() => Text("UIRoot/UIWelfare/Free/Scroll/0/Animation/Label_1") == "20級禮包");
			UIs.CloseUI<UIWelfare>();

			RunUntil(() => GameObject.Find("UIRoot/UIFunctionColumns/Horizontal/Btn_2/4") != null);
			Click("UIRoot/UIFunctionColumns/Horizontal/Btn_2/4");
			RunUntil(() => UIs.Visible("UIBag"));
			UIs.CloseUI<UIBag>();
			// The column, closed as the guild's screen closes it, stays loaded while eleven town screens open and close past
			// UIs' ten: the guild's close (UISociety.OnCloseUI) reads it.
			UIs.CloseUI<UIFunctionColumns>();
			foreach (string[] town in new[] { new[] { "Btn_Friends", "UIFriends" }, new[] { "Btn_MyRoles", "UIMyRoles" }, new[] { "Btn_TeamHeroInfo", "UITeam" },
				new[] { "Btn_WarriorEquipmentInfo", "UIRoleMoreInfo" }, new[] { "Btn_Store", "UIMall" }, new[] { "Left/HeroFrameObj/HeroFrame(Clone)", "UISystem" },
				new[] { "Btn_DailyMission", "UIMission" }, new[] { "BtnWelfareSurprise", "UIWelfare_Surprise" }, new[] { "Right/Mail", "UILetter" },
				new[] { "BtnDeposit", "UIDeposit" }, new[] { "Btn_Leaderboard", "UILeaderboard" } })
			{
				Click("UIRoot/UIMain/UI/" + town[0]);
				RunUntil(() => UIs.Visible(town[1]));
				UIs.CloseUI(typeof(Main).Assembly.GetType(town[1]));
			}
			// The guild's screen, opened from the town and left by its return, gives the town its column back with its buttons.
			UIs.GetUI<UIMain>().OnClickSecretSociety();
			RunUntil(() => UIs.Visible<UISociety>());
			Click("UIRoot/UISociety/Btn_Return");
			FrameLoop.RunFrame(0.02f);
			Assert.NotNull(GameObject.Find("UIRoot/UIFunctionColumns/Horizontal/Btn_2/4"));

			// The connection: the server drops it; the next message sent reconnects, logs in again as a reconnect and
			// is sent again, as the world channel's refusal (no horn in the bag) shows.
			UIs.OpenUI<UIChat>();
			RunUntil(() => UIs.Visible<UIChat>());
			var clients = (System.Collections.Generic.List<GameServer.Client>)typeof(GameServer)
				.GetField("clients", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			lock (clients)
				foreach (GameServer.Client client in clients.ToArray()) client.stream.Close();
			RunUntil(() => MonoSingleton<ClientSocket>.Inst.status == ENetStatus.Disconnected);
			GameObject.Find("UIRoot/UIChat/Input").GetComponent<UIInput>().value = "hello";
			Click("UIRoot/UIChat/Btn_Send");
			RunUntil(() => Shown("靡音水不足~33001++噢"));
			Assert.Equal(ELogin.Reconnect, Singleton<Role>.Inst.loginKind);
			UIs.CloseUI<UIChat>();
			RunUntil(() => UIs.Visible<UIMain>());

			// Settings: the role's frame opens the system screen, whose music switch is saved and read back.
			Click("UIRoot/UIMain/UI/Left/HeroFrameObj/HeroFrame(Clone)");
			RunUntil(() => UIs.Visible<UISystem>());
			Assert.Equal(Singleton<Role>.Inst.appearanceData.name, Text("UIRoot/UISystem/RoleNameLabel"));
			// Its icon box, notifications and gift card stay closed until their buttons open them; the icon box with its title.
			Assert.All(new[] { "IconBoxObj", "NotificationsObj", "GiftCardObj" }, box => Assert.Null(GameObject.Find("UIRoot/UISystem/" + box)));
			Click("UIRoot/UISystem/EditIconBtn");
			Assert.Equal(global::Text.Get(251), Text("UIRoot/UISystem/IconBoxObj/IconBoxTitleLable"));
			Click("UIRoot/UISystem/IconBoxObj/G01/Animation/Btn_No");
			Assert.Null(GameObject.Find("UIRoot/UISystem/IconBoxObj"));
			bool music = Singleton<Setting>.Inst.musicEnable;
			Click("UIRoot/UISystem/MusicMuteBtn");
			Singleton<Setting>.Inst.Load();
			Assert.Equal(!music, Singleton<Setting>.Inst.musicEnable);
			Assert.Equal(music, GameObject.Find("UIRoot/UISystem/MusicMuteBtn").GetComponent<UIToggle>().value);
			// Its notification settings: the battle-rank notice switched, sent (2-99), kept by the server and taken on its reply.
			bool rankNotice = Singleton<Setting>.Inst.GetNotification(ENotifications.BattleRank);
			Click("UIRoot/UISystem/Buttons/Btn_4");
			Click("UIRoot/UISystem/NotificationsObj/Toggle3");
			Click("UIRoot/UISystem/NotificationsObj/G01/Animation/Btn_Yes");
			RunUntil(() => Singleton<Setting>.Inst.GetNotification(ENotifications.BattleRank) != rankNotice);
			Assert.Equal(rankNotice ? 1 : 0, account.role.battleRankOff);

			// The password box (UISystem.OnClick_Password): the old one filled in, the new one typed twice and sent (2-11),
			// lower-cased; the account and the client keep it, and the box closes.
			Click("UIRoot/UISystem/PasswordBtn");
			foreach (string input in new[] { "NewPWInput", "CheckNewPWInput" })
				GameObject.Find("UIRoot/UISystem/PasswordObj/G01/Animation/" + input).GetComponent<UIInput>().value = "Abc123";
			Click("UIRoot/UISystem/PasswordObj/G01/Animation/Btn_Yes");
			RunUntil(() => account.password == "abc123" && Singleton<Role>.Inst.loginPassword == "abc123" && GameObject.Find("UIRoot/UISystem/PasswordObj") == null);

			// Resources: the login sent the hash of the app's scripts (FileVerify). The patch server lists a package (the
			// Taiwanese voices) that the normal download left out: the system screen's resource button offers it, the
			// download screen saves it with the saved list, and then all is downloaded.
			Assert.Equal(Convert.ToHexString(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(typeof(Main).Assembly.Location))).ToLowerInvariant(), account.fileHash);
			Click("UIRoot/UISystem/Buttons/Btn_3");
			RunUntil(() => UIs.Visible<UICheckBox>());
			Click("UIRoot/UICheckBox/Button_1");
			RunUntil(() => RMSGlobal.IsDLPackage(EBundlePackage.AUDIO_TW) && !UIs.Visible<UIDLAssetsBundle>());
			Assert.True(RMSGlobal.ChkSaveDataHaveAB("AUDIO_TW_001.unity3d"));
			Click("UIRoot/UISystem/Buttons/Btn_3");
			RunUntil(() => Shown(global::Text.Get(2072)));

			// The system screen's question mark opens the help on its topic (54, TutorialData's fifth, on the first page
			// of five); the next pages hold the rest; closed, it gives back the top bar that it hid.
			Click("UIRoot/UISystem/QuestionBtn");
			RunUntil(() => UIs.Visible<UITutorial>() && !UIs.Visible<UIMain_interface>());
			Assert.Equal(string.Format(global::Text.Get(6009), "\n" + global::Text.Get(Singleton<Data>.Inst.tutorialData[54].Content)), Text("UIRoot/UITutorial/Scroll/Label_Info"));
			Assert.Equal(global::Text.Get(Singleton<Data>.Inst.tutorialData[54].Name), Text("UIRoot/UITutorial/Tops/Top_4/Label"));
			Click("UIRoot/UITutorial/Btn_Next");
			Assert.Equal(global::Text.Get(Singleton<Data>.Inst.tutorialData[55].Name), Text("UIRoot/UITutorial/Tops/Top_0/Label"));
			Click("UIRoot/UITutorial/Btn_Next");
			Assert.Equal(global::Text.Get(Singleton<Data>.Inst.tutorialData[62].Name), Text("UIRoot/UITutorial/Tops/Top_0/Label"));
			Assert.Null(GameObject.Find("UIRoot/UITutorial/Btn_Next"));
			Click("UIRoot/UITutorial/Btn_Close");
			RunUntil(() => !UIs.Visible<UITutorial>() && UIs.Visible<UIMain_interface>());

			// The lobby's twelve NPCs each open their screen, as the joystick's tap opens it when its raycast hits the
			// role (one that the engine stand-in never hits); the city's gate wants level 14.
			UIs.CloseUI<UISystem>();
			RunUntil(() => UIMain.m_SecneNpcList.Count == 12);
			UIMain.m_SecneNpcList[EInterFaceKind.City].m_ModelController.m_RoleController.OnClickOpenUI();
			RunUntil(() => Shown(string.Format(global::Text.Get(2073), 14)));
			foreach (var (kind, ui) in new[] { (EInterFaceKind.UIMall, typeof(UIMall)), (EInterFaceKind.UIGashapon, typeof(UIGashapon)),
				(EInterFaceKind.UIMyRoles_Gem, typeof(UIMyRoles)), (EInterFaceKind.UIMyRoles_Wash, typeof(UIMyRoles)), (EInterFaceKind.UIMission, typeof(UIMission)), (EInterFaceKind.UIPuzzle, typeof(UIPuzzle)) })
			{
				UIMain.m_SecneNpcList[kind].m_ModelController.m_RoleController.OnClickOpenUI();
				RunUntil(() => UIs.Visible(ui.Name));
				if (ui == typeof(UIGashapon))
				{
					// The gashapon's question button opens the help on its topic (60).
					Click("UIRoot/UIGashapon/Mall/button/Animation/Btn_Question");
					RunUntil(() => UIs.Visible<UITutorial>());
					Assert.Equal(string.Format(global::Text.Get(6009), "\n" + global::Text.Get(Singleton<Data>.Inst.tutorialData[60].Content)), Text("UIRoot/UITutorial/Scroll/Label_Info"));
					Click("UIRoot/UITutorial/Btn_Close");
				}
				UIs.CloseUI(ui);
			}

			// A stage from the chapter, 竹林小徑 1011: with too little stamina its challenge is the game's own refusal
			// (UIStageInfo.CheckPhysical), nothing sent and the stamina offered on the buy screen; with enough, the second
			// battle of this start (the tutorial's the first) loads and is won on auto, and its award closes to the town. The
			// chapter is reached by an unfinished stage mission's 前往 (MissionData's GoUI: the chapters' screen).
			Click("UIRoot/UIMain/UI/Btn_DailyMission");
			RunUntil(() => UIs.Visible<UIMission>());
			int stageMission = Array.FindIndex(Singleton<Mission>.Inst.GetDailyMissionData, m => m.Reward == Mission.EMissionResult.Undone
				&& Singleton<Data>.Inst.missionData[m.DailyMission.Id].Condition == EMissionType.Stage);
			Click("UIRoot/UIMission/Panel/Grid/Bin_" + stageMission + "/Btn_LinkOrReward");
			RunUntil(() => GameObject.Find("UIRoot/UIPuzzle/Contents/Scroll/Anchor/1") != null);
			Click("UIRoot/UIPuzzle/Contents/Scroll/Anchor/1");
			RunUntil(() => UIs.Visible<UIStageInfo>());
			Singleton<Role>.Inst.roleData.physical = (ushort)(Singleton<Data>.Inst.stageData[1011].m_Energy - 1);
			Click("UIRoot/UIStageInfo/Normal/Btn_Challenge");
			RunUntil(() => UIs.Visible<UIBuy_interface>());
			Assert.Equal(global::Text.Get(640024), Text("UIRoot/UIBuy_interface/BuyDataFighting_light1/Label0"));
			Assert.Equal(0, account.role.stage);
			Click("UIRoot/UIBuy_interface/BuyDataFighting_light1/Btn_No");
			Singleton<Role>.Inst.roleData.physical = account.role.data.physical;
			Click("UIRoot/UIStageInfo/Normal/Btn_Challenge");
			RunUntil(() => account.role.stage == 1011 && Main.state == EScene.Game);
			for (DateTime end = DateTime.Now.AddSeconds(60); !UIs.Visible<UIStageAward>() && DateTime.Now < end; ) FrameLoop.RunFrame(0.05f);
			RunUntil(() => GameObject.Find("UIRoot/UIStageAward/Success/Btn_Yes") != null && account.role.stage == 0);
			Assert.True(Function.GetFlag(account.role.flags.m_FlagsByteArray, Singleton<Data>.Inst.stageData[1011].m_StageSign));
			// Back in the town the screens' stack (havePrevious) is unwound to the map: the stage's screens are closed.
			Click("UIRoot/UIStageAward/Success/Btn_Yes");
			RunUntil(() => Main.state == EScene.Lobby && UIs.Visible<UIPuzzle>() && !UIs.Visible<UIStageAward>());
			Assert.False(UIs.Visible<UIStageInfo>() || UIs.Visible<UIBattle>());
			// The map, shown again, tells the chapter's next lines (UIDialog): skipped.
			RunUntil(() => UIs.Visible<UIDialog>());
			Click("UIRoot/UIDialog/Btn_Skip");

			// The world map's random event (its model tapped, 10-61): its stage won, the award closes back onto the map,
			// the stack unwound to UIWorldMap, with no stage screen open; the map closed, the town has none either (the
			// chapters' screen shown again tells its lines again: skipped).
			Click("UIRoot/UIPuzzle/Contents/Btn_WorldMap");
			RunUntil(() => GameObject.Find("ChangeScene/SCENE_0World/RandomEventContainer_0/M_WORLD_101") != null && UIs.Visible<UIWorldBossHUD>());
			Tap("UIRoot/UIJoystick/Joystick", GameObject.Find("ChangeScene/SCENE_0World/RandomEventContainer_0/M_WORLD_101"));
			RunUntil(() => UIs.Visible<UIWorldRandomEventInfo>());
			Click("UIRoot/UIWorldRandomEventInfo/BtnChallenge");
			for (DateTime end = DateTime.Now.AddSeconds(60); GameObject.Find("UIRoot/UIStageAward/Success/Btn_Yes") == null && DateTime.Now < end; ) FrameLoop.RunFrame(0.05f);
			Click("UIRoot/UIStageAward/Success/Btn_Yes");
			RunUntil(() => UIs.Visible<UIWorldMap>() && UIs.Visible<UIWorldBossHUD>() && !UIs.Visible<UIStageAward>());
			for (int i = 0; i < 100; i++) FrameLoop.RunFrame(0.05f);
			Assert.True(UIs.Visible<UIWorldStageHUD>() && !UIs.Visible<UIBattle>());
			Click("UIRoot/UIWorldMap/Btn_Close");
			RunUntil(() => Main.state == EScene.Lobby && UIs.Visible<UIPuzzle>() && !UIs.Visible<UIWorldMap>() && UIs.Visible<UIDialog>());
			Assert.False(UIs.Visible<UIBattle>());
			Click("UIRoot/UIDialog/Btn_Skip");
			UIs.GetUI<UIPuzzle>().OnClick_Close();
			RunUntil(() => UIs.Visible<UIJoystick>());
			// The missions, shown again from the stack, closed; the growth page's level-10 achievement, not met: its 前往
			// opens the chapters' screen too (AchievementData's UILinkID).
			UIs.CloseUI<UIMission>();
			Click("UIRoot/UIMain/UI/Btn_Achievement");
			RunUntil(() => UIs.Visible<UIFeats>());
			Click("UIRoot/UIFeats/ChildTabs/Scroll/Bin_0");
			RunUntil(() => GameObject.Find("UIRoot/UIFeats/List/Grid/Row_0/Btn") != null && Text("UIRoot/UIFeats/List/Grid/Row_0/Label_Name") == global::Text.Get(550411));
			Click("UIRoot/UIFeats/List/Grid/Row_0/Btn");
			RunUntil(() => UIs.Visible<UIPuzzle>() && UIs.Visible<UIDialog>());
			Click("UIRoot/UIDialog/Btn_Skip");
			UIs.GetUI<UIPuzzle>().OnClick_Close();
			UIs.CloseUI<UIFeats>();

			// The city, at level 14: its gate NPC tapped (the joystick's pad takes the tap, its ray lands on the NPC) enters
			// it (4-1); its scene loaded (4-11), the role stands there with the stand-in's two roles (4-0). A drag on the
			// pad moves the role, and the server learns where it went (4-2); the bag's NPC, tapped, is walked to, and
			// the role's trigger meeting it opens the bag (RoleController.OnRoleEnterTrigger).
			Singleton<Role>.Inst.roleData.level = account.role.data.level = 14;
			Tap("UIRoot/UIJoystick/Joystick", UIMain.m_SecneNpcList[EInterFaceKind.City].m_ModelController.gameObject);
			Stage stage = Singleton<Stage>.Inst;
			RunUntil(() => Main.state == EScene.Multiplayer && stage.stageId == Consts.CITY_PUZZLE_ID && stage.player != null
				&& stage.roles.ContainsKey(GameServer.AzureId) && stage.roles.ContainsKey(GameServer.CraneId));
			DragJoystick();
			RunUntil(() => account.role.position.z > 100 && Math.Abs(account.role.position.z - stage.player.position.z * 100) < 50);
			RoleController bagNpc = UIMain.m_SecneNpcList[EInterFaceKind.UIBag].m_ModelController.m_RoleController;
			Tap("UIRoot/UIJoystick/Joystick", bagNpc.gameObject);
			RunUntil(() => UIs.Visible("UIBag"));
			UIs.CloseUI<UIBag>();
			// The lines' list (4-9): its current line, tapped, is refused (2070); the third sends 4-1, and the city is loaded
			// there, which closes the list.
			Click("UIRoot/UIMain/UI/BtnBypass");
			RunUntil(() => GameObject.Find("UIRoot/UIMain/Bypass/DragUI/2/Btn") != null);
			Click("UIRoot/UIMain/Bypass/DragUI/0/Btn");
			RunUntil(() => Shown(global::Text.Get(2070)));
			Click("UIRoot/UIMain/Bypass/DragUI/2/Btn");
			RunUntil(() => stage.zoneId == 3 && account.role.cityLine == 3 && !UIs.GetUI<UIMain>().m_MBypass.gameObject.activeSelf);

			// The gate's guard takes the role back to the town: leaving (10-14) is answered with zone 0 (4-1).
			RoleController guard = UIMain.m_SecneNpcList[EInterFaceKind.Town].m_ModelController.m_RoleController;
			Tap("UIRoot/UIJoystick/Joystick", guard.gameObject);
			RunUntil(() => Main.state == EScene.Lobby && UIs.Visible<UIMain>());
			Assert.Equal(0, account.role.cityLine);

			// Back in the town at level 14, 1011 cleared (its sign opens the record's first chapter): the record's lesson
			// (64-69) begins; its taps tour to the old man, open the record, its first chapter (32-2), its record's dialogue,
			// the page enlarged, share; then the lesson's flag is sent.
			for (uint lesson = 10509; lesson <= 10514; lesson++)
			{
				RunUntil(() => lessonShown(lesson));
				Click("UIRoot/UIRookieGuide/Mask");
				if (lesson == 10512)
				{
					RunUntil(() => UIs.Visible<UIDialog>());
					Click("UIRoot/UIDialog/Btn_Skip");
				}
			}
			RunUntil(() => Function.GetFlag(account.role.flags.m_FlagsByteArray, Singleton<Data>.Inst.m_RookieGuideData[64].LessonFlagID));
			Assert.Equal(UIRecord.RecordState.FullScreen, UIs.GetUI<UIRecord>().m_NowState);
			UIs.CloseUI<UIRecord>();

			// The gift-card box at level 14 (2-7): a serial the server doesn't hold is wrong (2177); the code WL1401 pays its
			// 5000 silver (2130) once; again it is used (2174), and the other code of its kind is refused (2175).
			Click("UIRoot/UIMain/UI/Left/HeroFrameObj/HeroFrame(Clone)");
			RunUntil(() => UIs.Visible<UISystem>());
			uint silver = Singleton<Role>.Inst.roleData.money;
			foreach (var (serial, message) in new[] { ("WL9999", 2177u), ("WL1401", 2130u), ("WL1401", 2174u), ("WL1402", 2175u) })
			{
				Click("UIRoot/UISystem/Buttons/Btn_8");
				GameObject.Find("UIRoot/UISystem/GiftCardObj/GiftCardInput").GetComponent<UIInput>().value = serial;
				Click("UIRoot/UISystem/GiftCardObj/G01/Animation/Btn_Yes");
				RunUntil(() => Shown(global::Text.Get(message)));
			}
			Assert.Equal(silver + 5000, Singleton<Role>.Inst.roleData.money);

			// Logout from the system screen, confirmed in its check box: the server ends the session (1-12, then 1-10
			// cause 13), and the game goes back to its login screen.
			Click("UIRoot/UISystem/Buttons/Btn_5");
			RunUntil(() => UIs.Visible<UICheckBox>());
			Click("UIRoot/UICheckBox/Button_1");
			RunUntil(() => Main.state == EScene.Login && UIs.Visible<UILogin>() && MonoSingleton<ClientSocket>.Inst.status == ENetStatus.Disconnected);
			// The login screen sends the password as typed: Abc123, as typed in the box, logs in again (1-1) and leaves for the town.
			Click("UIRoot/UILogin/UILogin/UILoginAlpha/ServerList_Group/Btn_ChangeAccount");
			GameObject.Find("UIRoot/UILogin/UILogin/UILoginAlpha/Login2/Inp_Password").GetComponent<UIInput>().value = "Abc123";
			Click("UIRoot/UILogin/UILogin/UILoginAlpha/Login2/Btn_Login");
			RunUntil(() => Main.state == EScene.ToLobby);
		}
		finally
		{
			Stop();
		}
	}

	// The full package's voices (Minnan, UIDLBox): the create-role screen's talk (8052, 8054) and the plunder's duel (30032,
	// UIIndianaSingleRunReward) are listed under the names the game loads them by.
	[Fact]
	public void TheMinnanVoicesAndTheDuelsSoundAreListed()
	{
		ELanguage language = Setting.Inst.SoundLanguage;
		Setting.Inst.SoundLanguage = ELanguage.Minnan;
		try
		{
			AssetInfoList list = Newtonsoft.Json.JsonConvert.DeserializeObject<AssetInfoList>(File.ReadAllText(
				Path.Combine(Resources.AssetRoot, "../../stubs/PatchServer/WL/Android/ResourceList.txt")));
			Assert.All(new ushort[] { 8052, 8054, 30032 }, id => Assert.Contains(Function.GetAudioAssetName(id), list.Infos.Keys));
		}
		finally
		{
			Setting.Inst.SoundLanguage = language;
		}
	}
}
