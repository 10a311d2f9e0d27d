/*
 * Plays the short win or lose effect shown before the result screen, then notifies its opener.
 * Opening sets Wait, which moves to EffectFadeIn after 2 seconds. EffectFadeIn shows the matching
 * effect object, plays sounds and runs the background alpha tween for 3.5 seconds, then moves to
 * End. End calls the stored callback, about 5.5 seconds after opening.
 */
using UnityEngine;

public class UIStageAwardAct : UIController
{
    private const float ShowEffTime = 3.5f;

    private enum EState
    {
        None,
        Wait,
        EffectFadeIn,
        End
    }
    #region Var
    [SerializeField]
    TweenAlpha m_TweenA_EffBG;

    [SerializeField]
    GameObject[] m_EffectsAy = new GameObject[2];

    #endregion
    #region LogicVar
    bool m_IsWin;
    public delegate void EndCallBack();
    /// <summary>
    /// Invoked once in the End state. If the opener passed no callback, nothing is called.
    /// </summary>
    EndCallBack m_EndCallBack;

    /// <summary>
    /// Counts DelayAudio runs. It is reset on each win effect, so the delayed sound plays once.
    /// </summary>
    byte m_DelayCount;
    #endregion

    private EState m_State
    {
        get
        {
            return State;
        }
        set
        {
            State = value;
            switch (State)
            {
                case EState.Wait:
                    // Each state schedules the next through a named Invoke, and each handler
                    // cancels its own name before switching.
                    Invoke("Wait", 2f);
                    break;
                case EState.EffectFadeIn:
                    Invoke("EffectEnd", ShowEffTime);

                    if (m_IsWin)
                    {
                        // Index 0 is the lose effect and index 1 the win effect.
                        m_EffectsAy[0].SetActive(false);
                        m_EffectsAy[1].SetActive(true);

                        Audio.PlaySound(3006, null, 0f);

                        m_DelayCount = 0;
                        //給特效動畫時間，之後撥放勝利音效
                        Invoke("DelayAudio", 1f);
                    }
                    else
                    {
                        m_EffectsAy[0].SetActive(true);
                        m_EffectsAy[1].SetActive(false);

                        Audio.PlaySound(3037, null, 0f);
                    }

                    // The background tween lasts as long as the effect and restarts from its
                    // beginning each time.
                    m_TweenA_EffBG.duration = ShowEffTime;
                    m_TweenA_EffBG.ResetToBeginning();
                    m_TweenA_EffBG.Play();
                    break;
                case EState.End:
                    if (m_EndCallBack != null)
                        m_EndCallBack();
                    break;
                default:
                    break;
            }
        }
    }

    private EState State = EState.None;

    protected override void OnOpenUI(bool iCallByPrevius, object[] iParamList)
    {
        // Nothing starts with an empty parameter array, and base.OnOpenUI is then not called.
        // Parameter 0 is the win flag and parameter 1 the optional callback.
        if (iParamList.Length > 0)
        {
            m_IsWin = (bool)iParamList[0];

            if (iParamList.Length > 1)
            {
                m_EndCallBack = (EndCallBack)iParamList[1];
            }

            m_State = EState.Wait;

            // Both effects stay hidden during the wait.
            m_EffectsAy[0].SetActive(false);
            m_EffectsAy[1].SetActive(false);

            base.OnOpenUI(iCallByPrevius, iParamList);
        }
    }

    //ui關掉前
    protected override bool OnCloseUI(object[] iParamList)
    {
        m_EffectsAy[0].SetActive(false);
        m_EffectsAy[1].SetActive(false);

        return base.OnCloseUI(iParamList);
    }

    private void Wait()
    {
        CancelInvoke("Wait");
        m_State = EState.EffectFadeIn;
    }

    private void EffectEnd()
    {
        CancelInvoke("EffectEnd");
        m_State = EState.End;
    }

    private void DelayAudio()
    {
        Audio.PlaySound(3005, null, 0f);
        m_DelayCount++;
        // The count reaches 1 on the first run, so any further pending call is cancelled.
        if (m_DelayCount >= 1)
            CancelInvoke("DelayAudio");
    }
}
