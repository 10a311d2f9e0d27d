/*
 * Keeps track of which ranking board was last asked for, sends the request to the server, and
 * later picks the screen to open when the reply arrives. Send_Leaderboard turns a RankInfo into a
 * board ID byte and stores both, then passes the ID to Send_Proto, which packs it into a Packet
 * and records it in m_int_SendProto. LeaderBoard_OnLink only reads the stored m_CurrentRank, so it
 * depends on Send_Leaderboard having run first. Reset empties Top50List and Hero50List.
 */
using UnityEngine;
using System.Collections.Generic;

public class Leaderboard : Singleton<Leaderboard>  {
    public byte m_leaderboardID = 0;
    public byte RankKind =0;
    public ushort OldRankID = 0 ;
    public ushort RankID = 0;
    /// <summary>
    /// Of these values, Send_Leaderboard maps every one except Non to a board ID.
    /// </summary>
    public enum RankInfo
    {
       Non,
       Arena3,
       Arena6,
       Arena9,
       TenshaDan
    }
    /// <summary>
    /// 目前要開啟的排行榜的種類
    /// </summary>
    public RankInfo m_CurrentRank;
    public List<LeaderboardSaveData> Top50List = new List<LeaderboardSaveData>();
    public List<LeaderHeroData> Hero50List = new List<LeaderHeroData>();

    /// <summary>
    /// Holds the last ID passed to Send_Proto, widened from byte to int.
    /// </summary>
    public int m_int_SendProto = 0 ;

    public void Reset()
    {
        Top50List.Clear();
        Hero50List.Clear();
    }

    public void Send_Leaderboard(RankInfo iRank)
    {
        // Non has no case here, so both fields keep their earlier values and the previously
        // requested ID is sent again (0 if nothing was requested before).
        switch (iRank)
        {
            case RankInfo.Arena3:
                m_CurrentRank = RankInfo.Arena3;
                m_leaderboardID = 12;
                break;
            case RankInfo.Arena6:
                m_CurrentRank = RankInfo.Arena6;
                m_leaderboardID = 13;
                break;
            case RankInfo.Arena9:
                m_CurrentRank = RankInfo.Arena9;
                m_leaderboardID = 14;
                break;
            case RankInfo.TenshaDan:
                m_CurrentRank = RankInfo.TenshaDan;
                m_leaderboardID = 16;
                break;
        }
        Send_Proto(m_leaderboardID);
        D.Log("開啟排行榜ID = " + m_leaderboardID);
    }
    //通訊協議區
    public void Send_Proto(byte iID)
    {
        Packet stream = new Packet();
        stream.Add(iID);
        // The request body is only the one-byte board ID, sent under the GET_LEADERBOARD opcode.
        ClientSocket.Send(ProtoGroup.Leaderboard, (byte)LEADERBOARD.GET_LEADERBOARD, stream);
        m_int_SendProto = iID;
    }

    //收到資料有更新時,判斷是哪個頁面需要改到哪個頁面刷新
    public void LeaderBoard_OnLink()
    {
        // For the three arena boards, the arena hall is closed and the board opened only while the
        // arena screen is visible. For TenshaDan, the board opens on top without closing anything.
        // The default branch is reached only for Non and just refreshes a board that is already
        // showing.
        switch (m_CurrentRank)
        {
            case RankInfo.Arena3:
                 UIArena Arena3 = UIs.GetUI<UIArena>();

                if (Arena3.isVisible)
                {
                    UIs.CloseUI<UIArena_Hall>();
                    UIs.OpenUI<UILeaderboard>();
                }
                break;
            case RankInfo.Arena6:
                UIArena Arena6 =  UIs.GetUI<UIArena>();
                if (Arena6.isVisible)
                {
                    UIs.CloseUI<UIArena_Hall>();
                    UIs.OpenUI<UILeaderboard>();
                }
                break;
            case RankInfo.Arena9:
                UIArena Arena9 = UIs.GetUI<UIArena>();
                if (Arena9.isVisible)
                {
                    UIs.CloseUI<UIArena_Hall>();
                    UIs.OpenUI<UILeaderboard>();
                }
                break;
            case RankInfo.TenshaDan:
                UITenshaDan Tensha = UIs.GetUI<UITenshaDan>();
                if (Tensha.isVisible)
                {
                    UIs.OpenUI<UILeaderboard>();
                }
                break;
            default:
                {
                    UILeaderboard RankBoard = UIs.GetUI<UILeaderboard>();
                    // Only this branch checks for null, so a board that was never created is
                    // skipped.
                    if (RankBoard != null && RankBoard.isVisible)
                    {
                        RankBoard.UpdateUI();
                    }
                }
                break;
        }
    }
}
