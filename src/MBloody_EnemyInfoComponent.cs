/*
 * Holds the widgets of one enemy card built by MBloody_EnemyInfoSystem. The two setters toggle the
 * fog mask and the defeated word together, so a card shows as either beaten or not.
 */
using UnityEngine;

public class MBloody_EnemyInfoComponent : MonoBehaviour
{
	public GameObject m_EnemyLeader;
	public GameObject m_EnemyGroup;

	public GameObject m_MaskFog;
	public GameObject m_DefeadWord;

	public UILabel m_EnemyName;
	public UILabel m_EnemyDescribe;
	public UISlider m_EnemyHealthBar;
	public UIButton m_BtnBattle;
	public UILabel m_LabelBattleBtn;

    public GameObject m_SelectIcon;

	public void SetEnemyUndefeated()
	{
		m_MaskFog.SetActive(false);
		m_DefeadWord.SetActive(false);
	}

	public void SetEnemyDefeated()
	{
		m_MaskFog.SetActive(true);
		m_DefeadWord.SetActive(true);
	}
}
