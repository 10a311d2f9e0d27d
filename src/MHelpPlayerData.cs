/*
 * Drives one row of the helper list. UIF_TEAM sets m_PlayerData and the labels, then calls
 * SetHaedPic. The head and select frames are fetched once from UIFrame and reused, each time
 * placed over a placeholder sprite. ClickApply sends a friend request and, if the friend list had
 * room, hides the add button and tells UIF_TEAM. ClickChoose stores the row's player as the pick
 * in F_TEAMData and has UIF_TEAM highlight it.
 */
using UnityEngine;

public class MHelpPlayerData : MonoBehaviour
{
    public UISprite m_FriendICON;
    public UILabel m_PlayerName;
    public UILabel m_PlayerType;
    public UILabel m_HelpTimes;
    public GameObject m_AddFriendBtn;
    public UISprite m_MaxBoxObj;
    public UISprite m_PlayerHead;
    public UISprite m_HeadBox;

    public FriendSaveData m_PlayerData;

    GameObject m_HeadObj;
    GameObject m_SelectBox;

    /// <summary>
    /// iIndex must be a valid index into m_PlayerData.LeaderHero, so m_PlayerData has to be set
    /// first.
    /// </summary>
    public void SetHaedPic(int iIndex = 0)
    {
        ushort herolv = 0;
        herolv = m_PlayerData.LeaderHero[iIndex].HeroLv;
        byte index = 0;
        index = m_PlayerData.LeaderHero[iIndex].HeroID;
        if (m_HeadObj == null)
        {
            m_HeadObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        }
        // Reparenting to the placeholder's parent and copying its local position puts the frame
        // exactly over the placeholder, at unit scale.
        m_HeadObj.transform.parent = m_PlayerHead.transform.parent;
        m_HeadObj.transform.localScale = Vector3.one;
        m_HeadObj.transform.localPosition = m_PlayerHead.transform.localPosition;
        m_HeadObj.SetActive(true);
        m_HeadObj.GetComponent<UIHeroFrame>().SetRandomEventStageHelper(m_PlayerData, false);
    }

    public void SetSelectBox()
    {
        if (m_SelectBox == null)
        {
            m_SelectBox = UIs.GetUI<UIFrame>().GetItemFrameObj();
        }
        m_SelectBox.transform.parent = m_MaxBoxObj.transform.parent;
        m_SelectBox.transform.localScale = Vector3.one;
        m_SelectBox.transform.localPosition = m_MaxBoxObj.transform.localPosition;
        m_SelectBox.SetActive(true);
        m_SelectBox.GetComponent<UIItemFrame>().SetSelect(true);
    }

    /// <summary>
    /// Passing true hides the add-friend button, and false shows it.
    /// </summary>
    public void ApplyShowHide( bool iIsSW = false)
    {
        m_AddFriendBtn.SetActive(!iIsSW);
    }

    public void ClickApply()
    {
        // Measured before sending. When the list is already full, the request still goes out, but
        // the button stays and UIF_TEAM is not told.
        bool iIsNewApplyType = Singleton<Friends>.Inst.GetMaxFriendCount() <= Singleton<Friends>.Inst.GetCurFriendCount();
        Singleton<Friends>.Inst.SendApplyFriend(m_PlayerData.roleId);
        if (iIsNewApplyType)
        {
            return;
        }
        ApplyShowHide(true);
        UIs.GetUI<UIF_TEAM>().FriendApply(this.gameObject);
    }

    public void ClickChoose()
    {
        // UIF_TEAM.ClickEnter later hands this pick to its callback.
        Singleton<F_TEAMData>.Inst.m_MarkPlayerData = this.m_PlayerData;
        UIs.GetUI<UIF_TEAM>().BackPanel(this.gameObject);
    }
}
