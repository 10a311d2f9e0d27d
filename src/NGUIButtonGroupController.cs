/*
 * Keeps a group of NGUI buttons as two lists that share positions, one of GameObjects and one of
 * UIButton components, and tracks the selected index. SelectButton runs a caller-supplied action
 * and then records the index. UIIndiana_LightType is an action of that shape. On its first run it
 * clears every button's colours, and on later runs it moves the highlight from the current button
 * to the new one. Renew_DataList swaps in new lists and resets the flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGUIButtonGroupController : MonoBehaviour {
    List<GameObject> m_UIButtonObjs;
    List<UIButton> m_UIButtonScripts;
    public readonly Color White_Transparent_0 = new Color(1, 1, 1, 0); // 無色彩
    public readonly Color White_None_Transparent = new Color(1, 1, 1, 1); // 無色彩

    bool m_IsInit = false;
    int m_CurrentID = -1;

    /// <summary>
    /// Instances must be built from a button list; this constructor only logs an error and throws.
    /// </summary>
    public NGUIButtonGroupController() {
        D.LogError(string.Format("Warring : 沒有指派初始變數."));
        throw new System.NullReferenceException();
    }

    public NGUIButtonGroupController(List<GameObject> iUiButtonObjs) {
        Gene_List(iUiButtonObjs);
    }

    public NGUIButtonGroupController(List<UIButton> iUiButtonScripts) {
        Gene_List(iUiButtonScripts);
    }

    /// <summary>
    /// Keeps the caller's list itself and fills the component list in the same order, so index i
    /// names the same button in both lists.
    /// </summary>
    private void Gene_List(List<GameObject> iUiButtonObjs) {
        m_UIButtonObjs = iUiButtonObjs;
        m_UIButtonScripts = new List<UIButton>();

        for (int i = 0; i < m_UIButtonObjs.Count; i++) {
            m_UIButtonScripts.Add(m_UIButtonObjs[i].GetComponent<UIButton>());
        }

        D.Log("Gene_List GameObject - Construct Finished.");
    }

    private void Gene_List(List<UIButton> iUiButtonScripts) {
        m_UIButtonObjs = new List<GameObject>();
        m_UIButtonScripts = iUiButtonScripts;

        for (int i = 0; i < m_UIButtonScripts.Count; i++) {
            m_UIButtonObjs.Add(m_UIButtonScripts[i].gameObject);
        }

        D.Log("Gene_List UIButton - Construct Finished.");
    }

    public void Renew_DataList(List<GameObject> iUiButtonObjs) {
        Gene_List(iUiButtonObjs);

        this.ResetFlags();
    }

    public void Renew_DataList(List<UIButton> iUiButtonScripts) {
        Gene_List(iUiButtonScripts);

        this.ResetFlags();
    }

    /// <summary>
    /// With m_IsInit false, the next SelectButton runs its action twice. m_CurrentID of -1 means
    /// nothing is selected yet.
    /// </summary>
    private void ResetFlags() {
        m_IsInit = false;
        m_CurrentID = -1;
    }

    /// <summary>
    /// After construction or a renew, the first call runs the action twice: once while m_IsInit is
    /// false, then again after it is set. Example: SelectButton(0, UIIndiana_LightType) first makes
    /// all buttons transparent, then deselects and reselects button 0, and m_CurrentID ends at 0.
    /// </summary>
    public void SelectButton(int iButtonIndex, Action<int, object[]> iControl, params object[] iParamsList) {
        Action<int, object[]> tAction = iControl;

        if (!m_IsInit) {
            tAction(iButtonIndex, iParamsList);
            m_IsInit = true;
        }

        tAction(iButtonIndex, iParamsList);

        m_CurrentID = iButtonIndex;
    }

    public void UIIndiana_LightType(int iNewButtonIndex, params object[] iParamsList) {
        if (!m_IsInit) {
            for (int i = 0; i < m_UIButtonScripts.Count; i++) {
                m_UIButtonScripts[i].defaultColor = this.White_Transparent_0;
                m_UIButtonScripts[i].hover = this.White_Transparent_0;
            }

            // 預設選擇第一個時，初始化
            m_CurrentID = iNewButtonIndex;
            D.Log("初始化 Successed.");
            return;
        }

        // m_CurrentID must already hold a valid index here. This method never updates it;
        // SelectButton stores the new index after this returns.
        MTreasureTypeComponent tBttControl = m_UIButtonScripts[m_CurrentID].GetComponent<MTreasureTypeComponent>();
        tBttControl.m_UIButton.defaultColor = this.White_Transparent_0;
        tBttControl.m_Label.color = Consts.IndianaType_Deselected_LabelColor;

        tBttControl = m_UIButtonScripts[iNewButtonIndex].GetComponent<MTreasureTypeComponent>();
        tBttControl.m_UIButton.defaultColor = this.White_None_Transparent;
        tBttControl.m_UIButton.hover = this.White_None_Transparent;
        tBttControl.m_Label.color = Consts.IndianaType_Selected_LabelColor;
    }
}
