using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The mini-games as the activity screen starts them (MActivityGUI.StartActivity's request) and the game
// server stand-in answers: entering, playing as each game's code scores it, the result and its claim.
public class MiniGameTests : LoggedInTests
{
	readonly GameServer.Account account;
	readonly GameObject uiRoot = new GameObject("UI Root");

	// A new role, the screens' root, the resource list and the tables the score screens read, the titles' best
	// indexes as the role's data after login sets them, and the frame screen they clone from.
	public MiniGameTests()
	{
		account = LoginTests.NewRole("Mini" + GameServer.accounts.Count);
		uiRoot.AddComponent<UIRoot>();
		RecordTests.LoadResourceList();
		Singleton<Data>.Inst.achievementData2 = StructReader.ReadAchievementDataArray2(Resources.Load<TextAsset>("Data/AchievementData_C").bytes).ToDictionary(a => a.Id);
		UIStar_Activities.InitTitle();
		UIs.OpenUI<UIFrame>();
		LoginTests.RunUntil(() => UIs.GetUI<UIFrame>() != null);
	}

	public override void Dispose()
	{
		foreach (System.Type screen in new[] { typeof(UIScores_Activities), typeof(UIClickAddOne), typeof(UIEyeSight), typeof(UISteel),
			typeof(UIStar_Activities), typeof(UIActivity), typeof(UIFrame), typeof(UIMain_interface), typeof(UIChat), typeof(UIWelfare_Surprise), typeof(UIIndiana),
			typeof(UIIndianaSingleRunReward), typeof(UIObtain), typeof(UIDeposit) })
			UIs.FreeUI(screen);
		// The freed screens leave UIs' stack too.
		UIs.ClearUIStack();
		Object.DestroyImmediate(uiRoot);
		base.Dispose();
		GameServer.clockShift = System.TimeSpan.Zero;
	}
	static void SetBoard(GameObject[,] board, System.Func<int, int, int> number)
	{
		for (int c = 0; c < 5; c++)
			for (int r = 0; r < 5; r++)
				board[c, r].GetComponent<UIUnit>().m_Number = number(c, r);
	}

	internal static void Frames(int count, float step = 0.02f)
	{
		for (int i = 0; i < count; i++)
		{
			FrameLoop.RunFrame(step);
			System.Threading.Thread.Sleep(5);
		}
	}

	[Fact]
	public void ClickAddOneIsScoredEndedAndClaimedOnce()
	{
		GameServer.RoleState state = account.role;
		RoleData role = Singleton<Role>.Inst.roleData;

		// Below the row's level 5 the server refuses; nothing opens and no energy is taken.
		ClientSocket.Send((byte)22, (byte)43, true, true);
		Frames(50);
		Assert.False(UIs.Visible<UIClickAddOne>());
		Assert.Equal(100, role.energy);

		// Level 5; the opening dialogue seen before (flag 1210; UIDialog fits itself to a camera that a test lacks).
		state.data.level = 5;
		state.flags.m_FlagsByteArray.SetFlag(1210, true);
		Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1210, true);
		ClientSocket.Send((byte)22, (byte)43, true, true);
		LoginTests.RunUntil(() => UIs.Visible<UIClickAddOne>());
		LoginTests.RunUntil(() => role.energy == 95 && Singleton<Role>.Inst.activityTimes[(byte)EActivityType.ClickAddOne - 1] == 1);
		UIClickAddOne game = UIs.GetUI<UIClickAddOne>();

		// The titles are shown once (flag 2411 on the server's word), then the tip.
		LoginTests.RunUntil(() => game.m_GameTipObj.activeSelf);
		LoginTests.RunUntil(() => Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2411));
		game.m_ShowTipBGObj.SendMessage("OnClick");
		GameObject[,] board = (GameObject[,])typeof(UIClickAddOne).GetField("m_ChessBoardData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		FieldInfo stateField = typeof(UIClickAddOne).GetField("m_NowGameState", BindingFlags.NonPublic | BindingFlags.Instance);
		LoginTests.RunUntil(() => stateField.GetValue(game).ToString() == "WaitForClick");
		Assert.Equal(5, game.m_LifeNum);

		// 3s and 4s in a checkerboard: a 4 raised to 5 joins nothing and costs a life.
		SetBoard(board, (c, r) => (c + r) % 2 == 0 ? 3 : 4);
		board[1, 0].SendMessage("OnClick");
		Assert.Equal(4, game.m_LifeNum);
		Assert.Equal(5, board[1, 0].GetComponent<UIUnit>().m_Number);
		Assert.Equal(0u, game.m_Score);

		// A corner 3 raised to 4 joins its two 4s: three tiles of 4, 120 points, and the corner grows to 5.
		SetBoard(board, (c, r) => (c + r) % 2 == 0 ? 3 : 4);
		board[0, 0].SendMessage("OnClick");
		LoginTests.RunUntil(() => stateField.GetValue(game).ToString() == "WaitForClick");
		// (The tiles that fall in may join on their own: a cascade scores too.)
		uint merged = game.m_Score;
		Assert.True(merged >= 120);
		Assert.True(game.m_ComboNum >= 1);

		// Wrong moves until no life is left end the game; what stands on the board is added, number by number.
		while (game.m_LifeNum > 0)
		{
			LoginTests.RunUntil(() => stateField.GetValue(game).ToString() == "WaitForClick");
			SetBoard(board, (c, r) => (c + r) % 2 == 0 ? 3 : 4);
			board[1, 0].SendMessage("OnClick");
		}
		uint expected = merged + 13 * 30 + 11 * 40 + 50;
		LoginTests.RunUntil(() => UIs.Visible<UIScores_Activities>());
		// Each number's points rose over its tiles and went when their move ended.
		Assert.DoesNotContain((System.Collections.Generic.List<GameObject>)Field(game, "m_ScoreAniObjList"), score => score.activeSelf);
		UIScores_Activities scores = UIs.GetUI<UIScores_Activities>();
		Assert.Equal(expected.ToString(), scores.m_LabelHighScore[0].text);

		// The claim pays the row's first reward (the score is under the bar's first band) once.
		uint money = role.money;
		scores.OnClick_GetReward();
		LoginTests.RunUntil(() => scores.m_RewardPage.activeSelf);
		LoginTests.RunUntil(() => role.money == money + 500);
		scores.OnClick_GetReward();
		Frames(50);
		Assert.Equal(money + 500, role.money);

		scores.OnClick_RewardOK();
		Assert.False(UIs.Visible<UIClickAddOne>());
		LoginTests.RunUntil(() => UIs.Visible<UIMain_interface>() && UIs.Visible<UIChat>());
	}

	static object Field(object owner, string name)
	{
		return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
	}

	[Fact]
	public void EyeSightMatchesAPairMissesOneAndEndsWithItsRewards()
	{
		GameServer.RoleState state = account.role;
		RoleData role = Singleton<Role>.Inst.roleData;
		// Level 5 on both sides (the record's request waits for the row's level too); the game's dialogue seen before
		// (UIDialog fits itself to a camera that a test lacks).
		state.data.level = role.level = 5;
		Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)ERoleDailyBehaviorFlag.TIPS_HERO_EYE_SIGHT, true);
		ClientSocket.Send((byte)20, (byte)71, new Packet(), true, true);
		LoginTests.RunUntil(() => UIs.Visible<UIEyeSight>());
		UIEyeSight ui = UIs.GetUI<UIEyeSight>();
		UIMatching game = (UIMatching)Field(ui, "m_GameScript");
		// The titles close by themselves (3 s), then the tip; its tap starts stage 1 after the countdown.
		LoginTests.RunUntil(() => ((GameObject)Field(ui, "m_GameTipObj")).activeSelf);
		((GameObject)Field(ui, "m_ShowTipBGObj")).SendMessage("OnClick");
		LoginTests.RunUntil(() => Field(game, "m_Gamephase_HIDE").ToString() == "Play");

		// The game's own hint finds a pair; both tapped, they go, 15 points each at stage 1.
		game.BTN_Click_Tip();
		object finder = Field(game, "m_EAS");
		object tip = Field(finder, "TipData");
		GameObject[][] board = (GameObject[][])Field(Field(game, "m_Checkerboard_GameObj"), "m_DataT");
		GameObject first = board[(byte)Field(tip, "_X")][(byte)Field(tip, "_Y")];
		GameObject second = board[(byte)Field(tip, "_X_Target")][(byte)Field(tip, "_Y_Target")];
		string kind = first.GetComponent<Eye_Cube>().m_IconSprite.spriteName;
		Assert.Equal(kind, second.GetComponent<Eye_Cube>().m_IconSprite.spriteName);
		first.SendMessage("OnClick");
		Frames(2);
		second.SendMessage("OnClick");
		LoginTests.RunUntil(() => ui.m_Score == 30);
		Assert.False(first.GetComponent<Eye_Cube>().Show);

		// A tile tapped with one of another kind: nothing goes, nothing scores.
		GameObject[] shown = board.SelectMany(column => column).Where(o => o != null && o.GetComponent<Eye_Cube>().Show).ToArray();
		GameObject a = shown[0], b = shown.First(o => o.GetComponent<Eye_Cube>().m_IconSprite.spriteName != a.GetComponent<Eye_Cube>().m_IconSprite.spriteName);
		a.SendMessage("OnClick");
		Frames(2);
		b.SendMessage("OnClick");
		Frames(20);
		Assert.True(a.GetComponent<Eye_Cube>().Show && b.GetComponent<Eye_Cube>().Show);
		Assert.Equal(30u, ui.m_Score);

		// Stage 1's 21 seconds run out: the score is sent (20-72) and the row's first reward paid at once.
		uint money = role.money;
		Frames(250, 0.1f);
		LoginTests.RunUntil(() => UIs.Visible<UIScores_Activities>() && role.money == money + 500);
		UIScores_Activities scores = UIs.GetUI<UIScores_Activities>();
		Assert.Equal("30", scores.m_LabelHighScore[0].text);
		scores.OnClick_GetReward();
		Assert.True(scores.m_RewardPage.activeSelf);

		// The day's record, as the screen asks for it on opening (20-60): the best kept, 30.
		ui.m_HistoryScore = 0;
		game.SendTodayScore();
		LoginTests.RunUntil(() => ui.m_HistoryScore == 30);
	}

	[Fact]
	public void SteelIsEnteredPlayedToItsEndAndPaid()
	{
		// The board measures itself against the screen's camera (UISteel.Init).
		GameObject camera = new GameObject("UICamera");
		Camera eye = camera.AddComponent<Camera>();
		eye.orthographic = true;
		eye.orthographicSize = Screen.height / 2f;
		RoleData role = Singleton<Role>.Inst.roleData;
		Twenty twenty = Singleton<Twenty>.Inst;

		// As MActivityGUI starts it: its firsts from the role's flags (the dialogue, flag 1209, seen before:
		// UIDialog fits itself to a camera that a test lacks), then the entry's cost; refused with 3 energy on the server.
		Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1209, true);
		twenty.m_IsLifeFirstOpen = !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1209);
		twenty.m_IsTodayFirstOpen = !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2401);
		account.role.data.level = 5;
		account.role.data.energy = 3;
		twenty.SendSteelDeduct();
		Frames(50);
		Assert.False(UIs.Visible<UISteel>());
		// Entered from the activity screen (its cards' item frames hold colliders), which steel's screen hides as it
		// opens over it on UIs' stack.
		Singleton<Data>.Inst.m_DactivityData = StructReader.ReadActivityDataArray(Resources.Load<TextAsset>("Data/ActivityData_C").bytes).ToDictionary(a => a.Id);
		role.level = 26;
		UIs.OpenUI<UIActivity>((byte)EActivityTag.Interface);
		LoginTests.RunUntil(() => UIs.Visible<UIActivity>());
		account.role.data.energy = 100;
		twenty.SendSteelDeduct();
		LoginTests.RunUntil(() => UIs.Visible<UISteel>() && role.energy == 95);
		Assert.False(UIs.Visible<UIActivity>());
		UISteel steel = UIs.GetUI<UISteel>();
		// The titles once (their flags set on the server's word), then the rules; a tap on them starts the board.
		LoginTests.RunUntil(() => steel.m_InfoPanel.activeSelf);
		Assert.True(Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2401));
		steel.m_InfoBkObj.SendMessage("OnClick");
		LoginTests.RunUntil(() => steel.m_eGameProcess == EGameProcess.InGame);

		// A finger drags the lowest row's first cube one place right, onto its neighbour made equal to it: the
		// press reaches OnPress_Cube through the cube's trigger, the finger is mouse button 0, and the overlap
		// sends OnTriggerStay, which merges them: the neighbour goes up one and the score grows. Their number is
		// one no other cube of the two columns holds (the opening row's rise leaves cubes stacked in one place
		// there, and one above may fall), so the drag can merge with the neighbour only.
		LoginTests.RunUntil(() => twenty.m_UpCubeList.Count == 0 && twenty.m_CubeGround[1, 0] != null && twenty.m_CubeGround[1, 1] != null);
		MSteel dragged = twenty.m_CubeGround[1, 0], other = twenty.m_CubeGround[1, 1];
		byte num = (byte)Enumerable.Range(1, 9).First(n => !twenty.m_CurCubeList.Any(q => q != dragged && q != other
			&& q.transform.localPosition.x < other.transform.localPosition.x + 40 && q.m_Num == n));
		dragged.m_Num = other.m_Num = num;
		FrameLoop.Touches = new[] { new Touch { position = eye.WorldToScreenPoint(dragged.transform.position), phase = TouchPhase.Began } };
		FrameLoop.SendTo(dragged.gameObject, "OnPress", true);
		for (int i = 0; i < 10 && dragged != null; i++)
		{
			FrameLoop.RunFrame(0.02f);
			FrameLoop.Touches[0].position += new Vector2(8, 0);
			FrameLoop.Touches[0].phase = TouchPhase.Moved;
		}
		FrameLoop.Touches = new Touch[0];
		Assert.True(dragged == null && other.m_Num == num + 1 && twenty.m_RecordGameScore > 0);

		// Untouched, the rows rise until one crosses the border or the time runs out: the score is sent,
		// the row's first reward paid, and the score screen opens on the server's ranking reply.
		uint money = role.money;
		Frames(700, 0.5f);
		LoginTests.RunUntil(() => UIs.Visible<UIScores_Activities>() && role.money == money + 500);
		Assert.Equal(twenty.m_RecordGameScore.ToString(), UIs.GetUI<UIScores_Activities>().m_LabelHighScore[0].text);
		// The result's OK goes back to the activity screen.
		UIs.GetUI<UIScores_Activities>().OnClick_RewardOK();
		LoginTests.RunUntil(() => UIs.Visible<UIActivity>() && UIs.Visible<UIMain_interface>() && UIs.Visible<UIChat>());
		Assert.False(UIs.Visible<UISteel>());
		Object.DestroyImmediate(camera);
	}

	// The surprise page as the town's button opens it (its tables read, its lists and the meals' hours made as UIMain makes them).
	static UIWelfare_Surprise OpenSurprise()
	{
		Singleton<Data>.Inst.malleventData = StructReader.ReadMallEventDataArray(Resources.Load<TextAsset>("Data/MallEventData_C").bytes).ToDictionary(m => m.Id);
		Singleton<Data>.Inst.moneyRollData = StructReader.ReadMoneyRollDataArray(Resources.Load<TextAsset>("Data/MoneyRollData_C").bytes);
		Singleton<Welfare_Surprise>.Inst.Reset();
		Singleton<Welfare_Surprise>.Inst.MallEventData();
		Singleton<Welfare_Surprise>.Inst.GetTime_Physical();
		UIs.OpenUI<UIWelfare_Surprise>();
		LoginTests.RunUntil(() => UIs.Visible<UIWelfare_Surprise>());
		return UIs.GetUI<UIWelfare_Surprise>();
	}

	[Fact]
	public void AMealsStaminaIsClaimedOnceInItsHours()
	{
		// At 18:00 on the stand-in's clock and the client's (the login's time difference): the evening meal.
		GameServer.clockShift = System.DateTime.Today.AddHours(18) - System.DateTime.Now;
		Singleton<Role>.Inst.serverTimeSpan = GameServer.clockShift;
		// The client's clock as Main.Update keeps it (no Main runs in this test).
		Singleton<Role>.Inst.serverDateTime = System.DateTime.Now.Add(GameServer.clockShift);
		Frames(2);
		UIWelfare_Surprise page = OpenSurprise();
		RoleData role = Singleton<Role>.Inst.roleData;
		page.MainPage_OnClick(page.m_Btn_MainPhysical.gameObject);
		Assert.True(page.m_Btn_GetPhysical.gameObject.activeSelf);

		// The noon meal asked for at 18:00 is refused by the server; the evening's is given once.
		Packet noon = new Packet();
		noon.Add((byte)1);
		ClientSocket.Send((byte)DaldetroProtocol.Surprise, (byte)Client.Surprise.GettingPhysical, noon);
		Frames(30);
		Assert.Equal(100, role.physical);
		page.BtnGetErengy_OnClick();
		LoginTests.RunUntil(() => role.physical == 170 && !page.m_Btn_GetPhysical.gameObject.activeSelf);
		Assert.True(Singleton<Welfare_Surprise>.Inst.physicalFlag_Night());
		page.BtnGetErengy_OnClick();
		Frames(30);
		Assert.Equal(170, role.physical);
		// At 16:00, between the meals, a tap tells that no meal is open.
		Singleton<Data>.Inst.textDictionary = StructReader.ReadUseTextDataArray(Resources.Load<TextAsset>("Data/TextData_C").bytes).ToDictionary(r => r.idx, r => r.text);
		UIs.OpenUI<UIMessage>();
		LoginTests.RunUntil(() => UIs.GetUI<UIMessage>() != null);
		Singleton<Role>.Inst.serverDateTime = System.DateTime.Today.AddHours(16);
		page.BtnGetErengy_OnClick();
		LoginTests.RunUntil(() => UIs.GetUI<UIMessage>().GetComponentsInChildren<UILabel>().Any(l => l.text == global::Text.Get(global::Text.Type.UI_WELFARE_SURPRISE, 58)));
	}

	[Fact]
	public void TheMoneyTreeIsShakenByStageFromTheDaysDeposit()
	{
		RoleData role = Singleton<Role>.Inst.roleData;
		GameServer.RoleState state = account.role;
		// The texts as Data loads them, so the tabs' captions are read: tab i reads the page's text 2 + i, the stamina's its 9th.
		Singleton<Data>.Inst.textDictionary = StructReader.ReadUseTextDataArray(Resources.Load<TextAsset>("Data/TextData_C").bytes).ToDictionary(r => r.idx, r => r.text);
		MMoneyTree tree = OpenSurprise().m_MoneyTreeObj.GetComponent<MMoneyTree>();
		Assert.Equal("搖錢樹", UIs.GetUI<UIWelfare_Surprise>().m_MainDragUI.FindChild("Btn_6/Animation/Label").GetComponent<UILabel>().text);
		Assert.Equal("領取體力", UIs.GetUI<UIWelfare_Surprise>().m_Btn_MainPhysical.FindChild("Animation/Label").GetComponent<UILabel>().text);
		UIs.GetUI<UIWelfare_Surprise>().MainPage_OnClick(UIs.GetUI<UIWelfare_Surprise>().m_MainDragUI.FindChild("Btn_6").gameObject);

		// Nothing deposited today: refused before it's shaken; its deposit button opens the top-up screen.
		tree.ReadyShake();
		Assert.False(tree.m_IsReady);
		Singleton<Data>.Inst.iaGoldData = StructReader.ReadIAGoldDataArray(Resources.Load<TextAsset>("Data/IAGold_C").bytes).ToDictionary(g => g.Id);
		Singleton<Data>.Inst.vipData = StructReader.ReadVipDataArray(Resources.Load<TextAsset>("Data/VipData_C").bytes).ToDictionary(v => (ushort)v.Id);
		FrameLoop.SendTo(tree.transform.Find("Btn_Deposit").gameObject, "OnClick", null);
		LoginTests.RunUntil(() => UIs.Visible<UIDeposit>());
		UIs.CloseUI<UIDeposit>();

		// The day's deposit of 100 (as the billing's payment would set it: the test's own call) and 500 gifted cash.
		state.flags.m_FlagRDBFlagTmpTypeArray[0] = new RDBFlagTmpType { m_EventID = 10455, m_EventStatus = 100 };
		Function.SetFlag(Singleton<Role>.Inst.m_DicActionFlag, 10455, 100);
		state.data.HandselCash = role.HandselCash = 500;
		tree.ReadyShake();
		Assert.True(tree.m_IsReady);
		// The count-down, the shake's five seconds, the first stage's cost paid and between 110 and 200 given back.
		Frames(120, 0.1f);
		LoginTests.RunUntil(() => tree.m_MoneyStage == 1);
		Assert.InRange(tree.m_GetMoney, 110u, 200u);
		Assert.Equal(tree.m_GetMoney, tree.m_TotalMoney);
		LoginTests.RunUntil(() => role.cash == 400 + tree.m_GetMoney);

		// The second stage costs 300: a deposit of 100 is refused; a stage asked for again the server answers with its own.
		Frames(60, 0.1f);
		tree.ReadyShake();
		Assert.False(tree.m_IsReady);
		tree.m_MoneyStage = 0;
		tree.EndShake();
		LoginTests.RunUntil(() => tree.m_MoneyStage == 1);
		Assert.Equal(1, state.data.m_MoneyTreeStage);
		Assert.Equal(400 + tree.m_GetMoney, role.cash);
	}

	[Fact]
	public void ATreasureMapIsMergedFromItsShardsAndAMissingOneSought()
	{
		Data data = Singleton<Data>.Inst;
		data.indianaPageData = StructReader.ReadIndianaPageDataArray(Resources.Load<TextAsset>("Data/IndianaPageData_C").bytes);
		data.indianaMergeData = StructReader.ReadIndianaMergeDataArray(Resources.Load<TextAsset>("Data/IndianaMergeData_C").bytes);
		// The skill book's three pages and one of the gem map's two, on the server and as the login gave them.
		foreach (ushort shard in new ushort[] { 46001, 46002, 46003, 46011 })
			account.role.shards[shard] = 1;
		Singleton<Bag>.Inst.IndianaShardBag = new System.Collections.Generic.Dictionary<ushort, byte>(account.role.shards);
		UIs.OpenUI<UIIndiana>();
		LoginTests.RunUntil(() => UIs.Visible<UIIndiana>() && UIs.GetUI<UIIndiana>().m_LabelCombineLeftTimes.text.EndsWith("10"));
		UIIndiana page = UIs.GetUI<UIIndiana>();

		// The book's map, shown first, merged: its pages taken, the book in the bag, nine merges left.
		page.OnClick_Combine();
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.GetItemCount(46101) == 1 && page.m_LabelCombineLeftTimes.text.EndsWith("9"));
		Assert.Equal(0, Singleton<Bag>.Inst.GetIndianaShardCount(46001));
		Assert.False(account.role.shards.ContainsKey(46003));

		// The gem map lacks a piece: refused by the page, and by the server when asked all the same (252).
		Frames(150);
		page.OnClick_ItemObj(page.m_ItemScrollView.transform.Find("1").gameObject);
		page.OnClick_Combine();
		Packet merge = new Packet();
		merge.Add((ushort)2);
		merge.Add((byte)1);
		ClientSocket.Send((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_MERGE_ITEM, merge);
		Frames(30);
		Assert.Equal(1, account.role.shards[46011]);
		Assert.Equal(1, account.role.merges);

		// The left half sought (6-56): with the two that the map needs, refused (245), no helpers offered; held once of the
		// two, the other roles offered; with 1 energy a seek (6-57, 2) is refused; with 100 it takes 2 and pays 200 and the
		// helper's 100, the half found (a second held) or not.
		account.role.shards[46011] = 2;
		account.role.helpers.Clear();
		page.m_SelectFriendOrFoeUI.Request_ShowFriend(46011);
		Frames(30);
		Assert.Empty(account.role.helpers);
		account.role.shards[46011] = 1;
		page.m_SelectFriendOrFoeUI.Request_ShowFriend(46011);
		LoginTests.RunUntil(() => page.m_SelectFriendOrFoeUI.gameObject.activeSelf && account.role.helpers.Count > 0);
		System.Action seek = () =>
		{
			Packet find = new Packet();
			find.Add((byte)1);
			find.Add(account.role.helpers[0]);
			find.Add((byte)1);
			ClientSocket.Send((byte)EProtocol.Plunder, (byte)EPlx.Execute, find);
		};
		uint money = account.role.data.money;
		account.role.data.energy = 1;
		seek();
		Frames(30);
		Assert.Equal(money, account.role.data.money);
		account.role.data.energy = 100;
		seek();
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.energy == 98 && Singleton<Role>.Inst.roleData.money == money + 300);
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.GetIndianaShardCount(46011) == account.role.shards[46011]);
		Assert.InRange(account.role.shards[46011], 1, 2);

		// The seek in the records (6-50), dated.
		page.OnClick_History();
		UILabel record = page.m_IndianaHistoryUI.m_RecordBarScrollView.transform.Find("Record_0/Time").GetComponent<UILabel>();
		LoginTests.RunUntil(() => record.text.StartsWith(System.DateTime.Now.Year.ToString()));
	}

	[Fact]
	public void AMapNeedingTwoOfAShardIsMergedOnceFromTwoOfEachAndStaysChosen()
	{
		Data data = Singleton<Data>.Inst;
		data.indianaPageData = StructReader.ReadIndianaPageDataArray(Resources.Load<TextAsset>("Data/IndianaPageData_C").bytes);
		data.indianaMergeData = StructReader.ReadIndianaMergeDataArray(Resources.Load<TextAsset>("Data/IndianaMergeData_C").bytes);
		// The gem map, second on the page, takes two left halves and one right: two of each make one map.
		account.role.shards[46011] = account.role.shards[46012] = 2;
		Singleton<Bag>.Inst.IndianaShardBag = new System.Collections.Generic.Dictionary<ushort, byte>(account.role.shards);
		UIs.OpenUI<UIIndiana>();
		LoginTests.RunUntil(() => UIs.Visible<UIIndiana>() && UIs.GetUI<UIIndiana>().m_LabelCombineLeftTimes.text.EndsWith("10"));
		UIIndiana page = UIs.GetUI<UIIndiana>();
		page.OnClick_ItemObj(page.m_ItemScrollView.transform.Find("1").gameObject);
		page.OnClick_Combine();
		LoginTests.RunUntil(() => page.m_LabelCombineLeftTimes.text.EndsWith("9"));
		Assert.Equal(1, account.role.shards[46012]);

		// Past the merge's effects the page is refreshed with the gem map still chosen.
		Frames(150);
		Assert.Equal(global::Text.Get(data.itemData[41101].name), page.m_LabelCenterItemName.text);
	}

	[Fact]
	public void AMissingShardIsPlunderedFromItsHolderInABattleAndFoughtAgain()
	{
		Singleton<Data>.Inst.indianaPageData = StructReader.ReadIndianaPageDataArray(Resources.Load<TextAsset>("Data/IndianaPageData_C").bytes);
		Singleton<Data>.Inst.indianaMergeData = StructReader.ReadIndianaMergeDataArray(Resources.Load<TextAsset>("Data/IndianaMergeData_C").bytes);
		GameServer.RoleState azure = GameServer.accounts["azure"].role;
		azure.shards[46012] = 1;
		account.role.data.energy = 250;
		// The page opened from the PVP activities (from level 16), over them on UIs' stack, the gem map chosen: its right
		// half not held.
		Singleton<Role>.Inst.roleData.level = 16;
		UIs.OpenUI<UIActivity>((byte)EActivityTag.PVP);
		LoginTests.RunUntil(() => UIs.Visible<UIActivity>());
		UIs.OpenUI<UIIndiana>();
		LoginTests.RunUntil(() => UIs.Visible<UIIndiana>() && !UIs.Visible<UIActivity>());
		UIIndiana page = UIs.GetUI<UIIndiana>();
		page.OnClick_ItemObj(page.m_ItemScrollView.transform.Find("1").gameObject);
		UILabel right = page.transform.Find("Main/Shards/Shard_1/ItemNumLabel").GetComponent<UILabel>();
		Assert.Equal("X0", right.text);

		// The gem map's right half hunted (6-53, as MSelectFriendOrFoe.Request_ShowFoe asks): its holders, Azure among them.
		Packet shard = new Packet();
		shard.Add((ushort)46012);
		ClientSocket.Send(6, 53, shard);
		LoginTests.RunUntil(() => account.role.helpers.Contains(GameServer.AzureId));
		byte place = (byte)(account.role.helpers.IndexOf(GameServer.AzureId) + 1);
		System.Action hunt = () =>
		{
			Packet target = new Packet();
			target.Add(place);
			target.Add(GameServer.AzureId);
			target.Add((byte)1);
			target.Add((byte)1);
			ClientSocket.Send(6, 51, target);
		};
		// Azure's last half is never plundered (237): no energy taken, no stage.
		hunt();
		Frames(30);
		Assert.Equal(250, account.role.data.energy);
		Assert.Equal(0, account.role.stage);

		// With two, Azure fought (6-51, 2 energy, the stage 6-58), the stage won (6-59): 100 silver, the half taken by its
		// chance (10%) or not; fought until not taken, when the result screen's 再來一次 fights Azure again (6-54, 2
		// energy, 6-59 without a stage) until taken. The result hides the page under it.
		uint money = account.role.data.money;
		int fights = 0;
		// The result screen lights its models with the UI root's light (UIs.Awake finds it under UILight).
		new GameObject("UILight").AddComponent<UILightController>().transform.parent = uiRoot.transform;
		UIs current = UIs.current;
		uiRoot.AddComponent<UIs>();
		// The stage's end show (its sequencer, which the stage runs each frame of a battle) opens the result screen; a start
		// show that the stage's load may have queued wants the battle screen, not opened here, and is passed.
		MethodInfo sequencer = typeof(Stage).GetMethod("RunSequeencer", BindingFlags.NonPublic | BindingFlags.Instance);
		System.Func<System.Func<bool>, System.Func<bool>> sequenced = done => () =>
		{
			try { sequencer.Invoke(Singleton<Stage>.Inst, null); } catch (TargetInvocationException) { }
			return done();
		};
		System.Action fight = () =>
		{
			do
			{
				azure.shards[46012] = 2;
				account.role.shards.Remove(46012);
				Singleton<Bag>.Inst.IndianaShardBag.Remove(46012);
				hunt();
				fights++;
				LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.energy == 250 - 2 * fights);
				Assert.Equal(54001, account.role.stage);
				Packet end = new Packet();
				end.Add((ushort)54001);
				end.Add((byte)1);
				ClientSocket.Send(6, 59, end);
				LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == money + 100 * fights);
				Assert.Equal(azure.shards[46012] == 2, account.role.refight);
				LoginTests.RunUntil(sequenced(UIs.Visible<UIIndianaSingleRunReward>));
				Assert.False(UIs.Visible<UIIndiana>());
				if (!account.role.refight)
					UIs.CloseUI<UIIndianaSingleRunReward>();
			} while (!account.role.refight && fights < 5);
		};
		try
		{
			// Fighting again refused by the server (250, its energy spent elsewhere): the result goes back to the town and
			// the activity screen; the page opened from it again.
			fight();
			UIIndianaSingleRunReward result = UIs.GetUI<UIIndianaSingleRunReward>();
			LoginTests.RunUntil(() => result.m_BtnRedo.gameObject.activeInHierarchy);
			account.role.data.energy = 1;
			result.OnClick_Redo();
			LoginTests.RunUntil(() => UIs.Visible<UIActivity>() && !UIs.Visible<UIIndiana>() && !UIs.Visible<UIIndianaSingleRunReward>() && Main.state == EScene.Lobby);
			account.role.data.energy = Singleton<Role>.Inst.roleData.energy;
			UIs.OpenUI<UIIndiana>();
			LoginTests.RunUntil(() => UIs.Visible<UIIndiana>() && !UIs.Visible<UIActivity>());

			fight();
			result = UIs.GetUI<UIIndianaSingleRunReward>();
			for (int redos = 1; Singleton<Bag>.Inst.GetIndianaShardCount(46012) == 0 && redos < 100; redos++)
			{
				result.OnClick_Redo();
				LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.energy == 250 - 2 * (fights + redos) && Singleton<Role>.Inst.roleData.money == money + 100 * (fights + redos));
			}
			Assert.Equal(1, azure.shards[46012]);
			Assert.Equal(1, account.role.shards[46012]);

			// Closed (back to the town): the page shown again from the stack with the half (X1), the activity under it.
			result.OnClick_CloseUI();
			LoginTests.RunUntil(() => UIs.Visible<UIIndiana>() && !UIs.Visible<UIIndianaSingleRunReward>() && right.text == "X1");
			Assert.False(UIs.Visible<UIActivity>());
		}
		finally
		{
			UIs.current = current;
		}
	}

	[Fact]
	public void TenPlundersOfAComputerHolderOrSeeksWithAHelperAskTenTimesTheEnergyAndStopAtTheShard()
	{
		Singleton<Data>.Inst.indianaPageData = StructReader.ReadIndianaPageDataArray(Resources.Load<TextAsset>("Data/IndianaPageData_C").bytes);
		Singleton<Data>.Inst.indianaMergeData = StructReader.ReadIndianaMergeDataArray(Resources.Load<TextAsset>("Data/IndianaMergeData_C").bytes);
		// The computer holders' names (Function.GetRandomName), as Data's start loads them.
		typeof(Data).GetMethod("EndLoadRandomName", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Singleton<Data>.Inst,
			new object[] { StructReader.ReadRandomNameDataArray(Resources.Load<TextAsset>("Data/RandomNameData_C").bytes) });
		// VIP 2, as the role's deposits would give it (the test's own call: billing is unpaid in runs), and 19 energy.
		account.role.data.vip = Singleton<Role>.Inst.roleData.vip = 2;
		account.role.data.energy = Singleton<Role>.Inst.roleData.energy = 19;
		UIs.OpenUI<UIMain_interface>();
		UIs.OpenUI<UIIndiana>();
		LoginTests.RunUntil(() => UIs.Visible<UIIndiana>() && UIs.GetUI<UIMain_interface>() != null);
		MSelectFriendOrFoe select = UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI;

		// The gem map's right half hunted (6-53; past the list's three seconds): the holders, computer ones filling four.
		Frames(160);
		select.Request_ShowFoe(46012);
		LoginTests.RunUntil(() => select.gameObject.activeSelf && account.role.helpers.Count == 4);
		GameObject ten = select.m_PlayerBarScrollView.transform.Find("Player_" + account.role.helpers.IndexOf(0) + "/Play/PlayTenTimes").gameObject;
		Assert.True(ten.activeSelf);

		// Ten want ten plunders' energy (20): with 19 the game offers energy and sends nothing.
		select.OnClick_PlayTenTimes(ten);
		Frames(30);
		Assert.Equal(19, account.role.data.energy);

		// With 20: up to ten rounds of 2 energy and 100 silver each, until the half is got (20% a round), shown round by round.
		uint money = account.role.data.money;
		account.role.data.energy = Singleton<Role>.Inst.roleData.energy = 20;
		select.OnClick_PlayTenTimes(ten);
		MIndianaReward reward = UIs.GetUI<UIIndiana>().m_IndianaRewardUI;
		LoginTests.RunUntil(() => reward.gameObject.activeSelf && Singleton<Role>.Inst.roleData.energy < 20);
		int rounds = (20 - account.role.data.energy) / 2;
		Assert.True(rounds == 10 || account.role.shards.ContainsKey(46012));
		Assert.Equal(money + 100 * (uint)rounds, account.role.data.money);
		Assert.EndsWith(string.Format("[FF5555]{0:00}[-]", rounds), reward.m_LabelFindTimes.text);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == account.role.data.money);
		Assert.Equal(account.role.shards.ContainsKey(46012) ? 1 : 0, Singleton<Bag>.Inst.GetIndianaShardCount(46012));

		// Without the half again, ten seeks with the first helper (6-56, 6-57 kind 2): the rounds for 200 silver each (50%
		// a round with a role), each kept in the records.
		account.role.shards.Remove(46012);
		Singleton<Bag>.Inst.IndianaShardBag.Remove(46012);
		account.role.data.energy = Singleton<Role>.Inst.roleData.energy = 20;
		money = account.role.data.money;
		Frames(160);
		select.Request_ShowFriend(46012);
		LoginTests.RunUntil(() => select.gameObject.activeSelf && !account.role.helpers.Contains(0));
		select.OnClick_PlayTenTimes(select.m_PlayerBarScrollView.transform.Find("Player_0/Play/PlayTenTimes").gameObject);
		LoginTests.RunUntil(() => reward.gameObject.activeSelf && Singleton<Role>.Inst.roleData.energy < 20);
		rounds = (20 - account.role.data.energy) / 2;
		Assert.True(rounds == 10 || account.role.shards.ContainsKey(46012));
		Assert.Equal(money + 200 * (uint)rounds, account.role.data.money);
		Assert.Equal(global::Text.Get(317), reward.m_LabelUIType.text);
		Assert.Equal(rounds, account.role.treasureRecords.Count);
	}

	[Fact]
	public void AGameIsListedOnTheServerDaysOfItsWindow()
	{
		// The eyesight game (17) open from the server's first day for 254 days, the role at its level.
		Singleton<Data>.Inst.m_DactivityData = StructReader.ReadActivityDataArray(Resources.Load<TextAsset>("Data/ActivityData_C").bytes).ToDictionary(a => a.Id);
		ActivityData eyesight = Singleton<Data>.Inst.m_DactivityData[17];
		eyesight.startDays = 1;
		eyesight.durationDays = 254;
		Singleton<Data>.Inst.m_DactivityData[17] = eyesight;
		Assert.InRange(Singleton<ActivityRedDot>.Inst.m_ServerStartDays, 1, 255);
		Singleton<Role>.Inst.roleData.level = 26;
		UIs.OpenUI<UIActivity>((byte)EActivityTag.Interface);
		LoginTests.RunUntil(() => UIs.Visible<UIActivity>());
		Assert.Contains(UIs.GetUI<UIActivity>().GetComponentsInChildren<MActivityGUI>(), c => c.m_ActivityName.text == global::Text.Get(15014));
	}
}