/*
 * Builds UI frame objects by cloning three assigned templates: an item frame, a hero portrait and
 * a skill frame. The item-frame path strips optional parts according to flags before returning the
 * clone. The hero path can also parent, scale, position and show the clone in one call. Every
 * method returns a new object that the caller owns. The caller is also responsible for parenting
 * it unless it uses CreatHeroFrame.
 */
using UnityEngine;

public class UIFrame : UIController
{
    public GameObject m_ItemFrameObj;                               //道具底板
    public GameObject m_HeroFrameObj;                               //英雄頭像
    public GameObject m_SkillFrameObj;                              //技能底板

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each flag keeps one optional child of the clone and defaults to false. A call with no
    /// arguments therefore removes all eight parts and leaves only the base frame.
    /// </summary>
    public GameObject GetItemFrameObj(
        bool iUseNum = false,
        bool iUseMask = false,
        bool iUseSelect = false,
        bool iUseVip = false,
        bool iUseSealAni = false,
        bool iUseUpgradeHint = false,
        bool iUseWarrior = false,
        bool iSelectContinuous = false)
    {
        // Each call clones the template at the world origin. The template itself is never changed,
        // so repeated calls all start from the same full set of parts.
        GameObject TempObj = (GameObject)Instantiate(m_ItemFrameObj, Vector3.zero, Quaternion.identity);
        UIItemFrame temp = TempObj.GetComponent<UIItemFrame>();
        if (!iUseNum)
        {
            // DestroyImmediate removes the part before this method returns, rather than at the end
            // of the frame. The caller therefore never sees the unused parts on the returned
            // object.
            DestroyImmediate(temp.m_ItemNumLabel.gameObject);
        }
        if (!iUseMask)
        {
            DestroyImmediate(temp.m_MaskObj);
        }
        if (!iUseSelect)
        {
            DestroyImmediate(temp.m_SelectObj);
        }
        if (!iUseVip)
        {
            DestroyImmediate(temp.m_VIPObj);
        }
        if(!iUseSealAni)
        {
            DestroyImmediate(temp.m_SealAni.gameObject);
        }
        if (!iUseUpgradeHint)
        {
            DestroyImmediate(temp.m_EquipLV);
        }
        if(!iUseWarrior)
        {
            DestroyImmediate(temp.m_EquipmentIconSprite.gameObject);
        }
        if(!iSelectContinuous)
        {
            DestroyImmediate(temp.m_SelectContinuous.gameObject);
        }

        return TempObj;
    }

    public GameObject GetHeroFrameObj()
    {
        GameObject TempObj = (GameObject)Instantiate(m_HeroFrameObj, Vector3.zero, Quaternion.identity);
        return TempObj;
    }

    /// <summary>
    /// Unlike GetHeroFrameObj, this places the clone itself and returns it already in place.
    /// </summary>
    public GameObject CreatHeroFrame(Vector3 iScale, Vector3 iPos, GameObject iParent, bool iIsShow = true)
    {
        GameObject TempObj = (GameObject)Instantiate(m_HeroFrameObj, Vector3.zero, Quaternion.identity);
        iParent.AddChild(TempObj);
        // Scale and position are applied after AddChild so that they are read as local values
        // under iParent.
        TempObj.transform.localScale = iScale;
        TempObj.transform.localPosition = iPos;
        // The clone is built even when iIsShow is false and is returned inactive in that case.
        TempObj.SetActive(iIsShow);
        return TempObj;
    }

    public GameObject GetSkillFrameObj()
    {
        GameObject TempObj = (GameObject)Instantiate(m_SkillFrameObj, Vector3.zero, Quaternion.identity);
        return TempObj;
    }
}
