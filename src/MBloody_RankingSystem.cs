/*
 * Shows the battle ranking list and the player's own rank and score. Init fills placeholder labels
 * and twenty placeholder entries, builds a pooled scroll view whose rows are filled through
 * SetSingleRankingObj, then asks the server for rankings. The reply replaces m_RankingDataList and
 * the player's values, and UpdateRankingDisplay re-initialises the scroll view with the new count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBloody_RankingSystem : MonoBehaviour
{
	// Global.
	private const int Ranking_ScrollView_DisplayMax = 7;
	private const int Ranking_ScrollViewEx_RowObjNum = 1;							// Ranking_ScrollViewEX RowObj數量 ( X軸方向 )
	private const int Ranking_ScrollViewEx_ColObjNum = 8;			// Ranking_ScrollViewEX ColObj數量 ( Y軸方向 )
	/// <summary>
	/// Number of row objects handed to the scroll view pool. Init also shows it as the placeholder
	/// rank.
	/// </summary>
	private const int Ranking_ScrollViewEX_InitNum = 12;

	public GameObject m_RankingSampleObj;
	public UIScrollView m_RankingScrollView;
	public UIScrollViewEx m_RankingScrollViewEx;
	private List<RankingData> m_RankingDataList = new List<RankingData>();
	public UILabel m_LabelPlayerRank;
	public UILabel m_LabelPlayerBattleScore;


	public struct RankingData
	{
		public string Name;
		public uint BattleScore;
	}

	private ushort m_PlayerRank;
	private uint m_PlayerBattleScore;

	/// <summary>
	/// Filled through the ref argument of InitGetComponent. SetSingleRankingObj indexes it by pool
	/// object index, not by data index.
	/// </summary>
	private List<MBloody_RankingComponent> m_ShowRankingList;

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init()
	{
		int _Rank = Ranking_ScrollViewEX_InitNum;
		int _BattleScore = 123456;
		m_LabelPlayerRank.text = string.Format("0:000", _Rank.ToString());
		m_LabelPlayerBattleScore.text = string.Format("0:00000000", _BattleScore.ToString());


		for (int _RankingIndex = 0; _RankingIndex < 20; ++_RankingIndex)
		{
			RankingData _RankingData = new RankingData();
			_RankingData.Name = string.Format("玩家{0:00}", _RankingIndex);
			_RankingData.BattleScore = (uint)_RankingIndex;
			m_RankingDataList.Add(_RankingData);
		}
		InitRankingScrollView();


		SendProtocol_RequestRankingData();
	}

	/// <summary>
	/// 初始化 ScrollView
	/// </summary>
	private void InitRankingScrollView()
	{
		D.LogWarning("InitRankingScrollView Test.");

		// Row spacing is taken from the sample row's BoxCollider width and height, so resizing
		// that collider changes the gap between rows.
		Vector3 _RankingObjScale = m_RankingSampleObj.GetComponent<BoxCollider>().size;
		Vector2 _RankingObjSpace = new Vector2(_RankingObjScale.x, _RankingObjScale.y);
		m_ShowRankingList = new List<MBloody_RankingComponent>();
		m_RankingScrollViewEx.InitGetComponent<MBloody_RankingComponent>(
			Ranking_ScrollViewEx_RowObjNum,
			Ranking_ScrollViewEx_ColObjNum,
			_RankingObjSpace,
			m_RankingSampleObj.transform.localPosition,
			Ranking_ScrollViewEX_InitNum,
			m_RankingSampleObj.transform,
			SetSingleRankingObj,
			ref m_ShowRankingList,
			null);
	}

	/// <summary>
	/// 更新 Ranking 顯示
	/// </summary>
	private void UpdateRankingDisplay()
	{
		// The scroll view is re-initialised with the new entry count after every ranking reply.
		m_RankingScrollViewEx.RsInit(m_RankingDataList.Count);

		// Update Rank and BattleScore.
		m_LabelPlayerRank.text = m_PlayerRank == 0
			? "---"
			: string.Format("{0:000}", m_PlayerRank);
		// A value of zero shows dashes instead of a number. Otherwise the rank pads to three
		// digits, so 7 shows as 007, and the score pads to eight digits.
		m_LabelPlayerBattleScore.text = m_PlayerBattleScore == 0
			? "--------"
			: string.Format("{0:00000000}", m_PlayerBattleScore);

		// Hide ScrollView.
		bool _IsEnableScrollView = m_RankingDataList.Count > Ranking_ScrollView_DisplayMax;
		// Scrolling is enabled only with more than seven entries. With seven or fewer the list
		// stays fixed.
		m_RankingScrollView.enabled = _IsEnableScrollView;
	}

	/// <summary>
	/// 設定 Ranking 顯示物件
	/// </summary>
	private void SetSingleRankingObj(int iDataIndex, int iObjIndex)
	{
		MBloody_RankingComponent _RankingComp = m_ShowRankingList[iObjIndex];

		// Pool objects whose data index falls past the end of the list are hidden rather than left
		// showing stale rows.
		if (iDataIndex < m_RankingDataList.Count)
		{
			RankingData _RankingData = m_RankingDataList[iDataIndex];

			// The rank shown is the list index plus one.
			_RankingComp.m_PlayerRanking.text = string.Format("{0:000}", iDataIndex + 1);
			_RankingComp.m_PlayerName.text = _RankingData.Name;
			// Scores pad to eight digits, so 1234 shows as 00001234.
			_RankingComp.m_PlayerBattleScore.text = string.Format("{0:00000000}", _RankingData.BattleScore);

			_RankingComp.SetActive(true);
		}

		else
		{
			_RankingComp.SetActive(false);
		}
	}


	#region == Protocol ==

	/// <summary>
	/// Send - 排行榜資料
	/// </summary>
	private void SendProtocol_RequestRankingData()
	{
		Packet _Pack = Packet.GetTemp();
		ClientSocket.Send((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Rank, _Pack, true, true);
	}

	/// <summary>
	/// Receive - 排行榜資料
	/// </summary>
	public void ReceiveProtocol_RankingData(Packet iPacket)
	{
		// Packet layout is the player's rank as a ushort, score as a uint, an entry count byte,
		// then a name string and a uint score for each entry.
		m_PlayerRank = iPacket.Get<ushort>();
		m_PlayerBattleScore = iPacket.Get<uint>();
		byte _RankingListNum = iPacket.Get<byte>();

		// The reply replaces the list wholesale, which discards Init's placeholder entries.
		m_RankingDataList.Clear();
		for (int _RankingListNumIndex = 0; _RankingListNumIndex < _RankingListNum; ++_RankingListNumIndex )
		{
			RankingData _RankingData = new RankingData();
			_RankingData.Name = iPacket.Get<string>();
			_RankingData.BattleScore = iPacket.Get<uint>();
			m_RankingDataList.Add(_RankingData);
		}

		UpdateRankingDisplay();
	}
	#endregion
}
