/*
 * Shows one line of a dialog chain taken from the dialog table by ID: a title, an optional
 * portrait model, coloured content revealed by a typewriter effect, and voice audio. OnOpenUI
 * reads up to six positional parameters, sets masks, buttons and rendering, then calls UpdateUI.
 * Taps first finish the typewriter. After that, outside town the sequencer is told to continue,
 * and in town GoNextDialog follows m_NextDialog. Whenever UpdateUI finds no entry for the current
 * ID, it stops the audio, closes the UI and invokes the callback, which ends the chain. Skip and
 * CloseUI use that path by setting or keeping the ID.
 */
using UnityEngine;
using System.Collections;

public class UIDialog : UIController
{
    public delegate void UIDialogCallback();

    /// <summary>
    /// Seconds the sequencer waits before auto-advancing when no voice clip could be loaded; a
    /// loaded clip uses 1.5 instead.
    /// </summary>
    public const float AutoSkipTime = 3.5f;
    private readonly Color Color_White = new Color32(235, 230, 215, 255);
    private readonly Color Color_Yellow = new Color32(220, 180, 45, 255);
    private readonly Color Color_Orange = new Color32(235, 140, 45, 255);
    private readonly Color Color_Red = new Color32(235, 85, 85, 255);

    public Camera DialogCamera;
    public UILabel Label_Title;
    public UILabel Label_Content;
    public GameObject Object_Title;
    public Transform m_MaskUp;                //背景遮罩

    public UISprite m_MaskBg;                 //戰鬥背景遮罩

    public Transform[] m_HideBtn;

    bool m_ShowMaskUp = true;
    ushort m_DialogID;
    uint targetId;
    UIDialogCallback callback;

    bool m_IsHideBtn;
    bool UILight;
    /// <summary>
    /// Voice currently playing, or 0 for none; it is stopped before a new line plays and when the
    /// UI closes.
    /// </summary>
    public ushort LastAudioID;

    /// <summary>
    /// True in every stage except Town; advancing and skipping then go through SquencerMgr instead
    /// of this class.
    /// </summary>
    bool m_BattleUse;

    /// <summary>
    /// True while the typewriter is still revealing text.
    /// </summary>
    public bool m_IsWriting { get { return m_TypeWriter.isActive; } }
    public ModelController m_ModelController;

    TypewriterEffect m_TypeWriter;

    protected override void OnLoadComplete()
    {
        // The typewriter must be cached here before any UpdateUI or click handler uses it.
        m_TypeWriter = GetComponentInChildren<TypewriterEffect>();

        RegulateCamera();

        GetComponentInChildren<Camera>().enabled = true;
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // While a sequence plays, the movie-cut skip button is hidden, or the movie-cut UI is
        // opened if it is not visible; OnCloseUI shows that button again.
        if (SquencerMgr.IsPlaying)
        {
            if (UIs.Visible<UIMovieCut>())
            {
                UIs.GetUI<UIMovieCut>().m_SkipButton.SetActive(false);
            }
            else
            {
                UIs.OpenUI<UIMovieCut>(EMovieKind.Button_Skip);
            }
        }

        // Parameters by position: dialog ID, target ID, callback, show background mask, hide
        // buttons, and the light state to restore on close. Each must be boxed as exactly the type
        // cast to, for example a ushort and not an int, or the cast throws.
        m_DialogID = paramList.Length >= 1 ? (ushort)paramList[0] : (ushort)0;
        targetId = paramList.Length >= 2 ? (uint)paramList[1] : 0;
        callback = paramList.Length >= 3 ? (UIDialogCallback)paramList[2] : null;
        m_ShowMaskUp = paramList.Length >= 4 ? (bool)paramList[3] : true;        m_MaskUp.gameObject.SetActive(m_ShowMaskUp);
        m_IsHideBtn = paramList.Length >= 5 ? (bool)paramList[4] : false;
        UILight = paramList.Length >= 6 ? (bool)paramList[5] : true;
        for (int i = 0; i < m_HideBtn.Length; i++)
        {
            m_HideBtn[i].gameObject.SetActive(!m_IsHideBtn);
        }

        // Any stage kind other than Town counts as battle use.
        if (Singleton<Stage>.Inst.kind == EStage.Town)
        {
            m_BattleUse = false;
        }
        else
        {
            m_BattleUse = true;
        }

        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);

        base.OnOpenUI(callByPrevius, paramList);

        // The scene light is turned off while the dialog shows; OnCloseUI sets it back to the
        // sixth parameter, which defaults to on.
        if (Application.loadedLevelName == "Main")
        {
            UIs.current.m_UILightController.gameObject.SetActive(false);
        }

        m_MaskBg.enabled = true;
        UpdateUI();
    }

    protected override bool OnCloseUI(params object[] paramList)
    {
        if (UIs.GetUI<UIMovieCut>() != null)
        {
            UIs.GetUI<UIMovieCut>().m_SkipButton.SetActive(true);
        }

        // Only in the game scene is battle rendering restored, undoing the UI3D setting made in
        // OnOpenUI.
        if (Main.state == EScene.Game )
        {
            RenderSettingsController.SetRender(ERenderKind.Battle, Singleton<Setting>.Inst.quality, LightMapManager.m_Self.Type);
        }

        // Resetting the ID to 0 lets a pending LoadAudioCallback see that the dialog is gone.
        m_DialogID = 0;

        Audio.StopDialogSound(LastAudioID);
        m_MaskBg.enabled = false;
        Label_Content.text = string.Empty;

        if (Application.loadedLevelName == "Main")
        {
            UIs.current.m_UILightController.gameObject.SetActive(UILight);
        }
        return base.OnCloseUI(paramList);
    }

    public void UpdateUI()
    {
        DialogData _Data ;
        if(Singleton<Data>.Inst.m_DialogData.TryGetValue(m_DialogID,out _Data))
        {
            ushort _NpcD_ID = 0;
            switch (_Data.m_Caller)
            {
                // For the player, m_NpcDataID selects the portrait: 0 means none, 1 one player
                // model constant and anything else another, each picked by gender.
                case EPortrait.Player:
                    Object_Title.SetActive(true);
                    Label_Title.text = Singleton<Role>.Inst.appearanceData.name;
                    Label_Title.color = Color_Yellow;
                    if (Singleton<Role>.Inst.appearanceData.gender == EGender.Boy)
                    {
                        if (_Data.m_NpcDataID == 0) _NpcD_ID = 0;
                        else if (_Data.m_NpcDataID == 1) _NpcD_ID = Consts.m_NpcD_BMPlayerID ;
                        else _NpcD_ID = Consts.m_NpcD_UMPlayerID ;
                    }
                    else
                    {
                        if (_Data.m_NpcDataID == 0) _NpcD_ID = 0;
                        else if (_Data.m_NpcDataID == 1) _NpcD_ID = Consts.m_NpcD_BWPlayerID;
                        else _NpcD_ID = Consts.m_NpcD_UWPlayerID;
                    }
                    break;
                case EPortrait.Designation:
                    Object_Title.SetActive(true);
                    Label_Title.text = Text.Get(_Data.m_Name);
                    Label_Title.color = Color_White;
                    _NpcD_ID = _Data.m_NpcDataID;
                    break;
                // Any caller other than Player or Designation gets no title and no model.
                default:
                    Object_Title.SetActive(false);
                    _NpcD_ID = 0;
                    break;

            }
            Label_Content.text = Text.Get(_Data.m_Content);
            Label_Content.color = SetContentColor(_Data.m_Color);

            // A model is loaded only for a speaker with a nonzero NPC ID; hiding old models is
            // done by GoNextDialog and Skip_OnClick.
            if (_Data.m_Caller != EPortrait.None && _NpcD_ID != 0)
            {
                CoroutineMgr.StartCoroutineEx(GetUIModel(_NpcD_ID));
            }

            // Restarts the reveal so each new line is typed from its first character.
            m_TypeWriter.ResetToBeginning();

            if (LastAudioID != 0)
            {
                Audio.StopDialogSound(LastAudioID);
                LastAudioID = 0;
            }

            ushort _AudioID = 0;
            // When the speaker is the player, gender equals 0 and the line has voice, the ID is
            // shifted by 5000; for example 120 becomes 5120.
            if (_Data.m_Caller == EPortrait.Player && Singleton<Role>.Inst.appearanceData.gender == 0 && _Data.m_AudioID != 0)
            {
                _AudioID = (ushort)(_Data.m_AudioID + 5000);
            }
            else
            {
                _AudioID = _Data.m_AudioID;
            }

            AudioClip _Clip = null;

            _Clip = Audio.GetClip(_AudioID);

            // An uncached clip is loaded asynchronously, and LoadAudioCallback sets the auto-skip
            // time once loading ends; the sound is requested right away either way.
            if (_Clip == null)
            {
                CoroutineMgr.StartCoroutineEx(Audio.GetClip(_AudioID, LoadAudioCallback));

                Audio.PlayDialogSound(_AudioID);
                LastAudioID = _AudioID;
            }
            else
            {
                // A cached clip sets the shorter auto-skip time immediately.
                SquencerMgr.SetAutoSkipTime(1.5f);
                
                Audio.PlayDialogSound(_AudioID);
                LastAudioID = _AudioID;
            }
        }
        else
        {
            if (LastAudioID != 0)
            {
                Audio.StopDialogSound(LastAudioID);
                LastAudioID = 0;
            }

            // This branch is the only place the dialog closes itself and runs the callback.
            UIs.CloseUI<UIDialog>();
            if (callback != null)
            {
                callback();
            }
        }
    }

    void LoadAudioCallback(AudioClip iAudioClip)
    {
        // A clip that arrives after the dialog was closed or skipped, when the ID is 0, falls back
        // to the longer auto-skip time, as does a failed load.
        if (iAudioClip != null && m_DialogID != 0)
        {
            SquencerMgr.SetAutoSkipTime(1.5f);
        }
        else
        {
            SquencerMgr.SetAutoSkipTime(AutoSkipTime);
        }
    }

    IEnumerator GetUIModel(ushort iNpcD_ID)
    {
        // The portrait is built as an NPC appearance from the NPC ID and posed idle for 2D UI use.
        Appearance _Appearance = new Appearance(0, EModelKind.Npc, iNpcD_ID);

        yield return CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(m_ModelController.gameObject.transform, _Appearance, EModelUseKind.User2D, EModelMotionKind.Idle)).coroutine;
    }

    public bool GoNextDialog()
    {
        // If the current ID has no entry, it stays unchanged, and the UpdateUI call below closes
        // the dialog.
        if (Singleton<Data>.Inst.m_DialogData.ContainsKey(m_DialogID))
        {
            // The portrait is hidden at the end of a chain or when the line asks for the model to
            // be cleared.
            if (Singleton<Data>.Inst.m_DialogData[m_DialogID].m_NextDialog == 0 ||
                Singleton<Data>.Inst.m_DialogData[m_DialogID].m_ClearModel == 1)
            {
                if (m_ModelController.m_Model != null)
                {
                    m_ModelController.m_Model.SetActive(false);
                }
            }
            m_DialogID = Singleton<Data>.Inst.m_DialogData[m_DialogID].m_NextDialog;
        }

            // A nonzero next ID missing from the table logs an error; UpdateUI then closes the
            // dialog as if the chain had ended.
            if (m_DialogID != 0 && !Singleton<Data>.Inst.m_DialogData.ContainsKey(m_DialogID))
            {
                D.LogError("無此[ " + m_DialogID + " ]索引編號，請檢查Dialog串檔表.");
            }

            if (m_DialogID != 0 && Singleton<Data>.Inst.m_DialogData.ContainsKey(m_DialogID))
            {
                // A next line with no NPC hides the previous portrait so it does not stay beside a
                // different speaker.
                if (Singleton<Data>.Inst.m_DialogData[m_DialogID].m_NpcDataID == 0 &&
                    m_ModelController.m_Model != null)
                {
                    m_ModelController.m_Model.SetActive(false);
                }
            }

        UpdateUI();
        // False means the chain ended and the dialog has closed.
        return Singleton<Data>.Inst.m_DialogData.ContainsKey(m_DialogID);
    }

    public void Mask_OnClick()
    {
        // The first tap completes the text; only a tap after the text is complete advances.
        if (m_TypeWriter.isActive)
        {
            m_TypeWriter.Finish();
        }
        else
        {
            if (m_BattleUse)
            {
                SquencerMgr.ContinueDialogSeq();
            }
            else
            {
                GoNextDialog();
            }
        }
    }

    public void Skip_OnClick()
    {
        // ID 0 ends a chain in GoNextDialog; setting it here makes the UpdateUI in CloseUI find no
        // entry and close.
        m_DialogID = 0;

        if (LastAudioID != 0)
        {
            Audio.StopDialogSound(LastAudioID);
            LastAudioID = 0;
        }

        if (m_ModelController.m_Model != null)
        {
            m_ModelController.m_Model.SetActive(false);
        }

        if (m_BattleUse)
        {
            SquencerMgr.Skip();
        }
        else
        {
        CloseUI();
        }
    }

    /// <summary>
    /// Closes only when the current ID has no table entry; otherwise it just redraws the current
    /// line.
    /// </summary>
    public void CloseUI()
    {
        UpdateUI();
    }

    /// <summary>
    /// Byte codes 0 to 3 map to white, yellow, orange and red; any other code logs an error and
    /// falls back to white.
    /// </summary>
    Color SetContentColor(byte iContentColor)
    {
        switch (iContentColor)
        {
            case 0: return Color_White;
            case 1: return Color_Yellow;
            case 2: return Color_Orange;
            case 3: return Color_Red;
            default: D.LogError(" Can't Find The Color, Check The Excel! "); return Color_White;
        }
    }

    /// <summary>
    /// 按比例縮放Camera
    /// </summary>
    void RegulateCamera()
    {
        Rect _Rect = DialogCamera.rect;
        // The ratio is 1 at 16:9 and smaller on wider screens; for example 1920 by 1080 gives a y
        // of 0.225 + 0.135 = 0.36, and 2340 by 1080 gives a ratio of about 0.82 and a y of about
        // 0.336. UICamera.currentCamera must already be set when this runs.
        double _Ratio = (16.0 / 9.0) / ((double)UICamera.currentCamera.pixelWidth /  UICamera.currentCamera.pixelHeight);

        DialogCamera.rect = new Rect(_Rect.xMin, (float)(0.225 + 0.135 * _Ratio), _Rect.width, _Rect.height);
    }
}
