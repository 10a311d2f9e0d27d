// Game server stand-in, the world map's random events: pushed after login as 2-3 type 62
// (WorldMap.ReceiveProtocol_RandomEventInfo): the daily, chance and timed events in that order, each the
// WorldData id of the next row of the random-event type (EWorldMapObjType.RandomEvent) and its end, the
// end of the current hour; 0 when WorldData holds no more of them.
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static void SendRandomEvents(Client client)
	{
		List<WorldData> events = new List<WorldData>(Array.FindAll(Table<WorldData>("WorldData_C", DataReader.ReadWorldDataArray),
			row => row.Type == (ushort)EWorldMapObjType.RandomEvent));
		DateTime end = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
		Packet packet = RoleData(62);
		foreach (ERandomEventType kind in Enum.GetValues(typeof(ERandomEventType)))
		{
			int at = (int)kind - (int)ERandomEventType.DailyLimited;
			packet.Add((ushort)(at < events.Count ? events[at].ID : 0));
			packet.Add(at < events.Count ? end.ToOADate() : 0d);
		}
		client.Send(2, 3, packet);
	}
}
