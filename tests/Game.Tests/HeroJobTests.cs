using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The heroes' jobs through the client's own requests and the game server stand-in, priced by the tables
// (tools/TableWriter/Tables/Heroes.cs): recruiting the monk takes his tokens and silver (too few tokens
// refused), ranking up raises his rank and attributes, pills raise his level, a skill's level, and all at once, rise as
// far as his, his seventh skill is learned from its book alone, the team takes him as its leader, and a permanent pill
// counts on him up to its limit; the heroes' screen offers recruiting where the tokens suffice and shows a bond active only
// with all its heroes; a hero's training keeps its last roll, and his equipment page strengthens a piece in one tap.
public class HeroJobTests : LoggedInTests
{
	const ushort Monk = 4, Tokens = 42004, Pack = 42101, Pill = 33003, Book = 46101;

	// A new role on the stand-ins, its stack of the monk's tokens set to the number given before it logs in again.
	static GameServer.RoleState NewRole(ushort tokens)
	{
		GameServer.RoleState state = LoginTests.NewRole("Hero" + GameServer.accounts.Count).role;
		SetTokens(state, tokens);
		return state;
	}

	static void SetTokens(GameServer.RoleState state, ushort tokens, ushort id = Tokens)
	{
		lock (GameServer.accounts)
		{
			MyBagItem stack = state.bag.Find(item => item.item.itemId == id);
			if (stack == null)
				state.bag.Add(stack = new MyBagItem { bagIndex = 1, itemIndex = 60, item = new ItemSaveData(id) });
			stack.item.stackCount = tokens;
		}
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		// The new connection's login answered (a login makes the next one a reconnect), its bag arrived.
		LoginTests.RunUntil(() => Singleton<Role>.Inst.loginKind == ELogin.Reconnect && Singleton<Bag>.Inst.IndianaShardBag != null && Singleton<Bag>.Inst.GetItemCount(id) == tokens);
	}

	static WarriorSaveData Recruit()
	{
		Warrior warrior = Singleton<Warrior>.Inst;
		warrior.InviteWarriorCheckCallback(UICheckBox.ECheckResult.True, Monk, false);
		LoginTests.RunUntil(() => warrior.GetWarriorIndex(Monk) != 0);
		return Hero();
	}

	static WarriorSaveData Hero()
	{
		return Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(Monk));
	}

	[Fact]
	public void RecruitTakesTokensAndSilverAndTooFewOfEitherAreRefused()
	{
		TextWriter console = Console.Out;
		try
		{
			GameServer.RoleState state = NewRole(9);
			uint money = Singleton<Role>.Inst.roleData.money;

			// Nine tokens of the ten that a hero of the lowest rank asks: refused, nothing taken.
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			Singleton<Warrior>.Inst.InviteWarriorCheckCallback(UICheckBox.ECheckResult.True, Monk, false);
			LoginTests.RunUntil(() => log.ToString().Contains("失敗, 俠客令不足"));
			Console.SetOut(console);
			Assert.Equal(0, Singleton<Warrior>.Inst.GetWarriorIndex(Monk));
			Assert.Equal(9, Singleton<Bag>.Inst.GetItemCount(Tokens));

			// Twelve tokens but 499 silver of the 500 (formula EHeroUpgradeType.Invite): refused (8-23 state 4), nothing taken.
			state.data.money = 499;
			SetTokens(state, 12);
			log = new StringWriter();
			Console.SetOut(log);
			Singleton<Warrior>.Inst.InviteWarriorCheckCallback(UICheckBox.ECheckResult.True, Monk, false);
			LoginTests.RunUntil(() => log.ToString().Contains("Protocol[8][23]"));
			Console.SetOut(console);
			Assert.Equal(new object[] { (ushort)0, 12, 499u }, new object[] { Singleton<Warrior>.Inst.GetWarriorIndex(Monk), Singleton<Bag>.Inst.GetItemCount(Tokens), state.data.money });
			state.data.money = money;

			// With twelve he joins at his lowest rank, fighting 10 + 8 + 6 + 5 + 4; ten tokens and 500 silver are taken.
			SetTokens(state, 12);
			WarriorSaveData hero = Recruit();
			Assert.Equal(new object[] { (byte)1, (ushort)1, 33u }, new object[] { hero.star, hero.level, hero.Fighting });
			LoginTests.RunUntil(() => Singleton<Bag>.Inst.GetItemCount(Tokens) == 2 && Singleton<Role>.Inst.roleData.money == money - 500);
			Assert.Equal(new object[] { money - 500, 2 }, new object[] { state.data.money, state.heroes.Count });
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	// The heroes' screen (its view and the frame screen it clones from) under a screens' root, run by the test; freed after.
	static readonly Type[] screens = { typeof(UIRoleMoreInfo), typeof(UICheckBox), typeof(UIGetHero), typeof(UIGashapon), typeof(UIFrame), typeof(UIChat), typeof(UIMessage), typeof(UIWaiting), typeof(UIItemDetail), typeof(UIPaging) };

	static void OnScreen(Action<UIRoleMoreInfo> test, params object[] opening)
	{
		OnScreens(() =>
		{
			if (opening.Length == 0)
				Singleton<UILink>.Inst.OpenUI((byte)EUILink.UIRoleMoreInfo_recruit);
			else
				UIs.OpenUI<UIRoleMoreInfo>(opening);
			LoginTests.RunUntil(() => UIs.Visible<UIRoleMoreInfo>());
			test(UIs.GetUI<UIRoleMoreInfo>());
		});
	}

	static void OnScreens(Action test)
	{
		// (a screen another test left loaded, or loading, under its own root is loaded again here)
		var loading = (System.Collections.Generic.List<string>)typeof(UIs).GetField("onLoadingUIList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		foreach (Type screen in screens)
		{
			UIs.FreeUI(screen);
			loading.Remove(screen.ToString());
		}
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		new GameObject("UILight").AddComponent<UILightController>().transform.parent = uiRoot.transform;
		UIs current = UIs.current;
		// The check box raises the screens' camera while it is open.
		uiRoot.AddComponent<UIs>().m_Camera = uiRoot.AddComponent<Camera>();
		try
		{
			RecordTests.LoadResourceList();
			UIs.OpenUI<UIFrame>();
			LoginTests.RunUntil(() => UIs.GetUI<UIFrame>() != null);
			test();
		}
		finally
		{
			foreach (Type screen in screens)
				UIs.FreeUI(screen);
			UIs.current = current;
			UnityEngine.Object.DestroyImmediate(uiRoot);
		}
	}

	static GameObject Child(Component root, string name)
	{
		return Array.Find(root.GetComponentsInChildren<Transform>(), t => t.name == name).gameObject;
	}

	[Fact]
	public void TheOverviewOffersToRecruitOnlyAHeroWhoseTokensReachHisRank()
	{
		// The achievements' link to recruiting (EUILink 11) opens the overview of all heroes; each frame is named
		// hero_sect_place and shows the tokens held of those the hero's rank asks.
		NewRole(12);
		OnScreen(info =>
		{
			Assert.Equal(new[] { "12/10", "0/10" }, new[] { "4_0_0", "2_3_0" }.Select(f => Child(info, f).transform.parent.GetComponent<UILabel>("Label").text));
			// The spearman, none of his tokens: no sticker, his tap shows him and asks nothing.
			FrameLoop.SendTo(Child(info, "2_3_0"), "OnClick", null);
			Assert.Equal(2, info.m_RoleID);
			Assert.True(UIs.GetUI<UICheckBox>() == null || !UIs.Visible<UICheckBox>());
			// The overview's item button shows his token (門派物品).
			FrameLoop.SendTo(Child(info, "Btn_ItemDetail"), "OnClick", null);
			LoginTests.RunUntil(() => UIs.Visible<UIItemDetail>());
			UIs.CloseUI<UIItemDetail>();
			// The monk's sticker: his tap asks, the box's yes recruits him (8-23); the overview then shows his next rank's tokens.
			Assert.True(Child(info, "4_0_0").GetComponent<UIHeroFrame>().m_SprStickers.gameObject.activeSelf);
			FrameLoop.SendTo(Child(info, "4_0_0"), "OnClick", null);
			LoginTests.RunUntil(() => UIs.Visible<UICheckBox>());
			FrameLoop.SendTo(UIs.GetUI<UICheckBox>().m_Button_1.gameObject, "OnClick", null);
			LoginTests.RunUntil(() => Singleton<Warrior>.Inst.GetWarriorIndex(Monk) != 0 && Child(info, "4_0_0").transform.parent.GetComponent<UILabel>("Label").text == "2/30");
		});
	}

	[Fact]
	public void AHerosBondIsActiveOnlyWhenEachOfItsHeroesIsHad()
	{
		// The swordsman's connections page, as the stage's award opens it: his bond with the spearman, whom a new role lacks.
		GameServer.RoleState state = NewRole(0);
		Func<UIRoleMoreInfo, string> bond = info => Child(info.m_UIConnectionInfo, "HeroRelation_0").GetComponent<MHeroRelationFrame>().m_LabelRelationActive.text;
		OnScreen(info => Assert.Equal(global::Text.Get(20455), bond(info)), false, UIRoleMoreInfo.ERoleMoreInfo.UIConnectionInfo, 1, 0);
		SetTokens(state, 30, 42002);
		Singleton<Warrior>.Inst.InviteWarriorCheckCallback(UICheckBox.ECheckResult.True, (ushort)2, false);
		LoginTests.RunUntil(() => Singleton<Warrior>.Inst.GetWarriorIndex(2) != 0);
		OnScreen(info => Assert.Equal(global::Text.Get(20454), bond(info)), false, UIRoleMoreInfo.ERoleMoreInfo.UIConnectionInfo, 1, 0);
	}

	[Fact]
	public void AHeroCardShowsOnUIGetHeroWholeAndAnOriginalCardAsItsTokens()
	{
		// 5-107: its new item a hero card, shown whole (the spearman), then its original item, a card shown as the tokens it
		// becomes (the swordsman's).
		NewRole(0);
		OnScreens(() =>
		{
			Packet packet = new Packet();
			foreach (ushort value in new ushort[] { 43002, 1, 43001, 1 })
				packet.Add(value);
			new ProtocolController().Protocol_005_107(packet);
			LoginTests.RunUntil(() => UIs.Visible<UIGetHero>());
			UIGetHero screen = UIs.GetUI<UIGetHero>();
			Func<string, bool> shown = path => screen.transform.Find(path).gameObject.activeSelf;
			Assert.Equal(new object[] { (byte)2, (ushort)43002, true, false }, new object[] { screen.m_Hero.HeroID, screen.m_Hero.ObjID, shown("IntactPanel"), shown("ScrapPanel") });
			FrameLoop.SendTo(screen.transform.Find("CloseUI").gameObject, "OnClick", null);
			Assert.Equal(new object[] { (ushort)42001, false, true, "X1" }, new object[] { screen.m_Hero.ObjID, shown("IntactPanel"), shown("ScrapPanel"), screen.transform.Find("ScrapPanel/Reward/Text").GetComponent<UILabel>().text });
			FrameLoop.SendTo(screen.transform.Find("CloseUI").gameObject, "OnClick", null);
			Assert.False(UIs.Visible<UIGetHero>());
		});
	}

	[Fact]
	public void AGashaponCardOfAHeroTheRoleLacksShowsOnUIGetHeroWholeOnly()
	{
		// The legend box (HeroBoxData kind 1: hero cards only), its day's free draw tapped on a role without heroes: the
		// hero joins and UIGetHero shows him whole; no panel of his card become tokens follows.
		GameServer.RoleState state = NewRole(0);
		lock (GameServer.accounts)
			state.heroes.Clear();
		Data data = Singleton<Data>.Inst;
		data.uiSellData = StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes).ToDictionary(i => (EUISell)i.Id);
		foreach (var (table, load) in new (string, object)[] { ("EndLoadGashaponItemData", DataReader.ReadGashaponItemDataTypeArray(Resources.Load<TextAsset>("Data/HeroBoxData_C").bytes)),
			("EndLoadGashaponKindData", DataReader.ReadGashaponKindDataTypeArray(Resources.Load<TextAsset>("Data/HeroBox2Data_C").bytes)) })
			typeof(Data).GetMethod(table, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(data, new[] { load });
		OnScreens(() =>
		{
			UIs.OpenUI<UIGashapon>();
			LoginTests.RunUntil(() => UIs.Visible<UIGashapon>());
			Transform gashapon = UIs.GetUI<UIGashapon>().transform;
			FrameLoop.SendTo(gashapon.Find("Mall/Page1/G01/Animation/Object_0/button/Once").gameObject, "OnClick", null);
			// The board turns, stops, and a tap on it shows the card drawn, then UIGetHero.
			GameObject board = gashapon.Find("Mall/Page3").gameObject;
			LoginTests.RunUntil(() =>
			{
				if (board.activeSelf)
					FrameLoop.SendTo(board.transform.Find("G01/Animation/CloseInfo/Sprite_BG").gameObject, "OnClick", null);
				return UIs.Visible<UIGetHero>();
			});
			UIGetHero screen = UIs.GetUI<UIGetHero>();
			Assert.Equal(new object[] { screen.m_Hero.HeroID, true, false }, new object[] { (byte)state.heroes.Single().data.npcId,
				screen.transform.Find("IntactPanel").gameObject.activeSelf, screen.transform.Find("ScrapPanel").gameObject.activeSelf });
			FrameLoop.SendTo(screen.transform.Find("CloseUI").gameObject, "OnClick", null);
			Assert.False(UIs.Visible<UIGetHero>());
			// Back from the items drawn to the boxes, whose back button closes the gashapon.
			LoginTests.RunUntil(() =>
			{
				if (gashapon.Find("Mall/Page1").gameObject.activeSelf)
					return true;
				FrameLoop.SendTo(gashapon.Find("Mall/Page4/G02/Animation/Sprite_2").gameObject, "OnClick", null);
				return false;
			});
			Assert.True(UIs.Visible<UIGashapon>());
			FrameLoop.SendTo(gashapon.Find("Mall/button/Animation/Btn_Previous").gameObject, "OnClick", null);
			Assert.False(UIs.Visible<UIGashapon>());
		});
	}

	[Fact]
	public void RankUpTakesTokensAndSilverAndRaisesTheAttributes()
	{
		GameServer.RoleState state = NewRole(100);
		Recruit();
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.GetItemCount(Tokens) == 90);
		uint money = Singleton<Role>.Inst.roleData.money;

		// The upgrade page's button: thirty tokens and 300 silver for the second rank, whose attributes sum to 47.
		GameObject page = new GameObject("RoleMoreInfo");
		MUpgradeInfo upgrade = page.AddComponent<MUpgradeInfo>();
		upgrade.m_UIRoleMoreInfo = page.AddComponent<UIRoleMoreInfo>();
		upgrade.m_UIRoleMoreInfo.m_RoleID = Monk;
		upgrade.OnClick_HeroUpgrade();
		LoginTests.RunUntil(() => Hero().star == 2 && Singleton<Bag>.Inst.GetItemCount(Tokens) == 60 && Singleton<Role>.Inst.roleData.money == money - 300);
		Assert.Equal(47u, Hero().Fighting);
		Assert.Equal(new object[] { (byte)2, money - 300 }, new object[] { state.heroes.Find(h => h.data.npcId == Monk).data.star, state.data.money });
		UnityEngine.Object.DestroyImmediate(page);
	}

	// The tables that a hero's attributes count his equipment by (strengthening, washing, enchanting).
	static void EquipmentTables()
	{
		Data data = Singleton<Data>.Inst;
		data.m_IntensifyData = DataReader.ReadIntensifyDataArray(Resources.Load<TextAsset>("Data/intensify_C").bytes).ToDictionary(d => d.id);
		data.m_EnchantingData = DataReader.ReadEnchantingDataArray(Resources.Load<TextAsset>("Data/EnchantingData_C").bytes).ToDictionary(d => (int)d.Id);
		typeof(Data).GetMethod("EndLoadPurifyData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(data, new object[] { DataReader.ReadPurifyDataArray(Resources.Load<TextAsset>("Data/purify_C").bytes) });
	}

	[Fact]
	public void OneKeyStrengtheningFromAPiecesDetailsRaisesItToTheHerosLevel()
	{
		// The swordsman's equipment page: his sword tapped opens its details, their strengthen button the panel, whose
		// one-key button (MStrengthen.OnClick_OneKeyStrengthen, 6-62 type 2) takes it to his level 1: 200 silver, a stone.
		GameServer.RoleState state = NewRole(0);
		EquipmentTables();
		uint money = state.data.money;
		OnScreen(info =>
		{
			foreach (string button in new[] { "EquipmentInfo/Equipment0/ItemFrameObj", "EquipmentInfo/WarriorHint/Hint/StrengthenBtn", "EquipmentInfo/Strengthen/Btn_OneKey" })
				FrameLoop.SendTo(info.transform.Find(button).gameObject, "OnClick", null);
			LoginTests.RunUntil(() => Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(1), 0).IntensifyVal1 == 1);
			Assert.Equal(new object[] { money - 200, 4 }, new object[] { state.data.money, Singleton<Bag>.Inst.GetItemCount(33016) });
		}, false, UIRoleMoreInfo.ERoleMoreInfo.UIEquipmentInfo, 1, 0);
	}

	[Fact]
	public void TrainingRollsAgainOnceMoreAndTheKeptRollRaisesTheHero()
	{
		// The swordsman's training page (8-21), its silver try (120, formula 237) and the result buttons: ten more are
		// refused (his rank's ten tries less the one, or the silver), nothing paid; once more (140) rolls anew; kept, his
		// values are the server's, two tries used.
		GameServer.RoleState state = NewRole(0);
		GameServer.Hero hero = state.heroes.Find(h => h.data.npcId == 1);
		EquipmentTables();
		uint money = state.data.money;
		OnScreen(info =>
		{
			MAlchemyInfo training = info.m_UIAlchemyInfo;
			training.OnUIAlchemyInfo();
			training.OnSilver();
			LoginTests.RunUntil(() => training.m_Button2.gameObject.activeSelf && Singleton<Role>.Inst.roleData.money == money - 120);
			training.OnTen();
			training.OnOne();
			LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == money - 260);
			training.OnDetermine();
			LoginTests.RunUntil(() => Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(1)).trainningTimes == 2);
			Assert.Equal(hero.data.trainningValue, Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(1)).trainningValue);
			Assert.Contains(hero.data.trainningValue, v => v > 0);
		}, false, UIRoleMoreInfo.ERoleMoreInfo.UIMoreInfo, 1, 0);
	}

	[Fact]
	public void PillsRaiseTheLevelAndASkillRisesAsFarAsIt()
	{
		GameServer.RoleState state = NewRole(100);
		Recruit();
		GameObject page = new GameObject("RoleMoreInfo");
		MSkillInfo skills = page.AddComponent<MSkillInfo>();
		skills.m_UIRoleMoreInfo = page.AddComponent<UIRoleMoreInfo>();
		skills.m_UIRoleMoreInfo.m_RoleID = Monk;
		skills.m_SkillIndex = 1;
		skills.m_SkillID = Singleton<Data>.Inst.m_HeroData[(byte)Monk].SkillIDs[0];

		// Two of the new role's pill packs opened into two pills, which UITeamHero lists; the two of 150: level 2 takes
		// 200 (LVData), 100 is kept.
		int packs = Singleton<Bag>.Inst.GetItemCount(Pack);
		Singleton<Bag>.Inst.SendUseBagItem(Pack, 2);
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.GetItemCount(Pill) == 2 && Singleton<Bag>.Inst.GetItemCount(Pack) == packs - 2);
		Assert.Contains(Pill, Consts.Permanent_ExpPill_Item_Array);
		Singleton<Bag>.Inst.SendUseBagItem(Pill, 2, Monk);
		LoginTests.RunUntil(() => Hero().level == 2 && Singleton<Bag>.Inst.GetItemCount(Pill) == 0);
		Assert.Equal(new object[] { 100u, 66u }, new object[] { Hero().exp, Hero().Fighting });

		// The first skill goes from 1 to 2, the hero's level.
		skills.OnClock_SkillLVUP();
		LoginTests.RunUntil(() => Hero().skillLv[1] == 2);

		// All at once (8-9): with 299 silver, under a level's 300 (formula 286), none rises (248); with 5000 the four
		// others learned rise to the hero's level and no further, 300 each.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		state.data.money = 299;
		Console.SetOut(log);
		skills.OnClock_OnceUpgrade();
		LoginTests.RunUntil(() => log.ToString().Contains("Protocol[8][9]"));
		Console.SetOut(console);
		Assert.Equal(new object[] { new ushort[] { 1, 2, 1, 0, 1, 1, 0 }, 299u }, new object[] { Hero().skillLv, state.data.money });
		state.data.money = 5000;
		skills.OnClock_OnceUpgrade();
		LoginTests.RunUntil(() => Hero().skillLv[5] == 2);
		Assert.Equal(new object[] { new ushort[] { 2, 2, 2, 0, 2, 2, 0 }, 3800u }, new object[] { Hero().skillLv, state.data.money });
		UnityEngine.Object.DestroyImmediate(page);

		// The seventh skill, opened on the skill page, is learned from the treasure maps' book (its CostItemID, formula 285's
		// one): without it 0/1, refused with 秘笈不足; with it learned, the book taken.
		OnScreen(info =>
		{
			UIs.OpenUI<UIMessage>();
			LoginTests.RunUntil(() => UIs.GetUI<UIMessage>() != null);
			Assert.Equal("0/1", info.m_UISkillInfo.m_SkillUpgradeGroup[5].GetComponent<UILabel>().text);
			info.m_UISkillInfo.OnClock_SkillLVUP();
			LoginTests.RunUntil(() => UIs.GetUI<UIMessage>().GetComponentsInChildren<UILabel>().Any(l => l.text == global::Text.Get(2396)));
			Assert.Equal(0, Hero().skillLv[6]);
			SetTokens(state, 1, Book);
			info.m_UISkillInfo.OnClock_SkillLVUP();
			LoginTests.RunUntil(() => Hero().skillLv[6] == 1 && Singleton<Bag>.Inst.GetItemCount(Book) == 0);
		}, false, UIRoleMoreInfo.ERoleMoreInfo.UISkillInfo, (int)Monk, 1, false, 5);
	}

	[Fact]
	public void TheTeamTakesTheMonkAsItsLeader()
	{
		GameServer.RoleState state = NewRole(100);
		Recruit();
		GameObject page = new GameObject("RoleMoreInfo");
		MMoreInfo info = page.AddComponent<MMoreInfo>();
		info.m_UIRoleMoreInfo = page.AddComponent<UIRoleMoreInfo>();
		info.m_UIRoleMoreInfo.m_RoleID = Monk;
		// The request's own answer (8-10) closes its waiting screen before its 15 seconds end in the disconnect box.
		OnScreens(() =>
		{
			// (loaded first, as the player holds it from its start, so the answers don't come before it)
			UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.None);
			LoginTests.RunUntil(() => UIs.Visible<UIWaiting>());
			UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.None);
			info.SendSetCaptain();
			Assert.True(UIs.Visible<UIWaiting>());
			float sent = Time.time;
			LoginTests.RunUntil(() => Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0] == Monk && !UIs.Visible<UIWaiting>());
			Assert.True(Time.time - sent < 15);
		});
		Assert.Equal((uint)Monk, state.deploy.teamInfo[0].HeroIDAy[0]);
		UnityEngine.Object.DestroyImmediate(page);
	}

	[Fact]
	public void APermanentPillCountsOnTheHeroUpToItsLimit()
	{
		GameServer.RoleState state = NewRole(100);
		ushort pill = Consts.Item_RedID[0];
		SetTokens(state, 11, pill);
		Singleton<Bag>.Inst.SendUseBagItem(Pack, 1);
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.GetItemCount(Pill) == 1);
		// The bag's permanent pills, which UIPermanentRed lists and the bag opens it for (effects[1] EAddWarriorExpItem.Permanent).
		Assert.Equal(new[] { pill }, Singleton<Bag>.Inst.GetPermanent().Select(i => i.item.itemId));
		GameObject screen = new GameObject("PermanentRed");
		UIPermanentRed red = screen.AddComponent<UIPermanentRed>();
		red.m_RoleID = 1;
		// Ten of the first pill may go on a hero (its effects[3]): ten taken, the eleventh refused.
		red.SendProtocol_5_102(pill, 10);
		LoginTests.RunUntil(() => Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(1)).PillsUsed[0] == 10);
		red.SendProtocol_5_102(pill, 1);
		red.SendProtocol_5_102(Pill, 1);
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.GetItemCount(Pill) == 0);
		Assert.Equal(1, Singleton<Bag>.Inst.GetItemCount(pill));
		UnityEngine.Object.DestroyImmediate(screen);
	}

	[Fact]
	public void TheSkillBookLearnsTiersWithPointsAsFarAsTheRolesLevel()
	{
		// Level 12: eleven points; the first series' tiers open at levels 5, 10, 20 and 30.
		GameServer.RoleState state = NewRole(0);
		state.data.level = 12;
		SetTokens(state, 0);
		Role role = Singleton<Role>.Inst;
		LoginTests.RunUntil(() => role.m_MysteryScrollPoint[1] == 11);
		Action<byte, byte[]> send = (sub, values) => { Packet packet = new Packet(); foreach (byte value in values) packet.Add(value); ClientSocket.Send(8, sub, packet); };
		send(7, new byte[] { 1 });
		send(7, new byte[] { 1 });
		send(7, new byte[] { 1 });
		// In use: the second series isn't learned, refused; the first is taken.
		send(8, new byte[] { 2, 0, 0 });
		send(8, new byte[] { 1, 0, 0 });
		LoginTests.RunUntil(() => role.m_MysteryScrollActive[0] == 1);
		Assert.Equal(new byte[] { 2, 0, 0, 0, 0, 0, 2, 9 }, role.m_MysteryScrollLevel.Concat(role.m_MysteryScrollPoint));

		// Up to level 20 the book is reset for free, its points back.
		ClientSocket.Send(8, 6, new Packet());
		LoginTests.RunUntil(() => role.m_MysteryScrollPoint[1] == 11 && role.m_MysteryScrollActive[0] == 0);
		Assert.Equal(new byte[6], state.scrollLevel);
	}

	[Fact]
	public void AnArenasTeamIsKeptWhenEachHeroIsTheRolesOnce()
	{
		NewRole(100);
		Recruit();
		// As UITeam sends it (8-31): the arena (the nine-hero one, whose ladder no other test joins), the count, the ids; the monk leads. Then a hero twice, or one not had: refused.
		Action<ushort[]> send = ids => { Packet packet = new Packet(); packet.Add((byte)EArenaTeamIndex.Arena9); packet.Add((byte)ids.Length); foreach (ushort id in ids) packet.Add(id); ClientSocket.Send(8, 31, packet); };
		send(new ushort[] { Monk, 1, 0 });
		send(new ushort[] { 1, 1, 0 });
		send(new ushort[] { 9, 1, 0 });
		Singleton<Data>.Inst.m_DactivityData = StructReader.ReadActivityDataArray(Resources.Load<TextAsset>("Data/ActivityData_C").bytes).ToDictionary(a => a.Id);
		CArenaData arena = Singleton<CArenaData>.Inst;
		arena.SendProtocol_31_006(3);
		LoginTests.RunUntil(() => arena.m_RankData != null && arena.m_RankData[2].m_ArenaTeam != null && arena.m_RankData[2].m_ArenaTeam[0] == Monk);
		Assert.Equal(new ushort[] { Monk, 1, 0 }, arena.m_RankData[2].m_ArenaTeam.Take(3));
	}

	[Fact]
	public void APlayersEmptyHeroSlotShowsNoHeroOfThePlayerSeenBefore()
	{
		// A player's details (15-33, UIPaging): the first shows the swordsman in his first slot; the next, whose slot is empty, none.
		NewRole(0);
		OnScreens(() =>
		{
			Singleton<Friends>.Inst.GetPlayerDetailInfo(new PlayerDetailInfo { LeaderHero = new[] { new LeaderHeroData { HeroID = 1, HeroLv = 5 } } });
			LoginTests.RunUntil(() => UIs.Visible<UIPaging>());
			UIPaging paging = UIs.GetUI<UIPaging>();
			Assert.True(paging.m_HeroFrameAry[0].m_IconSprite.gameObject.activeSelf);
			Singleton<Friends>.Inst.GetPlayerDetailInfo(new PlayerDetailInfo { LeaderHero = new LeaderHeroData[1] });
			Assert.False(paging.m_HeroFrameAry[0].m_IconSprite.gameObject.activeSelf);
		});
	}
}
