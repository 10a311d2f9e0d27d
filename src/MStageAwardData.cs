/*
 * Animates one experience bar on the quick-battle result screen, for either the player level or
 * one hero, and can show that hero's 2D model. InitData reads the starting level and experience
 * from Role and stores the gained amount. Show(true) then lets Update move the gain into the bar
 * over about 1.8 seconds, carrying overflow into new levels, playing tick and level-up sounds and
 * firing the level-up callback at most once. Init3D and DestoryModel load or remove the hero model
 * through the m_ModelID setter.
 */
using UnityEngine;

/// <summary>
/// 快速戰鬥.結算畫面.每個獎勵類型
/// 動畫撥放
/// </summary>
public class MStageAwardData : MonoBehaviour
{
    public enum EType
    {
        Player,//玩家等級
        Warrior,//武將
    }
    #region static
    const ushort ScoreTick_SoundEffect = 3042;		// 數字滾動音效
    const float ScoreTick_EffectSpacing = 0.1f;	// 音效播放時間

    public delegate void EventCallback();
    /// <summary>
    /// 宣告 EventCallback .
    /// </summary>
    EventCallback m_CallBack_LvUp;
    #endregion
    
    [SerializeField]
    UILabel m_Label_Lv;           //現在等級
    [SerializeField]
    UILabel m_Label_Name;           //君主/某武將

    [SerializeField]
    UILabel m_Label_ExpPercent;   //當前經驗百分比

    [SerializeField]
    UISlider m_Slider;            //現在經驗

    [SerializeField]
    EType m_Type;

    ushort m_ID;
    ushort Lv;
    /// <summary>
    /// Index into lvData whose row gives the experience needed to pass the current level: the next
    /// level while below the table size, otherwise the level itself.
    /// </summary>
    ushort m_DataLv;
    float m_CurExp;
    /// <summary>
    /// The gain still to be added; m_TotleExp keeps the full gain so each frame's step stays
    /// proportional to it.
    /// </summary>
    float m_ExtraExp;
    float m_MaxExp;//當前等級所需經驗
    float m_TurnPercent;          //設定跑的時間
    float m_TotleExp;
    float m_AddExp;

    bool m_IsShow = false;
    

    #region 模型
    [SerializeField]
    GameObject m_ModelRoot;
    Appearance m_Appearance;
    ModelController m_ModelController;
    byte m_Star;
    ushort ModelID;
    #endregion

    float m_Timer;
    float m_Effect_Z = -200f;

    ushort m_Lv
    {
        get
        {
            return Lv;
        }
        // Every assignment, including m_Lv++ in Update, clamps the level to lvData.Count and
        // rewrites the level label.
        set
        {
            Lv = value;

            //不超過等級資料上限
            if (Lv > Singleton<Data>.Inst.lvData.Count)
            {
                Lv = (ushort)Singleton<Data>.Inst.lvData.Count;
            }

            m_Label_Lv.text = Text.Get(2160) + Lv;
          
        }
    }

    /// <summary>
    /// 武將ID
    /// </summary>
    public ushort m_ModelID
    {
        get
        {
            return ModelID;
        }
        // A positive ID builds the Appearance and the ModelController only once, refreshes the
        // data index and star, and starts the 2D idle body load as a coroutine. Setting 0 clears
        // and destroys a loaded model, and does nothing more when no model is loaded.
        set
        {
            ModelID = value;

            if (ModelID > 0)
            {
                if (m_Appearance == null)
                {
                    m_Appearance = new Appearance(0, EModelKind.Hero, ModelID);
                }
                m_Appearance.m_DataIndex = ModelID;
                // The star is read here, so callers set m_Star before assigning the ID.
                m_Appearance.star = m_Star;

                if (m_ModelController == null)
                {
                    m_ModelController = m_ModelRoot.AddComponent <ModelController>();
                }

                m_ModelController.enabled = true;

                CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(
                    m_ModelRoot.transform,
                    m_Appearance,
                    EModelUseKind.User2D,
                    EModelMotionKind.Idle,
                    1f));
            }
            else if (ModelID == 0 && m_ModelController != null && m_ModelController.m_Model != null)
            {
                ModelID = 0;
                m_ModelController.Clear();
                m_ModelController.enabled = false;
                Destroy(m_ModelController.m_Model);
            }
        }
    }

    void Update()
    {
        //經驗移動
        if (m_IsShow)
        {
            // Each frame's step is the full gain times deltaTime/1.8, capped by what remains, so
            // any gain takes about 1.8 seconds; for example, a gain of 900 at 60 fps moves about
            // 8.3 per frame.
            m_TurnPercent = Time.deltaTime / 1.8f;                    //跑一個特定秒數
            m_AddExp = Mathf.Min(m_TotleExp * m_TurnPercent, m_ExtraExp);       //每秒可跑多少
            m_ExtraExp -= m_AddExp;                                             //額外值一直減少
            m_CurExp += m_AddExp;                                               //現在值，跑滿

            #region 計音效
            // The tick sound plays at most once per 0.1 seconds of animation, not once per frame.
            m_Timer += Time.deltaTime;
            if (m_Timer > ScoreTick_EffectSpacing)
            {
                m_Timer = 0;
                Audio.PlaySound(ScoreTick_SoundEffect);
            }
            #endregion
            //當現在值大於，當前等級經驗
            if (m_CurExp >= m_MaxExp)
            {
                //武將等級不可超過玩家等級
                if ((m_Type == EType.Warrior && m_Lv + 1 > Singleton<Role>.Inst.roleData.level) || m_Lv >= Singleton<Data>.Inst.lvData.Count)
                {
                    m_CurExp = m_MaxExp;
                }
                else
                {
                    if (m_CallBack_LvUp != null)
                    {
                        m_CallBack_LvUp();
                        m_CallBack_LvUp = null;
                    }

                    Audio.PlaySound(ePublicSE.eUI_UpLevel);

                    if (m_Type == EType.Warrior)
                    {
                        Effect.Play(5, false, 5, transform, new Vector3(-63, 52, m_Effect_Z), Vector3.zero);
                    }

                    // Overflow carries into the new level: for example, 120 against a requirement
                    // of 100 leaves 20. Only one level is gained per frame, so a larger carry is
                    // handled on later frames.
                    m_CurExp -= m_MaxExp;                  //丟到下一級等紀錄將目前經驗扣掉下一經驗擴進來
                    m_Lv++;
                    // At the table's top level m_DataLv is not advanced; it already equals the new
                    // level there, so the requirement comes from that level's own row.
                    if (m_Lv < Singleton<Data>.Inst.lvData.Count)
                    {
                        m_DataLv = (ushort)(m_Lv + 1);
                    }
                    if (m_Type == EType.Player)
                    {
                        m_MaxExp = Singleton<Data>.Inst.lvData[m_DataLv].m_RequireExp;  //換掉當前的等級需求
                    }
                    else
                    {
                        m_MaxExp = Singleton<Data>.Inst.lvData[m_DataLv].m_KnightExp;
                    }
                }
            }

            // The last step is limited to the remaining gain, so the total added matches the gain
            // exactly.
            if (m_ExtraExp <= 0)                                                //如果額外經驗即將用盡
            {
                m_CurExp -= Mathf.Abs(m_ExtraExp);
                // The remaining gain is reset to the full amount and the animation stops. A gain
                // of 0 ends on the first frame.
                m_ExtraExp = m_TotleExp;                                        //丟回最大
                m_IsShow = false;
            }

            if (m_Lv >= Consts.Role_LvMax)
            {
                m_CurExp = 0f;
            }

            m_Slider.value = m_CurExp / m_MaxExp;                              //1/2 = 0.5
            if (m_Slider.value > 0.9999f)                           //滿到.00279的時候會變1，超過會顯示進度條滿條
            {
                m_Slider.value = 0.9999f;
                // Only an exact match with the requirement shows a full bar, so a value just short
                // of full reads 99.99 rather than 100.
                if (m_CurExp == m_MaxExp)
                {
                    m_Slider.value = 1f;
                }
            }

            // When the bar is full the format string is empty, so the label reads "100 %" with no
            // decimals; otherwise it shows two decimals, as in "45.67 %" for 0.4567.
            m_Label_ExpPercent.text = (m_Slider.value * 100f).ToString(m_CurExp == m_MaxExp ? string.Empty : "F2") + " %";
        }
    }

    #region 3D
    public void Init3D(byte iIndex)
    {
        // An empty hero slot (ID 0) leaves the model untouched.
        InfoTmpData info = Singleton<Role>.Inst.m_WarriorInfoAy[iIndex];
        if (info.m_NpcID > 0)
        {
            // The star is set first because the m_ModelID setter copies m_Star into the
            // Appearance.
            m_Star = info.m_Star;
            m_ModelID = info.m_NpcID;
        }
    }
    #endregion

    #region 接收初始化(主角 / 武將)
    public void InitData(byte iIndex, uint iExtraExp, EventCallback iCallBack = null)
    {
        // Both start at the full gain: Update drains m_ExtraExp, while m_TotleExp sets the step
        // size.
        m_ExtraExp = iExtraExp;
        m_TotleExp = iExtraExp;

        bool isMax = false;

        if (m_Type == EType.Player)
        {
            m_ID = 0;
            // The player bar shows no model, so any loaded one is removed.
            m_ModelID = 0;
            m_CurExp = Singleton<Role>.Inst.m_PlayerInfo.m_Exp;    //存起來現在經驗值
            m_Lv = Singleton<Role>.Inst.m_PlayerInfo.m_Lv;         //存起來現在等級數
            Extension.SetActive(m_Label_ExpPercent, true);
            // Below the top level, the requirement comes from the next level's row. At the top
            // level it uses the current row, the bar starts full, and no level-up callback is
            // kept.
            if (m_Lv < Singleton<Data>.Inst.lvData.Count)          //如果現在等級小於等級資料長度
            {
                m_DataLv = (ushort)(m_Lv + 1);                     //資料拿下一級的
                m_MaxExp = Singleton<Data>.Inst.lvData[m_DataLv].m_RequireExp;
            }
            else
            {
                m_DataLv = m_Lv;
                m_MaxExp = Singleton<Data>.Inst.lvData[m_DataLv].m_RequireExp;
                m_CurExp = m_MaxExp;
                isMax = true;
            }

            //若為滿等級時不執行CallBack
            if (iCallBack != null && !isMax)
            {
                m_CallBack_LvUp = iCallBack;
            }
        }
        else if (m_Type == EType.Warrior)
        {
            InfoTmpData info = Singleton<Role>.Inst.m_WarriorInfoAy[iIndex];
            // An empty slot hides the whole bar object; heroes use m_KnightExp instead of
            // m_RequireExp.
            if (info.m_NpcID > 0)
            {
                gameObject.SetActive(true);
                m_Label_Name.text = WarriorUtil.NpcName(Singleton<Warrior>.Inst.GetWarriorByID(info.m_NpcID));
                m_CurExp = info.m_Exp;
                m_Lv = info.m_Lv;

                Extension.SetActive(m_Label_ExpPercent, true);
                if (m_Lv < Singleton<Data>.Inst.lvData.Count)
                {
                    m_DataLv = (ushort)(m_Lv + 1);
                    m_MaxExp = Singleton<Data>.Inst.lvData[m_DataLv].m_KnightExp;
                }
                else
                {
                    m_DataLv = m_Lv;
                    m_MaxExp = Singleton<Data>.Inst.lvData[m_DataLv].m_KnightExp;
                    m_CurExp = m_MaxExp;
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        Audio.PlaySound(ePublicSE.eUI_RateScroll);
    }
    #endregion

    #region 開始演算(亮條條)
    /// <summary>
    /// 開始播放經驗條
    /// </summary>
    /// <param name="iActive"></param>
    public void Show(bool iActive)
    {
        // Passing false pauses Update's animation where it stands; passing true resumes it with
        // the remaining gain.
        m_IsShow = iActive;
    }
    #endregion

    public void DestoryModel()
    {
        // Going through the setter with 0 destroys a loaded model.
        m_ModelID = 0;
    }

    public void ShowEffect()
    {
        // Uses the same effect and offset that Update plays for a hero level-up.
        Effect.Play(5, false, 5, transform, new Vector3(-63, 52, m_Effect_Z), Vector3.zero);
    }
}
