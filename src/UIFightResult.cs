/*
 * Shows the end-of-battle panel. OnOpenUI checks and stores a result type, a message, two
 * callbacks and optional button captions, then SetResultDisplay hides the main interface, shows
 * only buttons whose captions have text and turns on the success or fail effect. Each button runs
 * its stored callback and reopens UIMain_interface. OnLoadComplete wires both buttons.
 */
using UnityEngine;
using System;

public class UIFightResult : UIController
{
    #region //常數

    /// <summary>
    /// The four required parameters are the result, the message, the close callback and the redo
    /// callback.
    /// </summary>
    private const int Minimum_Param_Needed = 4;

    #endregion //常數

    #region //共用物件

    public UILabel m_LabelMessage;
    public UIButton m_BtnClose;
    public UILabel m_LabelClose;
    public UIButton m_BtnRedo;
    public UILabel m_LabelRedo;
    public GameObject m_SuccessEffectObj;
    public GameObject m_FailEffectObj;

    #endregion //共用物件

    #region //private 變數

    // 戰鬥目前的狀態 
    private EFightResult m_FightResultType;

    // 按"關閉"按鈕觸發的 Action
    private Action m_CloseAction;

    // 按"重試"觸發的 Action
    private Action m_ReboAction;

    #endregion //private 變數

    // 讀取完成時執行
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        D.Log("Base.OnLoadComplete() at UIFightResult.");

        // Plain assignment replaces any handler set before, so each button has exactly one click
        // handler.
        UIEventListener.Get(m_BtnClose.gameObject).onClick = OnClick_CloseUI;
        UIEventListener.Get(m_BtnRedo.gameObject).onClick = OnClick_Redo;
    }

    /// <summary>
    /// Button visibility follows whatever label text is present now; a caption not passed in keeps
    /// the text from the prefab or an earlier open.
    /// </summary>
    private void SetResultDisplay()
    {
        //關掉主畫面的UI
        UIs.CloseUI<UIMain_interface>();

        // 如果關閉按鈕的文字一開始為空值，則為此效果不顯示關閉按鈕
        m_BtnClose.SetActive(!m_LabelClose.text.IsNullOrEmpty());

        // 如果"重做"按鈕的文字一開始為空值，則為此效果不顯示"重做"按鈕
        m_BtnRedo.SetActive(!m_LabelRedo.text.IsNullOrEmpty());

        // 先把兩效果關閉，依不同狀態查閱後打開
        m_SuccessEffectObj.SetActive(false);
        m_FailEffectObj.SetActive(false);

        // 若戰鬥結果為"成功"
        if (m_FightResultType == EFightResult.Success)
            m_SuccessEffectObj.SetActive(true);
        // 若戰鬥結果為"失敗"
        else if (m_FightResultType == EFightResult.Fail)
            m_FailEffectObj.SetActive(true);
    }

    #region // 按鈕事件

    private void OnClick_CloseUI(GameObject iButton)
    {
        // Runs the caller's callback first, then brings back the main interface that
        // SetResultDisplay closed.
        m_CloseAction();
        UIs.OpenUI<UIMain_interface>();
    }

    private void OnClick_Redo(GameObject iButton)
    {
        m_ReboAction();
        UIs.OpenUI<UIMain_interface>();
    }

    #endregion


    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        D.Log("Base.OnOpenUI() at UIFightResult.");

        // 一定會有的參數列
        if (paramList.Length < Minimum_Param_Needed)
        {
            // Each failed check logs and returns before any field is set, so the panel keeps its
            // earlier contents and SetResultDisplay is not called.
            D.LogError("Param.Length Error.");
            return;
        }

        // 檢查參數型別
        if (!(paramList[0] is EFightResult))
        {
            D.LogError("Param[0] Error.");
            return;
        }
        if (!(paramList[1] is string) && !(paramList[0] is string))
        {
            D.LogError("Param[1] Error.");
            return;
        }
        if (!(paramList[2] is Action))
        {
            D.LogError("Param[2] Error.");
            return;
        }
        if (!(paramList[3] is Action))
        {
            D.LogError("Param[3] Error.");
            return;
        }

        m_FightResultType = (EFightResult)paramList[0];
        m_LabelMessage.text = (string)paramList[1];
        m_CloseAction = (Action)paramList[2];
        m_ReboAction = (Action)paramList[3];

        // The fifth and sixth parameters are optional captions; `as string` turns a value that is
        // not a string into null.
        if (paramList.Length >= 5)
        {
            m_LabelClose.text = paramList[4] as string;
        }
        if (paramList.Length >= 6)
        {
            m_LabelRedo.text = paramList[5] as string;
        }

        SetResultDisplay();
    }
}
