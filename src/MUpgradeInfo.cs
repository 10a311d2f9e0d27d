/*
 * Drives the hero rank-upgrade panel. It reads a hero's static data and saved star, works out the
 * current and next rank, and fills from them two stat columns, the God-tier model preview, the
 * shard progress and the upgrade button. A click checks shards and money locally before sending
 * the upgrade request to the server. The server's success reply plays an effect, reloads the model
 * and redraws the panel from the save data. The panel opens and closes through its UIRoleMoreInfo
 * owner, whose role ID, star and popup history it reads and writes, and Init runs once before the
 * first display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MUpgradeInfo : MonoBehaviour
{
    /// <summary>
    /// Widgets for one stat column. The panel keeps one instance for the current rank and one for
    /// the next, and SetSingleEvolutionStats fills both.
    /// </summary>
    [Serializable]
    public class EvolutionStats
    {
        public UILabel                  m_LabelRank;
        public UILabel[]                m_LabelBaseAttributes;
        public UILabel[]                m_LabelLeaderSkill;

        public GameObject               m_StatSkillObj;

    }

    /// <summary>
    /// Values 1 to 5 equal the saved star, so a star casts straight to a rank. MAX is one past
    /// Legend and marks the next-rank column as having no further rank.
    /// </summary>
    private enum EUpgradeRank
    {
        NonSet = -1,
        Normal = 1,
        Good = 2,
        Nonpareil = 3,
        God = 4,
        Legend = 5,
        MAX = 6,
    }

    // LeaderSkill
    private const int                   m_LeaderSkillMax = 2;
    // 效果參數
    private const ushort                Upgrade_EffectID = 5;
    private const float                 Upgrade_Effect_Length = 1.5f;
    private const float                 Upgrade_Effect_ScaleRatio = 0.2f;
    private const byte                  Upgrade_Effect_SortOrder = 3;
    private const ushort                Upgrade_EffectSound = 10016;       // 10016 - 升級成功

    // 名稱(Label)
    public UILabel                       [] m_LabelRankFull;
    // 背景物件
    public GameObject                       [] m_RankFullBgObj;
    
    public UILabel                          m_LabelEvolutionRequire;            // UI卡片.升至下一階段需要俠客令

    public UIProgressBar                    m_ProgressBar;
    public EvolutionStats                   m_CurrentHeroStats;                 // UI卡片.特殊技
    public EvolutionStats                   m_EvolutionHeroStats;               // UI卡片.特殊技

    public UIButton                         m_EvolutionButton;
    public UILabel                          m_LabelEvolutionBtn;
    public UILabel                          m_LabelShardRequire;                // UI卡片.升階碎片不足訊息
    public UISprite                         m_SpriteMoneyIcon;
    public UILabel                          m_LabelMoneyRequire;

    public GameObject                       m_UpgradeEffectObj;

    public UILabel                          m_LabelGodTierNotice;
    public Transform                        m_GodTierModelTrans;
    private ModelController                 m_ModelController;
    public UILabel                          m_LabelBannerWord;                  // UI卡片.顯示職業屬性與傭兵軍原力上限
    public GameObject                       m_LegendTierBanner;                 // UI卡片.顯示俠客降世的訊息
    public UISprite                         m_SpriteUnknowTier;

    /// <summary>
    /// Both tables are indexed by rank minus one: how many leader-skill labels a rank fills, and
    /// where its first entry starts in HeroData.CaptainEffect. God (index 3) shows entries 3 and 4,
    /// Legend (index 4) shows 5 and 6, and each lower rank shows one entry.
    /// </summary>
    private readonly int[]                  m_LeaderSkillCount = new int[] { 1, 1, 1, 2, 2 };
    private readonly int[]                  m_LeaderSkillIndex = new int[] { 0, 1, 2, 3, 5 };
    // 效果位置
    private readonly Vector3                Upgrade_Effect_Pos = new Vector3(0f, -200f, -450f);
    // Label漸層顏色
    private readonly Color                  NoticeLabel_GradientTopColor = new Color32(252, 225, 98, 255);
    private readonly Color                  NoticeLabel_GradientBotColor = new Color32(255, 255, 255, 255);
    // “俠客降世”橫幅
    private readonly Vector3                LegendTierBanner_RightPos = new Vector3(315f, -210f, 0f);
    private readonly Vector3                LegendTierBanner_LeftPos = new Vector3(-315f, -210f, 0f);
    /// <summary>
    /// Set by Init so that Init_UI runs only once per component.
    /// </summary>
    private bool                            m_IsInit;

    public UIRoleMoreInfo                   m_UIRoleMoreInfo;

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        if (m_IsInit)
        {
            return;
        }

        Init_UI();
        
        m_IsInit = true;
        D.Log("Hero Upgrade Init().");
    }
    /// <summary>
    /// Sets the fixed texts and the gradient of the notice label; it is reached only through Init.
    /// </summary>
    private void Init_UI()
    {
        // 設定文字
        m_LabelGodTierNotice.text = Text.Get(2292);     // 這裡是左右標，如果顯示的英雄有傑出以上的階位，會顯示Label;
        m_LabelGodTierNotice.gradientTop = NoticeLabel_GradientTopColor;
        m_LabelGodTierNotice.gradientBottom = NoticeLabel_GradientBotColor;
        m_LabelBannerWord.text = Text.Get(2293);        // 顯示職業屬性與傭兵軍原力上限
    }

    #region Display
    /// <summary>
    /// 顯示目前的升階資料.
    /// </summary>
    public void DisplayCurrentHeroUpgrade()
    {
        // The role ID is narrowed to a byte here, while the click handler narrows the same ID to
        // ushort.
        byte _HeroID = (byte)m_UIRoleMoreInfo.m_RoleID;
        D.Log("顯示目前的俠客資料, 俠客ID : " + _HeroID);
        DisplayHeroUpgrade(_HeroID);
    }
    /// <summary>
    /// 顯示指定俠客的升階資料. (通常是用在UI卡片上)
    /// </summary>
    /// <param name="iHeroID"></param>
    public void DisplayTargetHeroUpgrade(byte iHeroID)
    {
        D.Log("顯示指定的俠客資料, 俠客ID : " + iHeroID);
        DisplayHeroUpgrade(iHeroID);
    }
    /// <summary>
    /// 顯示俠客升階的更新
    /// </summary>
    /// <param name="iHeroID"></param>
    public void DisplayHeroUpgrade(byte iHeroID)
    {
        HeroData _HeroData = Singleton<Data>.Inst.m_HeroData[iHeroID];
        WarriorSaveData _WarriorSave = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iHeroID));
        D.Log("DisplayHeroUpgrade, _WarriorSave.star : " + _WarriorSave.star);

        // Worked ranks: star 3 gives Nonpareil now and God next, star 4 gives God and Legend, and
        // star 5 gives Legend and MAX.
        EUpgradeRank _CurrHeroRank = (EUpgradeRank)_WarriorSave.star;
        bool _IsCurrRankLegend = (_CurrHeroRank == EUpgradeRank.Legend);
        EUpgradeRank _NextHeroRank = (EUpgradeRank)((_IsCurrRankLegend) ? (int)EUpgradeRank.MAX : _WarriorSave.star + 1);
        bool _IsNextRankLegend = (_NextHeroRank == EUpgradeRank.Legend);

        if (_IsCurrRankLegend)
        {
            _CurrHeroRank = EUpgradeRank.Legend;
        }

        // Only reachable from star 4, where it leaves the next rank at Legend.
        if (_IsNextRankLegend)
        {
            _NextHeroRank = (_IsCurrRankLegend) ? EUpgradeRank.MAX : EUpgradeRank.Legend;
        }

        D.Log("Hero ID : " + _HeroData.ID);
        D.Log("CurrHeroRank : " + _CurrHeroRank);
        D.Log("NextHeroRank : " + _NextHeroRank);

        // 設置升階後的屬性資訊
        SetSingleEvolutionStats(ref m_CurrentHeroStats, _HeroData, _CurrHeroRank, false);        // 不顯示綠色
        SetSingleEvolutionStats(ref m_EvolutionHeroStats, _HeroData, _NextHeroRank, true);       // 顯示綠色
        // 展示升到“絕世”的俠客
        DisplayGodTierAppearance(_HeroData, _CurrHeroRank, _NextHeroRank);
        // 設置升階所要的俠客令
        SetUpgradeShards(_HeroData, _CurrHeroRank, _NextHeroRank);
        // 設置升階按鈕
        SetUpgradeButton(_HeroData, _CurrHeroRank, _NextHeroRank);

        D.Log("Display Hero Upgrade Finish.");
    }

    /// <summary>
    /// Fills one column for a rank. MAX hides the column's skill object and rank label and shows
    /// the shared full-rank widgets, then returns before any table lookup, so rank 6 never indexes
    /// the rank-based arrays. iIsNumNeedColored wraps the numbers in the green color tag.
    /// </summary>
    private void SetSingleEvolutionStats(ref EvolutionStats iEvoStats, HeroData iHeroData, EUpgradeRank iHeroRank, bool iIsNumNeedColored)
    {
        // 在這邊做傳奇階段相關UI的顯示邏輯
        bool _IsLegend = (iHeroRank == EUpgradeRank.MAX);
        iEvoStats.m_StatSkillObj.SetActive(!_IsLegend);
        iEvoStats.m_LabelRank.gameObject.SetActive(!_IsLegend);
        m_LabelRankFull[0].SetActive(_IsLegend);
        m_LabelRankFull[1].SetActive(_IsLegend);
        m_RankFullBgObj[0].SetActive(_IsLegend);
        m_RankFullBgObj[1].SetActive(_IsLegend);
        if (_IsLegend)
            return;

        // 顯示此階段階級名稱
        iEvoStats.m_LabelRank.text = Function.GetHeroRankText((EHeroRank)(byte)iHeroRank, true);

        // 升階到綠色以上可以+4項攻防屬性
        int _HeroIndex = ((int)iHeroRank) - 1;
        string _AttributeTitle;
        string _AttributeNum = "N/A";
        // Five attributes; each title combines text 2251 with the text at 1002 plus the attribute
        // index.
        for (int i = 0; i < 5; i++)
        {
            _AttributeTitle = string.Format("[FCFAD2]{0}{1} :[-]", Text.Get(2251), Text.Get((uint)(1002 + i)));
            if (iIsNumNeedColored)
            {
                _AttributeNum = string.Format("[6CFF00] {0}[-]", iHeroData.Attributes[_HeroIndex, i]);
            }
            else
            {
                _AttributeNum = iHeroData.Attributes[_HeroIndex, i].ToString();
            }
            iEvoStats.m_LabelBaseAttributes[i].text = string.Format("{0}{1}", _AttributeTitle, _AttributeNum);
        }

        AttributeEffect[] _Attrs = iHeroData.CaptainEffect;
        {
            int _LeaderSkill;
            string _SkillDesc;
            for (int i = 0; i < m_LeaderSkillMax; i++)
            {
                // Label i is filled only while i is below the rank's skill count. For a one-skill
                // rank the second label is cleared, so no text from an earlier hero or rank
                // remains.
                if ((i + 1) <= m_LeaderSkillCount[_HeroIndex])
                {
                    _LeaderSkill = m_LeaderSkillIndex[_HeroIndex] + i;
                    if (iIsNumNeedColored)
                    {
                        _SkillDesc = Function.GetAttributeText(_Attrs[_LeaderSkill].kind, "[FCFAD2]", "[6CFF00]", "[E52727]", new int[] { _Attrs[_LeaderSkill].value });
                    }
                    else
                    {
                        _SkillDesc = Function.GetAttributeText(_Attrs[_LeaderSkill].kind, "[FCFAD2]", "[FFFFFF]", "[E52727]", new int[] { _Attrs[_LeaderSkill].value });
                    }
                    iEvoStats.m_LabelLeaderSkill[i].text = _SkillDesc;
                }
                else
                {
                    iEvoStats.m_LabelLeaderSkill[i].text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Controls the right-hand preview. Below Legend it loads the hero model at God star under
    /// m_GodTierModelTrans; at Legend it hides the model and shows the unknown-tier sprite and the
    /// banner instead. The notice label shows only below God.
    /// </summary>
    private void DisplayGodTierAppearance(HeroData iHeroData, EUpgradeRank iCurrHeroRank, EUpgradeRank iNextHeroRank)
    {
        bool _CurrRankIsOverGod = ((int)iCurrHeroRank >= (int) EUpgradeRank.God);
        bool _IsCurrRankLegend = (iCurrHeroRank == EUpgradeRank.Legend);

        m_LabelGodTierNotice.SetActive(!_CurrRankIsOverGod);

        if (!_IsCurrRankLegend)
        {
            Appearance _GodAppearance = new Appearance(0, EModelKind.Hero, (ushort)iHeroData.ID);
            _GodAppearance.star = (byte)EUpgradeRank.God;
            // The controller is added on first use and reused after that, and any old model is
            // hidden before UpdateBody runs as a coroutine.
            if (m_ModelController == null)
            {
                m_ModelController = m_GodTierModelTrans.AddComponent<ModelController>();
            }
            if (m_ModelController != null && m_ModelController.m_Model != null)
            {
                m_ModelController.m_Model.SetActive(false);
            }
            CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(m_GodTierModelTrans, _GodAppearance, EModelUseKind.User2D, EModelMotionKind.Idle, 2F));
        }
        if (_IsCurrRankLegend)
        {
            if (m_ModelController != null && m_ModelController.m_Model != null)
            {
                m_ModelController.m_Model.SetActive(false);
            }
        }
        m_SpriteUnknowTier.SetActive(_IsCurrRankLegend);

        // The banner is put back at the left position on every display.
        m_LegendTierBanner.transform.localPosition = LegendTierBanner_LeftPos;
        m_LegendTierBanner.SetActive(_IsCurrRankLegend);
        D.Log("控制右邊的 3D人物 & 跑馬燈(提示) 的顯示與否.");
    }

    private void SetUpgradeShards(HeroData iHeroData, EUpgradeRank iCurrHeroRank, EUpgradeRank iNextHeroRank)
    {
        bool _IsCurrRankMax = (iCurrHeroRank == EUpgradeRank.Legend);   // 目前這游戲的最高品質是 Legend

        // 如果當前俠客是最高品質==>隱藏跟傳奇無關的UI
        m_LabelEvolutionRequire.SetActive(!_IsCurrRankMax);
        m_ProgressBar.SetActive(!_IsCurrRankMax);
        if (_IsCurrRankMax)
            return;

        int _ShardsNum = Function.Query_ShardNum(iHeroData.ID);
        int _NeedShardsNum = Function.Query_NeedShardNum(iHeroData.ID);
        // Float ratio of owned to needed shards, capped at 1 below. For example, 30 owned of 20
        // needed gives 1.5, which is shown as a full bar.
        float _ProgressFloat = (float)_ShardsNum / (float)_NeedShardsNum;

        D.Log("目前持有俠客令數量 : " + _ShardsNum);
        D.Log("升階所需俠客令數量 : " + _NeedShardsNum);

        m_LabelEvolutionRequire.text = string.Format("[FCFAD1]{0}/{1}", _ShardsNum, _NeedShardsNum);

        //設定progress bar
        m_ProgressBar.value = Mathf.Min(1f, _ProgressFloat);
        m_ProgressBar.ForceUpdate();

        //強迫刷新progress bar的寬度
        m_ProgressBar.SetActive(false);
        m_ProgressBar.SetActive(true);
    }

    /// <summary>
    /// Starts by hiding the shard-shortage label and the money widgets. When shards suffice it
    /// shows the money cost, otherwise the shard shortfall; at Legend only the hiding happens.
    /// </summary>
    private void SetUpgradeButton(HeroData iHeroData, EUpgradeRank iCurrHeroRank, EUpgradeRank iNextHeroRank)
    {
        bool _IsCurrRankMax = (iCurrHeroRank == EUpgradeRank.Legend);

        //如果當前俠客是最高品質則隱藏升階按鈕
        m_EvolutionButton.SetActive(!_IsCurrRankMax);
        m_LabelShardRequire.SetActive(false);
        m_SpriteMoneyIcon.SetActive(false);
        m_LabelMoneyRequire.SetActive(false);

        if (_IsCurrRankMax)     // 如果當前俠客的Rank最高
            return;

        int _ShardsNum = Function.Query_ShardNum(iHeroData.ID);
        int _ShardsNeededNum = Function.Query_NeedShardNum(iHeroData.ID);
        int _MoneyNeededNum = Function.Query_UpgradeNeedMoney(EHeroUpgradeType.Upgrade, iHeroData.ID);
        bool _ShardsCheck = _ShardsNum >= _ShardsNeededNum;

        D.Log("升階所需銀兩數量   : " + _MoneyNeededNum);

        if (_ShardsCheck)
        {
            m_LabelEvolutionBtn.text = Text.Get(408);
            m_LabelMoneyRequire.text = Function.GetWanMoneyString(_MoneyNeededNum);
            m_LabelMoneyRequire.SetActive(true);
            m_SpriteMoneyIcon.SetActive(true);
        }
        if (!_ShardsCheck)
        {
            m_LabelEvolutionBtn.text = Text.Get(2289);
            // Shortfall shown to the player: for example, 20 needed and 12 owned shows 8.
            int _DelicateStringShards = _ShardsNeededNum - _ShardsNum;
            m_LabelShardRequire.text = string.Format(Text.Get(20504), _DelicateStringShards);
            m_LabelShardRequire.SetActive(true);
        }
    }
    #endregion

    #region 按鈕方法
    /// <summary>
    /// 按鈕點擊_俠客升階
    /// </summary>
    public void OnClick_HeroUpgrade()
    {
        // Reruns the shard check rather than relying on the button text, so a click with too few
        // shards never reaches the server.
        ushort _HeroID = (ushort)m_UIRoleMoreInfo.m_RoleID;
        D.Log("OnClick_HeroUpgrade, _HeroID : " + _HeroID);
        int _ShardsNum = Function.Query_ShardNum(_HeroID);
        int _ShardsNeededNum = Function.Query_NeedShardNum(_HeroID);
        bool _IsSufficient = _ShardsNum >= _ShardsNeededNum;

        D.Log("目前持有俠客令數量 : " + _ShardsNum);
        D.Log("升階所需俠客令數量 : " + _ShardsNeededNum);

        if (!_IsSufficient)     // 如果材料不足就把材料顯示出來
        {
            // The shard item ID is 42000 plus the hero ID. The popup history is cleared and
            // restarted with this item detail.
            ushort _ItemID = (ushort)(42000 + _HeroID);
            UIs.OpenUI<UIItemDetail>(_ItemID);
            m_UIRoleMoreInfo.Popup_Clear();
            m_UIRoleMoreInfo.Popup_AddRecord<UIItemDetail>(_ItemID);
            return;
        }
        // 如果俠客令有足夠的話再來檢查玩家有沒有足夠的銀兩
        int _MoneyNeededNum = Function.Query_UpgradeNeedMoney(EHeroUpgradeType.Upgrade, (ushort) m_UIRoleMoreInfo.m_RoleID);
        // Money is compared as a long against the int cost.
        if ((long)Singleton<Role>.Inst.roleData.money < _MoneyNeededNum)
        {
            UIs.AddCenterMessage(Text.Get(5133));
            return;
        }
        // 如果前面兩個條件都滿足，就留給Server端做處理：升階數值誠功或失敗
        SendProtocol_HeroUpgrade(_HeroID);
    }

    /// <summary>
    /// 傳送協定-俠客升階
    /// </summary>
    /// <param name="iHeroID"></param>
    private void SendProtocol_HeroUpgrade(ushort iHeroID)
    {
        // The payload is the hero ID alone, as a ushort, and it is sent with the codes 8 and 22.
        Packet _Pak = new Packet();
        _Pak.Add(iHeroID);                      // ushort HeroID
        ClientSocket.Send(8, 22, _Pak, true, true);
        D.Log("SendProtocol_HeroUpgrade, iHeroID : " + iHeroID);
    }

    /// <summary>
    /// 收到可以升階的協定
    /// </summary>
    public void ReceiveProtocol_UpgradeSucceed(byte iToStar)
    {
        // 調整升階動畫
        CoroutineMgr.StartCoroutineEx(ServerActive_HeroUpgrade(iToStar));
        D.Log("ReceiveProtocol_UpgradeSucceed.");
    }

    #region 動畫內容
    /// <summary>
    /// Runs after the server reports success. It disables the upgrade button, waits for the effect
    /// coroutine to end, clears the preview model, stores the new star and reloads the role model,
    /// then re-enables the button and redraws the panel. The redraw reads the star from the warrior
    /// save data, not from iToStar.
    /// </summary>
    private IEnumerator ServerActive_HeroUpgrade(byte iToStar)
    {
        D.Log("升階！");
        m_UIRoleMoreInfo.BtnReset(m_EvolutionButton.gameObject, false, 4);   // 用此方法屏蔽按鈕功能，表示升階時按鈕不可作用
        yield return CoroutineMgr.StartCoroutineEx(UpgradeEffect()).coroutine;

        GC_Model();
        m_UIRoleMoreInfo.m_RoleStar = iToStar;              // 更新星等（將傳到的星等更新）
        m_UIRoleMoreInfo.Load3DModel(iToStar);              // 重載3D模型
        m_UIRoleMoreInfo.BtnReset(m_EvolutionButton.gameObject, true, 4);    // 用此方法開啟按鈕功能，表示升階結束時可使用

        D.Log("更新俠士升階後的資料.");
        DisplayCurrentHeroUpgrade();    // 更新升階後的屬性值
    }

    /// <summary>
    /// 升階特效
    /// </summary>
    private IEnumerator UpgradeEffect()
    {
        D.Log("升階特效開始,長度：" + Upgrade_Effect_Length);

        // Plays effect 5 on the UI layer under the role's transform, at a fixed offset and 0.2
        // scale, with sound 10016. The wait below keeps the caller paused for the 1.5 second
        // effect length.
        Effect.Play(Upgrade_EffectID, false, Consts.Unity_Layer_UI, m_UIRoleMoreInfo.m_RoleTraf, Upgrade_Effect_Pos, Vector3.zero, Upgrade_Effect_ScaleRatio, 1.0f, 0, 0, null, 5, false, Upgrade_Effect_SortOrder);
        Audio.PlaySound(Upgrade_EffectSound);
        yield return new WaitForSeconds(Upgrade_Effect_Length);

        D.Log("升階特效結束.");
    }
    #endregion

    #endregion

    #region 離開與開啟面板相關
    /// <summary>
    /// Entry point for showing the panel. It sets the top label, closes the sibling panels and
    /// hides the switching buttons when the owner is a sub-UI. It then activates itself, records
    /// the state, runs Init once and displays the current hero.
    /// </summary>
    public void OnUIUpgradeInfo()
    {
        D.Log("---------角色升階----------");
        m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UIUpgradeInfo, Text.Get(20433), m_UIRoleMoreInfo.m_RoleID, false);

        m_UIRoleMoreInfo.CloseUI();     // 關掉其他UI
        if (m_UIRoleMoreInfo._IsSonUI)
        {
            for (int i = 0; i < m_UIRoleMoreInfo.m_SwitchingBtn.Length; i++)
            {
                m_UIRoleMoreInfo.m_SwitchingBtn[i].gameObject.SetActive(false);
            }
        }
        gameObject.SetActive(true);     // 打開自己
        m_UIRoleMoreInfo.m_State = ERoleMoreInfo.UIUpgradeInfo;
        if (!m_IsInit)
        {
            Init();
        }
        DisplayCurrentHeroUpgrade();

    }
    /// <summary>
    /// Leaving clears the preview model and the popup history, then returns to the overview panel
    /// when the owner is a sub-UI, else to the more-info panel.
    /// </summary>
    public void OffUIUpgradeInfo()
    {
        GC_Model();
        m_UIRoleMoreInfo.Popup_Clear();     // 清除指定俠客的推疊記錄
        if (!m_UIRoleMoreInfo._IsSonUI)
        {
            m_UIRoleMoreInfo.m_UIMoreInfo.OnUIMoreInfo();
        }
        else
        {
            m_UIRoleMoreInfo.m_UIOverviewInfo.OnUIOverviewInfo();
        }
    }
    #endregion

    /// <summary>
    /// 清除由升級面板帶出的3D模型
    /// </summary>
    private void GC_Model()
    {
        // 清除自行讀取的3D模型，把GodTier那裡的清掉
        if ((m_ModelController != null) && (m_ModelController.m_Model != null))
        {
            // Runs only when a model is loaded, and leaves the controller in place for the next
            // display to reuse.
            m_ModelController.Clear();
        }
    }
}
