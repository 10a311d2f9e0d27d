/*
 * Lets the player choose a resource download type, and picks one automatically after a countdown.
 * Opening resets the counter to 30 and calls Invoke_InverseTime every second. A toggle click
 * stores the choice in m_DLType, and OnClickOK writes it to Setting and closes the box.
 */
using UnityEngine;

public class UIDLBox : UIController
{
    private const int InverseTime = 30;

    [SerializeField]
    private UILabel m_Label_Title;
    [SerializeField]
    private UILabel m_Label_Sample;
    [SerializeField]
    private UILabel m_Label_Normal;
    [SerializeField]
    private UILabel m_Label_Full;
    [SerializeField]
    private UILabel m_Label_Time;
    [SerializeField]
    private UILabel m_Label_CD;
    [SerializeField]
    private UILabel m_Label_OK;

	private EBundleDLType m_DLType;
	
    private Color32 SelectColor = new Color32(255, 142, 0, 255);
    private Color32 NormalColor = new Color32(224, 222, 186, 255);

    [SerializeField]
    private UILabel[] m_LabelCheckAy = new UILabel[3];
    [SerializeField]
    private UISprite[] m_SpriteCheckAy = new UISprite[3];

    private int m_CurTime = InverseTime;

    protected override void OnLoadComplete()
    {
		m_Label_Title.text = "資源下載";
		m_Label_Sample.text = "分段下載,大約需要8~13分鐘";
		m_Label_Normal.text = "國語語音完整下載,約需12~17分鐘[a864ff](推薦)[-]";
		m_Label_Full.text = "台語語音完整下載,約需15~20分鐘[FFBE00](推爆)[-]";

        m_Label_CD.text = "秒後自動下載";
        m_Label_OK.text = "確定";
        base.OnLoadComplete();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        m_CurTime = InverseTime;
        m_Label_Time.text = m_CurTime.ToString();
        InvokeRepeating("Invoke_InverseTime", 1, 1);
    }

    private void Invoke_InverseTime()
    {
        m_CurTime--;

		// The label reads 30 at open and 0 after thirty ticks. The thirty-first tick takes it to
		// -1, cancels the timer and confirms.
		if (m_CurTime < 0) {
			CancelInvoke("Invoke_InverseTime");
			OnClickOK ();
		}
		m_Label_Time.text = m_CurTime.ToString ();
    }
	
	public void OnClickToggle(GameObject iObj)
	{
		// The index is the third underscore-separated part of the clicked object's name, so
		// "Toggle_Type_2" gives 2. A name with fewer than three parts throws an
		// IndexOutOfRangeException.
		int _Idx = StringUtil.ToInt(iObj.name.Split('_')[2]);
		for(int i = 0; i < 3; i++)
		{
			m_SpriteCheckAy[i].SetActive(i == _Idx);
            m_LabelCheckAy[i].fontSize = i == _Idx ? 22 : 18;
            m_LabelCheckAy[i].color = i == _Idx ? SelectColor : NormalColor;
		}
		m_DLType = (EBundleDLType)(byte)_Idx;
	}
	
	public void OnClickOK()
	{
		// Max falls back to Sample, and Full also sets the sound language to Minnan.
		if(m_DLType == EBundleDLType.Max)
		{
			Setting.Inst.SelectDLType = EBundleDLType.Sample;
		}
		else
		{
			Setting.Inst.SelectDLType = m_DLType;
            if (m_DLType == EBundleDLType.Full) Setting.Inst.SoundLanguage = ELanguage.Minnan;
		}		

		UIs.CloseUI<UIDLBox>();
	}
}
