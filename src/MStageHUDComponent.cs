/*
 * Holds the widgets of one world-map stage marker and switches which of its six groups are visible
 * for each display mode. Each public Set method first hides every group through SetCloseAll and
 * then shows only the groups its mode needs, so switching modes never leaves a group from the
 * previous mode visible.
 */
using UnityEngine;

public class MStageHUDComponent : MonoBehaviour 
{
    [HideInInspector]
    public int m_ID;

    public UILabel m_LabelChapters;
    public GameObject m_ChaptersObj;

    public UILabel m_LabelChapterName;
    public GameObject m_ChapterNameObj;

    public UILabel m_LabelProgress;
    public UISprite m_SpriteIcon;
    public GameObject m_ChapterProgressObj;

    public UILabel m_LabelStageCountdownTime;
    public GameObject m_StageCountdownObj;

    public UILabel m_LabelStageRecommendLevel;
    public GameObject m_StageRecommendObj;

    public UISprite m_SpriteLock;
    public GameObject m_ChapterLockObj;

    /// <summary>
    /// Every mode method calls this first, so the visible set depends only on which groups that
    /// method turns back on afterwards.
    /// </summary>
    private void SetCloseAll()
    {
        m_ChaptersObj.SetActive(false);
        m_ChapterNameObj.SetActive(false);
        m_ChapterProgressObj.SetActive(false);
        m_StageCountdownObj.SetActive(false);
        m_StageRecommendObj.SetActive(false);
        m_ChapterLockObj.SetActive(false);
    }

    public void SetWorldStageHUD()
    {
        SetCloseAll();

        m_ChaptersObj.SetActive(true);
        m_ChapterNameObj.SetActive(true);        
        m_ChapterProgressObj.SetActive(true);
    }

    public void SetRandomEventHUD()
    {
        SetCloseAll();
        m_ChaptersObj.SetActive(true);
        m_ChapterNameObj.SetActive(true);        
        m_StageCountdownObj.SetActive(true);
    }

    public void SetWorldBossHUD()
    {
        SetCloseAll();

        m_ChaptersObj.SetActive(true);
        m_ChapterNameObj.SetActive(true);
        m_StageRecommendObj.SetActive(true);
    }

    public void SetStageLocked()
    {
        SetCloseAll();
        m_ChapterLockObj.SetActive(true);
    }
}
