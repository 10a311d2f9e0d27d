using System.Collections;
using UnityEngine;

/// <summary>
/// The guild challenge (guild against guild) as the server reports it: the stage it is at, the
/// counts down to its start and end, both guilds with their players, and the boss ranking. The
/// screens ask for fresh data, tagged with what they will do with the answer (m_AskDataState).
/// The data answer (200-102) is the stage byte (0 no data, 1 not paired, 2 preparing, 3 engaged,
/// 4 over), the seconds to the start and to the end (uint each), this guild's side (1 or 2), then
/// both guilds field by field.
/// </summary>
public class GuildChallengeSingleton : Singleton<GuildChallengeSingleton>
{
	private const byte PROTOCOL_MAIN = 200;
	private const byte PROTOCOL_DATA = 102;
	private const byte PROTOCOL_RANK = 107;

	private const byte STATE_NO_DATA = 0;
	private const byte STATE_NOT_PAIRING = 1;
	private const byte STATE_PREPARING = 2;
	private const byte STATE_ENGAGE = 3;
	private const byte STATE_GAME_OVER = 4;

	public EGuildChallengeAskDataState m_AskDataState = EGuildChallengeAskDataState.MainUI;
	public byte m_ServerReturnState;

	public bool m_IsNoData = true;
	public bool m_IsNotPairing;
	public bool m_IsPreparing;
	public bool m_IsEngage;
	public bool m_IsGameOver;
	/// <summary> Purchases in the battle are charged; off, they apply at once for free. </summary>
	public bool m_IsForReal = true;

	public uint m_BattleStartCounting;
	public float m_BattleEndCounting;

	public GuildChallengeTotalData m_CurrentTotalData;
	public GuildChallengeTotalData m_PlayerListTotalData;
	public GuildChallengeGuildData m_MyGuildData;
	/// <summary> This guild's side, 1 or 2. </summary>
	public int m_MyGuildIndex = 1;
	public int[] m_GuildScore = new int[2];
	public int[] m_RemainPlayerAmount = new int[2];

	public uint m_MyRanking;
	public uint m_BossCurrentHP;
	public uint m_BossLastHP;
	public uint m_TotalDamage;

	protected override void Init()
	{
		m_CurrentTotalData.Init();
		m_PlayerListTotalData.Init();
	}

	public void SendGuildChallengeDataRequest()
	{
		ClientSocket.Send(PROTOCOL_MAIN, PROTOCOL_DATA, false);
	}

	public void SendGuildChallengeRankDataRequest()
	{
		ClientSocket.Send(PROTOCOL_MAIN, PROTOCOL_RANK, false);
	}

	public void ReceiveGuildChallengeData(Packet iPacket)
	{
		byte state = iPacket.Get<byte>(0);
		m_BattleStartCounting = iPacket.Get<uint>(0);
		m_BattleEndCounting = iPacket.Get<uint>(0);
		m_MyGuildIndex = Mathf.Clamp(iPacket.Get<byte>(0), 1, 2);

		GuildChallengeTotalData data = new GuildChallengeTotalData();
		data.Init();
		m_CurrentTotalData = iPacket.Get<GuildChallengeTotalData>(data);
		m_PlayerListTotalData = m_CurrentTotalData;
		m_MyGuildData = m_CurrentTotalData.TeamArray[m_MyGuildIndex - 1];

		m_IsNoData = state == STATE_NO_DATA;
		m_IsNotPairing = state == STATE_NOT_PAIRING;
		m_IsPreparing = state == STATE_PREPARING;
		m_IsEngage = state == STATE_ENGAGE;
		m_IsGameOver = state == STATE_GAME_OVER;

		for (int i = 0; i < 2; i++)
		{
			m_RemainPlayerAmount[i] = 0;
			m_GuildScore[i] = 0;
		}
		for (int i = 0; i < 2; i++)
		{
			GuildChallengePlayerData[] players = m_CurrentTotalData.TeamArray[i].PlayerData;
			for (int j = 0; j < players.Length; j++)
			{
				if (players[j].PlayerID == 0)
					continue;
				if (players[j].CurrentCombat > 0)
					m_RemainPlayerAmount[i]++;
				else
					m_GuildScore[1 - i]++;
			}
		}

		switch (m_AskDataState)
		{
		case EGuildChallengeAskDataState.MainUI:
			if (UIs.Visible<UIGuildChallengeMain>())
				UIs.GetUI<UIGuildChallengeMain>().UpdateInfomation();
			break;
		case EGuildChallengeAskDataState.EnterScene:
			// The battle's list opens and asks again, to be filled as the battle's.
			if (m_IsEngage)
			{
				UIs.OpenUI<UIGuildChallengePlayerList>(true);
				m_AskDataState = EGuildChallengeAskDataState.BattleScene;
				SendGuildChallengeDataRequest();
			}
			break;
		case EGuildChallengeAskDataState.PlayerListUI:
		case EGuildChallengeAskDataState.BattleScene:
		case EGuildChallengeAskDataState.Purchase:
			if (UIs.Visible<UIGuildChallengePlayerList>())
				UIs.GetUI<UIGuildChallengePlayerList>().UpdateInfomation();
			break;
		}
	}

	public void ReceiveGuildChallengeRankData(uint iMyRanking, uint iBossCurrentHP, uint iTotalDamage, uint iBossLastHP)
	{
		m_MyRanking = iMyRanking;
		m_BossCurrentHP = iBossCurrentHP;
		m_TotalDamage = iTotalDamage;
		m_BossLastHP = iBossLastHP;
		if (UIs.Visible<UIGuildChallengeMain>())
			UIs.GetUI<UIGuildChallengeMain>().UpdateInfomation();
	}

	/// <summary> Counts the battle's end down while it is engaged. </summary>
	public void Update()
	{
		if (!m_IsEngage || m_BattleEndCounting <= 0f)
			return;
		m_BattleEndCounting = Mathf.Max(0f, m_BattleEndCounting - Time.deltaTime);
		if (m_BattleEndCounting <= 0f)
		{
			m_IsEngage = false;
			m_IsGameOver = true;
		}
	}

	/// <summary> Leaves the battle list for the challenge's main screen. </summary>
	public IEnumerator ExitBattleGround()
	{
		UIs.CloseUI<UIGuildChallengePlayerList>();
		yield return null;
		m_AskDataState = EGuildChallengeAskDataState.MainUI;
		UIs.OpenUI<UIGuildChallengeMain>();
	}
}
