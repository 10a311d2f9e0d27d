/*
 * Drives one skill slot button. SetSkillBtn sets icon, lock, cooldown and selection mode in one
 * call and shows the slot; OnClickFashion toggles or sets the selection box and passes data stored
 * by SetFashion to a callback. The m_IsSkill, m_IsLock and m_IsSkillCD properties keep their
 * overlay sprites shown or hidden in step with each value.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISkillFrame : MonoBehaviour {
    public ushort m_SkillID = 0;
    public int m_SkillIndex = 0;
    public UIButton m_Btn;
    public UISprite m_Sprite_Skill;
    private ushort _IsSkill;
    public ushort m_IsSkill {
        get {
            return _IsSkill;
        }
        set {
            _IsSkill = value;
            // 0 means no skill, so the icon is hidden.
            if (_IsSkill == 0) {
                m_Sprite_Skill.gameObject.SetActive(false);
            } else {
                m_Sprite_Skill.gameObject.SetActive(true);
            }
        }
    }
    public UISprite m_Sprite_SkillCD;
    public GameObject m_ChooseBox;
    /// <summary>
    /// Selection mode: 1 toggles the box on each click, 2 only turns it on, and any other value
    /// leaves the box unchanged.
    /// </summary>
    byte _IsChooseBox = 0;
    private bool _IsSkillCD;
    public bool m_IsSkillCD {
        get {
            return _IsSkillCD;
        }
        set {
            _IsSkillCD = value;
            if (m_Sprite_SkillCD != null)
                m_Sprite_SkillCD.gameObject.SetActive(_IsSkillCD);
        }
    }
    public UISprite m_Sprite_Lock;
    private bool _IsLock;
    public bool m_IsLock {
        get {
            return _IsLock;
        }
        set {
            _IsLock = value;
            if (m_Sprite_Lock != null)
                m_Sprite_Lock.gameObject.SetActive(_IsLock);
        }
    }

    public void SetSkillBtn(ushort iID, bool iIsLock = false, bool iIsCD = false, byte iChooseBox = 0, int iSkillIndex = 0) {
        // The icon is looked up only for a nonzero ID. An ID missing from m_SkillData throws
        // KeyNotFoundException. ID 0 keeps the old sprite name, but the m_IsSkill setter hides it.
        if (iID != 0) {
            Dictionary<ushort, SkillData> iSkillData = Singleton<Data>.Inst.m_SkillData;
            m_Sprite_Skill.spriteName = "" + iSkillData[iID].icon;
        }
        m_IsSkill = iID;
        m_SkillID = iID;
        m_IsLock = iIsLock;
        m_IsSkillCD = iIsCD;
        _IsChooseBox = iChooseBox;
        m_SkillIndex = iSkillIndex;
        gameObject.SetActive(true);
    }
    public delegate void CheckCallback(object[] iObject);
    CheckCallback m_Callback;
    public void OnClickFashion() {
        switch (_IsChooseBox) { 
            case 1:
                if (m_ChooseBox.activeSelf) {
                    m_ChooseBox.SetActive(false);
                } else {
                    m_ChooseBox.SetActive(true);
                }
                break;
            case 2:
                if (m_ChooseBox.activeSelf==false) {
                    m_ChooseBox.SetActive(true);
                } 
                break;
        }

        // The callback runs on every click, whatever the mode, after the box has changed, and
        // receives m_FashionData, which may be null.
        if (m_Callback != null)
            m_Callback(m_FashionData);
    }
    object[] m_FashionData;
    /// <summary>
    /// Each call replaces the earlier callback and data, and passing a null callback turns the
    /// notification off.
    /// </summary>
    public void SetFashion(CheckCallback iFashion, object[] iObject =null)
    {
        m_Callback = iFashion;
        m_FashionData = iObject;
    }
}
