using System;
using System.Collections.Generic;
using Xunit;

// Shop limits: the server's purchase records decide which goods are sold out and how many remain.
public class MallTests
{
	static MallData Goods(ushort id, byte store, ushort order, double fromDays, double toDays)
	{
		DateTime now = DateTime.Now;
		return new MallData { id = id, open = 1, storeTypeStr = store, sortOrder = order, startTime = now.AddDays(fromDays).ToOADate(), endTime = now.AddDays(toDays).ToOADate() };
	}

	[Fact]
	public void ShopsListGoodsOnSaleNowInTheirOrder()
	{
		Singleton<Role>.Inst.serverDateTime = DateTime.Now;
		// Weekly goods go by the day of server time less five hours; Sunday is flag 1.
		int weekday = (int)DateTime.Now.AddHours(-5).DayOfWeek;
		MallData today = Goods(5, 4, 1, 0, 0), otherDay = Goods(6, 4, 2, 0, 0), closed = Goods(3, 2, 1, -1, 1);
		today.saleType = otherDay.saleType = (byte)EMallSaleType.DAY;
		today.SaleCycleDay = (byte)(1 << weekday);
		otherDay.SaleCycleDay = (byte)(0x7F & ~(1 << weekday));
		closed.open = (byte)EMallOpenType.NONE;
		Singleton<Data>.Inst.mallData = new Dictionary<ushort, MallData>
		{
			{ 1, Goods(1, 1, 2, -1, 1) }, { 2, Goods(2, 1, 1, -1, 1) }, { 3, closed }, { 4, Goods(4, 2, 1, -2, -1) },
			{ 5, today }, { 6, otherDay }, { 7, Goods(7, 3, 1, -1, 1) },
		};

		Mall mall = Singleton<Mall>.Inst;
		mall.CollectShop();
		Assert.Equal(new ushort[] { 2, 1 }, mall.m_CashStore.ConvertAll(goods => goods.id));
		Assert.Empty(mall.m_GoldStore);
		Assert.Equal(new ushort[] { 5 }, mall.m_SocietyStore.ConvertAll(goods => goods.id));
	}

	[Fact]
	public void PurchaseRecordsDecideWhatIsSoldOut()
	{
		Singleton<Role>.Inst.serverDateTime = DateTime.Now;
		Singleton<Data>.Inst.mallData = new Dictionary<ushort, MallData>();
		Mall mall = Singleton<Mall>.Inst;
		Packet packet = new Packet();
		packet.Add((byte)2);
		BuyRecord records = new BuyRecord();
		records.items[2] = 5;
		packet.Add(records);
		mall.Protocol_RecBuyRecord(packet);
		packet = new Packet();
		packet.Add((byte)1);
		packet.Add((byte)0x04);
		mall.Protocol_RecBuyRecord(packet);
		packet = new Packet();
		packet.Add((byte)4);
		VipBuyRecords vip = new VipBuyRecords();
		vip.items[0] = 3;
		packet.Add(vip);
		mall.Protocol_RecBuyRecord(packet);

		// Daily limits count from flag 1: flag 3 reads the third record.
		MallData daily = new MallData { limitedType = (byte)EMallLimitedType.DAY_LIMITED, limitDayBuyFlag = 3, limitedTimes = 5 };
		Assert.True(daily.IsGoodsSoldOut());
		daily.limitedTimes = 6;
		Assert.False(daily.IsGoodsSoldOut());
		Assert.Equal("1", daily.ItemRemainStr());

		// The travelling merchant's goods are sold out by their bit in the black-market record.
		MallData black = new MallData { limitedType = (byte)EMallLimitedType.BLACK };
		Assert.True(black.IsGoodsSoldOut(3));
		Assert.False(black.IsGoodsSoldOut(2));

		// The VIP daily cap comes from a formula of the VIP level.
		Singleton<Data>.Inst.formulaData = new Dictionary<ushort, FormulaData> { { 40, new FormulaData { Id = 40, formulaNo = 2, A = 1, B = 1 } } };
		MallData vipGoods = new MallData { limitedType = (byte)EMallLimitedType.DAY_VIP_LIMITED, limitDayBuyFlag = 1, limitedTimes = 40 };
		Singleton<Role>.Inst.roleData.vip = 2;
		Assert.True(vipGoods.IsGoodsSoldOut());
		Singleton<Role>.Inst.roleData.vip = 3;
		Assert.False(vipGoods.IsGoodsSoldOut());
		Assert.Equal("1", vipGoods.ItemRemainStr());
	}
}
