/*
 * Runs the equipment page of a role's detail view. It builds six item frames, fills them from the
 * warrior's bag data and shows gem holes. It also shows thirteen advanced attributes, tinted when
 * one rose since the last refresh, and flags slots that can be upgraded. OnUIEquipmentInfo opens
 * the page and calls UpdateShowRoleData, which calls EquipmentTips and, when a value rose,
 * ParticleShow; Update clears those rise effects two seconds later. The 1-based m_EquipmentIndex
 * and m_State are shared by the open, refresh, click and strengthen paths. SendStrengthen and
 * OnClick_Foundry check cost locally before sending a packet, and the StrengthenEffects coroutine
 * animates the returned crit counts.
 */
using UnityEngine;
using System.Collections;

public class MEquipment: MonoBehaviour
{
    /// <summary>更多資訊 比例</summary>
    public UIRoleMoreInfo m_UIRoleMoreInfo;
    /// <summary>判斷狀態</summary>
    public EEquipmentState m_State;
    /// <summary>影響數值(UI父層)</summary>
    public Transform m_ContentsNumerical;
    /// <summary>裝備資料</summary>
    public Transform[] m_Equipment;
	/// <summary>WarriorHint</summary>
	public Transform m_WarriorHint;
	/// <summary>Hint</summary>
	public UIPropsWarrioHintSet m_Hint;
	/// <summary>強化</summary>
	public MStrengthen m_Strengthen;
    /// <summary>合成</summary>
    public UIMergeInfo m_MergeInfo;
    /// <summary>強化/鑄造</summary>
    public Transform m_Lock;
	/// <summary>1:強化, 2:鑄造</summary>
	public Transform[] m_Btn;
    /// <summary>目前點選裝備的顯示</summary>
    public int m_EquipmentIndex;
    /// <summary>特效背景</summary>
    public Transform m_Background;
    /// <summary>中間特效背景</summary>
    public Transform m_BackgroundProperties;
    /// <summary>裝備提昇特效</summary>
    public Transform[] m_UpgradeEffects;
    /// <summary>如果為ture顯示output arrow,for特效</summary>
    private bool m_ArrowParticle = false;
    /// <summary>for計算粒子特效時間用</summary>
    private float m_ArrowTime = 0f;
    /// <summary>裝備以提升特效</summary>
    private Transform _Particle;
    #region 特效用
    /// <summary>如果上次和這次相同,不再做特效播放</summary>
    private int[] m_OldContentsTmp = new int[14];
    /// <summary>粒子特效播放時間</summary>
    public float m_EffectsPlayTime = 2f;
    /// <summary>是否可以強化 如果是for特效</summary>
    public bool m_Particle
    {
        // Set-only: it toggles the two arrow children under whatever _Particle currently points
        // at, so EquipmentTips assigns _Particle to a slot's Label_1 before each assignment;
        // setting it before _Particle is assigned has no transform to search.
        set
        {
            // Exactly one of the two arrow children is left active after either branch.
            if (value)
            {
                _Particle.FindChild("PARTICLE_05126").SetActive(true); // Arr+
                _Particle.FindChild("PARTICLE_05127").SetActive(false); // Arr-
            }
            else
            {
                _Particle.FindChild("PARTICLE_05126").SetActive(false); // Arr+
                _Particle.FindChild("PARTICLE_05127").SetActive(true); // Arr-
            }
        }
    }
    #endregion
    #region
    /// <summary>
    /// While a rise effect is running, frame time is summed; after two seconds the first 13 upgrade
    /// effects are hidden, the slot hints are rebuilt, the timer is reset and the background
    /// Effects node is hidden. At 60 fps that is about 120 frames.
    /// </summary>
    void Update()
    {
        if (m_ArrowParticle)
        {
            m_ArrowTime += Time.deltaTime;
            if (m_ArrowTime >= 2f)
            {
                for (int i = 0; i < 13; i++)
                {
                    m_UpgradeEffects[i].SetActive(false);
                }
                // Rebuilds the slot hint labels once the rise effect ends.
                EquipmentTips();
                m_ArrowParticle = false;
                m_ArrowTime = 0f;
                // 記的關掉特效背景
                if (m_Background.FindChild("Effects") != null)
                    m_Background.FindChild("Effects").SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Builds one item frame per slot for the first six entries of m_Equipment, so that array needs
    /// at least six elements. Every frame is named "ItemFrameObj", the name the other methods pass
    /// to GetComponent&lt;UIItemFrame&gt; and FindChild; renaming it would leave those lookups
    /// without a frame.
    /// </summary>
    public void InitSet()
    {
        m_Strengthen.transform.localPosition = new Vector3(0, 0, -800f);
		for (int i = 0; i < 6; i++)
		{
			GameObject _Obj = UIs.GetUI<UIFrame>().GetItemFrameObj(false, false, true, false, false, true, true, false);
			_Obj.transform.parent = m_Equipment[i];
			_Obj.transform.localScale = Vector3.one;
			_Obj.transform.localPosition = Vector3.zero;
			_Obj.name = "ItemFrameObj";
			_Obj.SetActive(true);
		}
        m_MergeInfo.Init();
    }

    /// <summary>裝備資料</summary>
    public void OnUIEquipmentInfo(int iIndex = 0)
    {
        // Opens the page for the role in m_UIRoleMoreInfo. It sets the title, closes the other
        // info UI, clears the old selection highlight, lazily builds frames, refreshes all data
        // and then either resets or restores the selected slot according to m_State.
        D.Log("---------角色裝備----------");
        m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UIEquipmentInfo, Text.Get(20434), m_UIRoleMoreInfo.m_RoleID, false);
        m_UIRoleMoreInfo.CloseUI();
        // m_EquipmentIndex is 1-based: slot k lives at m_Equipment[k - 1], and 0 means nothing is
        // selected.
        if (m_EquipmentIndex != 0)
        {
            m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj").SetSelect(false);
        }
        m_Lock.gameObject.SetActive(false);
        m_Hint.m_WarriorColliderBG.SetActive(false);
        // A missing frame under slot iIndex (slot 0 by default) is taken to mean the frames were
        // never built.
        if (m_Equipment[iIndex].FindChild("ItemFrameObj") == null)
        {
            InitSet();
        }
        // Clearing the snapshot makes the index-i test in UpdateShowRoleData fail for every
        // attribute, so a fresh open shows no rise effects.
        if (m_State == EEquipmentState.Zero)
        {
            m_OldContentsTmp = new int[14];
            m_ArrowParticle = false;
        }
        // Must run after InitSet, because it reads the ItemFrameObj of each of the six slots.
        UpdateShowRoleData();
        for (int i = 0; i < m_Equipment.Length; i++)
        {
            // Clears the crit text that StrengthenEffects writes into each slot's Label_2.
            m_Equipment[i].GetComponent<UILabel>("Label_2").text = string.Empty;
        }
        m_UIRoleMoreInfo.m_AnimatorData.m_IdleType = 1;
        m_UIRoleMoreInfo.m_RoleTraf.localPosition = new Vector3(-150f, 25f, 0f);
        m_UIRoleMoreInfo.m_Fighting.SetActive(true);
        m_UIRoleMoreInfo.m_Fighting.localPosition = new Vector3(-299f, -381f, 0f);
        m_UIRoleMoreInfo.m_Fighting.FindChild("Basemap").GetComponent<UISprite>().color = new Color32(255, 97, 9, 255); ;

        m_UIRoleMoreInfo.Load3DModel(m_UIRoleMoreInfo.m_RoleStar);

        gameObject.SetActive(true);
		// In Zero state the hint, strengthen and merge panels close and the selection is dropped.
		// In any other state the previous slot is reselected, so m_EquipmentIndex must be at least
		// 1 here, or the lookup at index -1 fails.
		if (m_State == EEquipmentState.Zero)
		{
			m_WarriorHint.SetActive(false);
			m_Strengthen.SetActive(false);
            m_MergeInfo.SetActive(false);
			m_EquipmentIndex = 0;
		}
		else
		{
			UIItemFrame _UIItemFrame = m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj");
			_UIItemFrame.m_SelectObj.SetActive(true);
			m_Hint.SetUpInfo(_UIItemFrame.ItemID, _UIItemFrame.m_WarriorID, _UIItemFrame.m_Index);

			// Reopens the tab that matches the saved state through the hint panel's own button
			// handlers.
			switch (m_State)
			{
				case EEquipmentState.Strengthen: m_Hint.OnClickm_StrengthenBtn(); break;
				case EEquipmentState.MergeInfo: m_Hint.OnClick_FoundryBtn(); break;
			}
		}
        m_UIRoleMoreInfo.m_State = ERoleMoreInfo.UIEquipmentInfo;
    }
    
    /// <summary>關閉裝備資料</summary>
    public void OffUIEquipmentInfo()
    {
        // Moves the model back to idle type 2 at x -315 and reloads it. It sets state Zero so the
        // next OnUIEquipmentInfo starts with a fresh snapshot and no selection, then returns to
        // the more-info page.
        m_UIRoleMoreInfo.m_AnimatorData.m_IdleType = 2f;
        m_UIRoleMoreInfo.m_RoleTraf.localPosition = new Vector3(-315f, 25f, 0f);
        m_UIRoleMoreInfo.Load3DModel(m_UIRoleMoreInfo.m_RoleStar);
        m_State = EEquipmentState.Zero;
        m_UIRoleMoreInfo.m_UIMoreInfo.OnUIMoreInfo();
    }

    /// <summary>更新俠客裝備 for初始值 IntensifyVal1原本強化值 IntensifyVal2增加屬性 IntensifyVal3增加數值 IntensifyVal4錢但沒用到</summary>
    public void UpdateShowRoleData()
    {
        // Refreshes the six slots and the 13 attribute labels for the current role. It resets the
        // rise timer first, so a running effect is cancelled and only restarts if this pass finds
        // a rise.
        WarriorSaveData _WarriorSaveData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID));
        m_ArrowParticle = false;
        m_ArrowTime = 0f;
        // 記的關掉特效背景
        if (m_Background.FindChild("Effects") != null)
            m_Background.FindChild("Effects").SetActive(false);
        m_UIRoleMoreInfo.m_Fighting.GetComponent<UILabel>("Label_2").text = _WarriorSaveData.Fighting.ToString();
        for (int i = 0; i < 6; i++)
        {
            UIItemFrame _UIItemFrame = m_Equipment[i].GetComponent<UIItemFrame>("ItemFrameObj");
            // Registers CheckCallback as the frame's click handler.
            _UIItemFrame.SetFashion(CheckCallback);
            // Passes slot number i + 1, the same 1-based value CheckCallback later reads back as
            // m_Index.
            _UIItemFrame.SetWarriorEquipInfo((ushort)m_UIRoleMoreInfo.m_RoleID,
                0, i + 1, false, true, (byte)(m_UIRoleMoreInfo.GetComponent<UIPanel>().sortingOrder));
            WarriorBagData _WarriorBagData =
                Singleton<Warrior>.Inst.GetWarriorBag(
                Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID), i);
            // An empty slot skips only this iteration. Later slots, the attribute labels and the
            // m_OldContentsTmp snapshot are still updated.
            if (_WarriorBagData.Id == 0) continue;
            // The bag id is used directly as an itemData key.
            ItemData _ItemData = Singleton<Data>.Inst.itemData[(ushort)_WarriorBagData.Id];
            D.Log("-----------裝備" + i + "-----------");
            #region 寶石更新
            // Hole j + 1 is shown when the item colour is at least 4 + j. For example, colour 5
            // shows holes 1 and 2 and hides hole 3 and above.
            UISprite[] _GemSprite = new UISprite[_WarriorBagData.GemID.Length];
            for (int j = 0; j < _WarriorBagData.GemID.Length; j++)
            {
                // 核對鑲嵌後可顯示Hole
                if ((byte)_ItemData.color >= 4 + j)
                {
                    m_Equipment[i].GetComponent<UISprite>("Object/Sprite" + (j + 1)).SetActive(true);
                }
                else
                {
                    m_Equipment[i].GetComponent<UISprite>("Object/Sprite" + (j + 1)).SetActive(false);
                }
                // Gem j goes into hole colour - 3 - j, falling back to hole j + 1 when that is 0
                // or less. With colour 5 and three gems: j = 0 gives 2, j = 1 gives 1, and j = 2
                // gives 0, so it falls back to 3.
                int _TmpColor = (byte)_ItemData.color - (4 + j) + 1;
                if (_TmpColor <= 0)
                {
                    _TmpColor = j + 1;
                }
                D.Log("位置: " + _TmpColor.ToString());
                _GemSprite[j] = m_Equipment[i].GetComponent<UISprite>("Object/Sprite" + _TmpColor + "/Sprite");
            }

            // Gem icons are only assigned once the item has at least one hole, that is colour 4 or
            // more.
            if ((byte)_ItemData.color >= 4)
            {
                Singleton<Warrior>.Inst.SetGemIcon(_WarriorBagData.GemID, _GemSprite);
            }
			#endregion
            #region 強化/鑄造按鈕 控制
            // Re-evaluated for each occupied slot, but the result depends only on the role level:
            // level 8 or more shows both buttons, levels 6 and 7 show only the first, and lower
            // levels show neither. If every slot is empty, the buttons keep their earlier state.
            m_Btn[0].SetActive(false); // 強化&一鍵強化
            m_Btn[1].SetActive(false); // 鑄造&一鍵強化
            if (Singleton<Role>.Inst.roleData.level >= 8)
            {
                m_Btn[0].SetActive(true);
                m_Btn[1].SetActive(true);
            }
            else if (Singleton<Role>.Inst.roleData.level >= 6)
            {
                m_Btn[0].SetActive(true);
            }
            #endregion
        }
        // Holds 14 values; labels 1 to 13 read indices 1 to 13, and index 0 is never displayed.
        int[] _TmpContents = new int[14];
        FightFormula.GetAdvAttribute(_WarriorSaveData, ref _TmpContents);
        for (int i = 0; i < 13; i++)
        {
            // Attribute enum values start at 1, matching the i + 1 offset used for the values.
            EAdvAttribute _EAdvAttribute = (EAdvAttribute)((byte)(i + 1));
            #region 提升判斷
            // A rise effect is shown only when the old snapshot holds a nonzero value at index i
            // and the new value at i + 1 exceeds the old one. Any rise sets m_ArrowParticle, which
            // starts Update's two-second timer.
            if (m_OldContentsTmp[i] != 0)
            {
                // >0 表示大於上一次數值 並且可以播放特效
                if (_TmpContents[i + 1] - m_OldContentsTmp[i + 1] > 0)
                {
                    m_UpgradeEffects[i].SetActive(true);
                    m_ArrowParticle = true;
                }
                else
                {
                    m_UpgradeEffects[i].SetActive(false);
                }
            }
            else
            {
                m_UpgradeEffects[i].SetActive(false);
            }
            #endregion
            string _StrTmp;
            // Rate attributes are stored in hundredths, so 1250 is shown as 12.5 and the separate
            // "%" sublabel is filled.
            if (_EAdvAttribute.IsShowRate())
            {
                _StrTmp = (_TmpContents[i + 1] * 0.01).ToString();
            }
            else
            {
                _StrTmp = _TmpContents[i + 1].ToString();
            }
            UILabel _TmpPercentageLabel = 
                m_ContentsNumerical.GetComponent<UILabel>("Label_" + (i + 1));
            // NGUI colour tags: green for an attribute whose rise effect is active, yellow
            // otherwise.
            _TmpPercentageLabel.text = (m_UpgradeEffects[i].gameObject.activeSelf ? "[6cff00]" : "[fbef66]")
                + _StrTmp;
            // Check 是否 % 用
            if (_EAdvAttribute.IsShowRate())
            {
                _TmpPercentageLabel.GetComponent<UILabel>("Label_1").text = (m_UpgradeEffects[i].gameObject.activeSelf ? "[6cff00]" : "[fbef66]") + "%";
            }
        }
        if (m_ArrowParticle)
        {
            ParticleShow();
        }
        EquipmentTips();
        // The snapshot is replaced last, so the next call compares against this call's values.
        m_OldContentsTmp = _TmpContents;
    }

    /// <summary>更換裝備 更新for塗光用</summary>
    public void EquipmentTips()
    {
        // Skipped while the strengthen tab is open, so the slot hints stay hidden there.
        if (m_State == EEquipmentState.Strengthen) return;
        WarriorSaveData _WarriorSaveData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID));
        for (int i = 0; i < 6; i++)
        {
            WarriorBagData _WarriorBagData =
                Singleton<Warrior>.Inst.GetWarriorBag(
                Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID), i);
            // An empty slot skips only this iteration, so later slots still get their hint.
            if (_WarriorBagData.Id == 0) continue;
            ItemData _ItemData = Singleton<Data>.Inst.itemData[(ushort)_WarriorBagData.Id];
            // 前置預設
            m_Equipment[i].GetComponent<UILabel>("Label_1").gameObject.SetActive(false);
            _Particle = m_Equipment[i].FindChild("Label_1");
            // An item that can upgrade now takes priority and shows the up arrow. Otherwise, if a
            // next-level item exists and the warrior's level is at least that item's modelType,
            // the down-arrow variant is shown. Any other case leaves the label hidden.
            if (ItemUtil.IsItemCanUpgrade(_ItemData))
            {
                _Particle.GetComponent<UILabel>().text = Text.Get(700034);
                m_Particle = true;
                _Particle.GetComponent<UILabel>().gameObject.SetActive(true);
            }
            // 目前裝備等級大於下個裝備的所需等級時才顯示-->該物品有下一級可升級裝備
            else if (_ItemData.equipNextLevelItem != 0)
            {
                ItemData _NextLevelItem = Singleton<Data>.Inst.itemData[_ItemData.equipNextLevelItem];
                if (_WarriorSaveData.level >= _NextLevelItem.modelType)
                {
                    _Particle.GetComponent<UILabel>().text = Text.Get(700033);
                    m_Particle = false;
                    _Particle.GetComponent<UILabel>().gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>一鍵強化 6件就全部強化 1件就強化單件</summary>
    public void OnClick_Strengthen()
    {
        // Sends type 3 for every slot; SendStrengthen replaces the index with 1 for that type.
        D.Log("---------一鍵強化----------");
        SendStrengthen((byte)m_UIRoleMoreInfo.m_RoleID, 3, (byte)m_EquipmentIndex);
    }
    
    /// <summary>一鍵鑄造 條件:等級9以上與錢足夠與沒裝滿</summary>
    public void OnClick_Foundry()
    {
        D.Log("---------一鍵鑄造----------");
        // Scans the slots and stops at the first one that is both upgradeable and affordable. No
        // upgradeable slot shows one message; upgradeable slots that are all unaffordable show the
        // money message. Only when one passes both checks is a packet sent, carrying just the role
        // id. Slots whose id is not an itemData key are skipped.
        bool _Have = false;
        bool _Money = false;
        for (int i = 0; i < 6; i++)
        {
            WarriorBagData _WarriorBagData =
                Singleton<Warrior>.Inst.GetWarriorBag(
                Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID), i);
            if (Singleton<Data>.Inst.itemData.ContainsKey((ushort)_WarriorBagData.Id))
            {
                ItemData _ItemData = Singleton<Data>.Inst.itemData[(ushort)_WarriorBagData.Id];
            
                if (ItemUtil.IsItemCanUpgrade(_ItemData))
                {
                    _Have = true;
                    if (ItemUtil.CheckItemUpgradeMoney(_ItemData))
                    {
                        _Money = true;
                        break;
                    }
                }
            }
        }
        if (_Have)
        {
            if (_Money)
            {
                Packet _Packet = new Packet();
                _Packet.Add((byte)m_UIRoleMoreInfo.m_RoleID);
                ClientSocket.Send((byte)6, (byte)64, _Packet);
            }
            else
            {
                UIs.AddCenterMessage(Text.Get(700032), false);
            }
        }
        else
        {
            UIs.AddCenterMessage(Text.Get(700091), false);
        }
    }
    /// <summary>強化關閉畫面秀出強化後畫面結果</summary>
    /// <param name="iTime">Time.</param>
    /// <param name="iLV">裝備lv.</param>
    /// <param name="iCrit">爆擊次數.</param>
    public IEnumerator StrengthenEffects(float iTime, int[] iLV, int[] iCrit)
    {
        // Has two paths. While the single-item hint is open, it refreshes the data and hint,
        // replays the strengthen particle and ends. Otherwise it runs the all-slot crit animation,
        // which locks the page until it finishes.
        Audio.PlaySound(30006, null);
        if (m_WarriorHint.gameObject.activeSelf)
        {
            UpdateShowRoleData();
            UIItemFrame _UIItemFrame = m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj");
            m_Hint.SetUpInfo(_UIItemFrame.ItemID, _UIItemFrame.m_WarriorID, _UIItemFrame.m_Index);

            if (m_Strengthen.gameObject.activeSelf)
            {
                m_Strengthen.UpdateBase();
				IntensifyData _IntensifyData = m_Strengthen.m_Outer;
				_IntensifyData = m_Strengthen.m_Within;

                if (!m_Strengthen.m_ParticleSystem.gameObject.activeSelf)
                {
                    // iCrit is indexed by slot number minus one. The crit message appears only
                    // when the particle was not already active, so a replay does not repeat it.
                    if (iCrit[m_EquipmentIndex - 1] != 0)
                    {
						UIs.AddCenterMessage("[23582d]" + Text.Get(Singleton<Data>.Inst.itemData[_UIItemFrame.ItemID].name)+string.Format(Text.Get(700095), iCrit[m_EquipmentIndex - 1]), false);
                    }
                    m_Strengthen.m_ParticleSystem.gameObject.SetActive(true);
                }

				Audio.PlaySound(30006, null);
				m_Strengthen.m_ParticleSystem.Play();
            }

            yield break;
        }

        D.Log("---------特效播放----------");
        m_BackgroundProperties.SetActive(true);
        Audio.PlaySound(5);

        for (int i = 0; i < m_Equipment.Length; i++)
        {
            m_Equipment[i].GetComponent<UILabel>("Label_2").text = string.Empty;
            m_Equipment[i].GetComponent<UILabel>("Label_1").gameObject.SetActive(false);
        }
        // Covers the page while the animation runs; it is hidden again at the very end.
        m_Lock.gameObject.SetActive(true);
        int[] _Add = new int[6];
        float _Time = 0f;
        int _Random = 0;
        int _Like = 0;
        int _AddLike = 0;
        // _Like is the total crit count across all slots, and sets how many animation steps are
        // taken.
        for (int i = 0; i < iCrit.Length; ++i)
        {
            _Like += iCrit[i];
        }
        for (int i = 0; i < m_Equipment.Length; i++)
        {
            m_Equipment[i].GetComponent<UILabel>("Label_2").text = string.Empty;
        }
        // On each pass, every slot with crits still to show gains one with 50% chance, since
        // Random.Range(0, 2) on ints returns 0 or 1. Time advances by iTime / _Like per pass, and
        // once it reaches iTime every slot snaps to its final count. For example, iTime 1 and four
        // crits give 0.25 s steps, and the fourth pass finishes the count. With zero crits the
        // loop never runs.
        while(_AddLike < _Like)
        {
            for (int i = 0; i < m_Equipment.Length; i++)
            {
                // 粒子加強中無optimization
                if (iLV[i] != 9999)
                {
                    m_Equipment[i].FindChild("PARTICLE_05101").SetActive(true);
                }
                // x1 x2 x3 加上動畫效果
                if (_Add[i] < iCrit[i] && iCrit[i] != 0)
                {
                    _Random = Random.Range(0, 2);
                    if (_Random == 1)
                    {
                        _Add[i]++;
                        _AddLike += 1;
                        // Only a slot's first crit starts a 0.1 s tween that raises its label from
                        // y -98 to -28, overshooting to 1.2 at 90% of the curve.
                        if (_Add[i] == 1)
                        {
                            TweenPosition _TweenPosition = TweenPosition.Begin(m_Equipment[i].GetComponent<UILabel>("Label_2").gameObject,
                            0.1f, new Vector3(33, -98, 0));
                            _TweenPosition.animationCurve = new AnimationCurve(new Keyframe(0, 0),
                            new Keyframe(0.9f, 1.2f), new Keyframe(1, 1));
                            _TweenPosition.from = new Vector3(33, -98, 0);
                            _TweenPosition.to = new Vector3(33, -28, 0);
                        }
                        m_Equipment[i].GetComponent<UILabel>("Label_2").text = Text.Get(700042) + "x" + _Add[i];
                    }
                }
            }
            _Time += iTime / _Like;
            D.Log("-------目前秒數: " + _Time + "--------");
            if (_Time >= iTime)
            {
                for (int i = 0; i < m_Equipment.Length; i++)
                {
                    // Forces each slot with crits to its final count, even if the random steps
                    // fell short.
                    if (_Add[i] <= iCrit[i] && iCrit[i] != 0)
                    {
                        _Add[i] = iCrit[i];
                        m_Equipment[i].GetComponent<UILabel>("Label_2").text = Text.Get(700042) + "x" + iCrit[i];
                    }
                }
                _AddLike = _Like;
            }
            else
            {
                yield return new WaitForSeconds(iTime / _Like);
            }
        }
        // Shows a center message for each slot that had a crit. The log line reads every slot's
        // frame item, including slots without crits.
        for (int i = 0; i < m_Equipment.Length; i++)
        {
            if (iCrit[i] != 0)
            {
				UIs.AddCenterMessage("[23582d]" + Text.Get(Singleton<Data>.Inst.itemData[m_Equipment[i].GetComponent<UIItemFrame>("ItemFrameObj").ItemID].name)+string.Format(Text.Get(700095), iCrit[i]), false);
            }
            D.Log("裝備" + (i + 1).ToString() + Text.Get(Singleton<Data>.Inst.itemData[m_Equipment[i].GetComponent<UIItemFrame>("ItemFrameObj").ItemID].name) + " ; 爆擊:" + iCrit[i]);
        }
        // The timed tail: a 1 s pause, a 2 s fade of the crit labels while the background hides, a
        // 2 s wait, then clearing particles and labels, a full refresh and unlocking the page.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < m_Equipment.Length; i++)
        {
            TweenAlpha _TweenAlpha = TweenAlpha.Begin(m_Equipment[i].FindChild("Label_2").gameObject,
                2f, 1f);
            _TweenAlpha.to = 0f; _TweenAlpha.from = 1f;
        }
        m_BackgroundProperties.SetActive(false);
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < m_Equipment.Length; i++)
        {
            // 粒子加強中無optimization
            m_Equipment[i].FindChild("PARTICLE_05101").SetActive(false);
            m_Equipment[i].GetComponent<UILabel>("Label_2").text = string.Empty;
        }
        UpdateShowRoleData();
        m_Lock.gameObject.SetActive(false);
    }

    #region 強化與特效前製作
    public void SendStrengthen(byte iWarriorID, byte iType, byte iIndex, bool iOpenBuySilver = true)
    {
        // Checks the cost before sending. Type 3 walks every slot, and any other type checks only
        // slot iIndex - 1. A slot fails if its strengthen level has reached the warrior's level,
        // or if the money or stone count is below the formula for level IntensifyVal1 + 1. The
        // formula id depends on whether kind is below 20.
        WarriorSaveData _WarriorSaveData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iWarriorID));
        int _ForIndex = iIndex;
        int _MinIndex = 0;
        int _Count = 0;
        // 一鍵強化判斷 從第一件 or 以第N件
        if (iType == 3)
        {
            iIndex = 1;
        }
        if (iType == 3) _ForIndex = m_Equipment.Length;
        else _MinIndex = iIndex - 1;// 換成index專用
        for (int i = _MinIndex; i < _ForIndex; i++)
        {
            WarriorBagData _WarriorBagData =
                Singleton<Warrior>.Inst.GetWarriorBag(
                Singleton<Warrior>.Inst.GetWarriorIndex(iWarriorID), i);
            ItemData _ItemData = Singleton<Data>.Inst.itemData[(ushort)_WarriorBagData.Id];

            #region 強化等級提示與例外

            // 等級不能大於角色
            if (_WarriorBagData.IntensifyVal1 >= _WarriorSaveData.level)
            {
                // A single-slot request at the cap aborts with a message. In type 3, a capped slot
                // is only counted and still goes through the money and stone checks.
                if (iType != 3)
                {
                    UIs.AddCenterMessage(Text.Get(700065), false);
                    return;
                }
                _Count++;
            }

            // This can only hold on the last iteration of type 3, once every slot was counted as
            // capped.
            if (_Count == m_Equipment.Length)
            {
                UIs.AddCenterMessage(Text.Get(700065), false);
                return;
            }

            // 金錢
            if ((int)Singleton<Role>.Inst.roleData.money < Function.GetFormulaResult(
                (ushort)((byte)_ItemData.kind < 20 ? 235 : 283), new int[] { _WarriorBagData.IntensifyVal1 + 1 }))
            {
                UIs.AddCenterMessage(Text.Get(700032), false);
                if (iOpenBuySilver) UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
                return;
            }

            // 強化石
            if (Singleton<Bag>.Inst.GetItemCount(33016) < Function.GetFormulaResult(
                (ushort)((byte)_ItemData.kind < 20 ? 236 : 284), new int[] { _WarriorBagData.IntensifyVal1 + 1 }))
            {
                UIs.AddCenterMessage(Text.Get(700031), false);
                return;
            }

            #endregion

        }

        #region 該要求封包傳送
        D.Log("------------送6_62協定--------------");
        
        // The packet fields are warrior id, type and the 1-based index; type 3 always sends index
        // 1.
        Packet _Packet = new Packet();
        _Packet.Add((byte)iWarriorID);
        _Packet.Add(iType);
        _Packet.Add((byte)iIndex);
        D.Log("俠客ID: " + iWarriorID + " ; 類型: " + iType + " ; 第幾件裝備: " + iIndex);
        ClientSocket.Send((byte)6, (byte)62, _Packet);
        #endregion
    }
    #endregion

    #region 其他

    /// <summary>如果可以強化就強化次id反之空,強化完後,更新</summary>
    public void ResetUpgradeEquip(bool iDataUpgrad = false, bool iNextLevelItem = false)
    {
		// With no slot selected, only a full refresh runs. Otherwise, when iDataUpgrad is set, the
		// slot's id is replaced by its next-level item and written back before the refresh, so
		// UpdateShowRoleData already sees the new item.
		if (m_EquipmentIndex == 0)
		{
			UpdateShowRoleData();
			return;
		}

        WarriorBagData _WarriorBagData =
            Singleton<Warrior>.Inst.GetWarriorBag(
            Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID), m_EquipmentIndex - 1);
        ItemData _ItemData = Singleton<Data>.Inst.itemData[(ushort)_WarriorBagData.Id];
        if ((byte)_ItemData.color >= 6)
        {
            D.Log("-----------已滿皆----------");
        }
        // 可以鑄造 改變數度
		if (iDataUpgrad)
		{
			_WarriorBagData.Id = _ItemData.equipNextLevelItem;
			Singleton<Warrior>.Inst.SetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID), m_EquipmentIndex - 1, _WarriorBagData);
			_ItemData = Singleton<Data>.Inst.itemData[(ushort)_WarriorBagData.Id];
		}
        
        // 呼叫更新WarriorHint資料
        if (m_WarriorHint.gameObject.activeSelf)
        {
            // The hint then shows either the next-level id of the current item (iNextLevelItem) or
            // the frame's own item, and the strengthen panel is refreshed if it is open.
            UIItemFrame _TmpUIItemFrame = m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj");
            UpdateShowRoleData();
            if (iNextLevelItem)
            {
                D.Log("ResetUpgradeEquip");
                m_Hint.SetUpInfo(_ItemData.equipNextLevelItem, _TmpUIItemFrame.m_WarriorID, _TmpUIItemFrame.m_Index);
                m_MergeInfo.SetMergeInfo(_ItemData.equipNextLevelItem);
            }
            else
            {
                m_Hint.SetUpInfo(_TmpUIItemFrame.ItemID, _TmpUIItemFrame.m_WarriorID, _TmpUIItemFrame.m_Index);
            }

            // 如果是強化UI 一樣更新
            if (m_Strengthen.gameObject.activeSelf)
            {
                m_Strengthen.UpdateBase();
            }
        }
    }

    #region 特效
    /// <summary>裝備提昇特效</summary>
    public void ParticleShow()
    {
        // Slides the first child of the background Effects node from x 690 to 445 in 0.3 s. It
        // resets the alpha of that child's children 1 and 2 to full, fades them out over 0.5 s
        // with a steep start (tangent 2), then shows Effects and plays a sound. Update hides
        // Effects after two seconds.
        Transform _TmpTraf = m_Background.FindChild("Effects");
        // 先處理前面特效部分
        TweenPosition _TweenPosition = TweenPosition.Begin(m_Background.FindChild("Effects").GetChild(0)
            .gameObject, 0.3f, new Vector3(690, 183, 0));
        _TweenPosition.from = new Vector3(690, 183, 0); _TweenPosition.to = new Vector3(445, 183, 0);
        _TweenPosition.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1));
        _TweenPosition.enabled = true;
        _TweenPosition.transform.GetChild(1).GetComponent<UISprite>().alpha = 1;
        _TweenPosition.transform.GetChild(2).GetComponent<UILabel>().alpha = 1;
        for (int i = 1; i < 3; i++)
        {
            TweenAlpha _TweenAlpha = TweenAlpha.Begin(_TweenPosition.transform.GetChild(i).gameObject, 0.5f, 1);
            _TweenAlpha.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1));
            _TweenAlpha.from = 1; _TweenAlpha.to = 0;
            _TweenAlpha.enabled = true;
        }
        m_Background.FindChild("Effects").SetActive(true);
        Audio.PlaySound(3005);
    }

    public void CloseParticle(Transform iTraf)
    {
        // Deactivates whichever transform is passed in.
        iTraf.SetActive(false);
    }

    /// <summary>點選EquipmentIndex裝備資料更新</summary>
    public void CheckCallback(UIItemFrame iUIItemFrame)
    {
        // Acts on the instance held by the UIRoleMoreInfo UI rather than on this, then moves the
        // selection. It unhighlights the previous slot, highlights the clicked frame, stores its
        // 1-based m_Index, fills the hint and opens the hint panel.
        MEquipment _MEquipment = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo;
        if (_MEquipment.m_EquipmentIndex != 0)
        {
            _MEquipment.m_Equipment[_MEquipment.m_EquipmentIndex - 1].GetComponent<UIItemFrame>("ItemFrameObj").SetSelect(false);
        }
        iUIItemFrame.SetSelect(true);
        _MEquipment.m_EquipmentIndex = iUIItemFrame.m_Index;
        _MEquipment.m_Hint.SetUpInfo(iUIItemFrame.ItemID, iUIItemFrame.m_WarriorID, iUIItemFrame.m_Index);
        _MEquipment.m_WarriorHint.gameObject.SetActive(true);
    }
    #endregion
    #endregion
}
