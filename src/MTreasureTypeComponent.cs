using UnityEngine;

/// <summary>
/// Component script to Display Treasure Type Label.
/// </summary>
public class MTreasureTypeComponent : MonoBehaviour
{
	/// <summary>
	/// Holds references only; the owning UI sets text and click handling.
	/// </summary>
	public UILabel m_Label;
	public UIButton m_UIButton;
}
