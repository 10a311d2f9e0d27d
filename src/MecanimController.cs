/*
 * Plays sounds by id through Audio, skipping id 0.
 */
using UnityEngine;

public class MecanimController : MonoBehaviour
{
	public ModelController m_ModelController;
	public EModelUseKind m_ModelUseKind = EModelUseKind.User3D;

	private void ShowSound(int iSoundID)
	{
		if (iSoundID == 0)
		{
			return;
		}
		Audio.PlaySound((ushort)iSoundID, null, 0f);
	}

	private void RunSound(int iSoundID)
	{
		// User3D models play run sounds only while their role is player-controlled.
		if (this.m_ModelUseKind == EModelUseKind.User3D && (!this.m_ModelController.m_RoleController || !this.m_ModelController.m_RoleController.isPlayerControl))
		{
			return;
		}
		if (iSoundID == 0)
		{
			return;
		}
		Audio.PlaySound((ushort)iSoundID, null, 0f);
	}
}
