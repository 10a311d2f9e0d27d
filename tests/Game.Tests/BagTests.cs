using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The bag's jobs through the client's own requests and the game server stand-in: the bag a new role
// starts with arrives and fills its tabs; using, opening, selling and merging change the bag, the
// money and the role as the server computes them from the tables; what the state doesn't allow is
// refused and changes nothing.
public class BagTests : LoggedInTests
{
	internal static GameServer.RoleState NewRole()
	{
		GameServer.RoleState state = LoginTests.NewRole("Bag" + GameServer.accounts.Count).role;
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.bags.Count > 0);
		return state;
	}

	internal static int Count(ushort id)
	{
		return Singleton<Bag>.Inst.GetItemCount(id);
	}

	[Fact]
	public void TheBagIsUsedSoldAndMergedAsTheServerComputesIt()
	{
		GameServer.RoleState state = NewRole();
		Bag bag = Singleton<Bag>.Inst;
		RoleData role = Singleton<Role>.Inst.roleData;
		// The bag: every item the server holds; the equipment tab only the scraps, the other tab the rest.
		Assert.Equal(state.bag.Sum(i => i.item.stackCount), bag.bags.Sum(i => i.item.stackCount));
		Assert.Equal(new ushort[] { 41006 }, bag.GetBagTabItem(EBagTab.Equip).Select(i => i.item.itemId));
		Assert.Equal(6, bag.GetBagTabItem(EBagTab.LuckyBag).Count);

		// Use: two tonics add twice their stamina; a lucky bag gives its scraps and money.
		int tonics = Count(41001), physical = role.physical;
		bag.SendUseBagItem(41001, 2, 0);
		LoginTests.RunUntil(() => Count(41001) == tonics - 2);
		LoginTests.RunUntil(() => role.physical == physical + 40);
		uint money = role.money;
		int scraps = Count(41006);
		bag.SendUseBagItem(41002, 1, 0);
		LoginTests.RunUntil(() => Count(41006) == scraps + 3);
		LoginTests.RunUntil(() => role.money == money + 300);

		// Merge: 5 scraps and 200 silver make the sword; with too few scraps nothing changes.
		money = role.money;
		bag.SendMergeScrap(41007, 2);
		bag.SendMergeScrap(41007, 1);
		LoginTests.RunUntil(() => Count(41007) == 1);
		Assert.Equal(scraps + 3 - 5, Count(41006));
		Assert.Equal(money - 200, role.money);

		// Sell: the item's price back; the sword (blue) decomposed also gives its 10 wash stones, as its panel counts; it
		// leaves the bag, junk sells all at once.
		money = role.money;
		bag.SendSellBagItem(41007, 1);
		LoginTests.RunUntil(() => role.money == money + 500);
		LoginTests.RunUntil(() => Count(33015) == ItemUtil.GetDecomposeStoneNum(EItemColor.Blue));
		Assert.Equal(0, Count(41007));
		money = role.money;
		int junk = Count(41005);
		bag.SendSellJunk();
		LoginTests.RunUntil(() => Count(41005) == 0);
		LoginTests.RunUntil(() => role.money == money + 40u * (uint)junk);
		Assert.Equal(role.money, state.data.money);
	}

	[Fact]
	public void ExpandingTheBagAsksInTheConfirmBoxWhoseAnswerReachesTheBag()
	{
		// The bag at 72 of 144 places: its expansion's box opens, and its No reaches the bag's callback, which closes it;
		// its Yes, with 50 deposited cash, pays and the bag grows (3-0 type 20). With no cash, the deposit is offered.
		GameServer.RoleState state = NewRole();
		state.data.DepositCash = 50;
		Singleton<Role>.Inst.roleData.DepositCash = 50;
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.transform.parent = uiRoot.transform;
		uiRoot.AddComponent<UIs>().m_Camera = uiCamera.AddComponent<Camera>();
		Bag bag = Singleton<Bag>.Inst;
		Singleton<Data>.Inst.uiSellData = StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes).ToDictionary(u => (EUISell)u.Id);
		try
		{
			UIs.LoadLocalUI();
			bag.ExpandBag();
			LoginTests.RunUntil(() => UIs.Visible<UICheckBox>());
			UIs.GetUI<UICheckBox>().Button_2_OnClick();
			Assert.False(UIs.Visible<UICheckBox>());
			bag.ExpandBag();
			LoginTests.RunUntil(() => UIs.Visible<UICheckBox>());
			UIs.GetUI<UICheckBox>().Button_1_OnClick();
			LoginTests.RunUntil(() => bag.bagLimit == 80 && Singleton<Role>.Inst.roleData.cash == 0);
			Assert.Equal(80, state.bagLimit);
			bag.ExpandBag();
			LoginTests.RunUntil(() => UIs.Visible<UICheckBox>());
			Assert.Equal(global::Text.Get(640077), UIs.GetUI<UICheckBox>().m_Label_Content.text);
			UIs.GetUI<UICheckBox>().Button_2_OnClick();
		}
		finally
		{
			foreach (string local in new[] { "UIWaiting", "UICheckBox", "UILogin", "UIDLAssetsBundle", "UIDLBox" }) UIs.FreeUI(local);
			UnityEngine.Object.DestroyImmediate(uiRoot);
		}
	}

	[Fact]
	public void AHerosPowerCountsItsStrengthenedPieces()
	{
		// The new role's hero in its six pieces: its sword a level up adds 10 to each base attribute and 25 to the first
		// (intensify rows 1 and 2), so at level 1 its power rises by 75, as the server counts it and tells the client.
		NewRole();
		Warrior warrior = Singleton<Warrior>.Inst;
		uint before = warrior.GetWarrior(warrior.GetWarriorIndex(1)).Fighting;
		MEquipment equipment = new GameObject("Equipment").AddComponent<MEquipment>();
		equipment.m_Equipment = new Transform[6];
		equipment.SendStrengthen(1, 2, 1, false);
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).IntensifyVal1 == 1);
		LoginTests.RunUntil(() => warrior.GetWarrior(warrior.GetWarriorIndex(1)).Fighting == before + 75);
		UnityEngine.Object.DestroyImmediate(equipment.gameObject);
	}

	[Fact]
	public void StrengtheningAndForgingTakeMoneyAndMaterials()
	{
		GameServer.RoleState state = NewRole();
		// The new role's hero, at level 2 with the Fine Sword on, as the next login tells the client.
		GameServer.Hero hero = state.heroes.Find(h => h.data.npcId == 1);
		hero.data.level = 2;
		hero.bag.WarriorBagData[0].Id = 41007;
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		Warrior warrior = Singleton<Warrior>.Inst;
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).Id == 41007);
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.bags.Count > 0);

		// As far as it can go: to the hero's level 2, for 200 + 300 silver and a stone a level.
		MEquipment equipment = new GameObject("Equipment").AddComponent<MEquipment>();
		equipment.m_Equipment = new Transform[6];
		uint money = Singleton<Role>.Inst.roleData.money;
		equipment.SendStrengthen(1, 2, 1, false);
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).IntensifyVal1 == 2);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == money - 500);
		Assert.Equal(3, Count(33016));

		// At the hero's level the client refuses; a level higher, with too little money, the server does.
		equipment.SendStrengthen(1, 1, 1, false);
		hero.data.level = 3;
		state.data.money = 100;
		Packet send = new Packet();
		send.Add((byte)1);
		send.Add((byte)1);
		send.Add((byte)1);
		ClientSocket.Send(6, 62, send);
		Singleton<Bag>.Inst.SendSellBagItem(41004, 1);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == 100 + 150);
		Assert.Equal(2, hero.bag.WarriorBagData[0].IntensifyVal1);
		Assert.Equal(3, Count(33016));

		// Forging (6-64) the purple sword in the second slot into its next level takes its three shards and
		// 300 silver: with 250 nothing is forged; 150 more, and it is.
		hero.bag.WarriorBagData[1].Id = 41201;
		Packet forge = new Packet();
		forge.Add((byte)1);
		ClientSocket.Send(6, 64, forge);
		Singleton<Bag>.Inst.SendSellBagItem(41004, 1);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == 400);
		Assert.Equal(41201, hero.bag.WarriorBagData[1].Id);
		forge = new Packet();
		forge.Add((byte)1);
		ClientSocket.Send(6, 64, forge);
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 1).Id == 41207);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == 100);
		Assert.Equal(0, Count(41006));
	}

	[Fact]
	public void EnchantingTurnsMaterialsIntoLevelsOfItsTable()
	{
		GameServer.RoleState state = NewRole();
		// The Fine Sword's enchanting levels (its enchantValueID 1) as its table ships them: 100, 200, 300 experience.
		Singleton<Data>.Inst.m_EnchantingData = DataReader.ReadEnchantingDataArray(Resources.Load<TextAsset>("Data/EnchantingData_C").bytes).ToDictionary(d => (int)d.Id);
		GameServer.Hero hero = state.heroes.Find(h => h.data.npcId == 1);
		hero.bag.WarriorBagData[0].Id = 41007;
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		Warrior warrior = Singleton<Warrior>.Inst;
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).Id == 41007);
		LoginTests.RunUntil(() => Singleton<Bag>.Inst.bags.Count > 0);

		// A blue sword in the bag as the material: two asked of one held is refused, nothing taken;
		// then the one, 140 experience as blue, for 140 silver (formula 298): level 1 and 40 over.
		UIEnchanting screen = new GameObject("Enchanting").AddComponent<UIEnchanting>();
		uint money = Singleton<Role>.Inst.roleData.money;
		state.bag.Add(new MyBagItem { bagIndex = 1, itemIndex = 200, item = new ItemSaveData(41007, 1) });
		screen.SendProtocol_6_70(1, 1, 1, new System.Collections.Generic.List<c_EnchantingData> { new c_EnchantingData { m_ItemID = 41007, m_Number = 2 } });
		screen.SendProtocol_6_70(1, 1, 1, new System.Collections.Generic.List<c_EnchantingData> { new c_EnchantingData { m_ItemID = 41007, m_Number = 1 } });
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).EnchantLv == 1);
		Assert.Equal(40, warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).EnchantExp);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == money - 140);
		Assert.DoesNotContain(state.bag, i => i.item.itemId == 41007);
	}

	[Fact]
	public void TheOneStepEnchantIsPaidInGoldNotSilver()
	{
		// The one-step button (6-70 type 2) tops the Fine Sword up to level 1 for 100 gold (formula 299): a role
		// with the gold and only 50 silver is let through, and the gold is paid.
		GameServer.RoleState state = NewRole();
		Singleton<Data>.Inst.m_EnchantingData = DataReader.ReadEnchantingDataArray(Resources.Load<TextAsset>("Data/EnchantingData_C").bytes).ToDictionary(d => (int)d.Id);
		state.heroes.Find(h => h.data.npcId == 1).bag.WarriorBagData[0].Id = 41007;
		state.data.money = 50;
		state.data.HandselCash = 100;
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		Warrior warrior = Singleton<Warrior>.Inst;
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).Id == 41007 && Singleton<Role>.Inst.roleData.cash == 100);

		UIEnchanting screen = new GameObject("Enchanting").AddComponent<UIEnchanting>();
		screen.m_RoleID = 1;
		screen.m_EquipmentIndex = 1;
		screen.OnClick_OneEnchanting();
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).EnchantLv == 1);
		Assert.Equal(new object[] { 0u, 50u }, new object[] { Singleton<Role>.Inst.roleData.cash, Singleton<Role>.Inst.roleData.money });
	}

	[Fact]
	public void AGemGoesFromTheBagIntoAGemSlotOfTheEquipment()
	{
		// The hero wears a gold sword (two gem slots); three first-tier gems in the bag.
		GameServer.RoleState state = NewRole();
		GameServer.Hero hero = state.heroes.Find(h => h.data.npcId == 1);
		hero.bag.WarriorBagData[0].Id = 41207;
		state.bag.Add(new MyBagItem { bagIndex = 1, itemIndex = 200, item = new ItemSaveData(41101, 3) });
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		Warrior warrior = Singleton<Warrior>.Inst;
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).Id == 41207);
		LoginTests.RunUntil(() => Count(41101) == 3);

		// Its third gem slot is refused (gold has two); the first takes the gem out of the bag; the second, empty,
		// refuses a gem of the same kind (EquipGem's check of the empty slot), so nothing is sent for it.
		EquipGem gems = Singleton<EquipGem>.Inst;
		gems.m_CurRoleId = 1;
		gems.m_CurEquipIndex = 0;
		gems.m_eCurClickSlotState = ESlotState.Empty;
		gems.m_CurClickSlotIndex = 2;
		gems.InserEven(41101);
		gems.m_CurClickSlotIndex = 0;
		gems.InserEven(41101);
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).GemID[0] == 41101);
		LoginTests.RunUntil(() => Count(41101) == 2);
		gems.m_CurClickSlotIndex = 1;
		gems.InserEven(41101);

		// Upgraded in its slot with the other two (the second tier's recipe) and 100 silver.
		uint money = Singleton<Role>.Inst.roleData.money;
		gems.m_CurClickSlotIndex = 0;
		new GameObject("Gems").AddComponent<UIEquipGem>().Send_006_023();
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).GemID[0] == 41102);
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.money == money - 100);
		Assert.False(Singleton<Bag>.Inst.IsBagHasItem(41101));
		Assert.Equal(new ushort[] { 41102, 0, 0 }, hero.bag.WarriorBagData[0].GemID);

		// A gem set over it covers it: the slot holds the new one, the covered one is gone, not back in the bag.
		state.bag.Add(new MyBagItem { bagIndex = 1, itemIndex = 201, item = new ItemSaveData(41101, 1) });
		gems.InserEven(41101);
		LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).GemID[0] == 41101);
		Assert.DoesNotContain(state.bag, i => i.item.stackCount > 0 && (i.item.itemId == 41101 || i.item.itemId == 41102));
	}

	[Fact]
	public void AWashDrawsFromThePurifyRowAndTheLastIsTakenBack()
	{
		// The hero's purple sword (its attack's purify row 1), 5000 silver, 100 gold and three wash stones; the purify rows as the game builds them.
		GameServer.RoleState state = NewRole();
		Data data = Singleton<Data>.Inst;
		typeof(Data).GetMethod("EndLoadPurifyData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(data, new object[] { DataReader.ReadPurifyDataArray(Resources.Load<TextAsset>("Data/purify_C").bytes) });
		data.uiSellData = StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes).ToDictionary(u => (EUISell)u.Id);
		state.data.money = 5000;
		state.data.DepositCash = 100;
		state.bag.Add(new MyBagItem { bagIndex = 1, itemIndex = 200, item = new ItemSaveData(33015, 3) });
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		LoginTests.RunUntil(() => Count(33015) == 3);
		Warrior warrior = Singleton<Warrior>.Inst;
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		uiRoot.AddComponent<UIs>().m_Camera = uiRoot.AddComponent<Camera>();
		try
		{
			RecordTests.LoadResourceList();
			UIs.LoadLocalUI();
			UIs.OpenUI<UIFrame>();
			LoginTests.RunUntil(() => UIs.GetUI<UIFrame>() != null);
			UIs.OpenUI<UISophisticated>((ushort)1);
			LoginTests.RunUntil(() => UIs.Visible<UISophisticated>());
			UISophisticated screen = UIs.GetUI<UISophisticated>();

			// One wash in silver: 120 (formula 270 of purple) and a stone; the attack's new index is one of row 1's pool,
			// the same on both sides, and the screen shows what it adds.
			screen.SwitchingBtn(screen.m_BtnSophisticated[0].FindChild("Btn_YES1"));
			LoginTests.RunUntil(() => !screen.m_IsFirstOpening && Count(33015) == 2);
			Assert.Equal(4880u, Singleton<Role>.Inst.roleData.money);
			ushort[] washed = warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).EffectIdx;
			WarriorBagData[] sword = state.heroes.Find(h => h.data.npcId == 1).bag.WarriorBagData;
			Assert.Equal(washed, sword[0].EffectIdx);
			PurifyValue purify = data.m_PurifyValue[1];
			Assert.InRange(washed[0], 0, purify.Value.Length - 1);
			Assert.EndsWith("(+" + purify.Value[washed[0]] + ")", screen.m_DetailedBase[0].GetComponent<UILabel>("Label2").text);

			// Ten more in silver want ten stones: refused (6-63 code 8), the box that points to the mall, nothing paid or drawn. In gold (of it 100 deposited) a wash costs
			// formula 281 (40), and ten cost it once: ten records, their list shown, the last kept; taken back (6-65), the
			// sword is as the wash before them left it.
			screen.SophisticatedBtn(screen.m_BtnSophisticated[2].FindChild("Btn_YES10"));
			LoginTests.RunUntil(() => UIs.Visible<UICheckBox>());
			Assert.Equal(global::Text.Get(700183), UIs.GetUI<UICheckBox>().m_Label_Content.text);
			UIs.GetUI<UICheckBox>().Button_2_OnClick();
			screen.SwitchingBtn(screen.m_BtnSophisticated[0].FindChild("Btn_YES2"));
			LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.DepositCash != 100);
			Assert.Equal(60u, Singleton<Role>.Inst.roleData.DepositCash);
			LoginTests.RunUntil(() => warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).EffectIdx.SequenceEqual(sword[0].EffectIdx));
			washed = sword[0].EffectIdx;
			string[] main = { screen.m_DetailedBase[0].GetComponent<UILabel>("Label1").text, screen.m_DetailedBase[0].GetComponent<UILabel>("Label3").text };
			screen.SophisticatedBtn(screen.m_BtnSophisticated[2].FindChild("Btn_YES10"));
			LoginTests.RunUntil(() => screen.m_SophisticatedInfo[1].gameObject.activeSelf);
			// Each row shown reads the attack, the sword's own value and that roll's gain from its purify row; the main
			// panel's labels stay as the wash before left them.
			WarriorBagData[] rolls = (WarriorBagData[])typeof(UISophisticated).GetField("m_EspeciallyBagData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
			ItemEffectData effect = screen.m_ItemData.effects[0];
			for (int row = 0; row < 5; ++row)
			{
				Assert.Equal(global::Text.Get(5000u + effect.kind) + effect.value + "(" + (purify.Value[rolls[row].EffectIdx[0]] - purify.Value[purify.BasisValue]) + ")",
					screen.m_Drag.FindChild("Panel/" + row).GetComponent<UILabel>("Label_1").text);
			}
			Assert.Equal(main, new[] { screen.m_DetailedBase[0].GetComponent<UILabel>("Label1").text, screen.m_DetailedBase[0].GetComponent<UILabel>("Label3").text });
			Assert.Equal(20u, Singleton<Role>.Inst.roleData.DepositCash);
			Assert.Equal(new[] { 4880u, 2u }, new[] { Singleton<Role>.Inst.roleData.money, (uint)Count(33015) });
			screen.OnClickCancel();
			LoginTests.RunUntil(() => screen.m_IsFirstOpening);
			Assert.Equal(washed, warrior.GetWarriorBag(warrior.GetWarriorIndex(1), 0).EffectIdx);
		}
		finally
		{
			foreach (string local in new[] { "UIWaiting", "UICheckBox", "UILogin", "UIDLAssetsBundle", "UIDLBox" }) UIs.FreeUI(local);
			UIs.FreeUI<UISophisticated>();
			UIs.FreeUI<UIFrame>();
			UnityEngine.Object.DestroyImmediate(uiRoot);
		}
	}
}
