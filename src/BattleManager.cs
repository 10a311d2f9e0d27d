/*
 * Runs a battle stage through one controller per verification mode, plus static stage data shared
 * by all of them. Inst lazily creates and returns the subclass for the current EVerifier from a
 * three-slot array, and EnterStage switches the mode before starting that instance's EnterStageDo
 * coroutine. The static Set*Data methods parse server packets into enemy, arena and friend fields.
 * The Get* helpers read those fields back, and Stop resets the counters and flags. The leave-stage
 * command can be resent or cleared, and a fake stage path enters and leaves a stage locally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BattleManager
{
    public const uint FriendRoleID = 4;
    public const uint NpcRoleIDBegin = 5;
    public const int PVPRoleIDOffset = 1000;
    public const int ArenaMaxMemberNum = 9;

    #region 静态：数据
    /// <summary>
    /// Indexed by the byte value of EVerifier. CreateBattleManager fills the slot for None, Server
    /// or Client on first access.
    /// </summary>
    static BattleManager[] m_Instances = new BattleManager[3];
    /// <summary>
    /// Backing field of m_Verifier. Client is the default, so Inst works before any EnterStage
    /// call.
    /// </summary>
    static EVerifier Verifier = EVerifier.Client;

    /// <summary>
    /// 当前关卡阶段
    /// </summary>
    protected EPhaseState phaseState;
    
    /// <summary>
    /// 离开关卡协议索引
    /// </summary>
    protected static ProtocolIndex m_LeaveProtocol;

    /// <summary>
    /// 可上阵人数限制
    /// </summary>
    protected static int m_MaxTeamMemberNum;
    #endregion
    #region 静态：关卡内动态数据
    /// <summary>
    /// 敌人种类
    /// </summary>
    protected enum EEnemyKind : byte
    {
        None        = 0,
        /// 试炼场、天界战场
        OtherPlayer = 1,
        /// 试炼场、天界战场
        NPC         = 2,
        /// 竞技场，对手是玩家
        Arena_OtherPlayer = 3,
        /// 竞技场，对手是NPC
        Arena_NPC   = 4,
    }
    /// <summary>
    /// Written by SetEnemyData and SetArenaData, and reset to None by Stop. bHaveEnemy is true for
    /// any other value.
    /// </summary>
    protected static EEnemyKind EnemyKind = EEnemyKind.None;
    protected static bool bHaveEnemy { get{ return EnemyKind != EEnemyKind.None; } }

    /// <summary>
    /// 公会战：出战时已获得该关卡中能获得的宝箱数
    /// </summary>
    public static byte m_TreasureNum = 0;
    #region 敌人独特数据
    /// <summary>
    /// 公会战：敌人公会建筑数据
    /// </summary>
    protected static List<ServerBuildData> m_EnemyGuildBuilds;
    /// <summary>
    /// 试炼场、天界战场  ：敌方角色数据
    /// 天界战场、竞技场  ：敌方角色属性
    /// </summary>
    protected static WarriorSaveData[] m_EnemyWarriors = new WarriorSaveData[3];
    protected static WarriorSaveBagData[] m_EnemyWarriorsBag = new WarriorSaveBagData[3];
    /// <summary>
    /// 试炼场、天界战场  ：是否为好友
    /// </summary>
    protected static byte[] m_EnemyWarriorsRelation = new byte[3];
    /// <summary>
    /// 试炼场、天界战场  ：敌方NPC
    /// </summary>
    protected static SimpleNpcAppearanceData[] m_EnemyNPCs = new SimpleNpcAppearanceData[3];

    /// <summary>
    /// 天界战场  ：对手位置
    /// </summary>
    protected static byte m_ArenaIndex = 0;
    /// <summary>
    /// 天界战场  ：我方
    /// </summary>
    protected static byte ArenaSelfRoleNum = 0;
    /// <summary>
    /// Holds up to ArenaMaxMemberNum own hero IDs; ArenaSelfRoleNum counts the filled entries.
    /// </summary>
    protected static byte[] m_ArenaSelfWarriorIDs = new byte[ArenaMaxMemberNum];
    /// <summary>
    /// 天界战场  ：敌方
    /// </summary>
    protected static byte ArenaEnemyRoleNum = 0;
    protected static WarriorAttr[] m_ArenaEnemyWarriors = new WarriorAttr[ArenaMaxMemberNum];
    protected static SimpleNpcAppearanceData[] m_ArenaEnemyNPCs = new SimpleNpcAppearanceData[ArenaMaxMemberNum];
    public static bool InArena { get; protected set; }
    #endregion
    #region 我方独特数据
    protected static bool bHaveFriend = false;
    protected static WarriorSaveData m_FriendWarrior;
    protected static WarriorSaveBagData m_FriendWarriorBag;
    protected static List<ServerBuildData> m_FriendGuildBuilds;
    #endregion
    #endregion
    #region 静态：关卡内静态数据
    /// <summary>
    /// 与服务器验证中的玩家离开关卡指令
    /// </summary>
    protected static Command LeaveStageCommand = new Command();
    #endregion
    #region 静态：流程控制
    /// <summary>
    /// 开始关卡
    /// </summary>
    public static void EnterStage(ushort iStageID, ProtocolIndex iLeaveProtocol, EVerifier iVerifier = EVerifier.Client, int iNum=3)
    {
        // Goes through the property setter, which creates the instance for a new mode before Inst
        // is used below.
        m_Verifier = iVerifier;
        m_LeaveProtocol = iLeaveProtocol;
        // Team size is kept to 1..3; for example 5 gives 3 and 0 gives 1.
        m_MaxTeamMemberNum = Mathf.Clamp(iNum, 1, 3);

        CoroutineMgr.StartCoroutineEx(Inst.EnterStageDo(iStageID));
    }
    /// <summary>
    /// 装载关卡、模型、数据等 传统用Inst.StartCoroutine会报错
    /// </summary>
    /// <returns>The stage.</returns>
    /// <param name="iStageID">关卡ID.</param>
    public virtual IEnumerator EnterStageDo(ushort iStageID)
    {
        // The base coroutine only marks loading. Subclasses override it to do the real work.
        m_PhaseState = EPhaseState.Loading;
        yield break;
    }
    /// <summary>
    /// 已经准备好开始计时
    /// </summary>
    public virtual void ReadyToGo(bool bClearState=true)
    {
    }
    /// <summary>
    /// 检查并进行阶段收尾任务
    /// </summary>
    public virtual void CheckAndDoPhaseFinish()
    {
    }
    /// <summary>
    /// 检查胜败触发条件是否达成
    /// </summary>
    /// <returns><c>true</c>, if condition satisfied was ised, <c>false</c> otherwise.</returns>
    /// <param name="iKind">Kind.</param>
    /// <param name="iParameter">Parameter.</param>
    public virtual bool CheckConditionSatisfied(byte _Kind, ushort _Parameter)
    {
        return false;
    }
    /// <summary>
    /// 停止所有关卡内动作
    /// </summary>
    public virtual void Stop()
    {
        // Resets phase, treasure count, enemy kind, friend flag, arena flag and both arena counts.
        // Roster arrays and the leave protocol are left as they are.
        m_PhaseState = EPhaseState.None;
        m_TreasureNum = 0;
        EnemyKind = EEnemyKind.None;
        bHaveFriend = false;
        InArena = false;
        ArenaSelfRoleNum = 0;
        ArenaEnemyRoleNum = 0;
    }
    /// <summary>
    /// 暂停玩家操作
    /// </summary>
    public virtual void Pause()
    {
    }
    /// <summary>
    /// 恢复正常操作
    /// </summary>
    public virtual void UnPause()
    {
    }
    #endregion
    #region 静态：数据收取
    public static WarriorIconData GetArenaEnemyIconData(int index)
    {
        // An index outside the current enemy count yields an empty icon record.
        if (index < 0 || index >= ArenaEnemyRoleNum) return new WarriorIconData();

        WarriorIconData data = new WarriorIconData();

        switch (EnemyKind)
        {
            default: return data;
            case EEnemyKind.Arena_OtherPlayer:
                // Player opponents take level and star from their attribute block. The icon is set
                // only if the hero table has their npcId, cast to byte.
                data.Level = m_ArenaEnemyWarriors[index].Self.level;
                data.Rank = m_ArenaEnemyWarriors[index].Self.star;

                HeroData npcdata;
                if (Data.Inst.m_HeroData.TryGetValue((byte)m_ArenaEnemyWarriors[index].Self.npcId, out npcdata))
                {
                    data.Icon = npcdata.IconIndex;
                }
                break;
            case EEnemyKind.Arena_NPC:
                data.Level = m_ArenaEnemyNPCs[index].Level;
                NpcData npc;
                // NPC opponents with no npc entry return with only the level filled.
                if (!Data.Inst.npcData.TryGetValue(m_ArenaEnemyNPCs[index].DataID, out npc)) return data;
                data.Icon = npc.icon;

                // Rank is left unset when the grow table lacks this NPC's curve or level.
                if (!Data.Inst.npcGrowData.ContainsKey(npc.grow) || !Data.Inst.npcGrowData[npc.grow].ContainsKey(data.Level)) break;
                data.Rank = (byte)(Data.Inst.npcGrowData[npc.grow][data.Level].Rank);
                break;
        }

        return data;
    }
    /// <summary>
    /// 设置敌人数据
    /// </summary>
    /// <param name="iPacket">数据.</param>
    public static void SetEnemyData(Packet iPacket)
    {
        // Read order: the kind first. For OtherPlayer, three warrior/bag pairs interleaved, then
        // three relation bytes, then guild buildings. For NPC, three appearances. Other kinds read
        // nothing more.
        EnemyKind = iPacket.Get<EEnemyKind>(EEnemyKind.None);
        D.LogWarning("EnemyKind: ." + EnemyKind);
        switch (EnemyKind)
        {
            case EEnemyKind.OtherPlayer:
                for (int i = 0; i < 3; ++i)
                {
                    m_EnemyWarriors[i] = iPacket.Get<WarriorSaveData>(new WarriorSaveData());
                    m_EnemyWarriorsBag[i] = iPacket.Get<WarriorSaveBagData>(new WarriorSaveBagData());
                }
                    for (int i = 0; i < 3; ++i) m_EnemyWarriorsRelation[i] = iPacket.Get<byte>(0);
                    iPacket.ReceiveServerBuildDatas(ref m_EnemyGuildBuilds);
                break;
            case EEnemyKind.NPC:
                for (int i = 0; i < 3; ++i) m_EnemyNPCs[i] = iPacket.Get<SimpleNpcAppearanceData>(new SimpleNpcAppearanceData());
                break;
        }
    }
    public static void SetArenaData(Packet iPacket, byte iArenaIndex)
    {
        InArena = true;
        m_ArenaIndex = iArenaIndex;

        byte bArenaKind = iPacket.Get<byte>(0);
        // Kind byte 1 means a player opponent; any other value means NPC.
        EnemyKind = (bArenaKind == 1 ? EEnemyKind.Arena_OtherPlayer : EEnemyKind.Arena_NPC);

        // The opponent count is capped at ArenaMaxMemberNum, so 12 becomes 9.
        ArenaEnemyRoleNum = System.Math.Min(iPacket.Get<byte>(0), (byte)ArenaMaxMemberNum);

        switch (EnemyKind)
        {
            case EEnemyKind.Arena_OtherPlayer:
                for(int i = 0; i < ArenaEnemyRoleNum; ++i)
                {
                    m_ArenaEnemyWarriors[i] = iPacket.Get<WarriorAttr>(new WarriorAttr());
                }
                iPacket.ReceiveServerBuildDatas(ref m_EnemyGuildBuilds);
                break;
            case EEnemyKind.Arena_NPC:
                for (int i = 0; i < ArenaEnemyRoleNum; ++i)
                    m_ArenaEnemyNPCs[i] = iPacket.Get<SimpleNpcAppearanceData>(new SimpleNpcAppearanceData());
                break;
        }

        ArenaSelfRoleNum = 0;
        // The own team is rebuilt from scratch on every call.
        System.Array.Clear(m_ArenaSelfWarriorIDs, 0, m_ArenaSelfWarriorIDs.Length);

        // m_ArenaIndex is 1-based. Zero or an index past the rank table leaves the own team empty.
        if (m_ArenaIndex == 0 || m_ArenaIndex - 1 >= Singleton<CArenaData>.Inst.m_RankData.Length) return;

        var TeamData = Singleton<CArenaData>.Inst.m_RankData[m_ArenaIndex - 1].m_ArenaTeam;

        // Takes the first m_ArenaIndex×3 team slots (index 2 gives up to 6) and packs the non-zero
        // IDs to the front.
        for (int i = 0; i < (m_ArenaIndex) * 3 && i < TeamData.Length; ++i)
        {
            if (TeamData[i] > 0)
            {
                m_ArenaSelfWarriorIDs[ArenaSelfRoleNum] = (byte)TeamData[i];
                ++ArenaSelfRoleNum;
            }
        }
    }
    public virtual void CreateArenaRole(byte iForce) 
    { 
    }
    /// <summary>
    /// 设置我方数据
    /// </summary>
    /// <param name="iPacket">数据.</param>
    public static void SetFriendData(Packet iPacket)
    {
        // Read order: warrior, bag, guild buildings. The friend becomes visible to GetFriendHeroID
        // only after all three.
        m_FriendWarrior = iPacket.Get<WarriorSaveData>(new WarriorSaveData());
        m_FriendWarriorBag = iPacket.Get<WarriorSaveBagData>(new WarriorSaveBagData());

        iPacket.ReceiveServerBuildDatas(ref m_FriendGuildBuilds);
        bHaveFriend = true;
    }

    public virtual void CreateFriend()
    {
    }
    /// <summary>
    /// One help by default, plus one when the player-friend flag is set, plus one more if VIP is 3
    /// or higher as well. The maximum is 3.
    /// </summary>
    public static byte GetFriendHelpMaxTimes()
    {
        byte NormalTimes = 0;
        NormalTimes += 1;
        if (Singleton<F_TEAMData>.Inst.m_IsSelectPlayerFriedn)
        {
            NormalTimes += 1;
            if(Singleton<Role>.Inst.roleData.vip >= 3)
            {
                NormalTimes += 1;          
            }
        }
        return NormalTimes;
    }
    public static byte GetFriendHeroID()
    {
        // Returns 0 when no friend data was received this stage.
        if (!bHaveFriend) return 0;
        return (byte)m_FriendWarrior.npcId;
    }
    #endregion
    #region 静态：Update 为了使用Update
    /// <summary>
    /// Update this instance. 为了使用Update
    /// </summary>
    public virtual void Update()
    {
    }
    #endregion
    #region 静态：数据通信
    /// <summary>
    /// 再次尝试发送玩家离开关卡指令
    /// </summary>
    /// <returns><c>true</c>, if send leave stage was re used, <c>false</c> otherwise.</returns>
    public static bool ReSendLeaveStage()
    {
        // mainKind 0 marks that no leave command is saved.
        if (LeaveStageCommand.mainKind == 0) return false;

        // The verify packet goes out before the leave command is repeated.
        NumericalVerify.SendClientVerifyPacket();

        Packet _Temp = Packet.GetTemp();
        // The saved payload is copied into the shared temp packet so that the stored command stays
        // intact.
        _Temp.Add(LeaveStageCommand.packet.GetData(), 0, LeaveStageCommand.packet.Length);

        ClientSocket.Send(LeaveStageCommand.mainKind, LeaveStageCommand.subKind, _Temp, true, true);

        Singleton<RookieGuideMgr>.Inst.SendBattleLessonFlagToServer(); //新手指导：战斗提示课程进度在此记录
        return true;
    }
    /// <summary>
    /// 如果iCommand为null或与LeaveStageCommand匹配，则清空LeaveStageCommand
    /// </summary>
    /// <param name="iCommand">I command.</param>
    public static void ClearSaveCommand(Command iCommand = null)
    {
        // With no argument the command is cleared unconditionally. Otherwise it is cleared only
        // when both kinds match the saved one.
        if (iCommand != null && (iCommand.mainKind != LeaveStageCommand.mainKind || iCommand.subKind != LeaveStageCommand.subKind)) return;

        LeaveStageCommand.Clear();
        NumericalVerify.ClearPacket();
    }
    /// <summary>
    /// 重新发送加载关卡完成的指令
    /// </summary>
    public virtual void ReSendLoadStageFinish()
    {
    }
    #endregion
    #region 静态：假关卡
    public static bool m_IsInFakeStage
    {
        get { return IsInFakeStage; }
    }
    protected static bool IsInFakeStage = false;
    /// <summary>
    /// Works only while no scene is loaded (sceneId 0) and for a known stage ID. It enters with the
    /// Client verifier, an empty leave protocol and a full team of 3.
    /// </summary>
    public static void FakeEnterStage(ushort iStageID)
    {
        if (Stage.Inst.sceneId != 0) return;
        if (!Data.Inst.stageData.ContainsKey(iStageID)) return;

        Stage.Inst.ChangeStage(iStageID);

        CoroutineMgr.StartCoroutineEx(Main.ToGame());
        Stage.Inst.ShowChangeScene(EStaticScene.World, true, true);
        EnterStage(iStageID, new ProtocolIndex(), EVerifier.Client, 3);
        IsInFakeStage = true;
    }
    /// <summary>
    /// Does nothing unless a fake stage is active in a loaded scene. It then shows a notice, waits
    /// 2 s, closes all UI, waits for the lobby coroutine and one more frame, and opens the main UI
    /// before clearing the flag.
    /// </summary>
    protected static IEnumerator FakeLeaveStage()
    {
        if (Stage.Inst.sceneId == 0 || !IsInFakeStage)
        {
            yield break;
        }

        UIs.AddCenterMessage("等待離開關卡...");

        yield return new WaitForSeconds(2);
        UIs.CloseAll();
        yield return CoroutineMgr.StartCoroutineEx(Main.ToLobby()).coroutine;

        yield return null;
        UIs.OpenUI<UIMain>();
        IsInFakeStage = false;
    }
    #endregion
    #region 静态：测试用
    /// <summary>
    /// 非VIP关无视百万伤害
    /// </summary>
    /// <param name="iEffect">If set to <c>true</c> i effect.</param>
    public virtual void SetFriendsMillionHurt(bool iEffect)
    {
    }
    /// <summary>
    /// 设置角色不受伤害
    /// </summary>
    /// <param name="iEffect">If set to <c>true</c> i effect.</param>
    public virtual void SetFriendsInvincible(bool iEffect)
    {
    }
    /// <summary>
    /// 杀死指定角色
    /// </summary>
    /// <param name="iIndex">角色在战斗中的索引.</param>
    public virtual void KillWarrior(int iIndex)
    {
    }
    public virtual void ClearFriendsSkillCD()
    {
    }
    #endregion
    #region 抽象方法
    public abstract void LoadStageFinish();
    public abstract void PlayAnimationFinish();
    public abstract void LeaveStage(bool bSuccess = false);
    public abstract void InputRoleAction(RoleAction iAction);
    #endregion
    #region 静态：访问器
    public static BattleManager Inst
    {
        get
        {
            // Created on first access, so a mode never used never allocates an instance.
            if (m_Instances[(byte)m_Verifier] == null) CreateBattleManager();
            return m_Instances[(byte)m_Verifier];
        }
    }
    public static EVerifier m_Verifier
    {
        get { return Verifier; }
        // Private so that only EnterStage changes the mode. Setting the same mode is ignored.
        private set
        {
            if (Verifier == value) return;
            Verifier = value;
            if (m_Instances[(byte)m_Verifier] == null) CreateBattleManager();
        }
    }
    #endregion
    #region 非静态：访问器
    /// <summary>
    /// 当前关卡阶段
    /// </summary>
    public EPhaseState m_PhaseState { get { return phaseState; } protected set { if (phaseState == value) return; phaseState = value; } }
    public bool m_bPhaseInit { get; protected set; }
    #endregion
    #region 静态：创建
    /// <summary>
    /// An m_Verifier outside the three cases leaves its slot null, and Inst then returns null.
    /// </summary>
    static void CreateBattleManager()
    {
        switch (m_Verifier)
        {
            case EVerifier.None:
                m_Instances[(byte)m_Verifier] = new BattleManager_None();
                break;
            case EVerifier.Server:
                m_Instances[(byte)m_Verifier] = new BattleManager_ServerVerify();
                break;
            case EVerifier.Client:
                m_Instances[(byte)m_Verifier] = new BattleManager_ClientVerify();
                break;
        }
    }
    #endregion
}
/// <summary>
/// Controller for the None mode: input, load and animation events are ignored, and leaving only
/// resets the shared state.
/// </summary>
public class BattleManager_None : BattleManager
{
    public override void InputRoleAction(RoleAction iAction)
    {
    }

    public override void LeaveStage(bool bSuccess)
    {
        Stop();
    }

    public override void LoadStageFinish()
    {
    }

    public override void PlayAnimationFinish()
    {
    }
}
/// <summary>
/// Controller that reports stage events to the server with fixed protocol numbers and forwards role
/// actions as packets.
/// </summary>
public class BattleManager_ServerVerify : BattleManager
{
    public override void LoadStageFinish()
    {
        // No load notice is sent for the None and CreateRole stages, but the phase becomes Ready
        // in every case.
        if (Stage.Inst.kind != EStage.None &&
            Stage.Inst.kind != EStage.CreateRole)
        {
            ClientSocket.Send(4, 11, false, true);
        }

        m_PhaseState = EPhaseState.Ready;
    }

    public override void ReSendLoadStageFinish()
    {
        // A resend happens only once loading has finished.
        if (m_PhaseState != EPhaseState.Loading) LoadStageFinish();
    }

    public override void PlayAnimationFinish()
    {
        ClientSocket.Send(10, 3, false, true);
    }

    public override void LeaveStage(bool bSuccess)
    {
        // Stop runs first but leaves m_LeaveProtocol intact. The leave packet then carries two
        // zero ushorts.
        Stop();

        Packet _Temp = Packet.GetTemp();
        _Temp.Add((ushort)0);
        _Temp.Add((ushort)0);

        ClientSocket.Send(m_LeaveProtocol.Main, m_LeaveProtocol.Sub, _Temp, true, false);
    }

    public override void InputRoleAction(RoleAction iAction)
    {
        // Actions without a protocol index are dropped here.
        if (iAction.m_ProtocolIndex != ProtocolIndex.None)
        {
            iAction.SendPacket();
        }
    }
}
