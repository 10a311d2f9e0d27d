using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop's jobs through the client's own requests and the game server stand-in, with the committed
// tables: what is bought and drawn goes into the bag and is paid for; what the state doesn't allow
// (over the limit, too little money, bought already) is refused and changes nothing.
public class ShopTests : LoggedInTests
{
	// A new role on the stand-ins, the interface sales answered.
	static GameServer.RoleState NewRole()
	{
		Data data = Singleton<Data>.Inst;
		data.mallData = StructReader.ReadMallDataArray(Resources.Load<TextAsset>("Data/MallData_C").bytes).ToDictionary(i => i.id);
		data.uiSellData = StructReader.ReadUISellDataArray(Resources.Load<TextAsset>("Data/UISellData_C").bytes).ToDictionary(i => (EUISell)i.Id);
		data.vipData = StructReader.ReadVipDataArray(Resources.Load<TextAsset>("Data/VipData_C").bytes).ToDictionary(v => (ushort)v.Id);
		GameServer.RoleState state = LoginTests.NewRole("Shop" + GameServer.accounts.Count).role;
		LoggedIn(() => true);
		return state;
	}

	// The role's data has begun to arrive; the interface sales that the client asks for after it are answered.
	static void LoggedIn(Func<bool> started)
	{
		LoginTests.RunUntil(started);
		Singleton<Mall>.Inst.uiConsumer.Clear();
		LoginTests.RunUntil(() => Singleton<Mall>.Inst.uiConsumer.ContainsKey((EUISell)63));
	}

	[Fact]
	public void MallGoodsAreBoughtUpToTheirLimitWithTheMoneyThereIs()
	{
		GameServer.RoleState state = NewRole();
		Mall mall = Singleton<Mall>.Inst;
		RoleData role = Singleton<Role>.Inst.roleData;
		// Goods 3: a tonic for 300 silver, twice a day. Two purchases: the money goes down, the tonics stack.
		uint money = role.money;
		int tonics = BagTests.Count(1101);
		mall.Send_BuyItem(3, 1, EMallCostType.SILVER, 300);
		mall.Send_BuyItem(3, 1, EMallCostType.SILVER, 300);
		LoginTests.RunUntil(() => BagTests.Count(1101) == tonics + 2 && role.money == money - 600);
		LoginTests.RunUntil(() => Singleton<Data>.Inst.mallData[3].IsGoodsSoldOut());

		// A third is over the day's limit, goods 5 (5000 silver) cost more than is left: both refused.
		// The coupon bought after them is paid from the money still there.
		mall.Send_BuyItem(3, 1, EMallCostType.SILVER, 300);
		mall.Send_BuyItem(5, 1, EMallCostType.SILVER, 5000);
		mall.Send_BuyItem(4, 1, EMallCostType.SILVER, 100);
		LoginTests.RunUntil(() => BagTests.Count(33037) == 1);
		Assert.Equal(new object[] { tonics + 2, money - 700, money - 700 }, new object[] { BagTests.Count(1101), role.money, state.data.money });
	}

	[Fact]
	public void TheLimitedSaleOfTheRolesLevelIsBoughtOnce()
	{
		GameServer.RoleState state = NewRole();
		SaleManager sale = Singleton<SaleManager>.Inst;
		Assert.False(sale.IsAllowEnter());

		// At level 26 the next login offers the first sale; bought, its eight coupons are in the bag.
		state.data.level = 26;
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		LoggedIn(() => sale.IsAllowEnter());
		RoleData role = Singleton<Role>.Inst.roleData;
		uint money = role.money;
		Singleton<Mall>.Inst.Send_UIConsume((EUISell)sale.m_SellID, 1, 0);
		LoginTests.RunUntil(() => BagTests.Count(33037) == 8 && !sale.IsAllowEnter());

		// Bought once: a second purchase is refused.
		Singleton<Mall>.Inst.Send_UIConsume((EUISell)sale.m_SellID, 1, 0);
		Singleton<Mall>.Inst.Send_BuyItem(4, 1, EMallCostType.SILVER, 100);
		LoginTests.RunUntil(() => BagTests.Count(33037) == 9);
		Assert.Equal(new object[] { money - 700, money - 700 }, new object[] { role.money, state.data.money });
	}

	[Fact]
	public void StaminaAndEnergyAreSoldForDepositedCashOnceADay()
	{
		GameServer.RoleState state = NewRole();
		// 60 stamina or 30 energy for 50 cash (the buy screen's UISellData 1 and 3), which an interface sale takes from
		// deposited cash only, once a day at VIP 0.
		state.data.DepositCash = 100;
		state.data.physical = 20;
		state.data.energy = 10;
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		LoggedIn(() => Singleton<Role>.Inst.roleData.DepositCash == 100);
		RoleData role = Singleton<Role>.Inst.roleData;
		Mall mall = Singleton<Mall>.Inst;
		// The buy screen on stamina, as UIMain_interface opens it: its icon is the kind's (m_IconName by the kind's number).
		GameObject view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/UI_Buy_interface"));
		UIBuy_interface buy = view.GetComponent<UIBuy_interface>();
		buy.CompleteLoad(false);
		buy.SetVisible(true, false, EUISell.BuyPhysical);
		Assert.Equal("ICON_033", buy.m_Icon[0].spriteName);
		UnityEngine.Object.DestroyImmediate(view);
		mall.Send_UIConsume(EUISell.BuyPhysical, 1, 0);
		LoginTests.RunUntil(() => role.physical == 80 && role.DepositCash == 50);

		// A second stamina today is refused; the energy bought after it is paid from what is left.
		mall.Send_UIConsume(EUISell.BuyPhysical, 1, 0);
		mall.Send_UIConsume(EUISell.BuyEnergy, 1, 0);
		LoginTests.RunUntil(() => role.energy == 40);
		Assert.Equal(new object[] { 80, 0u }, new object[] { (int)state.data.physical, state.data.DepositCash });
	}

	[Fact]
	public void AVipLevelsGiftsAreTakenOnceEachAndOnlyAtThatLevel()
	{
		GameServer.RoleState state = NewRole();
		// VIP 2 (VipData: its free gift a tonic 1101, a gift of 1301 for 100 cash), the deposit screen's two buttons.
		state.data.vip = 2;
		state.data.DepositCash = 100;
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		LoggedIn(() => Singleton<Role>.Inst.roleData.DepositCash == 100);
		Item item = Singleton<Item>.Inst;
		int tonics = BagTests.Count(1101);
		item.Send_GetVipAward(2, 2, 0);
		item.Send_GetVipAward(2, 2, 0);
		item.Send_GetVipAward(3, 2, 0);
		item.Send_GetVipAward(2, 1, 100);
		LoginTests.RunUntil(() => BagTests.Count(1301) == 1 && item.vipfreeFlag.GetFlag(3) && item.vippointFlag.GetFlag(3));
		Assert.Equal(new object[] { tonics + 1, 0u }, new object[] { BagTests.Count(1101), Singleton<Role>.Inst.roleData.DepositCash });
	}

	[Fact]
	public void SilverIsBoughtForDepositedCashAtItsRisingPrice()
	{
		GameServer.RoleState state = NewRole();
		// Silver (UISellData 2, asked of the server with the other sales): 20 cash, then 40 (formula 291), 100 silver a
		// cash at VIP 0; each purchase listed (5-92) as UIBuy_interface shows it.
		state.data.DepositCash = 70;
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		LoggedIn(() => Singleton<Role>.Inst.roleData.DepositCash == 70);
		RoleData role = Singleton<Role>.Inst.roleData;
		Mall mall = Singleton<Mall>.Inst;
		uint money = role.money;
		Assert.Equal(20, mall.uiConsumer[EUISell.BuySilver].nextPrice);
		mall.Send_UIConsume(EUISell.BuySilver, 1, 0);
		LoginTests.RunUntil(() => role.money == money + 2000 && mall.uiConsumer[EUISell.BuySilver].nextPrice == 40);
		mall.Send_UIConsume(EUISell.BuySilver, 1, 0);
		LoginTests.RunUntil(() => role.money == money + 6000 && role.DepositCash == 10 && mall.uiConsumer[EUISell.BuySilver].count == 2);
		Buy_interface_Panel bought = Singleton<Buy_interface>.Inst.m_GetDataList.Single();
		Assert.Equal(new object[] { 40, 4000u }, new object[] { bought.m_SpentAurea, bought.m_GetAmount });
	}

	[Fact]
	public void GashaponDrawsAmongItsKindsItemsFreePaidOrWithACoupon()
	{
		GameServer.RoleState state = NewRole();
		Mall mall = Singleton<Mall>.Inst;
		Role role = Singleton<Role>.Inst;
		// The hero box's items (HeroBoxData kind 2): a hero card drawn is the hero, or its token once the hero is had.
		HashSet<ushort> prizes = new HashSet<ushort>(DataReader.ReadGashaponItemDataTypeArray(Resources.Load<TextAsset>("Data/HeroBoxData_C").bytes)
			.Where(r => r.Kind == (byte)EGashaponKind.HeroBox).Select(r => r.ItemID));
		Func<int> drawn = () => Singleton<Bag>.Inst.bags.Where(i => prizes.Contains(i.item.itemId) || prizes.Contains((ushort)(i.item.itemId + 1000)))
			.Sum(i => i.item.stackCount) + Singleton<Warrior>.Inst.warriors.Count;
		int had = drawn();
		// The day's free draw, as UIGashapon sends it: nothing paid.
		Assert.True(role.m_RDBFlagS.m_FlagsByteArray.GetFlag(Consts.FREEBOX_FLAGS[1]));
		uint money = role.roleData.money;
		Packet free = new Packet();
		free.Add((byte)EUISell.GashaponHero);
		free.Add((byte)ECurrency.Money);
		free.Add(0u);
		free.Add(1);
		ClientSocket.Send(5, 90, free);
		LoginTests.RunUntil(() => drawn() == had + 1 && !role.m_RDBFlagS.m_FlagsByteArray.GetFlag(Consts.FREEBOX_FLAGS[1]));

		// A paid draw takes its price; ten draws cost more than the money left: refused. Two draws of the ten to the box's
		// guarantee (its Ensure rows) are counted (3-0 type 68), as its page shows them.
		mall.Send_UIConsume(EUISell.GashaponHero, 1, 0);
		mall.Send_UIConsume(EUISell.GashaponHero10, 1, 0);
		LoginTests.RunUntil(() => drawn() == had + 2 && role.roleData.money == money - 200 && mall.m_GashaponAccumulation[1] == 2);

		// A hero box coupon bought in the mall is used up for a draw.
		mall.Send_BuyItem(4, 1, EMallCostType.SILVER, 100);
		LoginTests.RunUntil(() => BagTests.Count(33037) == 1);
		Singleton<Bag>.Inst.SendUseBagItem(33037, 1, 0);
		LoginTests.RunUntil(() => drawn() == had + 3 && BagTests.Count(33037) == 0);
		Assert.Equal(new object[] { money - 300, money - 300 }, new object[] { role.roleData.money, state.data.money });
	}
}
