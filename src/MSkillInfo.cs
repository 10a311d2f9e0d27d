/*
 * Runs the skill page of a role's detail screen. It builds fourteen skill frames once, fills them
 * from the hero table and the warrior's saved levels, and shows the details and upgrade costs of
 * the selected skill. It also lets the player assign skills to three fighting slots, which are
 * saved in the last account's settings, and sends upgrade requests to the server. Skill index 0 is
 * the hero's SpecialSkillID and indices 1-6 are SkillIDs[0..5]. m_SkillID, m_SkillIndex,
 * m_SkillFrame, m_FightingSkill and m_RoleData are shared by all handlers, so each click depends
 * on what earlier clicks left there.
 */
using UnityEngine;
using System.Collections.Generic;

public class MSkillInfo : MonoBehaviour {
  public UIRoleMoreInfo m_UIRoleMoreInfo;
  public Transform m_BigMove;
  public Transform m_SkillExplanation;

  public Transform m_GreatJediParent;
  /// <summary>
  /// Holders for skill indices 1-6; skill index i lives under m_SkillParent[i - 1].
  /// </summary>
  public Transform[] m_SkillParent;
  /// <summary>
  /// Holders for the three fighting slots; InitSet puts one "Btn_Skill" frame directly under each.
  /// </summary>
  public Transform[] m_FightingSkillParent;
  public Transform m_FightingSkillBtn;
  /// <summary>
  /// Only elements 0-5 are addressed. Element 0 is the upgrade button (its label is under
  /// "Animation/Label"), 1 is hidden while the player level is below 12, 3 shows money, 4 shows a
  /// fixed text and 5 shows the item count.
  /// </summary>
  public Transform[] m_SkillUpgradeGroup;
  /// <summary>
  /// UpdateFightingSkill replaces this array with the stored data, and OnClock_OK refills it from
  /// the slot frames before saving it.
  /// </summary>
  public ushort[] m_FightingSkillID = new ushort[3];

  /// <summary>
  /// Selection state: the skill ID, its index (0-6) and its frame, written together by OnClickSkill
  /// and OnClickFightingSkill.
  /// </summary>
  public ushort m_SkillID;
  public int m_SkillIndex;
  public UISkillFrame m_SkillFrame;
  /// <summary>
  /// Fighting slot being edited; null means no edit is in progress, so a skill click only shows
  /// details instead of assigning the skill to a slot.
  /// </summary>
  public UISkillFrame m_FightingSkill;
  public Transform[] m_SkillSelectGroup;
  /// <summary>
  /// Levels captured by OnClock_OnceUpgrade and compared by ParticleShow(true) to find which skills
  /// changed.
  /// </summary>
  private ushort[] m_OldSkillLv;
  
  //戰鬥技能解鎖的等級限制
  private ushort[] m_RoleLVRestrictions = new ushort[] { 1, 1, 1 };

  /// <summary>
  /// Reloaded from the warrior store by most methods; UpdateSkill falls back to warrior 0 for a
  /// hero the player does not own.
  /// </summary>
  private WarriorSaveData m_RoleData = new WarriorSaveData();
  private string _SequenceID = string.Empty;

  /// <summary>
  /// Creates fourteen frames: i = 0 goes to the special holder, 1-6 to m_SkillParent[i - 1], 7-9 to
  /// fighting slot i - 7, and 10-13 to m_SkillSelectGroup[i - 9], which is entries 1-4. Only the
  /// first seven get an OnClickSkill callback, with parameters {frame, i}. The other callbacks are
  /// set by UpdateFightingSkill and SkillSelectGroupUpgrade. The name "Btn_Skill" is the path every
  /// later lookup uses.
  /// </summary>
  public void InitSet() {
    for (int i = 0; i < 14; i++) {
      GameObject _Clone = UIs.GetUI<UIFrame>().GetSkillFrameObj();
      object[] _Param = { _Clone.GetComponent<UISkillFrame>(), i };
      if (i == 0) {
        _Clone.transform.parent = m_GreatJediParent.FindChild("Skill");
      } else if (i >= 1 && i < 7) {
        _Clone.transform.parent = m_SkillParent[i - 1].FindChild("Skill");
      } else if (i >= 7 && i < 10) {
        _Clone.transform.parent = m_FightingSkillParent[i - 7];
      } else {
        _Clone.transform.parent = m_SkillSelectGroup[i - 9];
      }

      _Clone.transform.localScale = Vector3.one;
      _Clone.transform.localPosition = Vector3.zero;
      _Clone.name = "Btn_Skill";
      _Clone.GetComponent<UISkillFrame>().SetSkillBtn(0, true);
      
      if (i < 7) {
        _Clone.GetComponent<UISkillFrame>().SetFashion(OnClickSkill, _Param);
      }
    }
  }

  //---------技能詳細資料---------
  public void OnUISkillInfo(int iIndex = 0) {
    D.Log("---------角色技能----------");

    m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UISkillInfo, Text.Get(20435), m_UIRoleMoreInfo.m_RoleID);
    m_UIRoleMoreInfo.CloseUI();

    m_UIRoleMoreInfo.m_RoleTraf.gameObject.SetActive(false);
    m_FightingSkillBtn.gameObject.SetActive(!m_UIRoleMoreInfo._IsSonUI);
    SkillSelectGroupUpgrade(false);

    gameObject.SetActive(true);

    //預設第一次點擊技能
    if (m_GreatJediParent.FindChild("Skill/Btn_Skill") == null)
      InitSet();
    UpdateRoleSkill(m_UIRoleMoreInfo.m_RoleID);

    if (iIndex == 6) {
      m_GreatJediParent.GetComponent<UISkillFrame>("Skill/Btn_Skill").OnClickFashion();
    } else {
      m_SkillParent[iIndex].GetComponent<UISkillFrame>("Skill/Btn_Skill").OnClickFashion();
    }

    // Clearing the edit slot means later clicks only show details; fighting slots are rebuilt only
    // for an owned warrior (nonzero index).
    m_FightingSkill = null;
    if (Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID) != 0)
      UpdateFightingSkill();

    m_UIRoleMoreInfo.m_State = ERoleMoreInfo.UISkillInfo;
  }

  /// <summary>
  /// Brings the role model back with MNewRoleManager and returns to the more-info page, reversing
  /// what OnUISkillInfo hid.
  /// </summary>
  public void OffUISkillInfo() {
    m_UIRoleMoreInfo.m_RoleTraf.gameObject.SetActive(true);

    m_UIRoleMoreInfo.m_RoleTraf.GetComponent<MNewRoleManager>().Init(
      m_UIRoleMoreInfo.m_RoleID,
      EModelKind.Hero,
      m_UIRoleMoreInfo.m_RoleTraf,
      5,
      m_UIRoleMoreInfo.m_AnimatorData,
      m_UIRoleMoreInfo.m_RoleStar
    );
    m_UIRoleMoreInfo.m_UIMoreInfo.OnUIMoreInfo();
  }
  
  /// <summary>
  /// Entries in _attribute: [0] name, [1] level (not displayed), [2] active/passive tag, [3]
  /// cooldown text or empty. A hero the player does not own is shown at level 0.
  /// </summary>
  public void UpdateSkill() {
    List<string> _attribute = new List<string>();
    Dictionary<ushort, SkillData> m_SkillData = Singleton<Data>.Inst.m_SkillData;
    _attribute.Add(Text.Get(m_SkillData[m_SkillID].name));

    SkillSaveData _SkillSaveData;
    if (Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID) != 0) {
      m_RoleData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID));

      _attribute.Add(m_RoleData.skillLv[m_SkillIndex].ToString());
        _SkillSaveData = new SkillSaveData(m_SkillID, m_RoleData.skillLv[m_SkillIndex]);
    } else {
        m_RoleData = Singleton<Warrior>.Inst.GetWarrior(0);
      _attribute.Add("0");
        _SkillSaveData = new SkillSaveData(m_SkillID, 0);
    }
    
    if (m_SkillData[m_SkillID].ActiveType == ESkillActiveType.Active) {
      _attribute.Add("【" + Text.Get(283) + "】");
      _attribute.Add(Text.Get(20892) + _SkillSaveData.CoolDownSecs + Text.Get(20893));
    } else {
      _attribute.Add("[ffb996]【" + Text.Get(284) + "】");
      _attribute.Add(string.Empty);
    }

    m_SkillExplanation.GetComponent<UILabel>("Label_8").text = _attribute[0];
    m_SkillExplanation.GetComponent<UILabel>("Label_1").text = _attribute[3];
    m_SkillExplanation.GetComponent<UILabel>("Label_2").text = _attribute[2];
    m_SkillExplanation.GetComponent<UILabel>("Label_3").text = _SkillSaveData.Description;
    //升級按鈕
    //頭目星數要高於技能需求、技能等級不為0
    if (m_RoleData.star >= (byte)m_SkillData[m_SkillID].OpenRank && m_RoleData.skillLv != null && m_RoleData.skillLv[m_SkillIndex] >= 1) {
      for (int i = 0; i < m_SkillUpgradeGroup.Length; i++) {
        m_SkillUpgradeGroup[i].gameObject.SetActive(true);
        if (i == 1 && Singleton<Role>.Inst.roleData.level < 12) {
          m_SkillUpgradeGroup[i].gameObject.SetActive(false);
        }
      }

      m_SkillUpgradeGroup[0].GetComponent<UILabel>("Animation/Label").text = Text.Get(440);

      switch (m_SkillIndex) {
        case 6:
          m_SkillUpgradeGroup[4].GetComponent<UILabel>().text = Text.Get(444);
          break;
        default:
          m_SkillUpgradeGroup[4].GetComponent<UILabel>().text = Text.Get(445);
          break;
      }
      
      // Shown as held/needed, for example "1200/500" when the role has 1200 money and the upgrade
      // costs 500.
      m_SkillUpgradeGroup[3].GetComponent<UILabel>().text = Singleton<Role>.Inst.roleData.money + "/" + _SkillSaveData.UpgradeCostMoney;
      m_SkillUpgradeGroup[5].GetComponent<UILabel>().text = Singleton<Bag>.Inst.GetItemCount(m_SkillData[m_SkillID].UpgradeCond.CostItemID) + "/" + _SkillSaveData.UpgradeCostItemNum;
    } else if (m_SkillIndex == 6 && m_RoleData.skillLv != null && m_RoleData.skillLv[m_SkillIndex] == 0 && m_RoleData.npcId != 0) {
      m_SkillUpgradeGroup[0].gameObject.SetActive(true);
      m_SkillUpgradeGroup[0].GetComponent<UILabel>("Animation/Label").text = Text.Get(439);
      m_SkillUpgradeGroup[1].gameObject.SetActive(false);
      m_SkillUpgradeGroup[2].gameObject.SetActive(false);
      m_SkillUpgradeGroup[3].gameObject.SetActive(false);
      m_SkillUpgradeGroup[4].gameObject.SetActive(true);
      m_SkillUpgradeGroup[5].gameObject.SetActive(true);
      m_SkillUpgradeGroup[4].GetComponent<UILabel>().text = Text.Get(444); ;
      m_SkillUpgradeGroup[5].GetComponent<UILabel>().text = Singleton<Bag>.Inst.GetItemCount(m_SkillData[m_SkillID].UpgradeCond.CostItemID) + "/" + Function.GetFormulaResult(285, 1);
    } else {
      for (int i = 0; i < m_SkillUpgradeGroup.Length; i++) {
        m_SkillUpgradeGroup[i].gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Rebuilds the three fighting slots from the stored IDs. A slot with ID 0 gets a four-element
  /// parameter pointing at skill index 1 and shows an empty button. Otherwise the stored ID is
  /// matched against the special skill (index 0) and SkillIDs (indices 1-6); if nothing matches,
  /// _Skill stays null, and clicking that slot takes OnClickFightingSkill's removal path.
  /// </summary>
  private void UpdateFightingSkill() {
        //戰鬥技能UI 更新
    int skillID = 0;
    string _Icon = string.Empty;
    m_FightingSkillID = Singleton<Warrior>.Inst.GetFightingSkillData((ushort)m_UIRoleMoreInfo.m_RoleID);

    for (int i = 0; i < 3; ++i) {
      // return rather than continue, so once one slot's level requirement fails, that slot and all
      // later ones are left untouched.
      if (m_RoleData.level < m_RoleLVRestrictions[i])
        return;

      D.Log("--------解鎖技能" + i + "---------");
      UISkillFrame _fightingSkill = m_FightingSkillParent[i].GetComponent<UISkillFrame>("Btn_Skill");
      object[] _Param = null;
      int skillIndex = 0;

      if (m_FightingSkillID[i] == 0) {
        _Param = new object[] { m_SkillParent[0].GetComponent<UISkillFrame>("Skill/Btn_Skill"), 1, _fightingSkill, 1 };
        _fightingSkill.SetSkillBtn(0);
      } else {
        UISkillFrame _Skill = null;
        // All seven candidates are checked without breaking, so if the ID appears twice the last
        // match wins.
        for (int j = 0; j < 7; ++j) {
          if (j == 0) {
            if (m_FightingSkillID[i] == Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].SpecialSkillID) {
              skillIndex = j;
              _Skill = m_GreatJediParent.GetComponent<UISkillFrame>("Skill/Btn_Skill");
            }
          } else if (m_FightingSkillID[i] == Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].SkillIDs[j - 1]) {
            skillIndex = j;
            _Skill = m_SkillParent[skillIndex - 1].GetComponent<UISkillFrame>("Skill/Btn_Skill");
          }
        }
        
        _Param = new object[] { _Skill, skillIndex, _fightingSkill };
        _fightingSkill.SetSkillBtn(m_FightingSkillID[i], false, false, 2, skillIndex);
      }

      _fightingSkill.m_ChooseBox.SetActive(false);
      _fightingSkill.SetFashion(OnClickFightingSkill, _Param);
    }
  }

  /// <summary>
  /// A skill counts as unlocked only for an owned warrior whose star meets the skill's OpenRank and
  /// whose level for it is at least 1. Locked frames get the lock flag, and the labels show either
  /// a level or a fixed text.
  /// </summary>
  public void UpdateRoleSkill(int iID) {
    Dictionary<ushort, SkillData> m_SkillData = Singleton<Data>.Inst.m_SkillData;
    bool[] _IsUnlock = new bool[7]; //提下一階技能按鈕解鎖
    ushort[] _SkillIDs = new ushort[7];

    D.Log("-----------更新角色技能------------");
    for (int i = 0; i < 7; ++i) {
      if (i == 0) {
        _SkillIDs[i] = Singleton<Data>.Inst.m_HeroData[(byte)iID].SpecialSkillID;
      } else {
        _SkillIDs[i] = Singleton<Data>.Inst.m_HeroData[(byte)iID].SkillIDs[i - 1];
      }
      
      if (Singleton<Warrior>.Inst.GetWarriorIndex((ushort)iID) != 0) {
        m_RoleData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)iID));
        if (m_RoleData.star >= (byte)m_SkillData[_SkillIDs[i]].OpenRank && m_RoleData.skillLv[i] >= 1) {
          _IsUnlock[i] = true;
        } else {
          _IsUnlock[i] = false;
        }
      } else {
        _IsUnlock[i] = false;
      }
    }

    m_GreatJediParent.GetComponent<UISkillFrame>("Skill/Btn_Skill").SetSkillBtn(_SkillIDs[0], !_IsUnlock[0], false, 2, 0);
    m_GreatJediParent.GetComponent<UISprite>("Sprite_1").color = _IsUnlock[0] ? new Color32(58, 229, 249, 150) : new Color32(112, 89, 60, 255);
    m_GreatJediParent.GetComponent<UILabel>("Label_1").text = Text.Get(448) + "  [ff5555]" + Text.Get(m_SkillData[_SkillIDs[0]].name);
    m_GreatJediParent.GetComponent<UILabel>("Label_2").text = !_IsUnlock[0] ? Text.Get(20449) : Text.Get(500039) + ": [fbef66]" + m_RoleData.skillLv[0];

    for (int i = 0; i < 6; ++i) {
      m_SkillParent[i].GetComponent<UISkillFrame>("Skill/Btn_Skill").SetSkillBtn(_SkillIDs[i + 1], !_IsUnlock[i + 1], false, 2, 0);
      m_SkillParent[i].GetComponent<UILabel>("Label_1").text = "[ff5555]" + Text.Get(m_SkillData[_SkillIDs[i + 1]].name);

      if (Singleton<Warrior>.Inst.GetWarriorIndex((ushort)iID) != 0) {
        // Skill indices 3 and 6 (i = 2 and 5) show their own texts at level 0 instead of "level
        // 0".
        if (i == 2 && m_RoleData.skillLv[i + 1] == 0) {
          m_SkillParent[i].GetComponent<UILabel>("Label_2").text = Text.Get(20450);
        } else if (i == 5 && m_RoleData.skillLv[i + 1] == 0) {
          m_SkillParent[i].GetComponent<UILabel>("Label_2").text = Text.Get(447);
        } else {
          m_SkillParent[i].GetComponent<UILabel>("Label_2").text = "[fcfad2]" + Text.Get(500039) + " [fbef66]" + m_RoleData.skillLv[i + 1];
        }
      } else {
        if (i == 2) {
          m_SkillParent[i].GetComponent<UILabel>("Label_2").text = Text.Get(20450);
        } else if (i == 5) {
          m_SkillParent[i].GetComponent<UILabel>("Label_2").text = Text.Get(447);
        } else {
          m_SkillParent[i].GetComponent<UILabel>("Label_2").text = "[fcfad2]" + Text.Get(500039) + " [fbef66]" + 0;
        }
      }
    }
  }
  
  /// <summary>
  /// iObj is {frame, skill index}. While a slot is being edited, locked skills and indices 0, 5 and
  /// 6 are refused with a message and the choose box is turned off again. Otherwise the selection
  /// moves (only to a frame with a nonzero skill ID) and the details are refreshed. When editing,
  /// the chosen skill goes into the edited slot, and any slot already holding it gets the edited
  /// slot's old skill: editing slot A (skill 10) and choosing skill 20 from slot B leaves A=20 and
  /// B=10.
  /// </summary>
  private void OnClickSkill(object[] iObj = null) {
    UISkillFrame _Skill = (UISkillFrame)iObj[0];
    UISkillFrame _OldSkillFrame = m_SkillFrame;
    int _iSkillIndex = (int)iObj[1];

    _Skill.m_ChooseBox.SetActive(true);

    if (m_FightingSkill != null) {
      if (_Skill.m_IsLock || _iSkillIndex == 0 || _iSkillIndex == 5 || _iSkillIndex == 6) {
        if (_Skill.m_IsLock) {
          UIs.AddCenterMessage(Text.Get(455));
        } else if (_iSkillIndex == 0 || _iSkillIndex == 5 || _iSkillIndex == 6) {
          UIs.AddCenterMessage(Text.Get(454)); //該技能不能切換
        }
        
        _Skill.m_ChooseBox.SetActive(false);
        return;
      }
    }

    D.Log("-----------按下技能: " + _Skill.m_SkillID + " ; 技能順序: " + _iSkillIndex + "------------");
    // The previous frame is deselected only when the index changes and both skill IDs are nonzero;
    // otherwise its box stays as it was.
    if (_iSkillIndex != m_SkillIndex && m_SkillID != 0 && _Skill.m_SkillID != 0) {
      m_SkillFrame.m_ChooseBox.SetActive(false);
    }

    if (_Skill.m_SkillID != 0) {
      m_SkillID = _Skill.m_SkillID;
      m_SkillIndex = _iSkillIndex;
      m_SkillFrame = _Skill;
    }

    UpdateSkill();

    if (m_FightingSkill == null)
      return;
    
    object[] _Param = null;
    for (int i = 0; i < 3; ++i) {
      if (m_SkillID == m_FightingSkillParent[i].GetComponent<UISkillFrame>("Btn_Skill").m_SkillID) {
        m_FightingSkillParent[i].GetComponent<UISkillFrame>("Btn_Skill").SetSkillBtn(m_FightingSkill.m_SkillID, false, false, 2, m_FightingSkill.m_SkillIndex);
        // _OldSkillFrame is the selection before this click, which OnClickFightingSkill set to the
        // edited slot's skill, so the swapped slot's callback points back at that skill.
        _Param = new object[] { _OldSkillFrame, _OldSkillFrame.m_SkillIndex, m_FightingSkillParent[i].GetComponent<UISkillFrame>("Btn_Skill") };
        m_FightingSkillParent[i].GetComponent<UISkillFrame>("Btn_Skill").SetFashion(OnClickFightingSkill, _Param);
      }
    }

    m_FightingSkill.SetSkillBtn(m_SkillID, false, false, 2, m_SkillIndex);
    _Param = new object[] { m_SkillFrame, m_SkillFrame.m_SkillIndex, m_FightingSkill };
    m_FightingSkill.SetFashion(OnClickFightingSkill, _Param);

    // The group is visible only when the edit began from a slot click; in that case the swap is
    // saved at once.
    if (m_SkillSelectGroup[0].gameObject.activeSelf) {
      SkillSelectGroupUpgrade(false);
      OnClock_OK();
    }
  }

  /// <summary>
  /// iObj is {skill frame, skill index, slot frame}. A null skill frame means the stored slot skill
  /// was not among the hero's skills: the role's saved fighting-skill entry is removed and the
  /// slots are rebuilt. Otherwise the switching buttons are hidden until OK or Cancel, the slot
  /// becomes the edited one, and the selection dialog opens.
  /// </summary>
  private void OnClickFightingSkill(object[] iObj = null) {
    UISkillFrame _Skill = (UISkillFrame)iObj[0];
    int _iSkillIndex = (int)iObj[1];
    UISkillFrame _fightingSkill = (UISkillFrame)iObj[2];

    if (_Skill == null) {
      // The last account in the list is the one written here and in OnClock_OK.
      int _len = (int)Singleton<Setting>.Inst.accounts.Count - 1;
      Singleton<Setting>.Inst.accounts[_len].m_WarriorsFightingSkill.Remove(m_RoleData.npcId);
      UpdateFightingSkill();
      UIs.AddCenterMessage(Text.Get(2196));
      return;
    }

    D.Log("-----------按下戰鬥技能: " + _Skill.m_SkillID + " ; 技能順序: " + _iSkillIndex + "------------");
    
    for (int i = 0; i < m_UIRoleMoreInfo.m_SwitchingBtn.Length; i++) {
      m_UIRoleMoreInfo.m_SwitchingBtn[i].gameObject.SetActive(false);
    }

    if (_iSkillIndex != m_SkillIndex && m_SkillID != 0 && _Skill.m_SkillID != 0) {
      m_SkillFrame.m_ChooseBox.SetActive(false);                           
    }

    if (_fightingSkill != m_FightingSkill && m_FightingSkill != null) {
      m_FightingSkill.m_ChooseBox.SetActive(false);
    }

    if (_Skill.m_SkillID != 0) {
      m_SkillID = _Skill.m_SkillID;
      m_SkillIndex = _iSkillIndex;
      m_SkillFrame = _Skill;
      m_SkillFrame.m_ChooseBox.SetActive(true);
      m_FightingSkill = _fightingSkill;
    }

    // An empty slot previews the current skill; OnClock_Cancel reloads from stored data, which
    // undoes this.
    if (_fightingSkill.m_SkillID == 0) {
      _fightingSkill.SetSkillBtn(m_SkillID, false, false, 2, m_SkillIndex);
    }

    UpdateSkill();
    SkillSelectGroupUpgrade(true);
  }
  
  /// <summary>
  /// Must be called while m_FightingSkill is set. Reads the three IDs back from the slot frames,
  /// writes the array under the role ID in the last account, saves the settings, ends the edit and
  /// shows the switching buttons again.
  /// </summary>
  public void OnClock_OK() {
    D.Log("-----------技能更換確定-----------");

    m_FightingSkill.m_ChooseBox.SetActive(false);

    m_RoleData = Singleton<Warrior>.Inst.GetWarrior(
      Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID)
    );

    for (int i = 0; i < 3; ++i) {
      m_FightingSkillID[i] = m_FightingSkillParent[i].GetComponent<UISkillFrame>("Btn_Skill").m_SkillID;
    }

    int _len = (int) Singleton<Setting>.Inst.accounts.Count - 1;
    Singleton<Setting>.Inst.accounts[_len].m_WarriorsFightingSkill[(ushort)m_UIRoleMoreInfo.m_RoleID].m_FightingSkill = m_FightingSkillID;
    Singleton<Setting>.Inst.Save();

    m_FightingSkill = null;
    SkillSelectGroupUpgrade(false);

    for (int i = 0; i < m_UIRoleMoreInfo.m_SwitchingBtn.Length; i++) {
      m_UIRoleMoreInfo.m_SwitchingBtn[i].gameObject.SetActive(true);
    }

    UIs.AddCenterMessage(Text.Get(202));
  }

  /// <summary>
  /// Ends the edit without saving; UpdateFightingSkill redraws the slots from the stored IDs, which
  /// discards preview and swap changes.
  /// </summary>
  public void OnClock_Cancel() {
    D.Log("-----------技能取消更換-----------");
    m_FightingSkill.m_ChooseBox.SetActive(false);
    m_FightingSkill = null;

    UpdateFightingSkill();
    SkillSelectGroupUpgrade(false);

    for (int i = 0; i < m_UIRoleMoreInfo.m_SwitchingBtn.Length; i++) {
      m_UIRoleMoreInfo.m_SwitchingBtn[i].gameObject.SetActive(true);
    }
  }

  //---------升級技能---------
  public void OnClock_SkillLVUP() {
    D.Log("-----------技能升級-----------");

    m_RoleData = Singleton<Warrior>.Inst.GetWarrior(
      Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID)
    );
    SkillSaveData _SkillSaveData = new SkillSaveData(m_SkillID, m_RoleData.skillLv[m_SkillIndex]);
    Dictionary<ushort, SkillData> m_SkillData = Singleton<Data>.Inst.m_SkillData;

    if (m_RoleData.skillLv[m_SkillIndex] >= m_RoleData.level) {
      UIs.AddCenterMessage(Text.Get(2195));
    } else if (m_RoleData.skillLv[m_SkillIndex] != 0 && (int)Singleton<Role>.Inst.roleData.money < _SkillSaveData.UpgradeCostMoney) {
      UIs.AddCenterMessage(Text.Get(5133));
    } else if (m_SkillIndex == 6 && m_RoleData.skillLv[m_SkillIndex] == 0 ? Singleton<Bag>.Inst.GetItemCount(m_SkillData[m_SkillID].UpgradeCond.CostItemID) < Function.GetFormulaResult(285, 1) : Singleton<Bag>.Inst.GetItemCount(m_SkillData[m_SkillID].UpgradeCond.CostItemID) < _SkillSaveData.UpgradeCostItemNum) {
        if (UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.m_SkillIndex == 6) {
            UIs.AddCenterMessage(Text.Get(2396));
        }
        else {
            UIs.AddCenterMessage(Text.Get(2191));
        }
    } else {
      SendSkillLVUP((ushort)m_UIRoleMoreInfo.m_RoleID, (byte)(m_SkillIndex + 1));
    }
  }

  /// <summary>
  /// Command 8/5 with payload role ID (ushort) followed by skill index (byte).
  /// </summary>
  private void SendSkillLVUP(ushort iID, byte iIndex) {
    D.Log("------------送8_5協定--------------");

    Packet pak = new Packet();
    pak.Add((object)iID);
    pak.Add((object)iIndex);
    ClientSocket.Send((byte)8, (byte)5, pak);
  }

  //升級技能特效
  public void ParticleShow(bool ibool = false) {
    if (ibool == true) {
      for (int i = 0; i < m_SkillParent.Length; ++i) {
        if (m_RoleData.skillLv[i] >= 1 && m_OldSkillLv[i] != m_RoleData.skillLv[i]) {
          Transform _Parent = (i == 0) ? m_GreatJediParent.FindChild("Skill") : m_SkillParent[i - 1];

          if (i != 0) {
            TweenScale _TweenScale = TweenScale.Begin(_Parent.FindChild("Label_2").gameObject, 1f, Vector3.one);
            _TweenScale.to = Vector3.one;
            _TweenScale.from = new Vector3(1.5f, 1.5f, 1.5f);
            _TweenScale.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f), new Keyframe(0f, 0f, 0f, 0f));
            _TweenScale.enabled = true;
          }
          
          Effect.Play(5108, false, 5, _Parent, new Vector3(0, 0, 0), Vector3.zero, i == 0 ? 2f : 1f);
          Audio.PlaySound(5108);
        }
      }
    } else {
      Transform _Parent = (m_SkillIndex == 0) ? m_GreatJediParent.FindChild("Skill") : m_SkillParent[m_SkillIndex - 1];

      if (m_SkillIndex != 0) {
        TweenScale _TweenScale = TweenScale.Begin(_Parent.FindChild("Label_2").gameObject, 1f, Vector3.one);
        _TweenScale.to = Vector3.one;
        _TweenScale.from = new Vector3(1.5f, 1.5f, 1.5f);
        _TweenScale.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f), new Keyframe(0f, 0f, 0f, 0f));
        _TweenScale.enabled = true;
      }

      Effect.Play(5108, false, 5, _Parent, new Vector3(0, 0, 0), Vector3.zero, m_SkillIndex == 0 ? 2f : 1); ;
      Audio.PlaySound(5108);
    }
  }

  /// <summary>
  /// Counts, for every skill, whether it is at the cap (or at level 0), short of money, or short of
  /// items; index 5 goes into the special counters. Length - 1 is the number of non-special skills.
  /// For example, with seven levels, 4 capped and 2 short of items, 2 &gt;= 6 - 4 gives 2191. If
  /// every skill is capped, the request is refused. A message stops the request only when both the
  /// normal and the special event are set; otherwise command 8/9 is sent with the role ID.
  /// </summary>
  public void OnClock_OnceUpgrade() {
    int _MaxLevelCount = 0;               //等級到上限
    int _MoneyLack = 0;                   //金幣不足
    int _MatLack = 0;                     //素材不足
    uint _MaxLevelEvent = 0;              //等級到上限，無法提升
    int _iSpecial_MaxLevelCount = 0;      //神技等級是否到達上限
    int _iSpecial_MoneyLack = 0;          //神技金幣不足
    int _iSpecial_MatLack = 0;            //神技素材不足
    uint _iSpecial_MaxLevelEvent = 0;     //神技等級到上限，無法提升
    ushort _SkillID = 0;

    m_RoleData = Singleton<Warrior>.Inst.GetWarrior(
            Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID)
    );
    for (int i = 0; i < m_RoleData.skillLv.Length; ++i) {
      SkillSaveData _SkillSaveData = new SkillSaveData(i == 0 ? Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].SpecialSkillID : Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].SkillIDs[i - 1], m_RoleData.skillLv[i]);
      Dictionary<ushort, SkillData> m_SkillData = Singleton<Data>.Inst.m_SkillData;
      if (m_RoleData.skillLv[i] >= m_RoleData.level || m_RoleData.skillLv[i] == 0) {
        // Index 5 is counted as the special skill here, while the skill ID lookup below treats
        // index 0 as special.
        if (i + 1 == 6) {
          _iSpecial_MaxLevelCount++;
        } else {
          _MaxLevelCount++;
        }
      }

      if (m_RoleData.skillLv[i] != 0 && (int)Singleton<Role>.Inst.roleData.money < _SkillSaveData.UpgradeCostMoney) {
        if (i + 1 == 6) {
          _iSpecial_MoneyLack++;
        } else {
          _MoneyLack++;
        }
      }
      if (i == 0) {
        _SkillID = Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].SpecialSkillID;
      } else {
        _SkillID = Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].SkillIDs[i - 1];
      }
      if (i + 1 == 6 && m_RoleData.skillLv[i] == 0 ? Singleton<Bag>.Inst.GetItemCount(m_SkillData[_SkillID].UpgradeCond.CostItemID) < Function.GetFormulaResult(285, 1) : Singleton<Bag>.Inst.GetItemCount(m_SkillData[_SkillID].UpgradeCond.CostItemID) < _SkillSaveData.UpgradeCostItemNum) {
        if (i + 1 == 6) {
          _iSpecial_MatLack++;
        } else {
          _MatLack++;
        }
      }
    }

    if (_MaxLevelCount == m_RoleData.skillLv.Length - 1 && _iSpecial_MaxLevelCount == 1) {
      UIs.AddCenterMessage(Text.Get(2195));
      return;
    } else if (_MaxLevelCount == m_RoleData.skillLv.Length - 1) {
      _MaxLevelEvent = 2194;
    } else if (_MatLack >= (m_RoleData.skillLv.Length - 1) - _MaxLevelCount) {
      _MaxLevelEvent = 2191;
    } else if (_MoneyLack >= (m_RoleData.skillLv.Length - 1) - _MaxLevelCount) {
      _MaxLevelEvent = 5133;
    }

    if (_iSpecial_MaxLevelCount == 1) {
      _iSpecial_MaxLevelEvent = 2194;
    } else if (_iSpecial_MatLack == 1) {
      _iSpecial_MaxLevelEvent = 2396;
    } else if (_iSpecial_MoneyLack == 1) {
      _MaxLevelEvent = 5133;
    }

    if (_MaxLevelEvent != 0 && _iSpecial_MaxLevelEvent != 0) {
      if (_MaxLevelEvent == 2191 && _iSpecial_MaxLevelEvent == 2396) {
        UIs.AddCenterMessage(Text.Get(2397));
        return;
      }
      if (_MaxLevelEvent == _iSpecial_MaxLevelEvent) {
        UIs.AddCenterMessage(Text.Get(_MaxLevelEvent));
      } else {
        UIs.AddCenterMessage(Text.Get(_MaxLevelEvent));
        UIs.AddCenterMessage(Text.Get(_iSpecial_MaxLevelEvent));
      }
      return;
    }

    // Taken just before the request so that ParticleShow(true) can compare the new levels against
    // these.
    m_OldSkillLv = m_RoleData.skillLv;
    D.Log("------------送8_9協定--------------");
    Packet pak = new Packet();
    pak.Add((object)(ushort)m_UIRoleMoreInfo.m_RoleID);
    ClientSocket.Send((byte)8, (byte)9, pak);
  }

  /// <summary>
  /// Hiding needs no warrior data; showing lists, for entries 1 onward, the skill at
  /// m_SkillParent[i - 1] (skill index i) if its level in m_RoleData is at least 1. Each entry is
  /// wired to OnClickSkill with index i, so picking one goes through the swap path.
  /// </summary>
  public void SkillSelectGroupUpgrade(bool _bool) {
    m_SkillSelectGroup[0].SetActive(_bool);
    m_SkillSelectGroup[0].FindChild("Btn_Cancel").SetActive(_bool);

    if (_bool == false)
      return;

    for (int i = 1; i < m_SkillSelectGroup.Length; ++i) {
      if (m_RoleData.skillLv[i] >= 1) {
        m_SkillSelectGroup[i].SetActive(true);

        UISkillFrame _Skill = m_SkillParent[i - 1].GetComponent<UISkillFrame>("Skill/Btn_Skill");
        UISkillFrame _fightingSkillFrame = m_SkillSelectGroup[i].GetComponent<UISkillFrame>("Btn_Skill");
        object[] _Param = null;

        _Param = new object[] { _Skill, i };

        _fightingSkillFrame.SetSkillBtn(_Skill.m_SkillID, false, false, 0, i);
        _fightingSkillFrame.SetFashion(OnClickSkill, _Param);
      } else {
        m_SkillSelectGroup[i].SetActive(false);
      }
    }
  }
}
