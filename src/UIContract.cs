/*
 * Shows a contract text in a scroll view and lets the player go on to login only after agreeing.
 * On open it waits for the background's "Color" clip to finish before it fills the text. Agreement
 * comes either from ticking the check button or from a delayed scroll check once the view's local
 * y passes 7000. m_IsAgree is the shared state: both paths set it and swap the button sprites.
 * Yes_OnClick reads it to either show a message or record acceptance and start Main.ToLogin.
 */
using System.Collections;
using UnityEngine;

public class UIContract : UIController
{
    public UIButton m_Btn_Yes;
    public UIButton m_Btn_Check;
    public UILabel  m_Lab_Check;
    public Animation m_Animation_BG;
    public SpringPanel springPanel;
    public UIScrollView m_ScrollView;
    public UILabel m_Lab_ScrollView;

    public float m_LabHeight;
    public float m_Plane_Y;
    private bool m_IsAgree ;
    private bool m_IsRun;
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        m_Plane_Y = m_ScrollView.GetComponent<UIPanel>().height;//垂直區塊高度
        // The clip's length sets the delay, so the contract text appears only after the background
        // animation has played through.
        StartCoroutine(WaitForAnimation(m_Animation_BG.GetClip("Color").length));

        m_Lab_Check.text = Text.Get(407);
    }

    IEnumerator WaitForAnimation(float iTime)
    {
        yield return new WaitForSeconds(iTime);
        ShowWord();
    }

    public void ShowWord()
    {
        m_Lab_ScrollView.text = Data.Inst.FTP_Word[0];
    }

    public void Yes_OnClick()
    {
        // Without agreement nothing proceeds: past the 7000 threshold the player gets message 414,
        // otherwise message 2212.
        if(m_IsAgree == false)
        {
            if (m_ScrollView.transform.localPosition.y > 7000)
            {
                UIs.AddCenterMessage(Text.Get(414), false);
            }
            else
            {
                UIs.AddCenterMessage(Text.Get(2212), false);
                return;
            }
        }
        else
        {
            Setting.Inst.acceptedContract = true;
            CoroutineMgr.StartCoroutineEx(Main.ToLogin());
        }
    }

    public void Check_OnClick()
    {
        if (m_IsAgree == false)
        {
            m_Btn_Check.normalSprite = "button_015";
            m_Btn_Check.hoverSprite = "button_015";
            m_Btn_Check.pressedSprite = "button_015";
            m_IsAgree = true;
            m_Btn_Yes.normalSprite = "button_004_N";
        }
        else
        {
            m_Btn_Check.normalSprite = "button_048";
            m_Btn_Check.hoverSprite = "button_048";
            m_Btn_Check.pressedSprite = "button_048";
            m_IsAgree = false;
            m_Btn_Yes.normalSprite = "button_4or5_D";
        }
    }

    public void ScrollView_OnRelease()
    {
        // m_IsRun lets only one check be pending at a time; releases during the one-second wait
        // are ignored until GetScrollViewPos clears the flag.
        if (m_IsRun == false)
        {
            StartCoroutine(OnCheckPos(1f));
            m_IsRun = true;
        }
    }
    IEnumerator OnCheckPos(float iTime)
    {
        yield return new WaitForSeconds(iTime);
        GetScrollViewPos();
    }

    private void GetScrollViewPos()
    {
        // Scrolling past 7000 counts as agreement and sets the same sprites Check_OnClick uses;
        // below it, the Yes sprite just follows the current m_IsAgree.
        if (m_ScrollView.transform.localPosition.y > 7000)
        {            
            m_Btn_Yes.GetComponent<UIButton>().normalSprite = "button_004_N";
            m_Btn_Check.normalSprite = "button_015";
            m_Btn_Check.hoverSprite = "button_015";
            m_Btn_Check.pressedSprite = "button_015";
            m_IsAgree = true;
        }
        else
        {
            if(m_IsAgree == false)
                m_Btn_Yes.GetComponent<UIButton>().normalSprite = "button_4or5_D";
            else m_Btn_Yes.GetComponent<UIButton>().normalSprite = "button_004_N";
        }
        m_IsRun = false;
    }
}
