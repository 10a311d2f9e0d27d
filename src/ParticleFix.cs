using UnityEngine;

/// <summary>
/// Puts the particles of an effect shown inside a screen at a drawing order, so they sit above
/// or below the screen's widgets.
/// </summary>
public class ParticleFix : MonoBehaviour
{
	public int m_SortOrder;

	/// <summary> Applies the order kept on this behaviour. </summary>
	public void FixSortOrder()
	{
		FixSortOrder(m_SortOrder);
	}

	public void FixSortOrder(int iSortOrder)
	{
		m_SortOrder = iSortOrder;
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].sortingOrder = iSortOrder;
	}
}
