// Game server stand-in, the newcomers' welfare of main kind 9 (the chat's main kind; only these pairs here): the
// service opened at login (9-60, kind 6) and a gift of MallEventData (MainKind 6) claimed once (9-56): each gift from
// its Days on (as UIWelfare lets it be claimed), a level gift from its level too; its items into the bag and its TagID
// flag set.
using System;

public partial class GameServer
{
	static readonly bool welfareKinds = On(9, 56, ClaimWelfare);

	/// <summary> Protocol_009_060: kind 6 (the newcomers' welfare), open. </summary>
	static void SendWelfareOpen(Client client)
	{
		Packet packet = new Packet();
		packet.Add((byte)6);
		packet.Add((byte)1);
		client.Send(9, 60, packet);
	}

	/// <summary> UIWelfare.Send_Proto: the gift's id; 1 given, 5 not yet met, 2 claimed or no such gift. </summary>
	static void ClaimWelfare(Client client, Packet packet)
	{
		ushort id = packet.Get<ushort>();
		RoleState role = client.account.role;
		MallEventData row = Array.Find(Table<MallEventData>("MallEventData_C", StructReader.ReadMallEventDataArray), r => r.Id == id && r.MainKind == 6 && r.Open);
		int day = (DateTime.Now - startTime.Date.AddHours(Consts.DAILY_REFRESH_HOUR)).Days + 1;
		bool met = day >= row.Days && (row.TargetKind == 0 || row.TargetKind == 2 && role.data.level >= row.TargetNum);
		byte result = row.Id == 0 || Function.GetFlag(role.flags.m_FlagsByteArray, row.TagID) ? (byte)2 : met ? (byte)1 : (byte)5;
		if (result == 1)
		{
			SetRoleFlag(client, row.TagID);
			foreach (var item in row.welfaredata)
				if (item.Item_ID > 0)
					GiveItem(client, item.Item_ID, item.Item_Count);
		}
		Packet reply = new Packet();
		reply.Add(result);
		client.Send(9, 56, reply);
	}
}
