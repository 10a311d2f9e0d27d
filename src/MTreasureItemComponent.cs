using UnityEngine;

/// <summary>
/// Component script what attached on item prefab.
/// </summary>
public class MTreasureItemComponent : MonoBehaviour 
{
	/// <summary>
	/// Holds references only; the owning UI fills them in.
	/// </summary>
	public UISprite m_SprItemPos;
	public UILabel m_LabItemName;
	public UILabel m_LabItemDesc;
    /// <summary>
    /// Filled in at run time, not in the inspector.
    /// </summary>
    [HideInInspector] public UIItemFrame m_ItemFrame;
    public GameObject m_RedDotObj;
}
