/*
 * Shows one or more reward or item pages in a horizontally scrolling popup and handles its
 * confirm, cancel and arrow buttons. OnOpenUI reads a positional parameter array (data, intent,
 * limit kind, bonus kind, title, descriptions, close callback, callback argument), turns it into
 * one RewardData array per page, clones page objects from a template as needed and initialises
 * each page's UIOneSingleObtain. Pages advance through ShowObtainDynamically, which slides the
 * grid one panel width per page and reveals the buttons after the last one. Show_NoEnergy and
 * Show_NoPhysical open this UI in use-item mode, or run a fallback action when the bag holds no
 * restore item. ResetObtainUI runs before each close so the next open starts at the first page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIObtain : UIController
{
    /// <summary>
    /// Chosen by the second open parameter; it decides which data type OnOpenUI accepts, the
    /// default title, title colour, button labels, layout and what Confirm does.
    /// </summary>
    public enum EIntent
    {
        ViewReward,
        GetReward,
        MultiReward,
        UseItem,
        Error,
    }

    /// <summary>
    /// Picks which role value, stamina or energy, blocks the Confirm button in use-item mode once
    /// it reaches 999.
    /// </summary>
    public enum ELimitKind
    {
        None,
        StaminaLimit,
        EnergyLimit,
    }

    /// <summary>
    /// Stored from the fourth open parameter; a null there gives None.
    /// </summary>
    public enum EBonusKind
    {
        None,
        Guild,
        MouthCard,
        Both,
        Mission,
    }

    public enum ETitleColor
    {
        UtilRed_Default,
        UtilYello,
    }

    public EIntent m_Intent;
    public ELimitKind m_LimitKind;
    public EBonusKind m_BonusKind;

    public GameObject m_GameObject_StageBase;

    public Vector3 m_Reposition_StageScrollView;

    public UIPanel m_Panel_StageScrollView;
    public UIScrollView m_StageScrollView;

    public UIGrid m_Grid_StageController;
    public UICenterOnChild m_CenterOnChild_StageCenter;

    /// <summary>
    /// Number of pages for the current open, equal to the count of RewardData arrays; only this
    /// many entries of the stage lists are active and looped over.
    /// </summary>
    public int m_RequireStageCount;
    /// <summary>
    /// One-based index of the centred page: 1 is the first page and m_RequireStageCount the last,
    /// so list lookups subtract one.
    /// </summary>
    public int m_StageYouLookingAt;

    public UIItemFrame m_SelectItem;

    public BoxCollider m_Button_LeftArrow;
    public BoxCollider m_Button_RightArrow;
    /// <summary>
    /// Turned on while a page slide or arrow move runs so clicks cannot start another move; its
    /// size is set per layout in SetObtainUIStyle.
    /// </summary>
    public BoxCollider m_Collider_Mask;

    public Transform m_Button_Confirm;
    public Transform m_Button_Cancel;

    public UILabel m_Label_Confirm;
    public UILabel m_Label_Cancel;

    public UILabel m_Title_1;
    public UILabel m_Title_2;

    public UISprite m_Sprite_Emblem;
    public UISprite m_Sprite_EdgeOn;
    public UISprite m_Sprite_EdgeDown;

    /// <summary>
    /// Argument array handed to m_CallBack when the popup closes through Cancel or through Confirm
    /// in a reward intent.
    /// </summary>
    private object[] m_CallBackParam;
    private CloseButtonCallback m_CallBack;

    public delegate void CloseButtonCallback(object[] iParam);

    /// <summary>
    /// Page objects cloned from m_GameObject_StageBase; the list only grows and is reused across
    /// opens, and each index matches the same index in m_OneSingleObtain_DataList.
    /// </summary>
    public List<GameObject> m_GameObject_StageList = new List<GameObject>();
    public List<UIOneSingleObtain> m_OneSingleObtain_DataList = new List<UIOneSingleObtain>();

    public IEnumerator m_Coroutine_Controller;
    public TweenPosition m_TweenPosition_Controller;

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // Pushes the popup to z -300 in front of other UI each time it opens.
        this.gameObject.transform.localPosition = new Vector3(0, 0, -300);

        RewardData[] _RewardTemp = null;
        List<RewardData[]> _RewardDatas = new List<RewardData[]>();
        ItemData[] _ItemTemp = null;
        ushort[] _ItemIDTemp = null;

        // The first parameter's runtime type chooses the data path: a single reward array, a list
        // of reward arrays for several pages, item data, or raw item IDs; any other type aborts
        // the open.
        if (paramList.Length >= 1)
        {
            if (paramList[0] is RewardData[])
            {
                _RewardTemp = (RewardData[])paramList[0];
            }
            else if (paramList[0] is List<RewardData[]>)
            {
                _RewardDatas = (List<RewardData[]>)paramList[0];
            }
            else if (paramList[0] is ItemData[])
            {
                _ItemTemp = (ItemData[])paramList[0];
            }
            else if (paramList[0] is ushort[])
            {
                _ItemIDTemp = (ushort[])paramList[0];
            }
            else
            {
                return;
            }
        }

        if (_RewardTemp == null && _RewardDatas == null && _ItemTemp == null && _ItemIDTemp == null)
        {
            return;
        }

        // Each optional parameter falls back when missing or null: no intent gives Error, which
        // makes the switch below return before anything is shown.
        m_Intent = paramList.Length >= 2 ? (paramList[1] == null ? EIntent.Error : (EIntent)paramList[1]) : EIntent.Error;
        m_LimitKind = paramList.Length >= 3 ? (paramList[2] == null ? ELimitKind.None : (ELimitKind)paramList[2]) : ELimitKind.None;
        m_BonusKind = paramList.Length >= 4 ? (paramList[3] == null ? EBonusKind.None : (EBonusKind)paramList[3]) : EBonusKind.None;

        switch (m_Intent)
        {
            case EIntent.ViewReward:
            {
                if (_RewardTemp == null)
                {
                    return;
                }

                // Merges duplicate rewards so each kind and ID appears once on the single page.
                _RewardTemp = F5_RewardData(_RewardTemp);

                _RewardDatas.Add(_RewardTemp);
                // A non-empty fifth parameter replaces the default title text; both title labels
                // get the same text because SetObtainUIStyle shows only one of them.
                m_Title_1.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(2143u);
                m_Title_2.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(2143u);
                m_Title_1.color = ColorUtil.Yellow;
                m_Title_2.color = ColorUtil.Yellow;
                m_Label_Confirm.text = Text.Get(2041u);
                // An empty cancel label hides the Cancel button, so reward intents show Confirm
                // only.
                m_Label_Cancel.text = string.Empty;
                break;
            }
            case EIntent.GetReward:
            {
                if (_RewardTemp == null)
                {
                    return;
                }

                _RewardTemp = F5_RewardData(_RewardTemp);

                _RewardDatas.Add(_RewardTemp);
                m_Title_1.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(2043u);
                m_Title_2.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(2043u);
                m_Title_1.color = ColorUtil.Red;
                m_Title_2.color = ColorUtil.Red;
                m_Label_Confirm.text = Text.Get(2041u);
                m_Label_Cancel.text = string.Empty;
                break;
            }
            case EIntent.MultiReward:
            {
                if (_RewardDatas == null)
                {
                    return;
                }

                // Each page is merged on its own; duplicates across different pages stay separate.
                _RewardDatas = F5_RewardDataList(_RewardDatas);
                m_Title_1.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(2209u);
                m_Title_2.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(2209u);
                m_Title_1.color = ColorUtil.Red;
                m_Title_2.color = ColorUtil.Red;
                m_Label_Confirm.text = Text.Get(2041u);
                m_Label_Cancel.text = string.Empty;
                break;
            }
            case EIntent.UseItem:
            {
                if (_ItemTemp == null && _ItemIDTemp == null)
                {
                    return;
                }

                // Raw IDs take precedence when both item forms could be present; counts come from
                // the bag in both cases.
                _RewardTemp = _ItemIDTemp != null ? ItemIDToRewardData(_ItemIDTemp) : ItemDataToRewardData(_ItemTemp);
                _RewardDatas.Add(_RewardTemp);
                m_Title_1.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(201u);
                m_Title_2.text = paramList.Length >= 5 && (string)paramList[4] != string.Empty ? (string)paramList[4] : Text.Get(201u);
                m_Title_1.color = ColorUtil.Yellow;
                m_Title_2.color = ColorUtil.Yellow;
                m_Label_Confirm.text = Text.Get(201u);
                // Use-item mode is the only intent with a Cancel label, so it is the only one that
                // shows two buttons.
                m_Label_Cancel.text = Text.Get(112u);
                break;
            }
            case EIntent.Error:
            {
                return;
            }
        }

        m_Button_Confirm.gameObject.SetActive(m_Label_Confirm.text != string.Empty);
        m_Button_Cancel.gameObject.SetActive(m_Label_Cancel.text != string.Empty);

        List<string> _OneSingleObtainDescription = new List<string>();
        // Descriptions are per page: a single string covers only page one, and pages without an
        // entry get an empty description.
        if (paramList.Length >= 6)
        {
            if (paramList[5] is string)
            {
                _OneSingleObtainDescription.Add((string)paramList[5]);
            }
            else if (paramList[5] is List<string>)
            {
                _OneSingleObtainDescription = (List<string>)paramList[5];
            }
        }

        // The seventh and eighth parameters are cast directly, so callers must pass a
        // CloseButtonCallback and an object array in those slots.
        m_CallBack = paramList.Length >= 7 ? (CloseButtonCallback)paramList[6] : null;
        m_CallBackParam = paramList.Length >= 8 ? (object[])paramList[7] : null;

        SetObtainUIStyle(m_Intent);

        int _HowManyStage = m_GameObject_StageList.Count;
        // For example, MultiReward with three reward arrays gives three pages; every other intent
        // gives one.
        m_RequireStageCount = _RewardDatas.Count;

        m_Button_LeftArrow.gameObject.SetActive(false);
        // The first page is shown first, so only the right arrow can apply, and only with more
        // than one page.
        m_Button_RightArrow.gameObject.SetActive(m_RequireStageCount > 1 ? true : false);

        // Clones only the pages not built by an earlier open; with two stored pages and three
        // needed, one clone is added at index 2 and placed at x = 2 × panel width.
        for (int Loop_Stage = _HowManyStage; Loop_Stage < m_RequireStageCount; Loop_Stage++)
        {
            m_GameObject_StageList.Add(ReturnCloneObject(m_Grid_StageController.transform, m_GameObject_StageBase));
            m_GameObject_StageList[Loop_Stage].transform.localPosition = new Vector3(m_Panel_StageScrollView.width * Loop_Stage, 0, 0);
            m_OneSingleObtain_DataList.Add(m_GameObject_StageList[Loop_Stage].GetComponent<UIOneSingleObtain>());
            m_OneSingleObtain_DataList[Loop_Stage].m_Index = Loop_Stage;
        }

        // The template stays hidden so it never shows as an extra page; clones made on later opens
        // start hidden and are turned on in the next loop.
        m_GameObject_StageBase.SetActive(false);
        // Both buttons stay hidden until ShowObtainDynamically reaches the last page.
        m_Button_Confirm.gameObject.SetActive(false);
        m_Button_Cancel.gameObject.SetActive(false);

        for (int Loop_Stage = 0; Loop_Stage < m_RequireStageCount; Loop_Stage++)
        {
            m_GameObject_StageList[Loop_Stage].SetActive(true);
            string _OneSingleDescription = Loop_Stage >= _OneSingleObtainDescription.Count ? string.Empty : _OneSingleObtainDescription[Loop_Stage];
            m_OneSingleObtain_DataList[Loop_Stage].Init(_RewardDatas[Loop_Stage], _OneSingleDescription);
        }

        // Saved so ResetObtainUI can return the scroll view to its starting place after the user
        // drags or the grid slides.
        m_Reposition_StageScrollView = m_StageScrollView.transform.localPosition;
        // Keeps m_StageYouLookingAt and the arrows in step whenever the scroll view centres a
        // page.
        m_CenterOnChild_StageCenter.onCenter += OnCenteringStart;
    }

    public void OnClickConfirmButton()
    {
        // Reward intents run the callback and close; use-item mode instead sends a use request and
        // leaves the popup open.
        switch (m_Intent)
        {
            case EIntent.ViewReward:
            case EIntent.GetReward:
            case EIntent.MultiReward:
                {
                    if (m_CallBack != null)
                    {
                        m_CallBack(m_CallBackParam);
                    }

                    ResetObtainUI();
                    UIs.CloseUI<UIObtain>();
                    break;
                }
            case EIntent.UseItem:
                {
                    // Each check stops at the first failing condition and shows its text: nothing
                    // selected, the selected frame's mask showing, or the limited value already at
                    // 999 or more.
                    if (m_SelectItem == null)
                    {
                        UIs.AddCenterMessage(Text.Get(308u), false);
                        return;
                    }
                    else if (m_SelectItem.m_MaskObj.activeSelf)
                    {
                        UIs.AddCenterMessage(Text.Get(310u), false);
                        return;
                    }
                    else if (m_LimitKind == ELimitKind.StaminaLimit && Singleton<Role>.Inst.roleData.physical >= 999)
                    {
                        UIs.AddCenterMessage(Text.Get(2150u), false);
                        return;
                    }
                    else if (m_LimitKind == ELimitKind.EnergyLimit && Singleton<Role>.Inst.roleData.energy >= 999)
                    {
                        UIs.AddCenterMessage(Text.Get(309u), false);
                        return;
                    }

                    // Sends the selected item's ID to the bag with 1 and 0 as the other arguments.
                    UseSelectItem(m_SelectItem);
                    break;
                }
        }
    }

    public void OnClickCancelButton()
    {
        // Cancel always runs the callback before resetting and closing, whatever the intent.
        if (m_CallBack != null)
        {
            m_CallBack(m_CallBackParam);
        }

        ResetObtainUI();
        UIs.CloseUI<UIObtain>();
    }

    public void OnClickArrow(GameObject iObj)
    {
        StartCoroutine(ArrowTriggerTween(iObj));
    }

    private IEnumerator ArrowTriggerTween(GameObject iObj)
    {
        // Blocks input and disables both arrow colliders for the 0.25 second move so repeated
        // clicks cannot queue several moves.
        m_Collider_Mask.gameObject.SetActive(true);
        m_Button_LeftArrow.enabled = false;
        m_Button_RightArrow.enabled = false;

        // Any object other than the left arrow counts as the right arrow.
        int _TweenDirect = iObj == m_Button_LeftArrow.gameObject ? -1 : 1;
        int _NextStageYouLookingAt = m_StageYouLookingAt + _TweenDirect;
        // For example, with three pages and page 3 centred, the left arrow gives 2 and centres on
        // list entry 1; moving past page 1 or past the last page is ignored but still waits out
        // the lock.
        if (_NextStageYouLookingAt > 0 && _NextStageYouLookingAt <= m_RequireStageCount)
        {
            m_CenterOnChild_StageCenter.CenterOn(m_GameObject_StageList[_NextStageYouLookingAt - 1].transform);
        }

        yield return new WaitForSeconds(0.25f);
        m_Collider_Mask.gameObject.SetActive(false);
        m_Button_LeftArrow.enabled = true;
        m_Button_RightArrow.enabled = true;
    }

    private void OnCenteringStart(GameObject iNextObj)
    {
        // Leaves m_StageYouLookingAt unchanged if the centred object is not one of the active
        // pages.
        for (int Loop_Obj = 0; Loop_Obj < m_RequireStageCount; Loop_Obj++)
        {
            if (iNextObj == m_GameObject_StageList[Loop_Obj])
            {
                m_StageYouLookingAt = Loop_Obj + 1;
            }
        }

        // The left arrow hides on the first page and the right arrow on the last; with one page
        // both hide.
        m_Button_LeftArrow.gameObject.SetActive(iNextObj != m_GameObject_StageList[0]);
        m_Button_RightArrow.gameObject.SetActive(iNextObj != m_GameObject_StageList[m_RequireStageCount - 1]);
    }

    public void UseSelectItem(UIItemFrame iItemFrame)
    {
        Singleton<Bag>.Inst.SendUseBagItem(iItemFrame.ItemID, 1, 0);
    }

    public void UpdateDataIntoUI()
    {
        // Only the active pages are updated; stored pages beyond m_RequireStageCount are skipped.
        for (int Loop_Obj = 0; Loop_Obj < m_RequireStageCount; Loop_Obj++)
        {
            m_OneSingleObtain_DataList[Loop_Obj].UpdateDataIntoUI();
        }
    }

    public void SelectFrameController(UIItemFrame iItemFrame)
    {
        for (int Loop_Obj = 0; Loop_Obj < m_RequireStageCount; Loop_Obj++)
        {
            m_OneSingleObtain_DataList[Loop_Obj].SelectFrameController(iItemFrame);
        }
    }

    public void ResetObtainUI()
    {
        // Stops any running controller coroutine and page slide tween so none keeps moving the
        // grid after the popup closes.
        if (m_Coroutine_Controller != null)
        {
            StopCoroutine(m_Coroutine_Controller);
            m_Coroutine_Controller = null;
        }

        if (m_TweenPosition_Controller != null)
        {
            m_TweenPosition_Controller.enabled = false;
            m_TweenPosition_Controller = null;
        }

        m_Button_Confirm.gameObject.SetActive(false);
        m_Button_Cancel.gameObject.SetActive(false);
        // Restores the position saved at open and clears the spring motion, clip offset and grid
        // offset that slides and drags leave behind, so the next open starts at page one.
        m_StageScrollView.transform.localPosition = m_Reposition_StageScrollView;
        m_Panel_StageScrollView.transform.GetComponent<SpringPanel>().enabled = false;
        m_Panel_StageScrollView.clipOffset = Vector2.zero;
        m_Grid_StageController.transform.localPosition = Vector3.zero;
        m_SelectItem = null;

        // Resets every stored page, not only the active ones, then hides them all; the next
        // OnOpenUI reactivates as many as it needs.
        for (int Loop_Obj = 0; Loop_Obj < m_OneSingleObtain_DataList.Count; Loop_Obj++)
        {
            m_OneSingleObtain_DataList[Loop_Obj].ResetObtainUI();
        }

        for (int Loop_Obj = 0; Loop_Obj < m_GameObject_StageList.Count; Loop_Obj++)
        {
            m_GameObject_StageList[Loop_Obj].SetActive(false);
        }
    }

    public void SetObtainUIStyle(EIntent iIntent)
    {
        // MultiReward uses a taller frame (mask 384 high and edges at ±230 instead of 234 and
        // ±160) and the second title label; Error matches no case and leaves the layout unchanged.
        switch (iIntent)
        {
            case EIntent.ViewReward:
            case EIntent.GetReward:
            case EIntent.UseItem:
            {
                m_Title_1.gameObject.SetActive(true);
                m_Title_2.gameObject.SetActive(false);
                m_Collider_Mask.size = new Vector3(1024, 234, 0);
                m_Sprite_Emblem.transform.localPosition = new Vector3(-440, -160, 0);
                m_Sprite_EdgeOn.transform.localPosition = new Vector3(0, 160, 0);
                m_Sprite_EdgeDown.transform.localPosition = new Vector3(0, -160, 0);
                m_Button_Confirm.transform.localPosition = new Vector3(345, -155, 0);
                m_Button_Cancel.transform.localPosition = new Vector3(160, -155, 0);
                break;
            }
            case EIntent.MultiReward:
            {
                m_Title_1.gameObject.SetActive(false);
                m_Title_2.gameObject.SetActive(true);
                m_Collider_Mask.size = new Vector3(1024, 384, 0);
                m_Sprite_Emblem.transform.localPosition = new Vector3(-440, -230, 0);
                m_Sprite_EdgeOn.transform.localPosition = new Vector3(0, 230, 0);
                m_Sprite_EdgeDown.transform.localPosition = new Vector3(0, -230, 0);
                m_Button_Confirm.transform.localPosition = new Vector3(345, -225, 0);
                m_Button_Cancel.transform.localPosition = new Vector3(160, -225, 0);
                break;
            }
        }
    }

    private GameObject ReturnCloneObject(Transform iParent, GameObject iBaseObject)
    {
        GameObject iGameObject = Instantiate(iBaseObject) as GameObject;
        // Assigning the parent keeps the clone's world transform, so local scale and position are
        // reset to match the grid's space.
        iGameObject.transform.parent = iParent;
        iGameObject.transform.localScale = Vector3.one;
        iGameObject.transform.localPosition = Vector3.zero;

        return iGameObject;
    }

    /// <summary>
    /// 根據 單一式出現的index 動態生成下一個單元
    /// </summary>
    public IEnumerator ShowObtainDynamically(int iStageIndexWhichCallThisFuction)
    {
        // With more pages left, slides the grid one panel width to the left over 0.5 seconds, then
        // starts the next page's coroutine; otherwise it unlocks input, enables dragging only for
        // several pages, shows Confirm, shows Cancel only in use-item mode, and marks the last
        // page as centred.
        int _NextStageIndex = iStageIndexWhichCallThisFuction + 1;

        if (_NextStageIndex < m_RequireStageCount)
        {
            Vector3 _NowStagePosition = m_Grid_StageController.transform.localPosition;
            Vector3 _NewStagePosition = new Vector3(_NowStagePosition.x - m_Panel_StageScrollView.width, _NowStagePosition.y, _NowStagePosition.z);
            m_TweenPosition_Controller = TweenPosition.Begin(m_Grid_StageController.gameObject, 0.5f, _NewStagePosition);

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(m_OneSingleObtain_DataList[_NextStageIndex].m_Coroutine_Controller);
        }
        else
        {
            m_Collider_Mask.gameObject.SetActive(false);

            m_StageScrollView.enabled = m_RequireStageCount > 1 ? true : false;
            m_Button_LeftArrow.enabled = true;
            m_Button_RightArrow.enabled = true;

            m_Button_Confirm.gameObject.SetActive(true);

            if (m_Intent == EIntent.UseItem)
            {
                m_Button_Cancel.gameObject.SetActive(true);
            }

            m_StageYouLookingAt = m_RequireStageCount;
        }

        // For three pages: a call from index 0 gives next index 1, showing both arrows; a call
        // from index 2 gives 3, showing only the left arrow.
        if (m_RequireStageCount > 1)
        {
            m_Button_LeftArrow.gameObject.SetActive(_NextStageIndex > 0 ? true : false);
            m_Button_RightArrow.gameObject.SetActive(_NextStageIndex < m_RequireStageCount - 1 ? true : false);
        }
    }

    public RewardData[] F5_RewardData(RewardData[] iRewardData)
    {
        // RewardKey is a struct of kind and ID, so the dictionary compares keys by those two field
        // values.
        Dictionary<RewardKey, RewardData> _Key_RewardDictionay = new Dictionary<RewardKey, RewardData>();

        for (int Loop_RewardData = 0; Loop_RewardData < iRewardData.Length; Loop_RewardData++)
        {
            // Entries of kind Empty with ID 0 are dropped instead of shown.
            if (iRewardData[Loop_RewardData].kind == EReward.Empty && iRewardData[Loop_RewardData].parameters[0] == 0)
            {
                continue;
            }

            RewardKey _RewardKey;
            _RewardKey.Kind = iRewardData[Loop_RewardData].kind;
            _RewardKey.ID = iRewardData[Loop_RewardData].parameters[0];

            // A repeat of a kind and ID adds its second parameter to the entry kept first; for
            // example Item 5 with 2 and Item 5 with 3 become one Item 5 with 5.
            if (_Key_RewardDictionay.ContainsKey(_RewardKey))
            {
                _Key_RewardDictionay[_RewardKey].parameters[1] += iRewardData[Loop_RewardData].parameters[1];
            }
            else
            {
                // Stores the input element itself, so the sum above is written through its
                // parameters.
                _Key_RewardDictionay.Add(_RewardKey, iRewardData[Loop_RewardData]);
            }
        }

        RewardData[] _NewRewardData = new RewardData[_Key_RewardDictionay.Count];
        _Key_RewardDictionay.Values.CopyTo(_NewRewardData, 0);
        return _NewRewardData;
    }

    public List<RewardData[]> F5_RewardDataList(List<RewardData[]> iRewardDataList)
    {
        List<RewardData[]> _NewRewardDataList = new List<RewardData[]>();
        Dictionary<RewardKey, RewardData> _Key_RewardDictionay = new Dictionary<RewardKey, RewardData>();

        for (int Loop_List = 0; Loop_List < iRewardDataList.Count; Loop_List++)
        {
            RewardData[] _RewardDatas = iRewardDataList[Loop_List];

            for (int Loop_RewardData = 0; Loop_RewardData < _RewardDatas.Length; Loop_RewardData++)
            {
                if (_RewardDatas[Loop_RewardData].kind == EReward.Empty && _RewardDatas[Loop_RewardData].parameters[0] == 0)
                {
                    continue;
                }

                RewardKey _RewardKey;
                _RewardKey.Kind = _RewardDatas[Loop_RewardData].kind;
                _RewardKey.ID = _RewardDatas[Loop_RewardData].parameters[0];

                if (_Key_RewardDictionay.ContainsKey(_RewardKey))
                {
                    _Key_RewardDictionay[_RewardKey].parameters[1] += _RewardDatas[Loop_RewardData].parameters[1];
                }
                else
                {
                    // Unlike F5_RewardData, each key gets a new RewardData holding kind, ID and
                    // the first amount.
                    _Key_RewardDictionay.Add(_RewardKey, new RewardData(_RewardKey.Kind, _RewardKey.ID, _RewardDatas[Loop_RewardData].parameters[1]));
                }
            }

            // The dictionary is emptied after each page so merging never crosses pages; an input
            // array with only empty entries yields an empty page.
            RewardData[] _NewRewardData = new RewardData[_Key_RewardDictionay.Count];
            _Key_RewardDictionay.Values.CopyTo(_NewRewardData, 0);
            _Key_RewardDictionay.Clear();
            _NewRewardDataList.Add(_NewRewardData);
        }

        return _NewRewardDataList;
    }

    public struct RewardKey
    {
        public EReward Kind;
        public uint ID;
    }

    public RewardData[] ItemDataToRewardData(ItemData[] iItemData)
    {
        RewardData[] _RewardData = new RewardData[iItemData.Length];
        EReward _Reward = EReward.Item;

        for (int Loop = 0; Loop < iItemData.Length; Loop++)
        {
            ushort _ID = iItemData[Loop].Id;
            // The amount shown is the bag's current count for the ID, not a value carried in
            // ItemData; the int count is cast to uint.
            int _Count = Singleton<Bag>.Inst.GetItemCount(iItemData[Loop].Id);
            _RewardData[Loop] = new RewardData(_Reward, _ID, (uint)_Count);
        }

        return _RewardData;
    }

    public RewardData[] ItemIDToRewardData(ushort[] iItemID)
    {
        RewardData[] _RewardData = new RewardData[iItemID.Length];
        EReward _Reward = EReward.Item;

        for (int Loop = 0; Loop < iItemID.Length; Loop++)
        {
            ushort _ID = iItemID[Loop];
            int _Count = Singleton<Bag>.Inst.GetItemCount(iItemID[Loop]);
            _RewardData[Loop] = new RewardData(_Reward, _ID, (uint)_Count);
        }

        return _RewardData;
    }

    #region 體力 & 精力 的特定顯示方法

    public static void Show_NoEnergy(GameObject iNeedCloseUIObj = null)
    {
        // Uses the energy restore items, falls back to the main interface's energy click, and
        // blocks use once energy reaches 999.
        Excute_ShowNoResource(Consts.Permanent_EnergyRestore_Item_Array, UIs.GetUI<UIMain_interface>().OnClickEnergy, ELimitKind.EnergyLimit, 307u, iNeedCloseUIObj);
    }

    public static void Show_NoPhysical(GameObject iNeedCloseUIObj = null)
    {
        // Same flow for stamina: stamina restore item IDs, the main interface's physical click as
        // fallback, and the stamina limit.
        Excute_ShowNoResource(Consts.USE_ITEMID_PHYSICAL, UIs.GetUI<UIMain_interface>().OnClickPhysical, ELimitKind.StaminaLimit, 2148u, iNeedCloseUIObj);
    }

    private static void Excute_ShowNoResource(ushort[] iRestoreItemArray, System.Action iNoItemAction, ELimitKind iLimitKind, uint iTitleTextIndex, GameObject iNeedCloseUIObj = null)
    {
        // Stops at the first restore item with a positive bag count; an empty array counts as
        // having no item.
        bool _IsNoItem = true;
        for (int Loop = 0; Loop < iRestoreItemArray.Length; Loop++)
        {
            ushort _ItemID = iRestoreItemArray[Loop];
            int _ItemCount = Singleton<Bag>.Inst.GetItemCount(_ItemID);
            if (_ItemCount > 0)
            {
                _IsNoItem = false;
                break;
            }
        }

        if (_IsNoItem)
        {
            iNoItemAction();
        }
        else
        {
            object[] _CallBackParam = { iNeedCloseUIObj };
            // Arguments follow OnOpenUI's parameter order: item IDs, use-item intent, limit kind,
            // no bonus, title text, text 308 as the page description, the close callback and its
            // argument.
            UIs.OpenUI<UIObtain>(iRestoreItemArray, UIObtain.EIntent.UseItem, iLimitKind, UIObtain.EBonusKind.None, Text.Get(iTitleTextIndex), Text.Get(308u), new UIObtain.CloseButtonCallback(NoEnergyReact_CloseUseItem), _CallBackParam);

            // The caller's object is hidden while the popup is open and shown again by
            // NoEnergyReact_CloseUseItem when the popup closes through Cancel.
            if (iNeedCloseUIObj != null)
            {
                iNeedCloseUIObj.SetActive(false);
            }
        }
    }

    private static void NoEnergyReact_CloseUseItem(object[] iParam)
    {
        // The argument array built in Excute_ShowNoResource always has one element, which is null
        // when no object was passed; the null check below covers that case.
        if (iParam.Length <= 0)
        {
            return;
        }

        GameObject iGameObject = (GameObject)iParam[0];
        if (iGameObject != null)
        {
            iGameObject.SetActive(true);
        }
    }

    #endregion
}
