/*
 * Builds a confirmation dialog from a positional object array passed to OnOpenUI. That array sets
 * the title, body, up to three buttons, a hint, an extra checkbox, an optional hero model and the
 * button style. A button click either calls the stored callback with a result, the caller's
 * parameter and the extra-check state, or closes the dialog when no callback was given. Opening
 * raises the UI camera depth to 3 and closing sets it back to 1.
 */
using UnityEngine;


public class UICheckBox : UIController
{
    public UILabel m_Label_Title;
    public UISprite m_Sprite_BG4;
    public UILabel m_Label_Content;

    public UILabel m_Label_Button_1;
    public UILabel m_Label_Button_2;
    public UILabel m_Label_Button_3;
    public Transform m_Button_1;
    public Transform m_Button_2;
    public Transform m_Button_3;

    public UISprite m_Sprite_BG;    //底板背景
    public UISprite m_Sprite_Bottom;//按键基础坐标

    public UISprite m_Silver_BG;
    public UISprite m_Aurea_BG;

    public UILabel m_Label_Hint;
    public UISprite m_Sprite_ExtraCheckBG;
    public UISprite m_Sprite_ExtraCheck;

    [SerializeField]
    private UIEventTrigger m_MaskListener;
    public GameObject m_AnywayObj;//裸露停止按钮

    /// <summary>
    /// paramList by index: 0 title, 1 content, 2 to 4 button labels, 5 callback, 6 callback
    /// parameter, 7 hint, 8 extra-check flag, 9 anyway-button flag, 10 hero id, 11 title X, 12
    /// button style; missing trailing entries fall back to defaults, while present entries are cast
    /// directly, so a wrong type throws.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        int BtnCount = 0;
        //UI参数设定

        m_Label_Title.text = paramList.Length >= 1 ? (string)paramList[0] : string.Empty;
        m_Label_Title.SetActive(m_Label_Title.text != string.Empty);
        m_Label_Content.text = paramList.Length >= 2 ? (string)paramList[1] : string.Empty;
        BtnCount += SetBtnInfo(m_Label_Button_1, m_Button_1, paramList.Length >= 3 ? (string)paramList[2] : string.Empty);
        BtnCount += SetBtnInfo(m_Label_Button_2, m_Button_2, paramList.Length >= 4 ? (string)paramList[3] : string.Empty);
        BtnCount += SetBtnInfo(m_Label_Button_3, m_Button_3, paramList.Length >= 5 ? (string)paramList[4] : string.Empty);	
		
		// The taller layout depends only on the array having at least 8 entries, that is a hint
		// slot; it widens the background from 185 to 215 and lowers the buttons from Y -95 to
		// -125.
		bool hasLilyObj = paramList.Length >= 8 ? true : false;
        bool hasExtraCheck = paramList.Length >= 9 ? (bool)paramList[8] : false;

        m_Sprite_BG.width = hasLilyObj ? 215 : 185;
        m_Sprite_Bottom.transform.localPosition = hasLilyObj ? new Vector3(575, -125, 0) : new Vector3(575, -93, 0);

        int X = 400;
        int Y = hasLilyObj ? -125 : -95;
        int Z = -210;
        // Buttons are placed from X 400, moving left by Z after each visible one; with three
        // buttons, button 1 sits at 400, button 2 at 190 and button 3 at -295, because Z grows to
        // -485 after the first. The default branch also handles zero or three visible buttons.
        switch(BtnCount)
        {
            case 1:
                SetBtnPos(m_Button_1, ref X, Y, Z);
                break;

            case 2:
                SetBtnPos(m_Button_1, ref X, Y, Z);
                SetBtnPos(m_Button_2, ref X, Y, Z);
                break;

            default:
                SetBtnPos(m_Button_1, ref X, Y, Z);

                Z = -485;
                SetBtnPos(m_Button_2, ref X, Y, Z);
                SetBtnPos(m_Button_3, ref X, Y, Z);
                break;
        }
		
        Callback = paramList.Length >= 6 ? (CheckCallback)paramList[5] : null;
        m_CallBackParam = paramList.Length >= 7 ? paramList[6] : null;
        m_Label_Hint.text = paramList.Length >= 8 ? (string)paramList[7] : string.Empty;

        m_Sprite_ExtraCheckBG.SetActive(hasExtraCheck);
        m_Sprite_ExtraCheck.SetActive(false);

        m_AnywayObj.SetActive(paramList.Length >= 10 ? (bool)paramList[9] : false);
        // Listeners are cleared on every open so that reopening never stacks delegates; when the
        // anyway object shows, clicking the mask acts like Button 3 and reports Cancel.
        m_MaskListener.onClick.Clear();
        if(m_AnywayObj.activeSelf)
        {
            m_MaskListener.onClick.Add(new EventDelegate(this, "Button_3_OnClick"));
        }
		
		m_RoleTraf.SetActive(true);
        // A nonzero hero id loads the model and sets up the 3D UI render and lighting; otherwise
        // the model root and light are hidden.
        if(paramList.Length >= 11 && (int)paramList[10] != 0)
        {
            m_RoleTraf.GetComponent<MNewRoleManager>().Init((int)paramList[10], EModelKind.Hero, m_RoleTraf, 5, 1, false);
            RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
            UIs.current.m_UILightController.SetUILight(m_RoleTraf, 0.75f, 0, 200, 0.5f, Consts.UILightColor_Yellow);
        }
        else
        {
            m_RoleTraf.SetActive(false);
            m_Light.SetActive(false);
        }

        if(paramList.Length >= 12)
        {
            SetTitle((int)paramList[11]);
        }
        else
        {
            SetTitle();
        }
        #region 奥卡 奥银
        // Style 0 gives all three backgrounds a width of 174 and button 1 sprite set 4, and hides
        // both special backgrounds. Styles 1 and 2 widen button 1 to 354 with sprite set 5, and
        // fix button 1 at (300, -125) and button 2 at (-10, -125), overriding the layout above.
        // Style 1 shows m_Aurea_BG and style 2 shows m_Silver_BG. Any other value leaves widths
        // and backgrounds as the last open set them.
        int _Flag = 0;
        if (paramList.Length >= 13)
        {
            _Flag = (int)paramList[12];
        }
        UISprite[] _BtnBgs = new UISprite[3];
        Transform[] _Btns = new Transform[3] { m_Button_1, m_Button_2, m_Button_3 };
        for (int i = 0; i < 3; i++)
        {
            _BtnBgs[i] = _Btns[i].GetComponent<UISprite>("Animation/Background");
        }
        switch (_Flag)
        {
            case 0:
                //确认
                _BtnBgs[0].width = 174;
                BtnReset(m_Button_1.gameObject, true, 4);
                //取消
                _BtnBgs[1].width = 174;
                //裸露
                _BtnBgs[2].width = 174;
                m_Aurea_BG.SetActive(false);
                m_Silver_BG.SetActive(false);
                break;
            case 1:
                //奥卡
                _BtnBgs[0].width = 354;
                BtnReset(m_Button_1.gameObject, true, 5);
                m_Button_1.localPosition = new Vector3(300, -125, 0);
                //取消
                _BtnBgs[1].width = 174;
                m_Button_2.localPosition = new Vector3(-10, -125, 0);
                //裸露
                _BtnBgs[2].width = 174;
                m_Aurea_BG.SetActive(true);
                m_Silver_BG.SetActive(false);
                break;
            case 2:
                //奥卡
                _BtnBgs[0].width = 354;
                BtnReset(m_Button_1.gameObject, true, 5);
                m_Button_1.localPosition = new Vector3(300, -125, 0);
                //取消
                _BtnBgs[1].width = 174;
                m_Button_2.localPosition = new Vector3(-10, -125, 0);
                //裸露
                _BtnBgs[2].width = 174;
                m_Aurea_BG.SetActive(false);
                m_Silver_BG.SetActive(true);
                break;
        }
        // Each collider is resized to its background sprite, so the click area follows the widths
        // chosen above.
        for (int i = 0; i < 3; i++)
        {
            _Btns[i].GetComponent<BoxCollider>().size = new Vector3(_BtnBgs[i].width, _BtnBgs[i].height, 0);
        }
        #endregion
        UIs.current.m_Camera.depth = 3;
        base.OnOpenUI(callByPrevius, paramList);
    }

    /// <summary>
    /// Restores the camera depth raised to 3 in OnOpenUI before the base close logic runs.
    /// </summary>
    protected override bool OnCloseUI(object[] iParamList)
    {
        UIs.current.m_Camera.depth = 1;
        bool _ret = base.OnCloseUI(iParamList);
        return _ret;
    }

    /// <summary>
    /// A null or empty label hides the button; the return value of 1 or 0 lets OnOpenUI count
    /// visible buttons.
    /// </summary>
    int SetBtnInfo(UILabel iLabel, Transform iBtn, string iStr)
    {
        iLabel.text = iStr;
        iBtn.SetActive(!string.IsNullOrEmpty(iStr));
        return string.IsNullOrEmpty(iStr) ? 0 : 1;
    }

    /// <summary>
    /// X advances only for an active button, so hidden buttons leave no gap in the row.
    /// </summary>
    void SetBtnPos(Transform iBtn, ref int iStartX, int iStartY, int iOffsetX)
    {
        if (iBtn.gameObject.activeSelf)
        {
            iBtn.localPosition = new Vector3(iStartX, iStartY, 0);
            iStartX += iOffsetX;
        }
    }

    #region 事件响应
    /// <summary>
    /// Toggles the tick mark that is reported as extraCheck to the callback; OnOpenUI always starts
    /// it unticked.
    /// </summary>
    public void ExtraCheck_OnClick()
    {
        m_Sprite_ExtraCheck.gameObject.SetActive(!m_Sprite_ExtraCheck.gameObject.activeSelf);
    }

    /// <summary>
    /// When a callback is set, this handler calls it and does not close the dialog itself; in
    /// either case the panel sorting order is set to 52.
    /// </summary>
    public void Button_1_OnClick()
    {
        if (Callback != null)
        {
            Callback(ECheckResult.True, m_CallBackParam, m_Sprite_ExtraCheck.gameObject.activeSelf);
        }
        else
        {
            UIs.CloseUI<UICheckBox>();
        }
        GetComponent<UIPanel>().sortingOrder = 52;
    }

    public void Button_2_OnClick()
    {
        if (Callback != null)
        {
            Callback(ECheckResult.False, m_CallBackParam, m_Sprite_ExtraCheck.gameObject.activeSelf);
        }
        else
        {
            UIs.CloseUI<UICheckBox>();
        }
        GetComponent<UIPanel>().sortingOrder = 52;
    }

    public void Button_3_OnClick()
    {
        if (Callback != null)
        {
            Callback(ECheckResult.Cancel, m_CallBackParam, m_Sprite_ExtraCheck.gameObject.activeSelf);
        }
        else
        {
            UIs.CloseUI<UICheckBox>();
        }
        GetComponent<UIPanel>().sortingOrder = 52;
    }
    #endregion

    #region ICheck
    /// <param name="result">点击确认或取消</param>
    /// <param name="param">附加参数</param>
    /// <param name="extraCheck">额外参数</param>
    public delegate void CheckCallback(ECheckResult result, object param, bool extraCheck);
    /// <summary>
    /// Every alias equals True except eCancel, which equals False, so callers using any alias
    /// compare against the same three values.
    /// </summary>
    public enum ECheckResult
    {
        True, False, Cancel,
        OK = True, Yes = True, EConfirm = True, SureBtn = True, eOK = True, eContinue = True, eCancel = False,
    }

    /// <summary>
    /// Both fields are overwritten on every open, so a click always reports to the most recent
    /// caller.
    /// </summary>
    CheckCallback Callback;
    object m_CallBackParam;

    #endregion
    #region 标题与按钮
    /// <summary>
    /// The title widens by as much as PosX lies left of 115: PosX 95 gives width 360, and any PosX
    /// of 115 or more gives 340; BG4 follows 20 units left of the title at Y 55.
    /// </summary>
    public void SetTitle(int PosX = 115)
    {
        m_Label_Title.width = (115 - PosX) > 0 ? (340 + (115 - PosX)) : 340;
        m_Label_Title.transform.localPosition = new Vector3(PosX, 65, 0);
        m_Sprite_BG4.transform.localPosition = new Vector3(m_Label_Title.transform.localPosition.x - 20, 55, 0);
    }
    /// <summary>
    /// Enabled buttons use "button_" plus the three-digit id plus "_N" for all three states, so id
    /// 4 gives "button_004_N"; disabled buttons lose their collider and use the shared
    /// "button_4or5_D" sprite.
    /// </summary>
    public void BtnReset(GameObject iObg, bool iBool, int iID)
    {
        UIButton _btn = iObg.GetComponent<UIButton>();
        if (iBool)
        {
            iObg.GetComponent<BoxCollider>().enabled = true;
            _btn.normalSprite = "button_" + iID.ToString("000") + "_N";
            _btn.hoverSprite = "button_" + iID.ToString("000") + "_N";
            _btn.disabledSprite = "button_" + iID.ToString("000") + "_N";
        }
        else
        {
            iObg.GetComponent<BoxCollider>().enabled = false;
            _btn.normalSprite = "button_4or5_D";
            _btn.hoverSprite = "button_4or5_D";
            _btn.disabledSprite = "button_4or5_D";
        }
    }
    #endregion

    /// <summary>
    /// Hero model root used by OnOpenUI; it is deactivated when no hero id is passed.
    /// </summary>
    public Transform m_RoleTraf;
    public GameObject m_Light;
}
