/*
 * Shows a queued hero reward one entry at a time, as either a whole hero or scraps with a reward
 * item, along with a rotatable 3D model and a voice on click. The queue it reads is the same
 * object the GetHero singleton fills. OnOpenUI may enqueue an entry from its parameters and then
 * calls DoCheck. DoCheck dequeues the next entry and fills the panels, or closes the screen when
 * the queue is empty. The close button and the rookie-guide hook both call DoCheck, so each press
 * advances to the next hero until none are left.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGetHero : UIController
{
  private const ushort OBTIAN_OPENSOUND = 3043;  //音效編號
  [SerializeField]
  private UIPanel m_UIGetHeroPanel;  //面板(為了模組化設計多包了一層)
  [SerializeField]
  private UILabel m_Title;  //文字
  [SerializeField]
  private UILabel m_Prompt;  //文字

  [SerializeField]
  private GameObject m_IntactPanel;  //獲得無缺面板
  [SerializeField]
  private GameObject m_ScrapPanel;  //獲得碎片面板
  [SerializeField]
  private UILabel m_IntactText;  //文字
  [SerializeField]
  private UILabel m_ScrapText;  //文字
  [SerializeField]
  private GameObject m_ScrapReward;  //獎勵樣式
  [SerializeField]
  private UILabel m_ScrapRewardText;  //獎勵文字

  [SerializeField]
  private GameObject m_ObtianHeroInviteObj;  //轉蛋左區
  [SerializeField]
  private MNewRoleManager m_ObtianHeroModel;  //3D模組
  private c_AnimatorData m_AnimatorData;  //動畫設定
  private ushort m_LastAudioID; //最新語音ID
  public GetHeros m_Hero;  //新的俠客
  public HeroData m_HeroData; //俠客原本資料
  [SerializeField]
  private GameObject m_CloseUI;  //關閉UI

  private GameObject m_ItemFrame;
  private byte m_SortOrder;


  /// <summary>
  /// Both this field and the singleton's field refer to one Queue object, so heroes added through
  /// GetHero.AddHero are seen here.
  /// </summary>
  public Queue<GetHeros> m_Heros = Singleton<GetHero>.Inst.m_Heros;

  protected override void OnLoadComplete()
  {
    //設定物品
    GameObject tItemFrame = UIs.GetUI<UIFrame>().GetItemFrameObj();
    // The shared item frame is moved under the scrap reward's parent at the same local position,
    // and the placeholder object is then hidden so only the frame shows.
    tItemFrame.transform.parent = m_ScrapReward.transform.parent;
    tItemFrame.transform.localPosition = m_ScrapReward.transform.localPosition;
    tItemFrame.transform.localScale = new Vector3(1, 1, 1);
    m_ItemFrame = tItemFrame;
    m_ItemFrame.SetActive(true);
    m_ScrapReward.SetActive(false);

    //設定3D參數
    m_ObtianHeroModel.m_RoleSize = 0.95f;
    m_ObtianHeroModel.m_RolePos = new Vector3(50f, -140f, -500f);
    m_ObtianHeroModel.m_RoleRot = new Vector3(0f, 170f, 0f);

    m_AnimatorData = new c_AnimatorData();
    m_AnimatorData.m_IdleType = 2;
    m_AnimatorData.m_Click = Consts.MecanimT_Attack;

    //動態粒子排序
    m_SortOrder = (byte)m_UIGetHeroPanel.sortingOrder;
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05102/Particle System01").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05102/Particle System02").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);

    m_ObtianHeroInviteObj.FindChild("PARTICLE_05142/Light01").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05142/Light02").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05142/Light03").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05142/Light04").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05142/Light05").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05142/Light06").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);
    m_ObtianHeroInviteObj.FindChild("PARTICLE_05142/Light07").GetComponent<ParticleFix>().FixSortOrder(m_SortOrder);

    UIEventListener.Get(m_CloseUI).onClick = OnClick_CloseUI;
  }

  protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
  {
    base.OnOpenUI(callByPrevius, paramList);

    //如果是抽卡介面呼叫(一次只能呼叫一張卡介面的獲得卡片)
    if (paramList.Length == 3)
    {
      // Unboxing needs the exact boxed types, so the caller must pass two ushort values and a
      // byte; an int in any slot would throw InvalidCastException.
      ushort tID = (ushort)paramList[0];
      ushort tNum = (ushort)paramList[1];
      EGetHero tType = (EGetHero)(byte)paramList[2];
      Singleton<GetHero>.Inst.AddHero(tID, tNum, tType);
    }

    DoCheck();
    CloseOtherUIModule();
    Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Gashop_05_Coupon);
  }

  protected override bool OnCloseUI(params object[] paramList)
  {
    if (UIs.GetUI<UIGashapon>() != null && UIs.Visible<UIGashapon>() && UIs.GetUI<UIGashapon>().m_GetObtianHeroInviteObj.activeSelf)
      UIs.current.m_UILightController.SetUILight(UIs.GetUI<UIGashapon>().m_GetObtianHeroInviteObj.transform, 0.5f, 0f, 200, 0.5f, Consts.UILightColor_Model);

    D.Log("關閉獲得俠客介面");
    return base.OnCloseUI(paramList);
  }


  #region 關閉副屏幕
  public enum CloseUIType : byte
  {
    UIGashapon = 0,
    Max,
  }

  /// <summary>
  /// Tracks, per screen kind, what to set next: starting false, the first call hides an active
  /// object and flips the flag to true, the next call shows it again and flips it back.
  /// </summary>
  private bool[] m_CloseUIs = new bool[(int)CloseUIType.Max];
  private void CloseOtherUIModule()
  {
    for (byte i = 0; i < (byte)CloseUIType.Max; i++)
    {
      CloseOtherUIModule((CloseUIType)i);
    }
  }
  public void CloseOtherUIModule(CloseUIType iType)
  {
    switch (iType)
    {
      case CloseUIType.UIGashapon:
        if (UIs.GetUI<UIGashapon>() != null && UIs.Visible<UIGashapon>())
          if (m_CloseUIs[(int)iType] != UIs.GetUI<UIGashapon>().m_GetObtianHeroInviteObj.activeSelf)
          {
            UIs.GetUI<UIGashapon>().m_GetObtianHeroInviteObj.SetActive(m_CloseUIs[(int)iType]);
            m_CloseUIs[(int)iType] = !m_CloseUIs[(int)iType];
          }
        break;
    }
  }
  #endregion

  #region  介面資料設定
  /// <summary>
  /// 資料判斷(判斷UI是否關閉 or 更換UI功能)
  /// </summary>
  private void DoCheck()
  {
    // Each call consumes one entry; an entry whose hero ID is missing from the hero table ends the
    // screen at once without showing any remaining entries.
    if (m_Heros.Count != 0)
    {
      m_Hero = m_Heros.Dequeue();
      if (!Singleton<Data>.Inst.m_HeroData.TryGetValue(m_Hero.HeroID, out m_HeroData))
      {
        D.Log(string.Format("俠客ID:{0}，俠客串表沒此資料!!", m_Hero.HeroID));
        UIs.CloseUI<UIGetHero>();
        return;
      }
      Load3DModel(0);
      UIControl();
      //播放開啟音效
      Audio.PlaySound(OBTIAN_OPENSOUND, null, 0);
    }
    else
    {
      // The second CloseOtherUIModule call restores the gacha screen object hidden when this
      // screen opened.
      CloseOtherUIModule();
      UIs.CloseUI<UIGetHero>();
    }
  }

  private void UIControl()
  {
    //及時判斷提示內容
    if (m_Hero.type == EGetHero.Intact)
    {
      m_IntactPanel.SetActive(true);
      m_ScrapPanel.SetActive(false);
      UIIntact();
    }
    else if (m_Hero.type == EGetHero.Scrap)
    {
      m_IntactPanel.SetActive(false);
      m_ScrapPanel.SetActive(true);
      UIScrap();
    }
    else
    {
      D.Log("資料不符!!");
      UIs.CloseUI<UIGetHero>();
    }

    //燈光設定
    UIs.current.m_UILightController.SetUILight(m_ObtianHeroInviteObj.transform, 0.5f, 0f, 200, 0.5f, Consts.UILightColor_Model);
  }

  /// <summary>
  /// UI介面內容設定 - 獲得無缺
  /// </summary>
  private void UIIntact()
  {
    m_Title.text = Text.Get(21051);
    m_IntactText.text = string.Format(Text.Get(620035), InsertColorcode(m_Hero.ItemData));
  }

  /// <summary>
  /// UI介面內容設定 - 獲得碎片
  /// </summary>
  private void UIScrap()
  {
    m_Title.text = Text.Get(21052);
    m_ScrapText.text = string.Format(Text.Get(620033), InsertColorcode(m_Hero.ItemData));
    // The scrap reward frame shows the entry's item ID with a count of 1, while the actual
    // quantity is written separately as "X" plus ObjNum, for example "X5".
    m_ItemFrame.GetComponent<UIItemFrame>().SetCommonInfoItem(m_Hero.ObjID, true, 1);
    m_ScrapRewardText.text = "X" + m_Hero.ObjNum;
  }

  /// <summary>
  /// 插入顏色代碼(使用物品的Text ID)
  /// </summary>
  /// <param name="iItemData">物品資料</param>
  /// <returns>有顏色代碼的字串</returns>
  private string InsertColorcode(ItemData iItemData)
  {
    return InsertColorcode(Text.Get(iItemData.name), iItemData.color);
  }

  /// <summary>
  /// 插入顏色代碼
  /// </summary>
  /// <param name="istring">文字</param>
  /// <param name="iEItemColor">顏色枚舉</param>
  /// <returns>有顏色碼的字串</returns>
  private string InsertColorcode(string istring, EItemColor iEItemColor)
  {
    // The colour prefix is looked up by the colour enum's byte value, and "[-]" ends the NGUI
    // colour tag, so only the name is tinted.
    return Consts.Hero_Tier_ColorCode[(byte)iEItemColor] + istring + "[-]";
  }
  #endregion

  #region 3D模型
  /// <summary>
  /// 設定3D模型(俠客)
  /// </summary>
  /// <param name="iRoleStar">角色星級</param>
  public void Load3DModel(byte iRoleStar)
  {
    // The model is always loaded with star level 0 from DoCheck; the position, rotation and
    // animator data set at load time are reused for every hero.
    m_ObtianHeroModel.Init((int)m_Hero.HeroID, EModelKind.Hero, m_ObtianHeroModel.transform, 5, m_AnimatorData, iRoleStar);
  }

  /// <summary>
  /// 按下俠客模型(停止轉向)
  /// </summary>
  /// <param name="iObj">碰撞的GameObj</param>
  public void OnPressHero(GameObject iObj)
  {
    m_ObtianHeroModel.OnPressNPC(iObj);
  }
  /// <summary>
  /// 移動俠客模型
  /// </summary>
  /// <param name="iObj">碰撞的GameObj</param>
  public void HeorRotation(GameObject iObj)
  {
    m_ObtianHeroModel.NPCRotation(iObj);
  }
  /// <summary>
  /// 點擊俠客模型(人物動畫)
  /// </summary>
  /// <param name="iObj">碰撞的GameObj</param>
  public void OnClickHero(GameObject iObj)
  {
    HeroData tHeroData;

    // Does nothing when the current hero's ID has no table entry.
    if (!Singleton<Data>.Inst.m_HeroData.TryGetValue(m_Hero.HeroID, out tHeroData)) return;
    // Any voice still playing from an earlier click is stopped first so clicks never overlap
    // voices.
    if (m_LastAudioID != 0)
    {
      Audio.StopSound(m_LastAudioID);
      m_LastAudioID = 0;
    }
    // Random.Range with int arguments excludes the upper bound, so only the first or second Voice
    // entry is chosen.
    m_LastAudioID = tHeroData.Voice[Random.Range(0, 2)];

    Audio.PlaySound(m_LastAudioID, null, 0);

    m_ObtianHeroModel.GetComponent<MNewRoleManager>().OnClickNPC(iObj);
  }
  #endregion

  #region 關閉介面
  /// <summary>
  /// 關閉介面委託
  /// </summary>
  /// <param name="iObj">按下的物件</param>
  private void OnClick_CloseUI(GameObject iObj)
  {
    // Closing is really advancing: DoCheck shows the next queued hero and only closes the screen
    // once the queue is empty.
    DoCheck();
  }

  /// <summary>
  /// 給予新手玩家教學使用的關閉委託
  /// </summary>
  public void RookieGuide_CloseUI()
  {
    // Passes the close button object so the guide follows the same path as a real press.
    OnClick_CloseUI(m_CloseUI);
  }
  #endregion
}
