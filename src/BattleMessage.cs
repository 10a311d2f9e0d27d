/*
 * Holds the shared list of activity messages that UIBattleMessage draws from. Each message packet
 * replaces the whole list rather than appending to it.
 */
using System.Collections.Generic;

/// <summary>
/// 活動訊息
/// </summary>
public class BattleMessage : Singleton<BattleMessage>
{
	// Global.
	public List<BattleMessageData> m_MessageDataList;

	protected override void Init()
	{
		m_MessageDataList = new List<BattleMessageData>();
	}

	public void ReceiveProtocol_MessageData(Packet iPacket)
	{
		m_MessageDataList.Clear();

		// The packet holds a group count. Each group has a type byte and a message count, and each
		// message is a string followed by a uint. The uint is stored as decimal text for the
		// bottom label.
		byte _DataTypeNum = iPacket.Get<byte>();
		for (int _DataTypeNumIdx = 0; _DataTypeNumIdx < _DataTypeNum; ++_DataTypeNumIdx)
		{
			byte _BattleMesType = iPacket.Get<byte>();
			byte _BattleMesNum = iPacket.Get<byte>();
			for (int _MesNumIdx = 0; _MesNumIdx < _BattleMesNum; ++_MesNumIdx)
			{
				BattleMessageData _BattleMesData = new BattleMessageData();
				_BattleMesData.TopMessage = iPacket.Get<string>();
				_BattleMesData.BotMessage = iPacket.Get<uint>().ToString();
				m_MessageDataList.Add(_BattleMesData);
			}
		}
	}
}
