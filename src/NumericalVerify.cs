/*
 * Collects fight data for checking on the server. SetRandomIndex resets the shared FightVerify and
 * stores the random indices. During the fight, the Record methods overwrite one LastHitRecords
 * slot per target with its latest skill, status or counter hit, each including HP, advanced
 * attribute and status snapshots. At the end, SendFightVerifyData fills in the result fields,
 * serializes the struct and sends it. All state is static, so only one fight is tracked at a time.
 */
using UnityEngine;

public struct UnitVerify
{
    public uint HP_BeforeAtk;
    public uint[] AdvAttrs;
    public StatusVerify[] Statuses;

    /// <summary>
    /// Allocates the arrays on first use and zeroes them on reuse, so old attribute and status
    /// entries are cleared.
    /// </summary>
    public void Initial()
    {
        if (AdvAttrs == null)
            AdvAttrs = new uint[14];
        else
            System.Array.Clear(AdvAttrs, 0, AdvAttrs.Length);

        if (Statuses == null)
            Statuses = new StatusVerify[40];    //Npc can add many status
        else
            System.Array.Clear(Statuses, 0, Statuses.Length);
    }
}

public struct FightVerify
{
    public byte IsWin;
    public ushort StageID;
    public ushort SkillRandomIndex;
    public ushort BattleRandomIndex;
    public byte UseTeamIndex;
    public double TimeScale;
    public HitVerify[] LastHitRecords;  //0~8 front line, 9~17 second line

    /// <summary>
    /// After the records are cleared, each record's attacker and target snapshots get their arrays
    /// allocated or zeroed through UnitVerify.Initial.
    /// </summary>
    public void Initial()
    {
        if (LastHitRecords == null)
            LastHitRecords = new HitVerify[18];
        else
            System.Array.Clear(LastHitRecords, 0, LastHitRecords.Length);

        for (int i = 0; i < LastHitRecords.Length; i++)
        {
            LastHitRecords[i].Attacker.Initial();
            LastHitRecords[i].BeAttacker.Initial();
        }
    }
}

public static class NumericalVerify
{
    public static FightVerify m_FightVerify;
    static Packet m_Packet = new Packet();
    static Packet m_SendPacket = new Packet();

    /// <summary>
    /// Maps each server attribute slot to the client enum. GetUnitData indexes this table up to the
    /// UnitVerify.AdvAttrs length of 14, so the table needs at least that many entries.
    /// </summary>
    public static EAdvAttribute[] ServerAdvAttrIdx = new EAdvAttribute[]
    {
        EAdvAttribute.Health,							//生命(上限) //1s
        EAdvAttribute.ExternalAttack,						//外功攻击
        EAdvAttribute.InternalAttack,						//内功攻击
        EAdvAttribute.HitRate,							//命中
        EAdvAttribute.DodgeRate,						//体术闪躲
        EAdvAttribute.Defense,							//防御
        EAdvAttribute.CriticalRate,						//暴击
        EAdvAttribute.CriticalMultiple,						//暴击倍数 1s
        EAdvAttribute.AntiCriticalRate,						//抗暴
        EAdvAttribute.DamageReductionRate,					//减伤 1s
        EAdvAttribute.NormalAttackSpeed,					//攻击速度  1s
        EAdvAttribute.ExtraDamage,						//额外伤害 1s
        EAdvAttribute.ExtraDamageReduction,					//额外伤害减免 1c
        EAdvAttribute.BlockRate,						//格挡
    };

    public static void SendFightVerifyData(byte iIsWin, ushort iStageID, byte iTeamIdx = 1)
    {
        m_Packet.Clear();
        m_FightVerify.IsWin = iIsWin;
        m_FightVerify.StageID = iStageID;
        m_FightVerify.UseTeamIndex = iTeamIdx;
        m_FightVerify.TimeScale = Time.timeScale;
        // Serializes the whole struct into m_Packet, which was just cleared.
        m_Packet.Add(m_FightVerify);
        SendClientVerifyPacket();
    }

    public static void SetRandomIndex(ushort iSkillRandomIndex, ushort iBattleRandomIndex)
    {
        // Resets every hit record. This must run before any Record call, because those calls index
        // LastHitRecords.
        m_FightVerify.Initial();
        m_FightVerify.SkillRandomIndex = iSkillRandomIndex;
        m_FightVerify.BattleRandomIndex = iBattleRandomIndex;
    }

    public static UnitVerify GetUnitData(this FightUnit iUnit)
    {
        UnitVerify Verify = new UnitVerify();
        Verify.Initial();
        Verify.HP_BeforeAtk = (uint)iUnit.m_CurrectHp;
        for (int AdvAttrIdx = 0; AdvAttrIdx < Verify.AdvAttrs.Length; AdvAttrIdx++)
            Verify.AdvAttrs[AdvAttrIdx] = iUnit.GetAttribute(ServerAdvAttrIdx[AdvAttrIdx], false);
        
        iUnit.GetStatuses(ref Verify);

        return Verify;
    }

    /// <summary>
    /// Keeps the last three digits of a role ID, so 2005 gives 5. Callers cast the result to byte
    /// and use it minus 1 as the record slot, so 5 maps to slot 4 and valid IDs run from 1 to 18.
    /// </summary>
    public static int GetRecordID(uint iRoleID)
    {
        return (int)iRoleID % 1000;
    }

    public static void RecordSkillHit(FightUnit iBeAttacker, uint iOriHP)
    {
        HitVerify Verify = iBeAttacker.m_LastBeSkillHit;
        Verify.BeAttackerID = (byte)GetRecordID(iBeAttacker.m_RoleID);
        Verify.BeAttacker = iBeAttacker.GetUnitData();
        // The snapshot reads the current HP, so it is replaced here with the HP the caller passes
        // in.
        Verify.BeAttacker.HP_BeforeAtk = iOriHP;
        // Across the Record methods, HitKind is 1 for skill hits, 2 for status hits and 3 for
        // counter damage.
        Verify.HitKind = 1;
        Verify.OriDamage = 0;
        m_FightVerify.LastHitRecords[Verify.BeAttackerID - 1] = Verify;
    }

    public static void RecordStatusHit(FightUnit iBeAttacker, uint iOriHP, Status iDOT)
    {
        HitVerify Verify = new HitVerify();
        Verify.AttackID = (byte)GetRecordID(iDOT.Attacker.m_RoleID);
        Verify.Attacker = iDOT.AttackerUnitData;
        Verify.BeAttackerID = (byte)GetRecordID(iBeAttacker.m_RoleID);
        Verify.BeAttacker = iDOT.BeAttackerUnitData;
        Verify.BeAttacker.HP_BeforeAtk = iOriHP;
        Verify.HitKind = 2;
        Verify.HitDataID = iDOT.ID;
        Verify.HitLevel = iDOT.Level;
        Verify.OriDamage = 0;
        Verify.FluctuantRate = iDOT.FluctuantRate;
        Verify.CritRandom = iDOT.CritRandom;
        Verify.BlockRandom = iDOT.BlockRandom;
        Verify.HalfDamage = 0;
        // The damage is stored negated, so a RealDamage of -120 is recorded as 120.
        Verify.RealDamage = (uint)-iDOT.RealDamage;

        m_FightVerify.LastHitRecords[Verify.BeAttackerID - 1] = Verify;
    }

    public static void RecordCounterDamager(FightUnit iDead, FightUnit iCounter, int iOriDamage, int iCounterDamage)
    {
        HitVerify Verify = new HitVerify();
        Verify.AttackID = (byte)GetRecordID(iCounter.m_RoleID);
        Verify.Attacker = iCounter.GetUnitData();
        Verify.BeAttackerID = (byte)GetRecordID(iDead.m_RoleID);
        Verify.BeAttacker = iDead.GetUnitData();
        Verify.HitKind = 3;
        Verify.HitDataID = 0;
        Verify.HitLevel = 0;
        // Both damage values are negated before storing, in the same way as the status hit.
        Verify.OriDamage = (uint)-iOriDamage;
        Verify.FluctuantRate = 0;
        Verify.CritRandom = 0;
        Verify.BlockRandom = 0;
        Verify.HalfDamage = 0;
        Verify.RealDamage = (uint)-iCounterDamage;
        m_FightVerify.LastHitRecords[Verify.BeAttackerID - 1] = Verify;
    }

    public static void SendClientVerifyPacket()
    {
        if (m_Packet.Length == 0)
            return;

        m_SendPacket.Clear();
        // Copies the bytes into a separate send packet, leaving m_Packet intact until ClearPacket.
        m_SendPacket.Add(m_Packet.GetData(), 0, m_Packet.Length);
        ClientSocket.Send((byte)TCPCmdGroup.CmdGroupPlay, (byte)EGamePlayProtocol.EGPP_NumericalVerify, m_SendPacket, false, false);
    }

    public static void ClearPacket()
    {
        m_Packet.Clear();
        m_SendPacket.Clear();
    }
}
