/*
 * Holds the three labels of one pooled ranking row.
 */
using UnityEngine;

public class MBloody_RankingComponent : MonoBehaviour
{
	public UILabel m_PlayerRanking;
	public UILabel m_PlayerName;
	public UILabel m_PlayerBattleScore;
}
