/*
 * Builds a pop-up hint with recovery timers for physical and energy points, and a cash summary for
 * the alchemy kind. RecoverHintTime turns the server restore times held by Role into second
 * counts. MInterfaceHint fills the hint labels from those counts and from Role, Mall and
 * Buy_interface data. ShowTimeHint is the single entry point: it remembers the kind, and Update
 * calls it again with that kind about once a second so the countdowns keep moving. OnClickClose
 * hides the hint and turns the two labels back on that ShowAurea switched off.
 */
using UnityEngine;

public class RecoverHintTime : Singleton<RecoverHintTime>
{
    public int m_Physical;
    public int m_Energy;
    /// <summary>
    /// Shared scratch value that both timer getters overwrite on every read, so it only ever holds
    /// the last difference computed.
    /// </summary>
    private System.TimeSpan m_TransSecond;

    public int PhysicalTime
    {
        get
        {
            // Seconds until the next physical point. The cast to int drops the fractional part, so
            // 12.9 seconds reads as 12.
            m_TransSecond = Singleton<Role>.Inst.physicalRestoreTime - Singleton<Role>.Inst.serverDateTime;
            return (int)m_TransSecond.TotalSeconds;
        }
    }
    public int EnergylTime
    {
        get
        {
            m_TransSecond = Singleton<Role>.Inst.energyRestoreTime - Singleton<Role>.Inst.serverDateTime;
            return (int)m_TransSecond.TotalSeconds;
        }
    }

    public int PhysicalAllTime
    {
        get
        {
            // The point already counting down is covered by PhysicalTime, so only the points after
            // it are added at 300 seconds each. With limit 100, physical 95 and 120 seconds left,
            // the result is 4 * 300 + 120 = 1320.
            int _DiffenceNum = Singleton<Role>.Inst.roleData.physicalLimit - Singleton<Role>.Inst.roleData.physical - 1;
            _DiffenceNum *= 300;
            return _DiffenceNum += PhysicalTime;
        }
    }
    public int EnergyAllTime
    {
        get
        {
            // Same shape as PhysicalAllTime, but each further missing energy point is counted as
            // 600 seconds.
            int _DiffenceNum = Singleton<Role>.Inst.roleData.energyLimit - Singleton<Role>.Inst.roleData.energy - 1;
            _DiffenceNum *= 600;
            return _DiffenceNum += EnergylTime;
        }
    }
}

public class MInterfaceHint : MonoBehaviour {
    public GameObject m_TimeHintObj;
    public GameObject m_HintBox;
    public UILabel m_TypeEx;                           //系統提示內容前贅字
    public UILabel m_RecoverTime;                      //回復時間
    public UILabel m_AllRecoverTime;                   //全部回滿時間
    public UILabel m_BuyTime;                          //剩餘次數
    private float m_CountTime;
    private EUISell e_EnumKind;
    private int m_DiffenceNum;
    private bool m_IsSaveSendProtocol;        //UIReset時save recharge


    public void ShowTimeHint(EUISell ieKind)
    {
        // The timer object is switched on before the check below, so an unknown kind still shows
        // it while leaving the box and labels as they were.
        m_TimeHintObj.SetActive(true);

        e_EnumKind = ieKind;
        // Every branch below and m_LastAndTotalTimes index uiConsumer by this kind, so kinds with
        // no entry stop here.
        if (!Singleton<Mall>.Inst.uiConsumer.ContainsKey(e_EnumKind))
            return;
        // Clearing this flag means the next Update refreshes again only once a second has passed.
        m_IsSaveSendProtocol = false;

        switch (ieKind)
        {
            case EUISell.BuyPhysical:
                ShowPhysical(e_EnumKind);
                break;
            case EUISell.BuyEnergy:
                ShowEnergy(e_EnumKind);
                break;
            case EUISell.BuyAlchemy:
                ShowAurea();
                break;
        }
        m_HintBox.SetActive(true);
    }

    private void ShowPhysical(EUISell ieKind)
    {
        m_TypeEx.text = Text.Get(2179);

        // The remaining-purchase label is shown only while physical is below its limit.
        m_BuyTime.gameObject.SetActive(Singleton<Role>.Inst.roleData.physical < Singleton<Role>.Inst.roleData.physicalLimit);

        //武令旗已達上限
        if (Singleton<Role>.Inst.roleData.physical >= Singleton<Role>.Inst.roleData.physicalLimit)
        {
            m_RecoverTime.text = Text.Get(2183);
            // At the cap there is no countdown, so the all-recover label shows the purchase count
            // instead.
            m_AllRecoverTime.text = Text.Get(2182) + m_LastAndTotalTimes(ieKind);
        }
        else
        {
            // Repeats the sum in RecoverHintTime.PhysicalAllTime: the next point's seconds plus
            // 300 for each point after it.
            m_DiffenceNum = Singleton<Role>.Inst.roleData.physicalLimit - Singleton<Role>.Inst.roleData.physical - 1;
            m_DiffenceNum *= 300;
            int _iTime = Singleton<RecoverHintTime>.Inst.PhysicalTime;
            m_RecoverTime.text = Text.Get(2180) + m_TimeString(_iTime);
            m_AllRecoverTime.text = Text.Get(2181) + m_TimeString(_iTime + m_DiffenceNum);

            m_BuyTime.text = Text.Get(2182) + m_LastAndTotalTimes(ieKind);
        }
    }

    private void ShowEnergy(EUISell ieKind)
    {
        m_TypeEx.text = Text.Get(2184);

        m_BuyTime.gameObject.SetActive(Singleton<Role>.Inst.roleData.energy < Singleton<Role>.Inst.roleData.energyLimit);

        //精力已達上限
        if (Singleton<Role>.Inst.roleData.energy >= Singleton<Role>.Inst.roleData.energyLimit)
        {
            m_RecoverTime.text = Text.Get(2188);
            m_AllRecoverTime.text = Text.Get(2182) + m_LastAndTotalTimes(ieKind);
        }
        else
        {
            m_DiffenceNum = Singleton<Role>.Inst.roleData.energyLimit - Singleton<Role>.Inst.roleData.energy - 1;
            // Each further energy point is counted as 600 seconds, matching
            // RecoverHintTime.EnergyAllTime.
            m_DiffenceNum *= 600;
            int _iTime = Singleton<RecoverHintTime>.Inst.EnergylTime;
            m_RecoverTime.text = Text.Get(2185) + m_TimeString(_iTime);
            m_AllRecoverTime.text = Text.Get(2186) + m_TimeString(_iTime + m_DiffenceNum);

            m_BuyTime.text = Text.Get(2187) + m_LastAndTotalTimes(ieKind);
        }
    }

    /// <summary>
    /// Shows two cash balances from roleData in place of timers. It hides the all-recover and
    /// purchase labels, which OnClickClose turns back on.
    /// </summary>
    public void ShowAurea()
    {
        m_TypeEx.text = string.Format(Text.Get(621121), Singleton<Role>.Inst.roleData.DepositCash);
        m_RecoverTime.text = string.Format(Text.Get(621122), Singleton<Role>.Inst.roleData.HandselCash);

        m_TimeHintObj.SetActive(true);
        m_HintBox.SetActive(true);

        m_AllRecoverTime.gameObject.SetActive(false);
        m_BuyTime.gameObject.SetActive(false);
    }

    /// <summary>
    /// Splits a second count into "hh:mm:ss". For example, 3725 gives 1 hour, 125 % 3600 / 60 = 2
    /// minutes and 3725 - 3720 = 5 seconds, so "01:02:05". Hours do not wrap, so 90000 gives
    /// "25:00:00".
    /// </summary>
    private string m_TimeString(int iTime)
    {
        int _iHour = iTime / 3600;
        int _iMin = (iTime % 3600) / 60;
        int _iSec = iTime - (_iHour * 3600 + _iMin * 60);

        return string.Format("{0:00}:{1:00}:{2:00}", _iHour, _iMin, _iSec);
    }

    private string m_LastAndTotalTimes(EUISell ieKind)
    {
        // The total comes from Buy_interface. Subtracting the count used so far from uiConsumer
        // gives the number left, so a total of 5 with 2 used gives "3/5".
        byte _iTimes = Singleton<Buy_interface>.Inst.m_BuyTimes(ieKind);
        byte _iCountTime = (byte)(_iTimes - Singleton<Mall>.Inst.uiConsumer[ieKind].count);

        return _iCountTime + "/" + _iTimes;
    }

    public void OnClickClose()
    {
        m_TimeHintObj.SetActive(false);
        m_HintBox.SetActive(false);

        m_AllRecoverTime.gameObject.SetActive(true);
        m_BuyTime.gameObject.SetActive(true);
    }

    void Update()
    {
        m_CountTime += Time.deltaTime;

        // The label refresh runs when more than a second has built up, or at once when the save
        // flag is set and Buy_interface is not resetting. Resetting the counter restarts the
        // one-second wait.
        if (m_CountTime > 1f || ((!Singleton<Buy_interface>.Inst.m_IsUIReset) && (m_IsSaveSendProtocol)))
        {
            m_CountTime = 0;
            ShowTimeHint(e_EnumKind);
        }
    }
}
