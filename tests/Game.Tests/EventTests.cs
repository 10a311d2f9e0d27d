using System;
using System.Collections.Generic;
using Xunit;

// Event badges: the daily counters and the attack-the-capital record the server sends decide which
// events still have tries left.
public class EventTests
{
	static ActivityData Event(byte id, EActivityTag tag, byte timesLimit, ushort requireLv)
	{
		return new ActivityData { Id = id, activityKind = tag, timesLimit = timesLimit, requireLv = requireLv, available = 1, durationDays = 200, parameter = new ushort[] { 10, 20, 2, 0, 0 } };
	}

	[Fact]
	public void BadgesCountEventsWithTriesLeft()
	{
		Singleton<Data>.Inst.m_DactivityData = new Dictionary<byte, ActivityData>
		{
			{ 1, Event((byte)EActivityType.AtkCity, EActivityTag.Normal, 3, 1) },
			{ 2, Event((byte)EActivityType.BattleWL, EActivityTag.Normal, 3, 99) },
			{ 3, Event((byte)EActivityType.PinJiu, EActivityTag.PVP, 2, 1) },
		};
		Role role = Singleton<Role>.Inst;
		role.serverDateTime = DateTime.Now;
		role.serverStartTime = DateTime.Now.AddDays(-2);
		role.roleData.level = 10;
		ActivityRedDot badges = Singleton<ActivityRedDot>.Inst;
		badges.m_ServerStartD = 0;
		ProtocolController protocol = new ProtocolController();

		byte[] times = new byte[50];
		times[2] = 1;
		Packet daily = new Packet();
		daily.Add(times, 0, 50);
		protocol.Protocol_020_003(daily);
		// Attack the capital: 2 free resets plus 3 tries; the pin-jiu event has 1 try left.
		Assert.Equal(5, role.ActivityRedPoint[0]);
		Assert.Equal(1, role.ActivityRedPoint[2]);
		Assert.Equal(new byte[] { 1, 1, 0, 0, 0, 0 }, badges.m_AllKindDot);
		Assert.Equal(2, badges.m_RedDot);

		// The server reports all tries and resets of the capital used, then the last pin-jiu try.
		Packet capital = new Packet();
		capital.Add(new byte[] { (byte)EActivityType.AtkCity, 3, 2 }, 0, 3);
		protocol.Protocol_020_059(capital);
		Packet pinJiu = new Packet();
		pinJiu.Add(new byte[] { (byte)EActivityType.PinJiu, 2 }, 0, 2);
		protocol.Protocol_020_059(pinJiu);
		Assert.Equal(0, role.ActivityRedPoint[0]);
		Assert.Equal(0, badges.m_RedDot);
	}
}
