/*
 * Shows one required material as an item frame with an owned/required count. Init must run first
 * to create the frame and parent it at 0.8 scale. SetMaterialInfo then stores the data, fills the
 * frame and sets the count text and color from the bag.
 */
using UnityEngine;

public class UIMaterialItem : MonoBehaviour
{
    private const float ITEM_SCALE = 0.8f;
    private UIItemFrame m_ItemScript;
    public UILabel m_NumLabel;
    public MaterialData m_MaterialData;

    public void Init( )
    {
        InitItemObj();
    }

    private void InitItemObj()
    {
        UIFrame _UIFrame = UIs.GetUI<UIFrame>();
        GameObject _ItemObj = _UIFrame.GetItemFrameObj(false, false, false, false, false, false, false, false);
        _ItemObj.transform.parent = this.transform;
        _ItemObj.transform.localPosition = Vector3.zero;
        _ItemObj.transform.localScale = new Vector3(ITEM_SCALE, ITEM_SCALE, ITEM_SCALE);
        _ItemObj.name = "Material";
        _ItemObj.SetActive(true);
        m_ItemScript = _ItemObj.GetComponent<UIItemFrame>();
    }

    public void SetMaterialInfo(MaterialData iMaterialData, bool iIsEquip)
    {
        m_MaterialData = iMaterialData;
        m_ItemScript.SetMaterialItem(iMaterialData);
        // For example, 3 owned of 5 required reads 3/5 in red, while 5 or more owned stays white.
        m_NumLabel.text = Singleton<Bag>.Inst.GetItemCount(iMaterialData.materialID) + "/" + iMaterialData.num;

        if (Singleton<Bag>.Inst.GetItemCount(iMaterialData.materialID) < iMaterialData.num)
        {
            m_NumLabel.color = Color.red;
        }
        else
        {
            m_NumLabel.color = Color.white;
        }
        // Equip entries override the count with a fixed white 1/1, whatever the bag holds.
        if (iIsEquip)
        {
            m_NumLabel.text = "1/1";
            m_NumLabel.color = Color.white;
        }

        this.gameObject.SetActive(true);
    }
}
