// Stand-in for the game server (not the real one): the record of chapters (main 32), as UIRecord asks for it.
using System.Collections.Generic;

public static partial class GameServer
{
	static readonly bool recordKinds = On(32, 2, ReadChapter);
	static Dictionary<ushort, RecallData> recallTable;

	/// <summary> A chapter opened (32-2): Success (0) and its id when the role holds its ChapterUnlockFlag, else 2 (locked). </summary>
	static void ReadChapter(Client client, Packet packet)
	{
		if (recallTable == null)
		{
			Dictionary<ushort, RecallData> chapters = new Dictionary<ushort, RecallData>();
			foreach (RecallData row in Table<RecallData>("RecallData_C", DataReader.ReadRecallDataArray))
				chapters[row.ChapterID] = row;
			recallTable = chapters;
		}
		ushort id = packet.Get<ushort>();
		RecallData chapter;
		Packet reply = new Packet();
		if (recallTable.TryGetValue(id, out chapter) && client.account.role.flags.m_FlagsByteArray.GetFlag(chapter.ChapterUnlockFlag))
		{
			reply.Add((byte)EProtocolCode.Success);
			reply.Add(id);
		}
		else
			reply.Add((byte)2);
		client.Send(32, 2, reply);
	}

	/// <summary> The stand-in's grown reader, the account "reader" (password 123456): level 7, past the first two stages
	/// (102, and 1011, whose sign opens the record's first chapter) and not yet shown the record (lesson 64); made once,
	/// before the first login. </summary>
	static void Reader()
	{
		StageData second;
		if (accounts.ContainsKey("reader") || !StageOf(1011, out second))
			return;
		RoleState role = Grown("reader", 9203, "書生", 7);
		role.flags.m_FlagsByteArray.SetFlag(second.m_StageSign, true);
		foreach (RookieGuideDataType lesson in Table<RookieGuideDataType>("RookieGuideData_C", DataReader.ReadRookieGuideDataTypeArray))
			if (lesson.LessonID == (ushort)RookieGuideMgr.ESpecailLessonID.Record_01_FindNpc)
				role.flags.m_FlagsByteArray.SetFlag(lesson.LessonFlagID, false);
	}
}
