/*
 * Shows a rookie-guide lesson overlay. OnOpenUI takes a lesson ID, a delay and a callback. If
 * either girl model lacks an Animator, CreateModel builds both before SetLessonInfo runs.
 * SetLessonInfo loads the lesson row, waits out the delay, enables only the element matching
 * GuideKind, plays or stops the dialog sound, fills the text and arrows, and then invokes the
 * callback. Clicking the mask runs DealyPress, which reports the lesson to
 * RookieGuideMgr.OnPressAnyKey. Closing hides everything and sets the disable flag read through
 * IsDisablePressAnyKey.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRookieGuide : UIController
{
    private RookieGuideDataType m_NowLessonData;
    public MRookieGuideDialog[] m_ArrowDialog;
    public MRookieGuideDialog m_MGrilDialog;
    public MRookieGuideDialog m_LGrilDialog;
    public MRookieGuideDialog m_ArrowPingPong;
    public MRookieGuideDialog m_ArrowLoop;
    public UnityEngine.GameObject m_CloseInfo;
    public UISprite m_MaskCollider;
    public GameObject m_ButtonObj;

    /// <summary>
    /// HideAllComponent sets this to true. SetLessonInfo clears it only after its delay, so it
    /// stays true while a new lesson is waiting to appear.
    /// </summary>
    private bool m_DisableColider;
    public bool IsDisablePressAnyKey { get { return m_DisableColider; } }

    public delegate void UIRookieGuideCallback();
    private UIRookieGuideCallback m_Callback;

    public float m_DelayPressSeconds;
    private bool m_SoundPlaying;
    private ushort m_CurrentSoundID;

    protected override void OnLoadComplete()
    {

        // Any click on the mask collider counts as the player's press for the current lesson.
        UIEventListener.Get(m_MaskCollider.GetComponent<BoxCollider>().gameObject).onClick = OnClickColider;
    }
	
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // The parameters are positional: [0] is a boxed ushort lesson ID, [1] a boxed float delay,
        // [2] the callback. The casts unbox, so passing an int or a double throws
        // InvalidCastException.
        ushort tLessonID = paramList.Length >= 1 ? (ushort)paramList[0] : (ushort)0;
        float tDelay = paramList.Length >= 2 ? (float)paramList[1] : 0.0f;
        m_Callback = paramList.Length >= 3 ? (UIRookieGuideCallback)paramList[2] : null;

        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);

        base.OnOpenUI(callByPrevius, paramList);

        // Lesson ID 0 is treated as an error, covering both an explicit 0 and a missing parameter.
        if (tLessonID == 0)
        {
            D.LogError("RookieGuide ID Error!!!");
            UIs.CloseUI<UIRookieGuide>();
            return;
        }
        
        // If either model is missing its Animator, both models are rebuilt before the lesson is
        // shown.
        if (m_LGrilDialog.ModelController.Animator == null || m_MGrilDialog.ModelController.Animator == null)
        {
            CoroutineMgr.StartCoroutineEx(CreateModel(tLessonID, tDelay, m_Callback));
        }
        else
        {
            CoroutineMgr.StartCoroutineEx(SetLessonInfo(tLessonID, tDelay, m_Callback));
        }
    }

    protected override bool OnCloseUI(params object[] paramList)
    {
        // This passes sound ID 0, the same value SetLessonInfo uses when a lesson's sound should
        // not play.
        Audio.PlayDialogSound(0);
        HideAllComponent();
        return base.OnCloseUI(paramList);
    }

    private IEnumerator CreateModel(ushort iLessonID, float iDelaySeconds, UIRookieGuideCallback iCallback)
    {
        // The two models are built one after the other, and each is awaited before the next
        // starts.
        yield return CoroutineMgr.StartCoroutineEx(m_LGrilDialog.CreateUIModel()).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(m_MGrilDialog.CreateUIModel()).coroutine;

        // SetLessonInfo runs as its own coroutine and is not awaited, so CreateModel finishes
        // right away.
        CoroutineMgr.StartCoroutineEx(SetLessonInfo(iLessonID, iDelaySeconds, iCallback));

        yield return true;
    }

    public IEnumerator SetLessonInfo(ushort iLessonID, float iDelaySeconds, UIRookieGuideCallback iCallback)
    {
        // A successful lookup stores the row in m_NowLessonData, which DealyPress later reads. A
        // missing row closes the UI before any delay.
        if (!Singleton<Data>.Inst.m_RookieGuideData.TryGetValue(iLessonID, out m_NowLessonData))
        {
            D.LogError("查無此筆新手引導串檔");
            UIs.CloseUI<UIRookieGuide>();
            yield return false;
            yield break;
        }

        yield return new WaitForSeconds(iDelaySeconds);

        m_DisableColider = false;

        // The button object is shown only for lesson 1. OnClickConfirm and OnClickCancel send
        // replies through ClientSocket.
        m_ButtonObj.SetActive(iLessonID == 1);
        
        // MaskAlpha is scaled by 1/256, so 128 gives 0.5 and 255 gives about 0.996. A value of 0
        // gives full transparency.
        m_MaskCollider.color = new Color(m_MaskCollider.color.r, m_MaskCollider.color.g, m_MaskCollider.color.b, m_NowLessonData.MaskAlpha == 0 ? 0 :  m_NowLessonData.MaskAlpha / 256.0f);
        // All arrow dialogs share one parent, which is toggled through the first element. Each
        // child is then toggled in the ArrowDialog case.
        m_ArrowDialog[0].gameObject.transform.parent.SetActive(m_NowLessonData.GuideKind == ERGuideKind.ArrowDialog);
        m_MGrilDialog.gameObject.SetActive( m_NowLessonData.GuideKind == ERGuideKind.MGirlDialog);
        m_LGrilDialog.gameObject.SetActive(m_NowLessonData.GuideKind == ERGuideKind.LGirlDialog);
        m_ArrowPingPong.SetActive(m_NowLessonData.GuideKind == ERGuideKind.ArrowPingPong);
        m_ArrowLoop.SetActive(m_NowLessonData.GuideKind == ERGuideKind.ArrowLoop);

        if (Singleton<RookieGuideMgr>.Inst.IsPlaySound(m_NowLessonData.LessonID))
        {
            Audio.PlayDialogSound(m_NowLessonData.SoundID);
        }
        else
        {
            Audio.PlayDialogSound(0);
        }

        // The single-element kinds read only DialogIfo[0]. Only the girl dialogs play a model
        // motion.
        switch (m_NowLessonData.GuideKind)
        {
            case ERGuideKind.LGirlDialog:
                m_LGrilDialog.SetContextDetial(m_NowLessonData.DialogIfo[0].Context);
                m_LGrilDialog.PlayModleMotion(m_NowLessonData.MotionID);
                break;
            case ERGuideKind.MGirlDialog:
                m_MGrilDialog.SetArrowDetial(m_NowLessonData.DialogIfo[0].Arrow);
                m_MGrilDialog.SetContextDetial(m_NowLessonData.DialogIfo[0].Context);
                m_MGrilDialog.PlayModleMotion(m_NowLessonData.MotionID);
                break;
            case ERGuideKind.ArrowPingPong:
                m_ArrowPingPong.SetArrowDetial(m_NowLessonData.DialogIfo[0].Arrow);
                break;
            case ERGuideKind.ArrowLoop:
                m_ArrowLoop.SetArrowDetial(m_NowLessonData.DialogIfo[0].Arrow);
                break;
            case ERGuideKind.ArrowDialog:
                // DialogIfo needs at least as many entries as m_ArrowDialog. A slot whose
                // ContextID is 0 is hidden and left unfilled.
                for (int j = 0; j < m_ArrowDialog.Length; j++)
                {
                    m_ArrowDialog[j].gameObject.SetActive(!(m_NowLessonData.DialogIfo[j].Context.ContextID == 0));
                    if (m_ArrowDialog[j].gameObject.activeSelf)
                    {
                        m_ArrowDialog[j].SetArrowDetial(m_NowLessonData.DialogIfo[j].Arrow);
                        m_ArrowDialog[j].SetContextDetial(m_NowLessonData.DialogIfo[j].Context);
                    }
                }
                break;
        }

        // This invokes the m_Callback field rather than iCallback. OnOpenUI sets both to the same
        // delegate before starting this coroutine.
        if (m_Callback != null) { m_Callback(); }

    }

    public void HideAllComponent()
    {
        for (int i = 0; i < m_ArrowDialog.Length; i++ )
        {
            // This deactivates the shared parent of the arrow dialogs, once per element.
            m_ArrowDialog[i].gameObject.transform.parent.SetActive(false);
        }
        m_MGrilDialog.gameObject.SetActive(false);
        m_LGrilDialog.gameObject.SetActive(false);
        m_ArrowPingPong.SetActive(false);
        m_ArrowLoop.SetActive(false);

        // The alpha is set to about 1/256, which is nearly invisible but not zero.
        m_MaskCollider.color = new Color(m_MaskCollider.color.r, m_MaskCollider.color.g, m_MaskCollider.color.b, 0.0039f);

        m_DisableColider = true;
    }

    public void OnClickConfirm(GameObject iObj)
    {
        Packet tSendPacket = new Packet();
        tSendPacket.Add((byte)1);   //1.同意interactive程序 2.取消
        ClientSocket.Send(12, 2, tSendPacket);
    }

    public void OnClickCancel(GameObject iObj)
    {
        // Confirm and cancel send the same message on socket channel 12, 2, and differ only in the
        // payload byte.
        Packet tSendPacket = new Packet();
        tSendPacket.Add((byte)2);   //1.同意interactive程序 2.取消
        ClientSocket.Send(12, 2, tSendPacket);

    }

    public void OnClickColider(GameObject iObj)
    {
        CoroutineMgr.StartCoroutineEx(DealyPress());      
    }

    private IEnumerator DealyPress()
    {
        // The arrow-only kinds report the press at once. Every other kind waits
        // m_DelayPressSeconds first.
        if (m_NowLessonData.GuideKind != ERGuideKind.ArrowPingPong && m_NowLessonData.GuideKind != ERGuideKind.ArrowLoop) 
        {
            yield return new WaitForSeconds(m_DelayPressSeconds);
        }
        Singleton<RookieGuideMgr>.Inst.OnPressAnyKey(m_NowLessonData.LessonID);
    }
}
