using System;
using System.Collections.Generic;
using Xunit;

// Newcomer rewards: each list offers its first unclaimed reward whose goal is met, once its day
// has come; the server's flag updates mark rewards claimed and count top-ups.
public class WelfareTests
{
	static void SetFlag(ushort id, uint value)
	{
		Packet packet = new Packet();
		packet.Add((byte)51);
		packet.Add(id);
		packet.Add(value);
		new ProtocolController().Protocol_002_003(packet);
	}

	static MallEventData Row(ushort id, byte targetKind, byte days, uint target, ushort tagId, ushort tagKind = 0)
	{
		return new MallEventData { Id = id, Open = true, MainKind = 6, TargetKind = targetKind, Days = days, TargetNum = target, TagID = tagId, TagKind = tagKind };
	}

	[Fact]
	public void RewardsOpenByDayGoalAndClaim()
	{
		MallEventData closed = Row(7, 0, 1, 0, 13);
		closed.Open = false;
		Singleton<Data>.Inst.malleventData = new Dictionary<ushort, MallEventData>
		{
			{ 1, Row(1, 0, 1, 0, 10) }, { 2, Row(2, 0, 2, 0, 11) }, { 3, Row(3, 0, 10, 0, 12) }, { 7, closed },
			{ 4, Row(4, 2, 1, 30, 20) }, { 5, Row(5, 6, 1, 100, 30, 3001) },
		};
		Role role = Singleton<Role>.Inst;
		role.m_RDBFlagS = new RDBFlagS();
		role.m_DicActionFlag.Clear();
		// One day and an hour after the refresh hour (5:00) of the server's first day.
		role.serverStartTime = DateTime.Today.AddDays(-1).AddHours(20);
		role.serverDateTime = DateTime.Today.AddHours(6);
		role.roleData.level = 20;
		Welfare welfare = Singleton<Welfare>.Inst;
		welfare.Reset();
		welfare.ReadMallEventData();
		welfare.ReadWelfareTime();

		Assert.Equal(3, welfare.m_DailyWelfareList.Count);
		Assert.Equal(1, welfare.IsWelfare());
		SetFlag(10, 1);
		Assert.Equal(2, welfare.IsWelfare());
		SetFlag(11, 1);
		Assert.Equal(0, welfare.IsWelfare());

		Assert.Equal(0, welfare.IsLevelUp());
		role.roleData.level = 30;
		Assert.Equal(1, welfare.IsLevelUp());

		SetFlag(3001, 99);
		Assert.Equal(0, welfare.IsConsume());
		SetFlag(3001, 100);
		Assert.Equal(1, welfare.IsConsume());
	}
}
