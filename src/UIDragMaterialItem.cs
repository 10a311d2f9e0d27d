/*
 * Wraps one item frame for a material shown in a drag chain. Init builds the frame from UIFrame
 * and parents it at 0.6 scale; SetDragMaterialInfo then fills it and shows the connecting arrow
 * for each entry except the first.
 */
using UnityEngine;

public class UIDragMaterialItem : MonoBehaviour
{
    private const float ITEM_SCALE = 0.6f;
    public UIItemFrame m_ItemScript;
    public GameObject m_ArrowObj;

    /// <summary>
    /// Must run before SetDragMaterialInfo or SetSelect, since both use the frame it creates.
    /// </summary>
    public void Init( )
    {
        InitItemObj();
    }

    private void InitItemObj()
    {
        UIFrame _UIFrame = UIs.GetUI<UIFrame>();
        GameObject _ItemObj = _UIFrame.GetItemFrameObj(false, false, true, false, false, false, false, false);
        _ItemObj.transform.parent = this.transform;
        _ItemObj.transform.localPosition = Vector3.zero;
        _ItemObj.transform.localScale = new Vector3(ITEM_SCALE, ITEM_SCALE, ITEM_SCALE);
        _ItemObj.name = "DragMaterial";
        _ItemObj.SetActive(true);
        m_ItemScript = _ItemObj.GetComponent<UIItemFrame>();
    }

    public void SetDragMaterialInfo(MaterialData iMaterialData, bool iIsFirst)
    {
        m_ItemScript.SetMaterialItem(iMaterialData);
        m_ArrowObj.SetActive(!iIsFirst);
        this.gameObject.SetActive(true);
    }

    public void SetSelect(bool iSelect)
    {
        m_ItemScript.SetSelect(iSelect);
    }
}
