/*
 * Records an NGUI UIPanel's local position, clip offset and base clip region when constructed, and
 * writes them back in RestoreToInit to return a scrolled panel to its starting view.
 */
using UnityEngine;

public class PanelStatRecorder 
{
	private UIPanel m_RecordPanel;

	private Vector3 m_InitLocalPosition;
	private Vector2 m_InitOffset;
	private Vector4 m_InitClipRegion;

	public PanelStatRecorder(GameObject iPanelObj)
	{
		try {
			m_RecordPanel = iPanelObj.GetComponent<UIPanel>();
		} catch {
			D.LogError("UIPanel 不存在");
		}

		RecordInitStat();
	}

	private void RecordInitStat()
	{
		// Without a panel, the stored values stay at their defaults.
		if(m_RecordPanel == null)
		{
			D.LogError("UIPanel 不存在");
			return;
		}

		m_InitLocalPosition = m_RecordPanel.transform.localPosition;
		m_InitOffset 		= m_RecordPanel.clipOffset;
		m_InitClipRegion 	= m_RecordPanel.baseClipRegion;
	}

	public void RestoreToInit()
	{
		if(m_RecordPanel == null)
		{
			D.LogError("UIPanel 不存在");
			return;
		}
		
		// Cancel wobble effect of UIPanel.
		SpringPanel _panelScript = m_RecordPanel.gameObject.GetComponent<SpringPanel>();
		// Disabling SpringPanel stops a running spring motion from moving the panel again after
		// the reset.
		if(_panelScript != null)
		{
			_panelScript.enabled = false;
		}
		
		m_RecordPanel.transform.localPosition = m_InitLocalPosition;
		m_RecordPanel.clipOffset = m_InitOffset;
		m_RecordPanel.baseClipRegion = m_InitClipRegion;
	}
}
