/*
 * Runs one round of a treasure-finding minigame. A companion hero picks and smashes one of several
 * colored ores, then the player clicks a different ore to reveal their own reward. Init builds the
 * ore pool, the two reward frames and the hero frame once. SetGameDisplay resets the scene and
 * sends a request, and ReceiveProtocol_FindTreasureResult either plays the animated round through
 * SetGameStart or, in rush mode, goes straight to the reward window. m_CurrentStatus is shared
 * between the coroutines and OnClick_ChooseOre so that player clicks are refused until the
 * companion's animation has finished.
 */
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class MIndianaFindTreasure : MonoBehaviour
{
    #region Const Defines
    /// <summary>
    /// Size of the ore pool: InitOre always creates this many ores, and both layouts must fit
    /// within it.
    /// </summary>
    const int Ore_Need_Num = 5;
    /// <summary>
    /// With HighChance only the first three pooled ores are shown, placed from m_Ore_3_Pos;
    /// otherwise all five are shown, placed from m_Ore_5_Pos.
    /// </summary>
    const int HighChance_Ore_Num = 3;
    const int NoneHighChance_Ore_Num = 5;
    // Background Texture Name.
    const string Background_TextureName = "BG_9008";
    // Time Length Defines.
    const float ModelController_ActiveWait_Length = 1.0F;
    /// <summary>
    /// Used twice in DisplayOreBreak: the explosion shows for this long, then the method waits this
    /// long again after the reward item's tweens start, so one ore break lasts 2 seconds in total.
    /// </summary>
    const float OreBreak_Effect_Length = 1.0F;
    const float RewardItem_Effect_Length = 1.0F;
    /// <summary>
    /// Duration of the background color tween. DisplayPlayerChoose waits for it before leaving the
    /// minigame.
    /// </summary>
    const float Background_FadeEffect_Length = 1.0F;
    const float PlayerChooose_WaitTime_Length = 1.0F;
    // Model Action Defines.
    const float ModelStandSpeed = 0.0F;
    /// <summary>
    /// Walking speed given to ModelController. ModelStandSpeed (zero) is set while the attack
    /// plays.
    /// </summary>
    const float ModelRunSpeed = 2.0F;
    /// <summary>
    /// Length of the walk-in tween, and also the wait before the attack starts.
    /// </summary>
    const float ModelFadeIn_Length = 1.4F;
    const float ModelFadeOut_Length = 1.2F;
    /// <summary>
    /// The attack is split at the weapon's hit fraction. For a Sword this gives 0.8 × 0.2 = 0.16 s
    /// before the hit sound and 0.64 s after it.
    /// </summary>
    const float ModelAttack_Length = 0.8F;
    const float ModelAfterAttackWait_Length = 0.3F;
    /// <summary>
    /// Fraction of ModelAttack_Length at which the hit sound plays, chosen by
    /// Query_AttackTimingPerc from the hero's weapon.
    /// </summary>
    const float ModelAttackHit_TimingPerc_Sword = 0.2F;
    const float ModelAttackHit_TimingPerc_PoleWeapon = 0.5F;
    const float ModelAttackHit_TimingPerc_HeavyWeapon = 0.6F;
    const float ModelAttackHit_TimingPerc_Fist = 0.5F;
    // Custom Defines.
    const float RewardItem_YAdjust = 50.0F;
    // Audio.
    const UInt16 Ore_OnHit_EffectSound = 30011;
    const UInt16 Ore_Break_EffectSound = 3041;
    const UInt16 ItemAppear_EffectSound = 3012;
    #endregion

    #region Field References
    // Ore
    public GameObject m_OreSampleObj;
    /// <summary>
    /// Position templates: ResetOreDisplay copies the x and y of entry i onto pooled ore i. These
    /// arrays therefore need at least 3 and 5 entries respectively.
    /// </summary>
    public GameObject[] m_Ore_3_Pos;
    public GameObject[] m_Ore_5_Pos;
    /// <summary>
    /// Must hold five distinct textures. InitData uses them as dictionary keys, and ResetOreDisplay
    /// indexes this array with shuffled values.
    /// </summary>
    public Texture[] m_OreTexture;
    /// <summary>
    /// Clones of m_OreSampleObj, paired by index with m_OreComponentList.
    /// </summary>
    private GameObject[] m_OreObjPool;
    // Companion
    public Transform m_CompanionModelTrans;
    /// <summary>
    /// Added on m_CompanionModelTrans the first time the companion attacks and reused afterwards.
    /// GC_Model clears its model but keeps the component.
    /// </summary>
    private ModelController m_CompanionModelController;
    // Mono-UI
    public UITexture m_BackgroundTexture;
    public UILabel m_LabelChanceString;
    public UILabel m_LabelCompanion;
    public UILabel m_LabelCompanionName;
    public UISprite m_SpriteHeroFramePos;
    private UIHeroFrame m_CompanionFrame;
    public GameObject m_RewardItemParent;
    // Winning Effect.
    public GameObject m_EffectObj_Lightning;
    public TweenPosition m_LightningTween;
    public GameObject m_EffectObj_OreExplosion;
    /// <summary>
    /// Its start color is set on every break from m_OreTextureColorDic, so the explosion matches
    /// the broken ore's texture.
    /// </summary>
    public ParticleSystem m_OreExplosionParticle;
    // Game Related.
    public UIIndiana m_UIIndiana;
    // Inner.
    private UIItemFrame m_RewardItem_Companion;
    private UIItemFrame m_RewardItem_Player;
    private MIndianaOre[] m_OreComponentList;
    /// <summary>
    /// Maps each ore texture to its explosion color. DisplayOreBreak looks up the renderer's
    /// current main texture, so that texture must be one of the five keys.
    /// </summary>
    private Dictionary<Texture, Color> m_OreTextureColorDic;
    /// <summary>
    /// Pool element 2. Query_ComeDirection compares the chosen ore's x against it to decide which
    /// side the companion enters from.
    /// </summary>
    private GameObject m_CenterOre;
    #endregion
    #region File Scope Variables.
    // Position.
    private readonly Vector3 ModelSettlePos_Left = new Vector3(-800, 0, 0);
    /// <summary>
    /// Off-screen x where the companion starts and exits. Only x is used; y and z come from the
    /// target ore.
    /// </summary>
    private readonly Vector3 ModelSettlePos_Right = new Vector3(800, 0, 0);
    /// <summary>
    /// Added to the ore position so the companion stops 170 units short of the ore, on the side it
    /// came from.
    /// </summary>
    private readonly Vector3 ModelStandAtOre_Left = new Vector3(-170, 0, 0);
    private readonly Vector3 ModelStandAtOre_Right = new Vector3(170, 0, 0);
    private readonly Vector3 ModelRotate_FaceLeft = new Vector3(0, -90, 0);
    private readonly Vector3 ModelRotate_FaceRight = new Vector3(0, 90, 0);
    private readonly Vector3 ModelSizeAdjust = new Vector3(50, 50, 50);
    /// <summary>
    /// Resting z of every shown ore. ResetOreDisplay sets it each round, which also undoes the
    /// pull-forward applied to the companion's ore.
    /// </summary>
    private readonly Vector3 NoneTargetZAdjust = new Vector3(0, 0, -400);
    /// <summary>
    /// Added to the chosen ore's z in DisplayCompanionChoose, moving it from −400 to −800.
    /// </summary>
    private readonly Vector3 TargetModelZAdjust = new Vector3(0, 0, -400);
    private readonly Quaternion RewardItem_RotQua_Zero = new Quaternion(0, 0, 0, 1);
    private readonly Vector3 RewardItem_Rotate_Start = Vector3.zero;
    /// <summary>
    /// Three full turns (3 × 360) around y, played while the reward item scales from zero to one.
    /// </summary>
    private readonly Vector3 RewardItem_Rotate_Final = new Vector3(0, 1080, 0);
    private readonly Vector3 RewardItem_Scale_Start = Vector3.zero;
    private readonly Vector3 RewardItem_Scale_Final = Vector3.one;
    // Color.
    private readonly Color TexColor_4002_1 = new Color32(12, 167, 163, 255);
    private readonly Color TexColor_4002_2 = new Color32(121, 183, 32, 255);
    private readonly Color TexColor_4002_3 = new Color32(227, 172, 4, 255);
    private readonly Color TexColor_4002_4 = new Color32(170, 55, 247, 255);
    private readonly Color TexColor_4002_5 = new Color32(255, 195, 37, 255);
    /// <summary>
    /// Endpoints of the background tween: it fades toward Alpha_255 when the companion starts and
    /// back to Alpha_0 after the player's reveal.
    /// </summary>
    private readonly Color FadeColor_Alpha_0 = new Color32(255, 255, 255, 0);
    private readonly Color FadeColor_Alpha_255 = new Color32(255, 255, 255, 255);
    // Data.
    private IndianaFindTreasureData m_GameData;
    /// <summary>
    /// Passed to the reward window. Its type and success result are set once in InitData, the
    /// target shard id is refreshed every round, and IsGetShard comes from the server reply.
    /// </summary>
    private IndianaSingleRewardInfo m_RewardInfo;
    /// <summary>
    /// Gate for OnClick_ChooseOre. It is Companion_Choosing from SetGameDisplay, Player_ChoosePhase
    /// once the companion animation ends, and Player_Choosed after the player clicks.
    /// </summary>
    private EFindTreasureStatus m_CurrentStatus;
    #endregion
    #region Inner Scope.
    /// <summary>
    /// The ore the companion broke this round; the player may not pick it.
    /// </summary>
    private GameObject m_CompanionChooseOre;
    /// <summary>
    /// Sent as the last packet field. The reply handler acts only when the find type is 1, the same
    /// value.
    /// </summary>
    private byte Find_Treasure_ProtocolCode = 1;
    /// <summary>
    /// Set by RestartGame_Rush and cleared once the reply is handled, so it affects a single
    /// request.
    /// </summary>
    private bool m_IsRushMode = false;
    // Common.
    private IndianaRewardDataBar m_RewardData_Companion;
    private IndianaRewardDataBar m_RewardData_Player;
    #endregion
    #region Enums.
    /// <summary>
    /// Values in the order a round moves through them.
    /// </summary>
    private enum EFindTreasureStatus : int
    {
        Companion_Choosing = 1,
        Player_ChoosePhase = 2,
        Player_Choosed = 3,
    }
    /// <summary>
    /// Left and Right are the values Random.Range(1, 3) yields for the center ore. Undefined
    /// results only when a non-center ore shares the center's x, and then neither left nor right
    /// branch runs in DisplayHeroAttackOre.
    /// </summary>
    private enum EHeroComeDirection : int
    {
        Undefined = 0,
        Left = 1,
        Right = 2,
    }
    #endregion

    #region Init

    /// <summary>
    /// Entry Point.
    /// </summary>
    public void Init()
    {
        // Must run before SetGameDisplay. InitUI creates the reward frames that ResetSceneObjs
        // hides, and InitOre builds the pool that the layouts and m_CenterOre use.
        InitData();
        InitUI();
        InitOre();
        InitModelTrans();
    }

    private void InitData()
    {
        m_RewardInfo = new IndianaSingleRewardInfo();
        m_RewardInfo.IndianaType = EIndianaType.Find;
        m_RewardInfo.FightResultType = EFightResult.Success;
        // Ore Texture/Color.
        m_OreTextureColorDic = new Dictionary<Texture, Color>();
        // Dictionary.Add throws on a duplicate key, so these five textures must be different
        // objects.
        m_OreTextureColorDic.Add(m_OreTexture[0], TexColor_4002_1);
        m_OreTextureColorDic.Add(m_OreTexture[1], TexColor_4002_2);
        m_OreTextureColorDic.Add(m_OreTexture[2], TexColor_4002_3);
        m_OreTextureColorDic.Add(m_OreTexture[3], TexColor_4002_4);
        m_OreTextureColorDic.Add(m_OreTexture[4], TexColor_4002_5);
    }

    private void InitUI()
    {
        m_LabelCompanion.text = string.Format("{0}", Text.Get(2288));
        m_LabelCompanion.color = Consts.Unity_Color_Gold;

        // Both reward frames come from the same UIFrame factory call. Their colliders are disabled
        // so they take no clicks, and both are parented under m_RewardItemParent.
        GameObject _RewardItemObj_Com = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, false, false, false, false, false, false);
        _RewardItemObj_Com.GetComponent<BoxCollider>().enabled = false;
        _RewardItemObj_Com.SetActive(true);
        _RewardItemObj_Com.name = "Item_Companion";
        _RewardItemObj_Com.transform.parent = m_RewardItemParent.transform;
        m_RewardItem_Companion = _RewardItemObj_Com.GetComponent<UIItemFrame>();

        GameObject _RewardItemObj_Pla = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, false, false, false, false, false, false);
        _RewardItemObj_Pla.GetComponent<BoxCollider>().enabled = false;
        _RewardItemObj_Pla.SetActive(true);
        _RewardItemObj_Pla.name = "Item_Player";
        _RewardItemObj_Pla.transform.parent = m_RewardItemParent.transform;
        m_RewardItem_Player = _RewardItemObj_Pla.GetComponent<UIItemFrame>();

        // The hero frame is placed at the placeholder sprite and sized to match it, then the
        // placeholder is hidden.
        GameObject _HeroFrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        _HeroFrameObj.SetActive(true);
        _HeroFrameObj.FollowParent(m_SpriteHeroFramePos.gameObject, string.Format("Hero_{0}", 0));
        m_CompanionFrame = _HeroFrameObj.GetComponent<UIHeroFrame>();
        m_CompanionFrame.AdjustToSize(m_SpriteHeroFramePos);
        m_SpriteHeroFramePos.SetActive(false);

        TextureManager.Load(Background_TextureName, m_BackgroundTexture);
    }

    private void InitOre()
    {
        // m_OreComponentList[i] is the MIndianaOre on m_OreObjPool[i]; DisplayOreBreak relies on
        // this pairing to find an ore's component.
        m_OreObjPool = new GameObject[Ore_Need_Num];
        m_OreComponentList = new MIndianaOre[m_OreObjPool.Length];
        for (int i = 0; i < m_OreObjPool.Length; i++)
        {
            // Initial Ores.
            m_OreObjPool[i] = Instantiate(m_OreSampleObj, Vector3.zero, Quaternion.identity) as GameObject;
            m_OreObjPool[i].FollowParent(m_OreSampleObj, string.Format("Ore_{0}", i));
            m_OreComponentList[i] = m_OreObjPool[i].GetComponent<MIndianaOre>();
            // Add Click-Event
            UIEventTrigger _OreClick = m_OreObjPool[i].AddComponent<UIEventTrigger>();
            // Every ore shares one handler; OnClick_ChooseOre identifies the clicked ore through
            // UIEventTrigger.current.
            _OreClick.onClick.Add(new EventDelegate(this.OnClick_ChooseOre));
        }
        // Element 2 is the center reference in both the three-ore and five-ore layouts.
        m_CenterOre = m_OreObjPool[2];
    }

    private void InitModelTrans()
    {
        m_CompanionModelTrans.localScale = ModelSizeAdjust;
    }
    #endregion
    #region Game Display Control
    /// <summary>
    /// The visible round does not start here. It begins only when
    /// ReceiveProtocol_FindTreasureResult receives the reply to the request sent at the end of this
    /// method.
    /// </summary>
    public void SetGameDisplay(IndianaFindTreasureData iGameData)
    {
        m_GameData = iGameData;
        m_RewardInfo.TargetShardID = m_GameData.TargetShardID;
        ResetSceneObjs();
        SetUIInfo();
        m_CurrentStatus = EFindTreasureStatus.Companion_Choosing;
        // Start Game.
        SendProtocol_FindTreasure();
    }

    private void SetGameStart()
    {
        // Each side's displayed item is chosen before the frames can appear. SwitchToSubUI
        // activates this object before the coroutine starts.
        ushort _RewardItemID_Com = Query_RewardItemID(m_RewardData_Companion);
        ushort _RewardItemID_Pla = Query_RewardItemID(m_RewardData_Player);
        m_RewardItem_Companion.SetIndianaFindItem(_RewardItemID_Com);
        m_RewardItem_Player.SetIndianaFindItem(_RewardItemID_Pla);
        SwitchToSubUI();
        CoroutineMgr.StartCoroutineEx(StartFindTreasure());
    }

    private void ResetSceneObjs()
    {
        m_RewardItem_Companion.SetActive(false);
        // Scale zero lets the tween in DisplayOreBreak grow the item from nothing. The item stays
        // hidden until its ore breaks.
        m_RewardItem_Companion.transform.localScale = Vector3.zero;
        m_RewardItem_Player.SetActive(false);
        m_RewardItem_Player.transform.localScale = Vector3.zero;
        ResetOreDisplay();
    }

    private void ResetOreDisplay()
    {
        // 取得隨機陣列.
        int[] _RandResult = Function.GetNonRepeatRandomIntArray(Ore_Need_Num);
        string _RandResultStr = "_RandResultStr : ";
        for (int i = 0; i < _RandResult.Length; i ++ )
        {
            _RandResultStr += _RandResult[i] + ", ";
        }
        D.Log(_RandResultStr);
        // 設定數據.
        bool _IsHighChance = (m_GameData.Chance == MSelectFriendOrFoe.EChance.HighChance);
        int _OreDisplayNum = _IsHighChance ? HighChance_Ore_Num : NoneHighChance_Ore_Num;
        GameObject[] _OrePosList = _IsHighChance ? m_Ore_3_Pos : m_Ore_5_Pos;
        for (int i = 0; i < Ore_Need_Num; i++)
        {
            if (i < _OreDisplayNum)
            {
                Vector3 _SettingPos = _OrePosList[i].transform.localPosition;
                m_OreObjPool[i].transform.localPosition = new Vector3(_SettingPos.x, _SettingPos.y, NoneTargetZAdjust.z);
                m_OreComponentList[i].m_OreModel.SetActive(true);
                // Restores the particle color that DisplayOreBreak turned red, and re-shows the
                // ore model it hid in the previous round.
                m_OreComponentList[i].m_TaijiParticleSystem.startColor = Color.white;
                m_OreComponentList[i].m_SkinnedMeshRenderer.material.mainTexture = m_OreTexture[_RandResult[i]];
                m_OreObjPool[i].SetActive(true);
            }
            else
            {
                // With HighChance, ores 3 and 4 are deactivated and so cannot be clicked.
                m_OreObjPool[i].SetActive(false);
            }
        }
    }

    private void SetUIInfo()
    {
        // The Chance enum value is used directly as a text id.
        m_LabelChanceString.text = Text.Get((UInt32)m_GameData.Chance);
        m_CompanionFrame.SetHeroIcon(m_GameData.PlayerHeroLv, (byte)m_GameData.PlayerHeroID);
        m_LabelCompanionName.text = string.Format("{0}", m_GameData.PlayerName);
    }

    private IEnumerator StartFindTreasure()
    {
        UIs.current.m_UILightController.SetUILight(Vector3.zero, new Vector3(15, 0, 0), 0.5f, Consts.UILightColor_Yellow);
        yield return CoroutineMgr.StartCoroutineEx(DisplayCompanionChoose()).coroutine;
        // Clicks are accepted only after the whole companion sequence, including its 2-second
        // wait, has finished.
        m_CurrentStatus = EFindTreasureStatus.Player_ChoosePhase;
    }

    private IEnumerator DisplayCompanionChoose()
    {
        // Random Get Ore.
        int _OreDisplayNum = (m_GameData.Chance == MSelectFriendOrFoe.EChance.HighChance) ? HighChance_Ore_Num : NoneHighChance_Ore_Num;
        // Random.Range with int arguments excludes the upper bound, so the pick is always a shown
        // ore: index 0–2 or 0–4.
        m_CompanionChooseOre = m_OreObjPool[UnityEngine.Random.Range(0, _OreDisplayNum)];
        // Pull out Ore.
        Vector3 _OriginPos = m_CompanionChooseOre.transform.localPosition;
        m_CompanionChooseOre.transform.localPosition = new Vector3(_OriginPos.x, _OriginPos.y, _OriginPos.z + TargetModelZAdjust.z);
        D.Log("m_CompanionChooseOre : " + m_CompanionChooseOre.name);
        // Display Effect of Background getting Darking/Off Audio/UI.
        CoroutineMgr.StartCoroutineEx(DisplayBackgroundFadeEffect(FadeColor_Alpha_0, FadeColor_Alpha_255));
        // Display Hero Attack Target Object.
        yield return CoroutineMgr.StartCoroutineEx(DisplayHeroAttackOre(m_CompanionChooseOre)).coroutine;
    }

    private IEnumerator DisplayPlayerChoose(GameObject iPlayerChooseOre)
    {
        // Display Effect of Breaking The Object.
        yield return CoroutineMgr.StartCoroutineEx(DisplayOreBreak(iPlayerChooseOre, m_RewardItem_Player.gameObject)).coroutine;
        yield return new WaitForSeconds(RewardItem_Effect_Length);
        // Display Effect of Background On Log/Audio/UI.
        yield return CoroutineMgr.StartCoroutineEx(DisplayBackgroundFadeEffect(FadeColor_Alpha_255, FadeColor_Alpha_0)).coroutine;
        // Directly Exit.
        Exit_FindTreasure();
        // GC.
        GC_Model(ref m_CompanionModelController);
        // Reward UI.
        UIs.OpenUI<UIIndianaSingleRunReward>(new object[] { (byte)0, EIndianaType.Find, m_RewardInfo, m_RewardData_Player, m_RewardData_Companion });
    }
    #endregion

    #region Display Component.
    /// <summary>
    /// Waits 1 s, loads the companion body, and walks it in 1.4 s from the off-screen side to
    /// beside the ore. It then attacks for 0.8 s with the hit sound at the weapon's fraction,
    /// starts the ore break, and walks off to the opposite side while waiting 0.3 + 2.0 s.
    /// </summary>
    private IEnumerator DisplayHeroAttackOre(GameObject iTargetOre)
    {
        yield return new WaitForSeconds(ModelController_ActiveWait_Length);
        // Init Information.
        EHeroComeDirection _ComeDirection = Query_ComeDirection(iTargetOre);
        // Setup Set/Walk Hero.
        // 若模組控制器尚未建置.
        if (m_CompanionModelController == null)
        {
            m_CompanionModelController = m_CompanionModelTrans.AddComponent<ModelController>();
        }
        Appearance _Appearance = new Appearance(0, EModelKind.Hero, m_GameData.PlayerHeroID);
        // Awaited so the Animator exists before a MecanimController is attached to it.
        yield return CoroutineMgr.StartCoroutineEx(m_CompanionModelController.UpdateBody(m_CompanionModelTrans, _Appearance, EModelUseKind.User2D, EModelMotionKind.Idle, ModelRunSpeed)).coroutine;
        // 掛上機率施放技能.
        MecanimController _MecanimControl = m_CompanionModelController.Animator.gameObject.AddComponent<MecanimController>();
        _MecanimControl.m_ModelController = m_CompanionModelController;
        // 以兩物件上下交會方向作預設左右向量.
        if (_ComeDirection == EHeroComeDirection.Left)
        {
            // Entering from the left means walking right, so the model faces right; the Right case
            // is the mirror image.
            m_CompanionModelTrans.localRotation = Quaternion.Euler(ModelRotate_FaceRight);
        }
        if (_ComeDirection == EHeroComeDirection.Right)
        {
            m_CompanionModelTrans.localRotation = Quaternion.Euler(ModelRotate_FaceLeft);
        }
        // Move to the Ore.
        Vector3 _OrePos = iTargetOre.transform.localPosition;
        Vector3 _StartPos = Vector3.zero;
        Vector3 _EndPos = Vector3.zero;
        Vector3 _TargetPos = Vector3.zero;
        if (_ComeDirection == EHeroComeDirection.Left)
        {
            // Left approach with the ore at x = 100: the companion starts at −800, stops at −70,
            // and leaves toward +800, keeping the ore's y and z throughout.
            _StartPos = new Vector3(ModelSettlePos_Left.x, _OrePos.y, _OrePos.z);
            _EndPos = new Vector3(ModelSettlePos_Right.x, _OrePos.y, _OrePos.z);
            _TargetPos = _OrePos + ModelStandAtOre_Left;
        }
        if (_ComeDirection == EHeroComeDirection.Right)
        {
            _StartPos = new Vector3(ModelSettlePos_Right.x, _OrePos.y, _OrePos.z);
            _EndPos = new Vector3(ModelSettlePos_Left.x, _OrePos.y, _OrePos.z);
            _TargetPos = _OrePos + ModelStandAtOre_Right;
        }
        // Translate Motion.
        EWeapon _HeroWeaponType = Singleton<Data>.Inst.m_HeroData[(byte)m_GameData.PlayerHeroID].GetWeapon();
        m_CompanionModelTrans.localPosition = _StartPos;
        _MecanimControl.m_ModelUseKind = EModelUseKind.User2D;
        m_CompanionModelController.Speed = ModelRunSpeed;
        TweenPosition.Begin(m_CompanionModelTrans.gameObject, ModelFadeIn_Length, _TargetPos);
        yield return new WaitForSeconds(ModelFadeIn_Length);
        // Play Attack Motion And Effect.
        float _AttackHit_TimingPerc = Query_AttackTimingPerc(_HeroWeaponType);
        float _BeforeHitLength = ModelAttack_Length * _AttackHit_TimingPerc;
        float _AfterHitLength = ModelAttack_Length - _BeforeHitLength;
        m_CompanionModelController.Speed = ModelStandSpeed; 
        m_CompanionModelController.SetModelMotion(EModelMotionKind.Attack, 10);
        yield return new WaitForSeconds(_BeforeHitLength);
        Audio.PlaySound(Ore_OnHit_EffectSound);
        yield return new WaitForSeconds(_AfterHitLength);
        // Display Ore Break Effect, and Translate Hero until the breaking effect finishes.
        CoroutineMgr.StartCoroutineEx(DisplayOreBreak(m_CompanionChooseOre, m_RewardItem_Companion.gameObject));
        yield return new WaitForSeconds(ModelAfterAttackWait_Length);
        m_CompanionModelController.Speed = ModelRunSpeed;
        TweenPosition.Begin(m_CompanionModelTrans.gameObject, ModelFadeOut_Length, _EndPos);
        // Manully Adjust Time Wait To Compromize between Tween. 
        float _OreEffect_TotalLength = 2.0F;
        float _TranslateLength = ModelFadeOut_Length;
        float _RestEffect_Length = (_OreEffect_TotalLength > _TranslateLength) ? _OreEffect_TotalLength : _TranslateLength;
        yield return new WaitForSeconds(_RestEffect_Length);
        // The model stays in User2D mode only for the duration of the on-screen sequence.
        _MecanimControl.m_ModelUseKind = EModelUseKind.User3D;
    }

    /// <summary>
    /// The ore is matched by reference against the pool. An object outside the pool logs an error
    /// and ends the coroutine without any effect.
    /// </summary>
    private IEnumerator DisplayOreBreak(GameObject iOre, GameObject iRewardItem)
    {
        // Get Ore Component.
        MIndianaOre _OreComponent = null;
        // Find Ore.
        for (int i = 0; i < m_OreComponentList.Length; i++)
        {
            if (m_OreComponentList[i].gameObject == iOre)
            {
                _OreComponent = m_OreComponentList[i];
                break;
            }
        }
        // If not find this ore in the Object-Pool, return.
        if (_OreComponent == null)
        {
            D.LogError("Null Error.");
            yield break;
        }
        // Config Flick effect.
        _OreComponent.m_TaijiParticleSystem.startColor = Color.red;
        // Simulate with restart set rewinds the system, so Play starts the red flash from its
        // beginning even if it played before.
        _OreComponent.m_TaijiParticleSystem.Simulate(0f, false, true);
        _OreComponent.m_TaijiParticleSystem.Play();
        // Off Ore Model.
        _OreComponent.m_OreModel.SetActive(false);
        // Config Explosion Color.
        m_OreExplosionParticle.startColor = m_OreTextureColorDic[_OreComponent.m_SkinnedMeshRenderer.material.mainTexture];
        // Display Selected Ore Breaking Effect.
        m_EffectObj_OreExplosion.transform.localPosition = iOre.transform.localPosition;
        m_EffectObj_OreExplosion.SetActive(true);
        Audio.PlaySound(Ore_Break_EffectSound);
        yield return new WaitForSeconds(OreBreak_Effect_Length);
        m_EffectObj_OreExplosion.SetActive(false);
        // Display Reward Item.
        iRewardItem.transform.localPosition = new Vector3(iOre.transform.localPosition.x, iOre.transform.localPosition.y + RewardItem_YAdjust, iOre.transform.localPosition.z);
        iRewardItem.SetActive(true);
        // Begin's target is replaced by from and to just after, so the tween spins 0 → 1080
        // degrees in y; scale likewise goes 0 → 1.
        TweenRotation _Rot = TweenRotation.Begin(iRewardItem, RewardItem_Effect_Length, RewardItem_RotQua_Zero);
        _Rot.from = RewardItem_Rotate_Start;
        _Rot.to = RewardItem_Rotate_Final;
        TweenScale _Sca = TweenScale.Begin(iRewardItem, RewardItem_Effect_Length, RewardItem_Scale_Start);
        _Sca.from = RewardItem_Scale_Start;
        _Sca.to = RewardItem_Scale_Final;
        Audio.PlaySound(ItemAppear_EffectSound);
        yield return new WaitForSeconds(OreBreak_Effect_Length);
    }

    private IEnumerator DisplayBackgroundFadeEffect(Color iFromColor, Color iToColor)
    {
        // Begin's value is overwritten by from/to. The wait below lets callers that yield on this
        // coroutine resume when the fade ends.
        TweenColor _Col = TweenColor.Begin(m_BackgroundTexture.gameObject, Background_FadeEffect_Length, iFromColor);
        _Col.from = iFromColor;
        _Col.to = iToColor;
        yield return new WaitForSeconds(Background_FadeEffect_Length);
    }

    #endregion

    #region Inner Function.
    /// <summary>
    /// Chooses one side's displayed item id. If the wanted shard appears among the non-Money,
    /// non-Exp rewards, that id is used; otherwise the id comes from a random entry of the whole
    /// list, Money and Exp included. Example: [Money, item 12, item 40] with target 40 gives 40;
    /// with target 7 it gives the itemId at index 0, 1 or 2. The list must not be empty.
    /// </summary>
    private UInt16 Query_RewardItemID(IndianaRewardDataBar iRewardDataBar)
    {
        // 在可能的獎品中, 確認是否有玩家想要的獎品, 
        // 若玩家想要的獎品不在這次的列表中, 隨機取得一個獎品.
        int _Inner_TargetShardID = -1;
        for (int i = 0; i < iRewardDataBar.RewardList.Length; i++)
        {
            if (iRewardDataBar.RewardList[i].kind == EReward.Money
                ||
                iRewardDataBar.RewardList[i].kind == EReward.Exp)
            {
                continue;
            }
            UInt16 _ItemID = iRewardDataBar.RewardList[i].itemId;
            if (_ItemID == m_GameData.TargetShardID)
            {
                _Inner_TargetShardID = m_GameData.TargetShardID;
                break;
            }
        }
        // 若玩家想要的獎品不在掉落內, 隨機給其他掉落中的獎品.
        if (_Inner_TargetShardID == -1)
        {
            int _RandomIndex = UnityEngine.Random.Range(0, iRewardDataBar.RewardList.Length);
            _Inner_TargetShardID = iRewardDataBar.RewardList[_RandomIndex].itemId;
        }
        // Return.
        return (UInt16)_Inner_TargetShardID;
    }

    private EHeroComeDirection Query_ComeDirection(GameObject iTargetObj)
    {
        EHeroComeDirection _Direction = EHeroComeDirection.Undefined;
        // An ore left of center is approached from the right and one right of center from the
        // left, so the hero always walks in from the nearer edge.
        bool _IsLeftDirection = iTargetObj.transform.localPosition.x < m_CenterOre.transform.localPosition.x;
        bool _IsRightDirection = iTargetObj.transform.localPosition.x > m_CenterOre.transform.localPosition.x;
        if (iTargetObj == m_CenterOre)
        {
            // Range(1, 3) returns 1 or 2, which cast to Left or Right.
            int _DirAndKind = UnityEngine.Random.Range(1, 3);
            _Direction = (EHeroComeDirection)_DirAndKind;
        }
        else if (_IsLeftDirection)
        {
            _Direction = EHeroComeDirection.Right;
        }
        else if (_IsRightDirection)
        {
            _Direction = EHeroComeDirection.Left;
        }
        string _DebugStr = string.Format("iTargetObj : {0}, Pos : {1}", iTargetObj, iTargetObj.transform.localPosition);
        D.LogWarning(_DebugStr);
        D.LogWarning("_Direction : " + _Direction);
        return _Direction;
    }

    private float Query_AttackTimingPerc(EWeapon iWeaponType)
    {
        switch (iWeaponType)
        {
            case EWeapon.Sword: return ModelAttackHit_TimingPerc_Sword; 
            case EWeapon.PoleWeapon: return ModelAttackHit_TimingPerc_PoleWeapon;
            case EWeapon.HeavyWeapon: return ModelAttackHit_TimingPerc_HeavyWeapon;
            case EWeapon.Fist: return ModelAttackHit_TimingPerc_Fist;
            case EWeapon.None: 
            // Unknown weapons and None log an error and fall back to the Sword timing.
            default: D.LogError("HeroData - Weapon Error.");  return ModelAttackHit_TimingPerc_Sword;
        }
    }

    private void Exit_FindTreasure()
    {
        // Reopens the main interface and chat that SwitchToSubUI closed; the sub background stays
        // active.
        UIs.OpenUI<UIMain_interface>();
        UIs.OpenUI<UIChat>();
        m_UIIndiana.m_SubBackgroundObj.SetActive(true);
    }

    private void SwitchToSubUI()
    {
        // Closes the main interface and chat, shows the sub entrance and this minigame, and hides
        // the main entrance.
        UIs.CloseUI<UIMain_interface>();
        UIs.CloseUI<UIChat>();
        m_UIIndiana.m_SubEntrance.SetActive(true);
        this.gameObject.SetActive(true);
        m_UIIndiana.m_MainEntrance.SetActive(false);
        m_UIIndiana.m_SubBackgroundObj.SetActive(true);
    }
    #endregion

    #region Color-Ore Click-Event
    public void OnClick_ChooseOre()
    {
        // 守備方未選定前，拒絕攻擊方選擇.
        if (m_CurrentStatus == EFindTreasureStatus.Companion_Choosing)
        {
            UIs.AddCenterMessage(Text.Get(2296));
            return;
        }
        // 攻擊方選定後，拒絕攻擊方選擇.
        if (m_CurrentStatus == EFindTreasureStatus.Player_Choosed)
        {
            UIs.AddCenterMessage(Text.Get(2298));
            return;
        }
        GameObject _Ore = UIEventTrigger.current.gameObject;
        D.Log("Click On Ore : " + _Ore.name);
        // 若與守備方重複選取，提出警告。可重複選，無固定限制.
        if (_Ore == m_CompanionChooseOre)
        {
            UIs.AddCenterMessage(Text.Get(2297));
            return;
        }
        // Set before the coroutine starts, so any further click is refused at once.
        m_CurrentStatus = EFindTreasureStatus.Player_Choosed;
        // Start Ore Break Hint.
        CoroutineMgr.StartCoroutineEx(DisplayPlayerChoose(_Ore));
    }
    #endregion

    #region Protocol Methods
    private void SendProtocol_FindTreasure()
    {
        // 遊戲管理.
        m_UIIndiana.SwitchToMainUI(false);
        UIIndiana.SavePlayerInfo();
        //  Send Packet.
        Packet _Packet = new Packet();
        _Packet.Add(m_GameData.PlayerIndex);
        _Packet.Add(m_GameData.PlayerID);
        _Packet.Add(Find_Treasure_ProtocolCode);
        ClientSocket.Send((byte)EProtocol.Plunder, (byte)EPlx.Execute, _Packet, true, true);
    }

    /// <summary>
    /// Only find type 1 is handled, and iFindResult is not read.
    /// </summary>
    public void ReceiveProtocol_FindTreasureResult(byte iFindResult, byte iFindType, Packet iPacket)
    {
        // 單次尋寶.
        if (iFindType == 1)
        {
            D.Log("單次尋寶 : 獲准");
            #region 單次尋寶內容
            // Reads a reserved byte, then a shard flag (nonzero becomes true) and a reason byte,
            // followed by the player's reward bar and then the companion's.
            byte _Reserved = iPacket.Get<byte>(0);
            Boolean _DidGetShard = Convert.ToBoolean(iPacket.Get<byte>(0));
            m_RewardInfo.IsGetShard = _DidGetShard;
            // 若玩家沒取得灰燼或沒有理由息戰.
            byte _ReserveReason = iPacket.Get<byte>(0);
            // 讀取資料.
            m_RewardData_Player = MIndianaReward.GetRewardDataBar(ref iPacket);
            m_RewardData_Companion = MIndianaReward.GetRewardDataBar(ref iPacket);
            // No-Rush Mode, Start Display.
            if (!m_IsRushMode)
            {
                SetGameStart();
            }
            // Else Rush.
            if (m_IsRushMode)
            {
                // If the reward window is closed, it opens with the new data; otherwise the data
                // goes to the window already open.
                bool _OpenUI = UIs.GetUI<UIIndianaSingleRunReward>() == null;
                if (_OpenUI)
                {
                    UIs.OpenUI<UIIndianaSingleRunReward>(new object[] { (byte)0, EIndianaType.Find, m_RewardInfo, m_RewardData_Player, m_RewardData_Companion });
                }
                else if (_OpenUI == false)
                {
                    UIs.GetUI<UIIndianaSingleRunReward>().ReceiveProtocol_FindTreasureResult(m_RewardInfo, m_RewardData_Player, m_RewardData_Companion);
                }
                // Cleared here so the next restart plays the animation unless rush is requested
                // again.
                m_IsRushMode = false;
            }
            #endregion
        }
    }
    #endregion

    #region Inner-UI Use.
    public void RestartGame()
    {
        // Replays with the cached data: a new request is sent and a new random layout is built.
        SetGameDisplay(m_GameData);
    }

    public void RestartGame_Rush()
    {
        // As RestartGame, but the reply skips the animation. The status stays Companion_Choosing,
        // so ore clicks are refused until a normal round runs.
        m_IsRushMode = true;
        SetGameDisplay(m_GameData);
    }
    #endregion

    #region Change Form
    void GC_Model(ref ModelController iModelController)
    {
        // Clears only when a model is loaded. The reference and component are kept, so
        // DisplayHeroAttackOre reuses them.
        if (iModelController != null && iModelController.m_Model != null)
        {
            iModelController.Clear();
        }
    }
    #endregion
}

/// <summary>
/// Per-ore references: the model hidden on break, the particle system flashed red, and the renderer
/// whose texture selects the explosion color.
/// </summary>
public class MIndianaOre : MonoBehaviour
{
    public GameObject m_OreModel;
    public ParticleSystem m_TaijiParticleSystem;
    public SkinnedMeshRenderer m_SkinnedMeshRenderer;
}
