/*
 * Plays a chest-opening sequence on a 3D camera and reports its end through a callback. The chest
 * prefab loads asynchronously, and whichever finishes second, the load or OnOpenUI with a
 * callback, starts the FadeIn state. Setting m_State drives the sequence with timed Invoke calls:
 * FadeIn plays Create and then moves to Idle, and Idle repeats the idle animation until
 * OnClick_OpenTreasure sets Open. Open shows the effect after 1 second and calls OpenEnd after 2,
 * which runs the callback and closes the UI.
 */
using UnityEngine;

public class UI3DTreasureAct : UIController
{
    public delegate void EndCallBack();
    /// <summary>
    /// Set once the chest is instantiated; OnOpenUI starts the sequence only when this is true.
    /// </summary>
    bool m_IsLoadFinish;

    const string TreasureObjName = "Obj_4001";

    [SerializeField]
    Camera m_3DCamera;

    [SerializeField]
    GameObject m_3DTreasureObj;

    [SerializeField]
    GameObject m_TreasureEff;

    [SerializeField]
    GameObject m_TreasureMask;

    [SerializeField]
    UILabel m_Label_ClickTip;

    EndCallBack m_CallBack;

    enum EState
    {
        None,
        LoadAssets,
        FadeIn,     //進來
        Idle,       //等待玩家按下
        Open,       //開始打開
    }

    EState State;

    EState m_State
    {
        get
        {
            return State;
        }
        // Each assignment runs the actions for the new state; None and LoadAssets have no case and
        // do nothing.
        set
        {
            State = value;
            switch (State)
            {
                case EState.FadeIn:
                    //播出寶箱出現的特效
                    m_3DTreasureObj.SetActive(true);
                    m_3DTreasureObj.animation.Play("Create");
                    // Create plays at double speed, and Idle is entered after 0.4835 seconds.
                    m_3DTreasureObj.animation["Create"].speed = 2f;

                    //等待出現特效時間
                    Invoke("FadeInEnd", 0.4835f);
                    break;
                case EState.Idle:
                    m_TreasureMask.SetActive(true);
                    Extension.SetActive(m_Label_ClickTip, false);
                    //播放待機動畫
                    InvokeRepeating("IdleEnd", 0f, 1.2f);
                    break;
                case EState.Open:

                    //播放開啟動畫
                    m_3DTreasureObj.animation.Play("Open");
                    Invoke("OpenEffect", 1f);
                    Invoke("OpenEnd", 2f);
                    break;
            }
        }
    }

    protected override void OnLoadComplete()
    {
        // The chest loads when the UI finishes loading, and Load3DTreasureFinish receives it.
        RMS.LoadEx<GameObject>(TreasureObjName, Load3DTreasureFinish);
    }

    /// <summary>
    /// 在場景上放上寶箱，並且關閉動畫
    /// </summary>
    /// <param name="iObj"></param>
    void Load3DTreasureFinish(Object iObj)
    {
        // The chest is placed under the 3D camera with a fixed position, rotation and scale, put
        // on layer 5 and kept hidden until FadeIn.
        m_3DTreasureObj = (GameObject)Instantiate(iObj);
        m_3DTreasureObj.name = TreasureObjName;
        Extension.AddChild(m_3DCamera.gameObject, m_3DTreasureObj);
        Extension.LocalPostion(m_3DTreasureObj, new Vector3(0f, -130f, 600f));
        Extension.EulerAngles(m_3DTreasureObj, new Vector3(20f, -155f, 7f));
        Extension.LocalScale(m_3DTreasureObj, new Vector3(130f, 130f, 130f));
        Function.SetLayer(m_3DTreasureObj.transform, 5);
        m_3DTreasureObj.SetActive(false);
        m_IsLoadFinish = true;
        // FadeIn starts here only if OnOpenUI has already set the callback.
        if (m_CallBack != null)
            m_State = EState.FadeIn;
    }

    protected override void OnOpenUI(bool iCallByPrevius, object[] iParamList)
    {
        m_TreasureEff.SetActive(false);
        
        // The first parameter is the end callback; with no parameters the UI ends at once through
        // OpenEnd.
        if (iParamList.Length > 0)
        {
            base.OnOpenUI(iCallByPrevius, iParamList);
            m_CallBack = (EndCallBack)iParamList[0];
            if (m_IsLoadFinish)
            {
                m_State = EState.FadeIn;
            }
        }
        else
        {
            base.OnOpenUI(iCallByPrevius, iParamList);
            OpenEnd();
        }
    }

    /// <summary>
    /// 淡入
    /// </summary>
    void FadeInEnd()
    {
        // Clears any pending call of the same name before changing state.
        CancelInvoke("FadeInEnd");
        m_State = EState.Idle;
    }

    /// <summary>
    /// 待機動畫流程
    /// </summary>
    void IdleEnd()
    {
        m_3DTreasureObj.animation.Play("idle");
        m_3DTreasureObj.animation["idle"].speed = 0.8f;
    }
    public void OnClick_OpenTreasure()
    {
        Audio.PlaySound(ePublicSE.eUI_BtnClick);
        // The repeating idle is cancelled so the idle animation no longer plays over the opening.
        CancelInvoke("IdleEnd");
        m_State = EState.Open;
        m_TreasureMask.SetActive(false);
        Extension.SetActive(m_Label_ClickTip, false);
    }

    /// <summary>
    /// 特效
    /// </summary>
    void OpenEffect()
    {
        CancelInvoke("OpenEffect");
        m_TreasureEff.SetActive(true);
        // Switches the render settings to the treasure kind; OnCloseUI switches them back to UI3D.
        RenderSettingsController.SetRender(ERenderKind.Treasure, EQuality.None, eWeatherType.None);
    }

    void OpenEnd()
    {
        CancelInvoke("OpenEnd");
        m_TreasureEff.SetActive(false);
        m_3DTreasureObj.SetActive(false);
        // m_CallBack may be unset. Opening with no parameters reaches here with no callback
        // assigned.
        if (m_CallBack != null)
            m_CallBack();
        // Closing the UI runs OnCloseUI, which restores the UI3D render settings.
        UIs.CloseUI<UI3DTreasureAct>();
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
        return base.OnCloseUI(paramList);
    }
}
