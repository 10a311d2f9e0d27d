/*
 * Shows one owned hero's permanent-pill screen: a 3D model, name and type labels, ten attribute
 * rows with pill-use counts against their caps, and a scrolling list of the permanent items held
 * in the bag. Opening the screen or switching hero runs UIUpdate, which picks the hero, rebuilds
 * model and labels and calls DataUpdate; DataUpdate refreshes the attribute rows through
 * ValueUpdate and resizes the list, whose rows are filled by OnDownDragUI. Clicking a list item
 * sends request 5/102 with item, count and hero. ShorwUseMessage and RoleParticleShow give the
 * feedback afterwards and are started from outside this class. m_OldWarriorValue holds the
 * previous attribute values so that each refresh can play an effect on every value that went up.
 */
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPermanentRed : UIController {

    /// <summary>
    /// Current tab; OnClock_FiveBtn and OnClock_BasisBtn return early when it already matches, so a
    /// tab's panels are only toggled on a real change.
    /// </summary>
    public EPermanentRedState m_State;
    public WarriorSaveData m_WarriorData;
    /// <summary>
    /// Item id of the last use request, set in SendProtocol_5_102 and read by ShorwUseMessage to
    /// build its message; UIUpdate resets it to 0.
    /// </summary>
    public ushort m_ItemDataID;

    /// <summary>
    /// Static, so it is shared by every instance. The value 6 only sizes the list in
    /// OnLoadComplete; DataUpdate then overwrites it with the bag's permanent-item count.
    /// </summary>
    public static int m_Number = 6;
    /// <summary>
    /// Frame of the last item whose use was requested; RoleParticleShow plays its effect here.
    /// UIUpdate clears it so a hero switch shows no stale frame effect.
    /// </summary>
    public UIItemFrame m_UIItemFrame;

    //Role
    public Transform m_RoleTraf;
    public int m_RoleID;
    /// <summary>
    /// Position of m_RoleID in Warrior.m_MyHeroIDAy, used by OnSwitchingBtn to step to the next or
    /// previous hero.
    /// </summary>
    public int m_RoleDataInx;
    private ushort m_LastAudioID;

    public byte m_RoleStar = 1;
    private bool m_IsAudioPlayReset = true;

    public UILabel m_LabelUIName;
    public UILabel m_LabelType;
    public Transform m_RoleName;

    public Transform[] m_SwitchingBtn;
    public Transform m_BtnFive;
    public Transform m_BtnBasis;

    public Transform m_Five;
    public Transform m_Basis;
    public UILabel m_LabelArticleNull;
    public Vector3 m_MousPos;
    private bool _IsDragsLeft = false;
    private bool _IsDragsRight = false;
    
    public UILabel[] m_Value;
    public UILabel[] m_Frequency;

    private List<MyBagItem> m_ListMyBagItem = new List<MyBagItem>();

    public Transform m_Drag;
    public UIScrollViewEx m_ScrollView;
    private List<ePermanentRedData> m_DragUIData = new List<ePermanentRedData>();
    /// <summary>
    /// Rows visible at once; OnLoadComplete builds two extra row objects (4 + 2 = 6) so the list
    /// can recycle them while it scrolls.
    /// </summary>
    int m_ShowNumber = 4;
    /// <summary>
    /// Ten attribute values (5 base, 5 advanced) from the previous refresh. Null means no baseline
    /// yet, so the next ValueUpdate only records values and plays no increase effects.
    /// </summary>
    private int[] m_OldWarriorValue = null;

    /// <summary>
    /// True while the ShorwUseMessage coroutine is pending; SendProtocol_5_102 sends nothing while
    /// it is set.
    /// </summary>
    public bool m_ShorwUseMessage = false;
    //Effect
    public Transform[] m_PARTICLE;

    /// <summary>
    /// Destroys every "Effects" child so that the next ShowValueEffects call builds the cap-reached
    /// effects again from scratch.
    /// </summary>
    public void InitSet() {
        Transform parent = null;
        for (int i = 0; i < m_PARTICLE.Length; i++) {
            parent = m_PARTICLE[i].FindChild("Effects");
            if (parent != null) {
                Destroy(parent.gameObject);
            }
        }
    }

    public c_AnimatorData m_AnimatorData = new c_AnimatorData();

    protected override void OnLoadComplete() {

        m_AnimatorData.m_IdleType = 1f;
        m_AnimatorData.m_Click = Consts.MecanimT_Attack;

        // The "Table" child is the row template: it gets the shared item frame now and is handed
        // to the scroll view, which builds its rows from it.
        Transform tTable = m_Drag.gameObject.FindChild("Table").transform;

        GameObject RedFrame = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, false, false, false, false, false, false);
        RedFrame.transform.parent = tTable.FindChild("Animation/ItemFrame").transform;
        RedFrame.transform.localScale = Vector3.one;
        RedFrame.transform.localPosition = Vector3.zero;
        RedFrame.name = "ItemFrameObj";
        RedFrame.SetActive(true);

        // Rows are spaced 104 units apart, start from the template's position and are filled
        // through OnDownDragUI; m_DragUIData receives the row objects the scroll view creates.
        m_ScrollView = m_Drag.AddComponent<UIScrollViewEx>();
        m_ScrollView.Init<ePermanentRedData>(1, m_ShowNumber + 2, new Vector2(0f, 104f), tTable.localPosition, m_Number, tTable, OnDownDragUI, ref m_DragUIData);
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList) {
        // UIUpdate runs before the base open so the hero and data are in place first; the guide
        // lesson check comes last.
        UIUpdate(callByPrevius, paramList);
        base.OnOpenUI(callByPrevius, paramList);
        Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.Permanent, 0);
    }

    protected override bool OnCloseUI(object[] paramList) {
        // Undoes the UI3D render mode that UIUpdate sets.
        RenderSettingsController.SetRender(ERenderKind.None);
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// paramList is either empty, which selects the first owned hero at index 0, or holds a boxed
    /// int hero ID and a boxed int list index; other boxed types fail in the casts.
    /// </summary>
    public void UIUpdate(bool callByPrevius, object[] paramList) {

        RenderSettingsController.SetRender(ERenderKind.UI3D);
        UIs.current.m_UILightController.SetUILight(m_RoleTraf, 0.75f, 0, 200, 0.5f, Consts.UILightColor_Yellow);
        Singleton<Warrior>.Inst.UpdateMyHeroIDAy();

        m_ItemDataID = 0;
        m_UIItemFrame = null;

        if (paramList.Length == 0) {
            m_RoleID = Singleton<Warrior>.Inst.m_MyHeroIDAy[0];
            m_RoleDataInx = 0;
        }
        else {
            m_RoleID = (int)paramList[0];
            m_RoleDataInx = (int)paramList[1];
        }

        m_WarriorData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_RoleID));

        m_RoleStar = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_RoleID)).star;
        Load3DModel(m_RoleStar);
        SetTopLabelData();

        // Every open starts on the Five tab; when that tab is already active this call changes
        // nothing.
        OnClock_FiveBtn(m_BtnFive);

        // Clearing the baseline before DataUpdate stops a hero switch from playing increase
        // effects that compare two different heroes.
        m_OldWarriorValue = null;

        // Hidden here only; ValueUpdate shows it again when Function.InquirePermanentRed(0)
        // returns 0 or less.
        m_LabelArticleNull.SetActive(false);
        DataUpdate();

        m_IsAudioPlayReset = true;

    }

    public void DataUpdate() {

        // The warrior record is fetched again because a use request may have changed it since
        // UIUpdate.
        m_WarriorData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_RoleID));
        ValueUpdate();

        m_ListMyBagItem = Singleton<Bag>.Inst.GetPermanent();
        m_Number = m_ListMyBagItem.Count;

        // The spring is stopped so that an unfinished scroll animation does not keep moving the
        // list after it has been resized.
        if (m_Drag.GetComponent<SpringPanel>() != null) {
            m_Drag.GetComponent<SpringPanel>().enabled = false;
        }

        // Three or fewer items go through RsInit; larger lists keep their rows and only change the
        // data count.
        if (m_Number <= 3) {
            m_ScrollView.RsInit(m_Number);
        }
        else {
            m_ScrollView.ReSetDataCount(m_Number);
        }
    }

    public void OnPressNPC(GameObject iObg) {
        m_RoleTraf.GetComponent<MNewRoleManager>().OnPressNPC(iObg);
    }

    public void NPCRotation(GameObject iObg) {
        m_RoleTraf.GetComponent<MNewRoleManager>().NPCRotation(iObg);
    }

    public void OnClickNPC(GameObject iClickModel) {
        if (!Audio.PlayingDialogSound()) {
            // Random.Range with int bounds excludes the upper bound, so voice entry 0 or 1 is
            // chosen; a voice that is still playing is not interrupted.
            Audio.PlayDialogSound(Singleton<Data>.Inst.m_HeroData[(byte)m_RoleID].Voice[Random.Range(0, 2)]);
        }
        m_RoleTraf.GetComponent<MNewRoleManager>().OnClickNPC(iClickModel);
    }

    public void Load3DModel(byte iRoleStar) {
        // The manager is added only once, and its 0.9 size is set only then; later calls reuse it
        // and only run Init again for the new hero and star.
        if (m_RoleTraf.GetComponent<MNewRoleManager>() == null) {
            m_RoleTraf.gameObject.AddComponent<MNewRoleManager>().m_RoleSize = .9f;
            m_RoleTraf.GetComponent<MNewRoleManager>().Init(m_RoleID, EModelKind.Hero, m_RoleTraf, 5, m_AnimatorData, iRoleStar);
        }
        else {
            m_RoleTraf.GetComponent<MNewRoleManager>().Init(m_RoleID, EModelKind.Hero, m_RoleTraf, 5, m_AnimatorData, iRoleStar);
        }
        // Set after Init, so the model position stays fixed whichever hero is loaded.
        m_RoleTraf.GetComponent<MNewRoleManager>().m_RolePos = new Vector3(0, -200, -500);
    }

    public void SetTopLabelData() {
        uint[] _su32 = new uint[4];

        // Fills four values: [0] is the text ID for Label_3, [1] and [2] are the text IDs of the
        // type line, and [3] is the icon number.
        Function.TypString((byte)m_RoleID, ref _su32);
        m_RoleName.FindChild("Label_1").transform.localPosition = new Vector3(-170f, 0, 0);
        m_RoleName.GetComponent<UILabel>("Label_1").text = Function.GetHeroName((ushort)m_RoleID, true, true);

        m_RoleName.GetComponent<UILabel>("Label_2").text = "[fcfad2]" + Text.Get(500039) + ": [fbef66]" + m_WarriorData.level;

        m_RoleName.GetComponent<UILabel>("Label_3").text = Text.Get(_su32[0]);

        m_LabelType.text = string.Format("{0}－{1}  【{2}】",
                                                Text.Get(_su32[1]),
                                                Text.Get(_su32[2]),
                                                Text.Get(Singleton<Data>.Inst.m_HeroData[(byte)m_RoleID].KindStrIndex));

        // The icon number is appended after "ICON_0", so 3 gives "ICON_03".
        m_RoleName.GetComponent<UISprite>("Sprite").spriteName = "ICON_0" + _su32[3];
        m_RoleName.GetComponent<UISprite>("Sprite").MakePixelPerfect();
    }

    public void ValueUpdate() {

        bool _IsOldWarriorValue = false;
        if (m_OldWarriorValue == null) {
            m_OldWarriorValue = new int[10];
        }
        else {
            _IsOldWarriorValue = true;
        }


        // GetBaseAttribute fills five base values and GetAdvAttribute fills an array indexed by
        // EAdvAttribute value, which is why fourteen slots are allocated.
        int[] _BaseAttributes = new int[5];
        int[] _AdvAttributes = new int[14];
        uint[] _StrID = { 1002, 1003, 1004, 1005, 1006 };
        FightFormula.GetBaseAttribute(m_WarriorData, ref _BaseAttributes);
        FightFormula.GetAdvAttribute(m_WarriorData, ref _AdvAttributes);

        string _Str;
        // Base rows 0–4: base value i pairs with pill slot i and with the cap stored in
        // effects[3].kind of item Consts.Item_RedID[i].
        for (int i = 0; i < 5; ++i) {
            m_Value[i].text = "[fcfad2]" + Text.Get(_StrID[i]) + " : [-][6cff00]" + _BaseAttributes[i];
            if (_IsOldWarriorValue) {
                ShowEffects(m_PARTICLE[i], m_OldWarriorValue[i], _BaseAttributes[i], i);
            }
            else {
                m_OldWarriorValue[i] = _BaseAttributes[i];
            }
            // The cap goes into ShowValueEffects' iOldValue and the used count into iNewValue, so
            // the effect stays on once the used count reaches the cap.
            ShowValueEffects(m_PARTICLE[i], Singleton<Data>.Inst.itemData[Consts.Item_RedID[i]].effects[3].kind, m_WarriorData.PillsUsed[i]);
            m_Frequency[i].text = "[ff5555]" + m_WarriorData.PillsUsed[i] + "[-]/" + Singleton<Data>.Inst.itemData[Consts.Item_RedID[i]].effects[3].kind;
        }

        // This array is indexed by the EAdvAttribute value held in num, not by the row i.
        _StrID = new uint[] { 20505, 1015, 1016, 1014, 1008, 1009, 1010, 1011, 1012, 1017, 1013, 1018, 1019, 1020 };

        int num = 0;
        EAdvAttribute eAdvName;
        int addValue = 0;

        for (int i = 5; i < 10; ++i) {  
            
            // Rows 5–9 map to fixed advanced attributes; num is both the index into _AdvAttributes
            // and the index into _StrID.
            switch (i) {
                case 5:
                    num = (int)EAdvAttribute.ReliveHPPer;
                    break;
                case 6:
                    num = (int)EAdvAttribute.ReliveSTPPer;
                    break;
                case 7:
                    num = (int)EAdvAttribute.MaxHP;
                    break;
                case 8:
                    num = (int)EAdvAttribute.PAtk;
                    break;
                case 9:
                    num = (int)EAdvAttribute.MAtk;
                    break;
            }
            eAdvName = (EAdvAttribute)(byte)num;
            if (Extension.IsShowRate(eAdvName)) {
                // Rate attributes are stored in hundredths of a percent: 1250 is shown as "12.5%".
                _Str = (_AdvAttributes[num] * 0.01) + "%";
            }
            else {
                _Str = _AdvAttributes[num].ToString();
            }
            m_Value[i].text = string.Format("[fcfad2]{0}:{1}{2}",Text.Get(_StrID[num]), i == 0 ? "[000000]" : "[fbef66]", _Str);
         

            if (_IsOldWarriorValue) {
                ShowEffects(m_PARTICLE[i], m_OldWarriorValue[i], _AdvAttributes[num], i);
            }
            else {
                m_OldWarriorValue[i] = _AdvAttributes[num];
            }

            // Pill slot for each row: rows 5 and 6 use slots 5 and 6, row 7 adds slots 7 and 8
            // together, and rows 8 and 9 use slots 9 and 10. Item_RedID and PillsUsed therefore
            // need at least eleven entries.
            addValue =  i < 7 ? 0 : 1;  
            if (i == 7) {
                // Row 7 draws on two pills, so its counts and caps are summed; 3/5 and 2/5 show as
                // 5/10.
                ShowValueEffects(m_PARTICLE[i], (Singleton<Data>.Inst.itemData[Consts.Item_RedID[i]].effects[3].kind + Singleton<Data>.Inst.itemData[Consts.Item_RedID[i + 1]].effects[3].kind), (m_WarriorData.PillsUsed[i] + m_WarriorData.PillsUsed[i + 1]));
                m_Frequency[i].text = "[ff5555]" + (m_WarriorData.PillsUsed[i] + m_WarriorData.PillsUsed[i + 1]) + "[-]/" + (Singleton<Data>.Inst.itemData[Consts.Item_RedID[i]].effects[3].kind + Singleton<Data>.Inst.itemData[Consts.Item_RedID[i + 1]].effects[3].kind);
               
            }
            else {
                ShowValueEffects(m_PARTICLE[i], Singleton<Data>.Inst.itemData[Consts.Item_RedID[i + addValue]].effects[3].kind, m_WarriorData.PillsUsed[i + addValue]);
                m_Frequency[i].text = "[ff5555]" + m_WarriorData.PillsUsed[i + addValue] + "[-]/" + Singleton<Data>.Inst.itemData[Consts.Item_RedID[i + addValue]].effects[3].kind;

            }

        }

        if (Function.InquirePermanentRed(0) <= 0) {
            m_LabelArticleNull.SetActive(true);
        }
    }

    public void OnDownDragUI(int iDataIndex, int iObjIndex) {
        // Called by the scroll view for each recycled row object; an index past the item count, or
        // an empty bag, hides the row.
        if (iDataIndex < m_Number && m_ListMyBagItem.Count != 0) {
            UIItemFrame picture = m_DragUIData[iObjIndex].GetComponent<UIItemFrame>("Animation/ItemFrame/ItemFrameObj");
            // Stores the data index on the row itself so that later handlers know which item the
            // row shows.
            m_DragUIData[iObjIndex].m_Inxd = iDataIndex;
            ItemData data;
            Singleton<Data>.Inst.itemData.TryGetValue(m_ListMyBagItem[iDataIndex].item.itemId, out data);
            picture.SetCommonInfoItem(m_ListMyBagItem[iDataIndex].item.itemId, true,(ushort)Singleton<Bag>.Inst.GetItemCount(m_ListMyBagItem[iDataIndex].item.itemId));

            UILabel label1 = m_DragUIData[iObjIndex].GetComponent<UILabel>("Animation/Label_1");
            ItemUtil.SetItemLabelName(label1,data);
            ItemUtil.SetItemLabelColor(label1,data);

            // effects[2] is the item's displayed bonus: text ID 5000 plus its kind, then its
            // value, shown as a percentage in hundredths when the kind is a rate.
            if (Extension.IsShowRate((EAttributeEffect)(byte)data.effects[2].kind)) {
                m_DragUIData[iObjIndex].GetComponent<UILabel>("Animation/Label_2").text = Text.Get((uint)(5000 + data.effects[2].kind)) + (data.effects[2].value * 0.01) + "%";
            }
            else {
                m_DragUIData[iObjIndex].GetComponent<UILabel>("Animation/Label_2").text = Text.Get((uint)(5000 + data.effects[2].kind)) + data.effects[2].value;
            }

            UISprite ICON = m_DragUIData[iObjIndex].GetComponent<UISprite>("Animation/ICON");
            // effects[3].value is a 1-based pill slot and effects[3].kind its cap; with value 3
            // and kind 10, the icon shows once PillsUsed[2] reaches 10.
            int num = m_WarriorData.PillsUsed[data.effects[3].value - 1];
            if (num < data.effects[3].kind) {
                ICON.SetActive(false);
            }
            else {
                ICON.SetActive(true);
            }

            m_DragUIData[iObjIndex].gameObject.SetActive(true);
        }
        else {
            m_DragUIData[iObjIndex].gameObject.SetActive(false);
        }
    }

    public void OnPressBackground() {
        // Swipes between heroes are only handled while the switch button is shown.
        if (m_SwitchingBtn[0].gameObject.activeSelf) {
            m_MousPos = Input.mousePosition;
            _IsDragsLeft = false;
            _IsDragsRight = false;
        }
    }

    public void OnDragBackground() {
        if (m_SwitchingBtn[0].gameObject.activeSelf) {
            Vector3 _OneV3 = Input.mousePosition;
            // A drag of more than 200 pixels to the left acts like button 0 (next hero), and 200
            // or more to the right acts like button 1 (previous hero). The anchor is reset on each
            // switch, and a flag blocks a second switch in the same direction until the other
            // direction or a new press.
            if (_OneV3.x - m_MousPos.x < -200 && !_IsDragsLeft) {
                _IsDragsLeft = true;
                _IsDragsRight = false;
                m_MousPos = Input.mousePosition;
                OnSwitchingBtn(m_SwitchingBtn[0].gameObject);
            }
            else if (_OneV3.x - m_MousPos.x >= 200 && !_IsDragsRight) {
                _IsDragsLeft = false;
                _IsDragsRight = true;
                m_MousPos = Input.mousePosition;
                OnSwitchingBtn(m_SwitchingBtn[1].gameObject);
            }
        }
    }

    public void OnSwitchingBtn(GameObject iObj) {
        int _SwitchingBtnInx = 0;
        // Button 0 steps forward and button 1 steps back; any other object keeps the step at 0 and
        // reloads the current hero.
        if (iObj == m_SwitchingBtn[0].gameObject) {
            _SwitchingBtnInx = 1;
        }
        else if (iObj == m_SwitchingBtn[1].gameObject) {
            _SwitchingBtnInx = -1;
        }

        // A step below 0 wraps to the last entry of m_MyHeroIDAy and a step past warriors.Count
        // wraps to 0: from index 0, button 1 goes to the last hero.
        if (m_RoleDataInx + _SwitchingBtnInx >= 0 && m_RoleDataInx + _SwitchingBtnInx < Singleton<Warrior>.Inst.warriors.Count) {
            _SwitchingBtnInx = m_RoleDataInx + _SwitchingBtnInx;
        }
        else if (m_RoleDataInx + _SwitchingBtnInx < 0) {
            _SwitchingBtnInx = (Singleton<Warrior>.Inst.m_MyHeroIDAy.Length - 1);
        }
        else {
            _SwitchingBtnInx = 0;
        }

        m_RoleID = Singleton<Warrior>.Inst.m_MyHeroIDAy[_SwitchingBtnInx];
        m_RoleDataInx = _SwitchingBtnInx;
        // Stops the previous hero's voice before the next one is loaded.
        Audio.StopDialogSound();
        UIs.GetUI<UIPermanentRed>().UIUpdate(true, new object[] { m_RoleID, m_RoleDataInx });
    }

    public void OnClick_QuestionMark() {
        UIs.OpenUI<UITutorial>((byte)58);
    }

    public void ReturnUI() {
        if (UIs.GetUI<UIRoleMoreInfo>() != null) {
            // The flag is set before DataUpdate so that the role info screen shows the hero last
            // selected here.
            UIs.GetUI<UIRoleMoreInfo>().m_IsOpenUISetValue = true;
            UIs.GetUI<UIRoleMoreInfo>().DataUpdate(true, false, ERoleMoreInfo.UIMoreInfo, m_RoleID, m_RoleDataInx);
        }
        UIs.CloseUI<UIPermanentRed>();
    }

    public void ReturnMain() {
        // Clears the UI stack back to UIMyRoles; the LookNPC main view also needs its own return
        // before this screen closes.
        UIs.ClearUIStack("UIMyRoles");

        if (UIs.GetUI<UIMain>().m_ShowUIState == ERenderKind.LookNPC) {
            UIs.GetUI<UIMain>().ReturnUI();
        }

        UIs.CloseUI<UIPermanentRed>();
    }

    public void OnColick_Item(GameObject iObj) {
        UIItemFrame tItemFrame = iObj.GetComponent<UIItemFrame>("Animation/ItemFrame/ItemFrameObj");
        ePermanentRedData ApermanentRedData = iObj.GetComponent<ePermanentRedData>();
        ItemData _ItemData;
        Singleton<Data>.Inst.itemData.TryGetValue(tItemFrame.ItemID, out _ItemData);
        UISprite ICON = iObj.GetComponent<UISprite>("Animation/ICON");

        // The visible icon marks a capped pill (see OnDownDragUI), so only a message is shown and
        // no request is sent.
        if (ICON.gameObject.activeSelf) {
            UIs.AddCenterMessage(Text.Get(700144));
        }
        else {
            // Effect kinds up to 6 switch to the Five tab and larger kinds to the Basis tab, so
            // the row that will change is in view.
            if ((byte)_ItemData.effects[2].kind <= 6) {
                OnClock_FiveBtn(m_BtnFive);
            }
            else {
                OnClock_BasisBtn(m_BtnBasis);
            }
            SendProtocol_5_102(tItemFrame.ItemID, 1);
            m_UIItemFrame = tItemFrame;
        }

    }

    public void SendProtocol_5_102(ushort iItemID, int iCount = 1) {

        if (m_ShorwUseMessage) { return; }

        D.Log("------------送5_102協定--------------", new object[0]);

        Packet pk = new Packet();
        // Packet order: item ID as uint, count as int, hero ID as uint.
        pk.Add((uint)iItemID);
        pk.Add(iCount);
        pk.Add((uint)m_RoleID);
        m_ItemDataID = iItemID;
        D.Log("俠客ID:" + m_RoleID + " ; 永丹ID:" + iItemID + " ; " + Text.Get(Singleton<Data>.Inst.itemData[iItemID].name), new object[0]);
        ClientSocket.Send((byte)5, 102, pk);
    }

    public void ShowEffects(Transform iEffects, int iOldValue, int iNewValue, int iIndex) {
        // The baseline moves only when a value rises, so after a drop the next effect needs a
        // value above the earlier, higher one.
        if (iNewValue > iOldValue) {
            Effect.Play(5133, false, Consts.Unity_Layer_UI, iEffects, new Vector3(30, 0, 0), Vector3.zero, 1f, 1f, 0f, 0f, null, 5135);
            m_OldWarriorValue[iIndex] = iNewValue;
        }
    }

    public void ShowValueEffects(Transform iEffects, int iOldValue, int iNewValue) {

        // The "Effects" child is made once with its effect and then only toggled; InitSet is the
        // path that removes it.
        Transform t = iEffects.FindChild("Effects");
        if (iNewValue >= iOldValue) {
            if (t == null) {
                GameObject tObj = new GameObject();
                tObj.transform.parent = iEffects;
                tObj.transform.localPosition = Vector3.zero;
                tObj.transform.localScale = Vector3.one;
                tObj.name = "Effects";
                Effect.Play(5134, tObj.transform, Vector3.zero, Vector3.zero, 1f, 1);
            }
            else {
                Extension.SetActive(t, true);
            }
        }
        else {
            if (t != null) {
                Extension.SetActive(t, false);
            }
        }
    }

    public void OnClock_FiveBtn(Transform iTraf) {

        if (m_State == EPermanentRedState.Five) { return; }
        UpdateTabBanner(iTraf);
        m_Basis.SetActive(false);
        m_Five.SetActive(true);
        m_State = EPermanentRedState.Five;
    }

    public void OnClock_BasisBtn(Transform iTraf) {

        if (m_State == EPermanentRedState.Basis) { return; }

        UpdateTabBanner(iTraf);
        m_Five.SetActive(false);
        m_Basis.SetActive(true);
        m_State = EPermanentRedState.Basis;
    }

    private void UpdateTabBanner(Transform iTraf) {
        Transform[] _Traf = new Transform[] { m_BtnFive, m_BtnBasis };
        UIButton[] _TrafButton = new UIButton[_Traf.Length];
        for (int i = 0; i < _Traf.Length; i++) {
            _TrafButton[i] = _Traf[i].GetComponent<UIButton>();
            // Matching by instance ID marks the chosen tab: it is disabled and given a white
            // label, while the other is enabled with a brown label.
            if (_Traf[i].GetInstanceID() == iTraf.GetInstanceID()) {
                _Traf[i].GetComponent<UIButton>().isEnabled = false;
                _Traf[i].GetComponent<UILabel>("Animation/Label").color = Color.white;
            }
            else {
                _Traf[i].GetComponent<UIButton>().isEnabled = true;
                _Traf[i].GetComponent<UILabel>("Animation/Label").color = new Color32(0x8b, 0x6d, 0x4f, 0xff);
            }
        }
    }

    public IEnumerator ShorwUseMessage(float iTime = 0) {
        // The flag is set before the wait, and the strings are built from m_ItemDataID and
        // m_WarriorData as they are at the start; use requests stay blocked until the message has
        // been shown.
        m_ShorwUseMessage = true;
        ItemData _ItemData;
        Singleton<Data>.Inst.itemData.TryGetValue(m_ItemDataID, out _ItemData);
        string[] _String= new string[3];
        _String[0] = WarriorUtil.NpcName(m_WarriorData, false);
        _String[1] = Text.Get(_ItemData.name);
        if (Extension.IsShowRate((EAttributeEffect)(byte)_ItemData.effects[2].kind)) {
            _String[2] = Text.Get((uint)(5000 + _ItemData.effects[2].kind)) + (_ItemData.effects[2].value * 0.01) + "%";
        }
        else {
            _String[2] = Text.Get((uint)(5000 + _ItemData.effects[2].kind)) + _ItemData.effects[2].value;
        }
        yield return new WaitForSeconds(iTime);
        UIs.AddCenterMessage(string.Format(Text.Get(700143), _String[0], _String[1], _String[2]));
        m_ShorwUseMessage = false;
    }

    public void RoleParticleShow() {
        // The item frame effect plays only when an item was clicked since the last UIUpdate; the
        // hero effect and sound always play.
        if (m_UIItemFrame != null) {
            Effect.Play(5118, false, Consts.Unity_Layer_UI, m_UIItemFrame.transform, new Vector3(0, 0, 0), Vector3.zero, 1f, 1f, 0f, 0f, null, 5118, false, 3);
        }
        Effect.Play(5, false, Consts.Unity_Layer_UI, m_RoleTraf, new Vector3(0, -200, -450), Vector3.zero, 0.2f, 1f, 0f, 0f, null, 5, false, 3);
        Audio.PlaySound(5);
    }
}
