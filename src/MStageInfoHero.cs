/*
 * Manages one hero slot on the stage screen: a head frame taken from UIFrame, an optional fire
 * effect copied from a prefab, and a label. Init creates the frame and effect on first use and
 * fills the frame for either a player hero or an NPC. The other methods act on that frame, so Init
 * with a nonzero ID runs before them. CheckFire and SetFire switch the effect, and RefreshFriend
 * reuses the slot for a friend's leader hero.
 */
using UnityEngine;

public class MStageInfoHero : MonoBehaviour
{
    ushort m_ID;

    UIHeroFrame m_Frame;
    GameObject m_Effect;

    [SerializeField]
    UILabel m_Label;

    public void Init(ushort iHeroID, GameObject iEff, bool iIsPlayer = false, bool iIsMask = false, UIEventListener.VoidDelegate iClick = null, bool iIsLv = true, bool iIsColor = true)
    {
        // ID 0 hides the frame and the effect and returns early, leaving m_ID at its previous
        // value.
        if (iHeroID == 0)
        {
            if (m_Frame != null)
            {
                Extension.SetActive(m_Frame, false);
            }
            if (m_Effect != null)
            {
                m_Effect.SetActive(false);
            }
            return;
        }

        m_ID = iHeroID;

        // The frame is created once, renamed after this slot, parented under it and reset to zero
        // position and unit scale; later calls reuse it.
        if (m_Frame == null)
        {
            //抓出腳色頭框
            GameObject iFrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
            iFrameObj.name = gameObject.name;

            m_Frame = iFrameObj.GetComponent<UIHeroFrame>();
            Extension.AddChild(gameObject, iFrameObj);
            Extension.LocalPostion(iFrameObj, Vector3.zero);
            Extension.LocalScale(iFrameObj, Vector3.one);
        }

        // The effect prefab is copied once and starts hidden until CheckFire or SetFire shows it.
        if (iEff != null && m_Effect == null)
        {
            m_Effect = Instantiate(iEff) as GameObject;
            Extension.AddChild(gameObject, m_Effect);
            Extension.LocalPostion(m_Effect, Vector3.zero);
            Extension.LocalScale(m_Effect, Vector3.one);
            m_Effect.SetActive(false);
        }

        ushort iLv = 0;
        // The level is looked up only when iIsLv is set; otherwise 0 is passed.
        if (iIsLv)
        {
            iLv = Singleton<Warrior>.Inst.GetWarriorByID(m_ID).level;
        }
        
        // Player heroes show level and star from the warrior data, while NPCs get only the ID and
        // mask.
        if (iIsPlayer)
        {
            m_Frame.SetStageFrinedOfWar(m_ID, iIsMask, iLv, Singleton<Warrior>.Inst.GetWarriorByID(m_ID).star, iIsColor);
        }
        else
        {
            m_Frame.SetStageNPC(m_ID, iIsMask);
        }
        Extension.SetActive(m_Frame, true);

        if (iClick != null)
        {
            // A given handler replaces the frame's click handler.
            UIEventListener.Get(m_Frame.gameObject).onClick = iClick;
        }

        if (m_Label != null)
        {
            m_Label.text = Text.Get(550062);
        }

    }


    /// <summary>
    /// 提供重整好友的格的UI
    /// </summary>
    /// <param name="iData"></param>
    public void RefreshFriend(FriendSaveData iData)
    {
        // Only the friend's first leader hero is shown. A null friend clears the slot to ID 0, and
        // the icon and level object are then hidden.
        if (iData != null)
        {
            m_ID = iData.LeaderHero[0].HeroID;
            m_Frame.SetStageFrinedOfWar(m_ID, false, iData.LeaderHero[0].HeroLv, iData.LeaderHero[0].HeroGrade);
        }
        else if (iData == null)    // 傳空的時候就是要把好友清除
        {
            m_ID = 0;
            m_Frame.SetStageFrinedOfWar(m_ID, false, 0, 0);
        }
        Extension.SetActive(m_Frame.m_IconSprite, m_ID == 0 ? false : true);    //沒好友就不顯示Icon也不顯示LV
        m_Frame.m_LVObj.SetActive(m_ID == 0 ? false : true);

        Extension.SetActive(m_Frame, true);
    }

    public void CheckFire(uint[] iFireAy)
    {
        if (m_Effect == null)
        {
            return;
        }
        bool iIsOn = false;
        // The effect is lit only when m_ID appears in iFireAy; an empty array turns it off.
        for (int i = 0; i < iFireAy.Length; i++)
        {
            if (m_ID == iFireAy[i])
            {
                iIsOn = true;
                break;
            }
            else
            {
                iIsOn = false;
            }
        }
        m_Effect.SetActive(iIsOn);
    }

    public void SetFire(bool iActive)
    {
        m_Effect.SetActive(iActive);
    }

    public void DestoryEff()
    {
        if (m_Effect == null)
        {
            return;
        }
        Destroy(m_Effect);
    }

    public void SetLeader(bool iActive)
    {
        // Does nothing for an empty slot.
        if (m_ID <= 0)
        {
            return;
        }

        if (iActive)
        {
            m_Frame.SetLeader();
        }
        else
        {
            m_Frame.CloseLeaderPic();
        }
    }

    public void InitOnClick(UIEventListener.VoidDelegate iOnClick)
    {
        // Attaches the handler only when the frame has no listener yet, so an existing click
        // handler is kept.
        if (m_Frame.GetComponent<UIEventListener>() == null)
        {
            Extension.AddComponent<UIEventListener>(m_Frame).onClick = iOnClick;
        }
    }

    public ushort GetID()
    {
        return m_ID;
    }

    public void SetFriend()
    {
        m_Frame.SetFriend();
    }

    public void SetBreakLabel(bool iActive)
    {
        Extension.SetActive(m_Label, iActive);
    }
}
