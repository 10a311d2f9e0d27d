/*
 * Fills one row of a ranking list. Init builds the row's portrait frames once, then SetData fills
 * labels, rank badge and hero frames from one LeaderboardSaveData entry and its zero-based
 * position. Init must run before SetData, because SetData writes into m_RankRoleFrame and
 * RankHeroList, which Init creates; m_IsInit makes repeat Init calls do nothing. The info text
 * comes from the static UILeaderboard.LeaderAllDataList entry whose Id matches
 * UILeaderboard.currentSecPage. After that the parameter label is moved to sit just right of the
 * info label. Rows with type 0 are drawn as NPC teams and rows with type 1 as players.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLeaderboardData : MonoBehaviour {
    /// <summary>
    /// Spacing unit in UI units: hero frames step 10 * 9.3 = 93 apart at y = 10, and the same 10
    /// separates the info and parameter labels.
    /// </summary>
    const float m_Space = 10;
    public uint m_RoleID;
    public UILabel m_lab_PlayerName;
    public UISprite m_Spr_Rank;
    public UILabel m_lab_Rank;
    public GameObject m_RankEffectSun;
    public UIHeroFrame m_RankRoleFrame;

    public UIHeroFrame m_RankHero_Frame;
    public UILabel m_lab_Info;
    public UILabel m_lab_RankParameter;
    public bool m_IsNpc;
    public int m_Type;
    public ushort m_Index;

    public bool m_IsInit;
    /// <summary>
    /// Holds the three hero frames made in Init, in left-to-right order; SetData indexes them in
    /// step with iData.LeaderHero.
    /// </summary>
    List<UIHeroFrame> RankHeroList = new List<UIHeroFrame>();


    public void Init()
    {
        if(m_IsInit ==false )
        {
            UIFrame UI = UIs.GetUI<UIFrame>();
            //玩家、NPC 頭像
            GameObject UIheroframe0 = UI.GetHeroFrameObj();
            // The player or NPC portrait goes under the "Animation" child at (-155, -5), scaled to
            // 0.88.
            UIheroframe0.transform.parent = this.FindChild("Animation").transform;
            UIheroframe0.transform.localScale = new Vector3(0.88f, 0.88f, 0.88f);
            UIheroframe0.transform.localPosition = new Vector3(-155, -5, 0);
            UIheroframe0.SetActive(true);
            m_RankRoleFrame = UIheroframe0.GetComponent<UIHeroFrame>();
            for (int i = 0; i < 3; i++)
            {
                //英雄頭像
                GameObject UIheroframe = UI.GetHeroFrameObj();
                UIheroframe.transform.parent = this.FindChild("Animation/Object").transform;
                UIheroframe.transform.localScale = new Vector3(0.88f, 0.88f, 0.88f);
                // The x positions work out to -10, 83 and 176 for i = 0, 1 and 2.
                UIheroframe.transform.localPosition = new Vector3(-10 + (m_Space * 9.3f) * i, m_Space, 0);
                UIheroframe.SetActive(true);
                // After the loop this field refers to the last frame made (index 2); every frame
                // is also kept in RankHeroList.
                m_RankHero_Frame = UIheroframe.GetComponent<UIHeroFrame>();
                m_RankHero_Frame.name = "HeroFrame" + i;
                RankHeroList.Add(m_RankHero_Frame);

            }
            m_IsInit = true;
        }
    }
    
    public List<LeaderHeroData> LeaderHeroList = new List<LeaderHeroData>();
    public void SetData(LeaderboardSaveData iData ,int iDataIndex)
    {
        LeaderHeroList.Clear();
        // Any type other than 0 or 1 leaves m_IsNpc as the previous SetData call left it.
        if(iData.LeaderboardType == 0 )
        {
            m_IsNpc = true;
        }
        else if (iData.LeaderboardType == 1)
        {
            m_IsNpc = false;
        }
        // iDataIndex is zero-based. Indexes 0 to 2 show the sun effect and hide the number label.
        // From index 3 on, the label shows iDataIndex + 1, so index 3 shows "4".
        if(iDataIndex < 3)
        {
            m_RankEffectSun.SetActive(true);
            m_lab_Rank.gameObject.SetActive(false);
        }
        else
        {
            m_RankEffectSun.SetActive(false);
            m_lab_Rank.gameObject.SetActive(true);
        }

        //名次排名
        if (iDataIndex == 0)
        {
            m_Spr_Rank.spriteName = "ICON_034";
        }
        else if(iDataIndex == 1)
        {
            m_Spr_Rank.spriteName = "ICON_035";
        }
        else if (iDataIndex == 2)
        {
            m_Spr_Rank.spriteName = "ICON_036";
        }
        else
        {
            m_Spr_Rank.spriteName = "ICON_037";
            m_lab_Rank.text = (iDataIndex + 1).ToString();
        }

        int iID = UILeaderboard.currentSecPage;
        // The loop does not stop at the first match, so with duplicate Ids the last one wins; with
        // no match, m_lab_Info keeps its old text.
        for (int n = 0; n < UILeaderboard.LeaderAllDataList.Count; n++)
        {
            if (UILeaderboard.LeaderAllDataList[n].Id == iID)
            {
                m_lab_Info.text = Text.Get(UILeaderboard.LeaderAllDataList[n].RankInfo);
            }
        }

        m_lab_RankParameter.text = iData.parameter.ToString();
        if (iData.LeaderboardType == 0)
        {
            //隊伍排名
            m_lab_PlayerName.text = Function.GetArenaName((ushort)(iDataIndex + 1));

            m_RankRoleFrame.SetLeaderNPCIcon(iData.CaptainLv, iData.CaptainIcon);

            for (int i = 0; i < RankHeroList.Count; i++)
            {
                // Frames at or past PlayerHeroCount are hidden. LeaderHero is read only below that
                // count, so it needs at least min(PlayerHeroCount, 3) entries.
                if (i < iData.PlayerHeroCount)
                {
                    // NPC heroes get a fixed last argument: 2 for indexes below 51 and 1 above.
                    // Player rows pass each hero's HeroGrade instead.
                    if (iDataIndex < 51)
                    {
                        RankHeroList[i].SetLeaderBoardHeroInfo(iData.LeaderHero[i].HeroLv, iData.LeaderHero[i].HeroID, 2);
                    }
                    else
                    {
                        RankHeroList[i].SetLeaderBoardHeroInfo(iData.LeaderHero[i].HeroLv, iData.LeaderHero[i].HeroID, 1);
                    }
                }
                else
                {
                    RankHeroList[i].SetActive(false);
                }
            }
        }
        else if (iData.LeaderboardType == 1)
        {
            //隊伍排名
            m_RoleID = iData.RoleId;
            m_lab_PlayerName.text = iData.PlayerName;

            m_RankRoleFrame.SetFriendIcon(iData.PlayerLv, iData.PlayerIcon, iData.CaptainBoxIcon);

            for (int i = 0; i < RankHeroList.Count; i++)
            {
                if (i < iData.PlayerHeroCount)
                {
                    RankHeroList[i].SetLeaderBoardHeroInfo(iData.LeaderHero[i].HeroLv, iData.LeaderHero[i].HeroID, iData.LeaderHero[i].HeroGrade);
                }
                else
                {
                    RankHeroList[i].SetActive(false);
                }
            }
        }
        // Places the parameter label on the info label's line at x = info x + info width + 10. For
        // example, info at x = 0 with width 200 puts the parameter at 210.
        Vector2 iAreaPos = m_lab_Info.transform.localPosition;
        int iAreaWidth = m_lab_Info.width;
        m_lab_RankParameter.transform.localPosition = new Vector3(iAreaPos.x + iAreaWidth + m_Space, iAreaPos.y, 0);

    }
}
