/*
 * Shows one team slot as either a hero frame or an item frame, taken from UIFrame and placed where
 * m_PicPostion sits, and passes clicks on to UITeamHero. Whichever setter runs first creates
 * m_InstPic, and later calls reuse that object. OnClickSelect branches on UITeamHero.m_IsExpSend.
 * Outside that mode a click adds or removes m_HeroID from the team. Inside it, a click picks this
 * slot's item as the pill to use.
 */
using UnityEngine;

public class MTeamHead : MonoBehaviour
{
    public UISprite m_PicPostion;   //頭像位置
    public UISprite m_SelectHead;   //選擇
    public UILabel m_ItemName;      //道具名稱
    public UILabel m_ItemExport;    //道具功效
    public UISprite m_ItemTextBack; //文字背景

    /// <summary>
    /// Zero marks an empty slot; both SetHaedPic and OnClickSelect test for it.
    /// </summary>
    private byte m_HeroID;      //對應英雄ID
    private ushort m_ItemID;    //對應道具ID

    private GameObject m_InstPic;    //道具欄位 插入英雄frame使用
    private ItemData m_ItemData;    //存道具資料

    /// <summary>
    /// 頭像位置
    /// </summary>
    public void SetHaedPic(byte iICONID)
    {
        m_HeroID = iICONID;

        if (m_InstPic == null)
        {
            m_InstPic = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        }
        // Positioning runs on every call, not only on creation, so a reused frame is reparented
        // beside m_PicPostion and moved to its local position again.
        m_InstPic.transform.parent = m_PicPostion.transform.parent;
        m_InstPic.transform.localScale = Vector3.one;
        m_InstPic.transform.localPosition = m_PicPostion.transform.localPosition;
        m_InstPic.SetActive(true);

        // An empty slot keeps the frame visible but hides its icon and its color sprite, which
        // leaves a blank frame.
        if (m_HeroID == 0) //判斷是否為空位
        {
            m_InstPic.GetComponent<UIHeroFrame>().m_IconSprite.SetActive(false);
            m_InstPic.GetComponent<UIHeroFrame>().m_FrameColorSprite.SetActive(false);
        }
        else
        {
            m_InstPic.GetComponent<UIHeroFrame>().SetRelationHeroPic(iICONID);
        }
    }

    /// <summary>
    /// 顯示隊長
    /// </summary>
    public void ShowLeader(bool iIsShow)
    {
        if (m_InstPic != null && iIsShow)
        {
            m_InstPic.GetComponent<UIHeroFrame>().SetLeader();
        }
        else if (m_InstPic != null && !iIsShow)
        {
            m_InstPic.GetComponent<UIHeroFrame>().CloseLeaderPic();
        }
    }

    /// <summary>
    /// 選取框 開關
    /// </summary>
    public bool SelectBox()
    {
        // Reads the hero frame's selection object, so SetHaedPic must already have created
        // m_InstPic.
        return m_InstPic.GetComponent<UIHeroFrame>().m_SelectObj.activeSelf;
    }
    /// <summary>
    /// 選取框 開關
    /// </summary>
    public void SelectBoxOnOff(bool iIsStatus)
    {
        if (m_InstPic != null)
        {
            m_InstPic.GetComponent<UIHeroFrame>().SetSelect(iIsStatus);
        }
    }

    /// <summary>
    /// 道 具 位置
    /// </summary>
    public void SetItemPic(ushort iICONID, ushort iCount = 1)
    {
        m_ItemID = iICONID;

        if (m_InstPic == null)
        {
            // Placement and collider disabling happen only on the first call; later calls only
            // refresh the item shown.
            m_InstPic = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, true, false, false, true, false);
            m_InstPic.transform.parent = m_PicPostion.transform.parent;
            m_InstPic.transform.localScale = Vector3.one;
            m_InstPic.transform.localPosition = m_PicPostion.transform.localPosition;
            m_InstPic.GetComponent<BoxCollider>().enabled = false;
        }
        m_InstPic.SetActive(true);
        m_InstPic.GetComponent<UIItemFrame>().SetCommonInfoItem(iICONID, false, iCount);

        // A count of 0 or 1 hides the number label, so a single item shows no count.
        if (iCount <= 1)
        {
            m_InstPic.GetComponent<UIItemFrame>().m_ItemNumLabel.SetActive(false);
        }
    }

    public void SelectItemBox(bool iIsBox = false)
    {
        m_InstPic.GetComponent<UIItemFrame>().SetSelect(iIsBox);
    }

    public bool IsSelectItemBox()
    {
        // Returns false before any frame exists, so callers can ask before SetItemPic has run.
        if (m_InstPic == null)
        {
            return false;
        }
        else
        {
            return m_InstPic.GetComponent<UIItemFrame>().m_SelectObj.activeSelf;
        }
    }

    private void ItemHint()
    {
        if (m_ItemID != 0)
        {
            if (m_ItemID == 0) return;
            UIs.current.OpenPropsHint(m_InstPic, m_ItemID);
        }
    }

    /// <summary>
    /// 開關 文字顯示
    /// </summary>
    public void ShowItemLabel(bool iIsShow = false)
    {
        // Slots without a name label skip all label handling.
        if (m_ItemName == null) return;
        // With no item set, the labels are forced hidden whatever the caller asked.
        if (m_ItemID <= 0)
        {
            iIsShow = false;
        }

        m_ItemName.SetActive(iIsShow);
        m_ItemExport.SetActive(iIsShow);
        m_ItemTextBack.SetActive(iIsShow);

        if (!iIsShow || m_ItemID == 0) return;

        // Text is filled only when shown. The value at effects index 1 is formatted into the
        // description text.
        m_ItemData = Singleton<Data>.Inst.itemData[m_ItemID];
        m_ItemName.text = Text.Get(m_ItemData.name);
        // The item's color enum indexes Consts.Unity_Rare_ColorAy to tint the name.
        m_ItemName.color = Consts.Unity_Rare_ColorAy[(int)m_ItemData.color];
        m_ItemExport.text = string.Format(Text.Get(2252), m_ItemData.effects[1].value);
    }

    public void OnClickSelect()
    {
        if (!UIs.GetUI<UITeamHero>().m_IsExpSend)
        {
            D.Log("選倒了 ID: " + m_HeroID);
            // A hero that is already selected is removed from the team, except when it is the
            // leader (a message is shown) or the slot is empty.
            if (SelectBox())
            {
                if (UIs.GetUI<UITeamHero>().IsTeamLeader(m_HeroID)) //是隊長
                {
                    UIs.AddCenterMessage(Text.Get(2237), false); return;
                }
                else if (m_HeroID == 0) //錯誤
                {
                    D.Log("空格!!沒隊員"); return;
                }

                UIs.GetUI<UITeamHero>().DelMember(m_HeroID);
            }
            else
            {
                // UITeamHero records the selection first. If it then reports that the leader is
                // selected, a message is shown and the box stays off.
                UIs.GetUI<UITeamHero>().SetSelect(m_HeroID);

                if (UIs.GetUI<UITeamHero>().m_IsSelectLeader())
                {
                    UIs.AddCenterMessage(Text.Get(2237), false); return;
                }
                SelectBoxOnOff(true);
            }
        }
        else //經驗丹狀態
        {
            // In pill mode, a click on an already selected or empty item does nothing. Otherwise
            // the item ID is passed to UITeamHero.CloseSelectItemBox before this box is selected.
            if (IsSelectItemBox() || m_ItemID == 0)
            {
                return;
            }
            UIs.GetUI<UITeamHero>().CloseSelectItemBox(m_ItemID);
            SelectItemBox(true);
            D.Log("嗯 這是經驗丹 頭頭扭");
        }
    }

}
