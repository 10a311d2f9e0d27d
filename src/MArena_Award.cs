/*
 * Drives one award box on the arena award screen. Clicking the box opens it: the button's normal
 * sprite becomes "Database_open" and a particle is shown. If the award UI has not yet flagged a
 * box as opened, the click also starts that UI's OpenElseBox coroutine for this box. SetItemPic
 * shows the reward by placing a reusable item frame where the placeholder sits, with the item
 * count and a colour-coded name. BoxSize puts the box back to closed and hides the reward.
 */
using UnityEngine;


public class MArena_Award : MonoBehaviour
{
    const byte m_BoxSize = 158;

    public GameObject m_BoxBtn;
    public UISprite m_BoxPic;
    public GameObject m_ItemObj;
    public GameObject m_OpenBoxParticle;
    public GameObject m_SelectBox;
    public UILabel m_ItemName;

    GameObject m_ItemFrameObj;
    ItemData m_ItemData;
    UIItemFrame m_FrameData;
  

    public void SetItemPic(ushort iItemID = 0,byte iCount=1)
    {

        // iItemID is unsigned, so this only catches 0, the default. In that case it logs and
        // returns, and any frame already shown stays as it was.
        if (iItemID <= 0)
        {
            D.LogWarning("物品ID不正常" + iItemID);
            return;
        }

        // The frame is fetched from UIFrame once and then reused on later calls, so repeated calls
        // move and refill the same object.
        if (m_ItemFrameObj == null)
        {
            m_ItemFrameObj = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, false, false, false, false);
            m_FrameData = m_ItemFrameObj.GetComponent<UIItemFrame>();
        }

        m_ItemFrameObj.transform.parent = m_ItemObj.transform.parent;
        m_ItemFrameObj.transform.localScale = Vector3.one;
        m_ItemFrameObj.transform.localPosition = m_ItemObj.transform.localPosition;

        m_FrameData.SetCommonInfoItem(iItemID, true, iCount);
        m_FrameData.m_ItemNumLabel.text = iCount.ToString();
        m_FrameData.m_ItemNumLabel.SetActive(true);
    
        m_ItemFrameObj.SetActive(true);

        m_ItemData = Singleton<Data>.Inst.itemData[iItemID];
        // The colour code is picked by the item's colour value, and "[-]" closes the NGUI colour
        // tag, so only the name is tinted.
        m_ItemName.text = Consts.Hero_Tier_ColorCode[(byte)m_ItemData.color] + Text.Get(m_ItemData.name) + "[-]";
        m_ItemName.SetActive(true);
    }

    public void BoxSize()
    {
        m_BoxBtn.GetComponent<UIButton>().normalSprite = "Database_off";

        if (m_ItemFrameObj != null)
        {
            m_ItemFrameObj.SetActive(false);
            m_ItemName.SetActive(false);
        }

        m_OpenBoxParticle.SetActive(false);
    }

    public void SelectBox(bool iIsSW = false)
    {

        m_SelectBox.SetActive(iIsSW);
    }

    public void ClickBoxBtn()
    {
        // The button's sprite name is the only "opened" flag here. A second click only logs, until
        // BoxSize resets the sprite to "Database_off".
        if (m_BoxBtn.GetComponent<UIButton>().normalSprite == "Database_open")
        {
            D.Log("開過了");
            return;
        }
           

        m_OpenBoxParticle.SetActive(true);
        m_BoxBtn.GetComponent<UIButton>().normalSprite = "Database_open";
        // The other boxes are only opened while UIArena_Award is loaded and has not yet recorded
        // an open box.
        if (UIs.GetUI<UIArena_Award>() != null && !UIs.GetUI<UIArena_Award>().m_IsOpenBox)
        {
            StartCoroutine(UIs.GetUI<UIArena_Award>().OpenElseBox(gameObject));
        }
    }
}
