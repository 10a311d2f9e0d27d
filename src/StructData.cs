/*
 * Plain records for game tables and server data: login rewards, transport runs, mail, NPC and hero
 * definitions, skills, AI behaviors, items and rewards. Most fields hold raw bytes or numbers.
 * Read-only properties turn them into enums, DateTime values, flags or lookup ids. NpcData and
 * HeroData both extend CharacterData and expose getters with the same names (battle skills, move
 * speed, radius, model names, resist flags), so either can be queried alike. RewardData is
 * embedded in login rewards, transport results, mail and recharge records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Pathfinding;

#region 登入天數禮
public struct LoginRewareData {
    public ushort Id;
    public ELoginreward kind;
    public uint activityId;
    public uint activityTab;
    public uint activityHint;
    /// <summary>
    /// startTime and endTime are OLE Automation dates, a day count held in a double. startDate and
    /// endDate convert them with DateTime.FromOADate, which throws ArgumentException for values
    /// outside its range.
    /// </summary>
    public double startTime;
    public double endTime;
    public ushort days;
    [myatt(2)]
    public RewardData rewardData;
    public byte vipLevel;

    public DateTime startDate {
        get {
            return DateTime.FromOADate(startTime);
        }
    }

    public DateTime endDate {
        get {
            return DateTime.FromOADate(endTime);
        }
    }
}
#endregion
#region TransportTeamData
public struct TransportTeamData {
    public byte Index;
    public ushort TransportId;
    [myatt(4)]
    public ushort[] TeamAry;
    public DateTime FinishTime;
    public byte StateId;

    /// <summary>
    /// Casts the raw StateId byte without checking, so an unknown byte becomes an unnamed
    /// ETransportState value.
    /// </summary>
    public ETransportState eState {
        get {
            return (ETransportState)StateId;
        }
    }

    /// <summary>
    /// True only once FinishTime is strictly earlier than the server clock held by the Role
    /// singleton; at the exact finish instant it is still false.
    /// </summary>
    public bool IsFinish {
        get {
            return FinishTime < Singleton<Role>.Inst.serverDateTime;
        }
    }

    /// <summary>
    /// IsNotGain and IsGainFinish each compare the raw byte with one state (NotGain and OtherGain);
    /// any other state makes both false.
    /// </summary>
    public bool IsNotGain {
        get {
            return StateId == (byte)ETransportState.NotGain;
        }
    }

    public bool IsGainFinish {
        get {
            return StateId == (byte)ETransportState.OtherGain;
        }
    }
}
#endregion

#region TransportResultData
public struct TransportResultData {
    public ushort Id;
    public byte Result;
    public byte RewardCount;
    [myatt(5)]
    public RewardData[] RewardAry;

    /// <summary>
    /// Result is read through the same unchecked ETransportState cast that TransportTeamData
    /// applies to StateId.
    /// </summary>
    public ETransportState eState {
        get {
            return (ETransportState)Result;
        }
    }
}
#endregion

#region PurifyValue
public class PurifyValue {
    public ushort ID;
    public byte Kind;
    public ushort BasisValue;
    public ushort MaxValue;
    public ushort[] Value;
    public ushort[] Group;
    [myatt(5)]
    public byte[] Weights;
    public PurifyValue() {
    }
}
#endregion
#region FailMailData
public struct FailMailData {
    public int Id;
    public byte FallState;
    /// <summary>
    /// Casts FallState to EFailMailState without checking its range.
    /// </summary>
    public EFailMailState eFallState {
        get {
            return (EFailMailState)FallState;
        }
    }
}
#endregion
#region MailData
public class MailData {
    public int Id;
    public int RoleID;
    public byte AttachKind;
    public EMailState State;
    public string SenderName = string.Empty;
    [myatt(6)]
    public RewardData[] RewardDataAry = new RewardData[6];
    public uint TitleID;
    public uint ContentID;
    public string Title = string.Empty;
    public string Content = string.Empty;
    /// <summary>
    /// Send and disable moments are stored as six bytes each, with the year counted from 2000, so a
    /// year byte covers 2000 to 2255.
    /// </summary>
    public byte ActiveYear;
    public byte ActiveMon;
    public byte ActiveDay;
    public byte ActiveHour;
    public byte ActiveMin;
    public byte ActiveSec;

    public byte DisableYear;
    public byte DisableMon;
    public byte DisableDay;
    public byte DisableHour;
    public byte DisableMin;
    public byte DisableSec;

    /// <summary>
    /// Builds a new DateTime on each read with DateTimeKind.Unspecified; a zero month or day, as in
    /// an unset field, makes the constructor throw ArgumentOutOfRangeException.
    /// </summary>
    public DateTime SendTime {
        get {
            return new DateTime(2000 + ActiveYear, ActiveMon, ActiveDay, ActiveHour, ActiveMin, ActiveSec);
        }
    }

    public DateTime DisableTime {
        get {
            return new DateTime(2000 + DisableYear, DisableMon, DisableDay, DisableHour, DisableMin, DisableSec);
        }
    }

    /// <summary>
    /// Only ReadGain and ReadNonGain count as read; every other EMailState counts as unread.
    /// </summary>
    public bool IsRead {
        get {
            return State == EMailState.ReadGain || State == EMailState.ReadNonGain ? true : false;
        }
    }

    /// <summary>
    /// Any nonzero AttachKind counts as an attachment; the value itself is not checked here.
    /// </summary>
    public bool IsHaveAttach {
        get {
            return AttachKind == 0 ? false : true;
        }
    }
}
#endregion
#region Pos
/// <summary>
/// Keeps only x and z coordinates, with no y.
/// </summary>
public class Pos {
    public float m_x;
    public float m_z;

    public Pos(float iX, float iZ) {
        m_x = iX;
        m_z = iZ;
    }
}
#endregion
#region NpcData
/// <summary>
/// One NPC table row. Its getters give the same shape HeroData offers, with model and material
/// fixed per NPC and resist and immune masks packed into ushorts.
/// </summary>
public class NpcData : CharacterData {
    public ushort Id;
    public uint name;
    public bool available;
    public string ModelName;
    public string MaterialName;
    public ESkeleton AnimatorIndex;
    public EWeapon Weapon;
    public ushort icon;
    public ushort scale;
    public ushort radius;
    public ushort height;
    public EApproach approach;
    public ushort approachParticle;
    public ushort chaseDistance;
    public ushort AIID;
    public ushort AIIntervalTime;
    public ushort MoveIntervalTime;
    public ushort moveSpeed;
    public ushort NormalSkill;
    [myatt(5)]
    public ushort[] ActiveSkills;
    [myatt(2)]
    public ushort[] PassiveSkills;
    public ushort SkillMultiple;
    public ushort grow;
    public ushort ResistFlag;
    public byte ResistRate;
    public ushort ImmuneFlag;
    public byte ImmuneRate;
    public ushort Score;

    public uint GetNameStrIndex() { return name; }
    
    public ushort GetAIID() { return AIID; }

    public EWeapon GetWeapon() { return Weapon; }

    /// <summary>
    /// Slot ESkillIndex.Common takes NormalSkill, and slots 1 upward take ActiveSkills in order.
    /// The loop stops at whichever limit comes first: SkillNumberPerCharacter - 1 skills, or the
    /// end of the result. With SkillNumberPerCharacter 4 and SkillNumberPerHero 6, i runs 0 to 2,
    /// filling slots 1 to 3 and leaving 4 and 5 at 0. ActiveSkills must hold as many entries as the
    /// loop reads.
    /// </summary>
    public ushort[] GetBattleSkills() {
        ushort[] result = new ushort[Consts.SkillNumberPerHero];

        result[(int)ESkillIndex.Common] = this.NormalSkill;
        for ( int i = 0; i < ( Consts.SkillNumberPerCharacter - 1 ) && ( i + 1 ) < Consts.SkillNumberPerHero; ++i ) {
            result[i + 1] = this.ActiveSkills[i];
        }

        return result;
    }

    public float GetMoveSpeed() { return (float)moveSpeed; }

    public ushort GetRadius() {
        return radius;
    }

    public ushort GetHeight() {
        return height;
    }

    /// <summary>
    /// iStar is ignored for NPCs, so the same model and material come back at every star level.
    /// </summary>
    public string GetModelName(byte iStar = 0) { return ModelName; }

    public string GetMaterialName(byte iStar = 0) { return MaterialName; }

    public ESkeleton GetAnimatorIndex() { return AnimatorIndex; }

    /// <summary>
    /// AIIntervalTime counts tenths of a second: 25 gives 2.5 seconds.
    /// </summary>
    public float GetAITryDurationSec() { return (float)( this.AIIntervalTime ) * 0.1F; }

    /// <summary>
    /// Returns a flag set of EResistF.Total size with no bits set here, unlike HeroData's version,
    /// which marks gender, feature, weapon and sect.
    /// </summary>
    public BitMultiFlag GetBeResistFlag() {
        BitMultiFlag flag = new BitMultiFlag((int)EResistF.Total);

        return flag;
    }

    /// <summary>
    /// Unpacks the 16-bit ResistFlag into bytes, low byte first. A value of 0x0102 gives flags[0] =
    /// 0x02 and flags[1] = 0x01, and a third or fourth byte, if present, gets 0. GetImmuneFlag does
    /// the same with ImmuneFlag.
    /// </summary>
    public BitMultiFlag GetResistFlag() {
        BitMultiFlag flag = new BitMultiFlag((int)EResistF.Total);

        for ( int i = 0; i < flag.flags.Length; ++i ) {
            flag.flags[i] = (byte)( ( this.ResistFlag >> ( 8 * i ) ) & 0xFF );
        }

        return flag;
    }

    public BitMultiFlag GetImmuneFlag() {
        BitMultiFlag flag = new BitMultiFlag((int)EResistF.Total);

        for ( int i = 0; i < flag.flags.Length; ++i ) {
            flag.flags[i] = (byte)( ( this.ImmuneFlag >> ( 8 * i ) ) & 0xFF );
        }

        return flag;
    }

    /// <summary>
    /// Three NPC traits packed into one byte, read through Function.GetFlag with bit numbers 1, 2
    /// and 3.
    /// </summary>
    public struct NpcFlag {
        public byte flag;

        /// <summary>
        /// A set bit 1 gives Girl and a clear one Boy, so no third value can come out.
        /// </summary>
        public EGender gender {
            get {
                return ( Function.GetFlag(flag, 1) ? EGender.Girl : EGender.Boy );
            }
        }

        public bool ranger { // 遠距離攻擊NPC
            get {
                return Function.GetFlag(flag, 2);
            }
        }

        public bool loading {
            get {
                return Function.GetFlag(flag, 3);
            }
        }
    } 
}
#endregion
#region NPC 養成數值資料
public class NpcGrowData {
    public ushort ID;
    public byte Level;
    public EHeroRank Rank;
    public EWeapon Weapon;
    public EItemColor WeaponColor;
    [myatt(5)]
    public byte[] OriBaseAttributes;
    [myatt(5)]
    public ushort[] BaseAttributes;
    public uint Health;
    public uint ExternalAttack;
    public uint InternalAttack;
    public ushort HitRate;
    public ushort DodgeRate;
    public ushort Defense;
    public ushort CriticalRate;
    public ushort CriticalMultiple;
    public ushort AntiCriticalRate;
    public ushort DamageReduction;
    public ushort BlockRate;
    public byte NormalAttackSpeed;
    public ushort ExtraDamage;
    public ushort ExtraDamageRedu;
    public NpcGrowData() {
    }
}
#endregion
#region 技能升級條件
/// <summary>
/// Level also serves as SkillData.learnLv when the skill is a summoner spell.
/// </summary>
public class SkillUpgradeCondition {
    public byte Level;
    public ushort PreSkillID;
    public byte CostSkillPoint;
    public ushort CostItemID;
    public ushort CostItemNumFormula;
    public ushort CostMoneyFormula;
    public SkillUpgradeCondition() {
    }
}
#endregion
#region SkillData
public class SkillData {
    public ushort Id = 0; // 主索引
    public uint name = 0u;
    public ESkillActiveType ActiveType = ESkillActiveType.None;
    public EDamageType DamageType = EDamageType.None;
    public ESkillKind kind = ESkillKind.None;
    public ESkillAttackKind attackKind = ESkillAttackKind.None;
    public ETriggerCond TriggerCond = ETriggerCond.None;
    public ETargetKind TargetKind = ETargetKind.None;
    public ESkillUseKind UseKind = ESkillUseKind.None;
    public ESkillTarget TargetRoleKind;
    public byte targetLimit;
    public ESkillTargetCondition targetCondition;
    public ESkillEffectKind EffectKind = ESkillEffectKind.None;
    public ushort picture;
    public ushort icon;
    public EHeroRank OpenRank = EHeroRank.None;
    public SkillUpgradeCondition UpgradeCond;
    public bool calculateRadius = false;
    public ESkillScopeKind ScopeKind = ESkillScopeKind.None;
    public ushort ScopePara1Formula;
    public ushort ScopePara2Formula;
    public ushort minDistance;
    public ushort MaxDistanceFormula;
    public ushort spellTime;
    public ESpellingMove SpellingMove;
    public ushort GuideIntervalTime;
    public ushort DurationFormula;
    public ushort CoolDownFormula;
    public ushort HitRate;
    public ushort CostHPFormula;
    public byte IngoreBits;
    public byte MustCriticalBits;
    public ushort TriggerRateFormula;
    [myatt(3)]
    public StatusAdd[] statusAdds;
    [myatt(3)]
    public AttributeEffect[] attributeAdd;
    public ushort VampireRateFormula;
    public ushort DamageFormula;
    public uint description;
    [myatt(4)]
    public byte[] DescriptionParas;
    public ushort animationAccelerate;
    public bool animationMove;
    public bool CanInterruptSkill;
    public ushort roleSoundId;
    public byte soundDelay;
    public ESkillCameraEffect cameraEffect;
    public ushort FlySpeed;
    public byte flyMode;
    public bool flyThrough;
    public byte SkillMultiple;
    public ESkillMoveKind MoveKind;
    public EChargeAttackMode ChargeAttackMode;
    public EChargePosition ChargePosition;
    public ushort NextSkillID;
    public ushort ActionDataID;

    public bool isActive {
        get { return ( this.ActiveType == ESkillActiveType.Active ); }
    }

    /// <summary>
    /// Both Trigger and TriggerState attack kinds count as trigger skills.
    /// </summary>
    public bool IsTrigger {
        get { return ( attackKind == ESkillAttackKind.Trigger || attackKind == ESkillAttackKind.TriggerState ); }
    }

    public bool targetIsRole {
        get { return ( this.TargetKind == ETargetKind.Role ); }
    }

    /// <summary>
    /// Nonzero only for SummonerSpell skills, which then need UpgradeCond to be non-null; every
    /// other use kind returns 0.
    /// </summary>
    public ushort learnLv { //技能最低限制學習等級
        get {
            if ( this.UseKind == ESkillUseKind.SummonerSpell )
                return this.UpgradeCond.Level;
            else
                return 0;
        }
    }

    /// <summary>
    /// Friend-targeting skills always count as multi-target. Enemy skills count only with
    /// targetLimit above 1 and a scope kind other than None, so an enemy skill with targetLimit 3
    /// but ScopeKind None is single-target. Other target kinds never count.
    /// </summary>
    public bool isMultipleTarget {
        get {
            if ( this.TargetRoleKind == ESkillTarget.Friend ||
                ( this.TargetRoleKind == ESkillTarget.Enemy &&
                this.targetLimit > 1 &&
                this.ScopeKind != ESkillScopeKind.None ) ) {
                return true;
            }

            return false;
        }
    }
}
#endregion
#region SkillEffect
public struct SkillEffect {
    public ESkillEffectTiming timing;
    public ParticlePart particlePart;
    public ushort particleId;
    public ushort soundId;

    /// <summary>
    /// Always false; no field stands behind it.
    /// </summary>
    public bool ignoreHide {
        get {
            return false;
        }
    }
}
#endregion
#region AIBehavior
public class AIBehavior {
    public byte CDGroup;
    public ushort CDTime;
    public byte Probability;
    public AICondition[] Conds;
    public AIAction Action;

    /// <summary>
    /// Shows CDGroup with the action kind and its first parameter, so Action.Paras must hold at
    /// least one element or this throws.
    /// </summary>
    public override string ToString() {
        return string.Format("CDGroup: {0} \nAIAction: [Kind={1}, Paras1={2}]", CDGroup, Action.ActionKind, Action.Paras[0]);
    }
}
#endregion
#region AttributeEffect
/// <summary>
/// default(AttributeEffect) has kind at its zero value and value 0, which GetCaptainEffect writes
/// into empty slots.
/// </summary>
public struct AttributeEffect {
    public EAttributeEffect kind;
    public ushort value;

    public AttributeEffect(EAttributeEffect iKind, ushort iValue) {
        kind = iKind;
        value = iValue;
    }
}
#endregion
#region 角色好友關係
public class HeroRelation {
    public uint DescriptionStrIndex;
    [myatt(3)]
    public byte[] HeroIDs;
    [myatt(2)]
    public AttributeEffect[] AttrEffects;
    public HeroRelation() {
    }
}
#endregion
#region HeroData
/// <summary>
/// One hero table row. Battle skills, models and resist categories are derived from weapon, star
/// level, gender, feature and sect, while the resist and immune masks stay empty.
/// </summary>
public class HeroData : CharacterData {
    public byte ID;
    public uint NameStrIndex;
    public bool IsOpen;
    public string ModelName;
    public string MaterialName;
    public string GodUpModelName;
    public string GodUpMaterialName;
    public ESkeleton AnimatorIndex;
    public EWeapon Weapon;
    public ushort Radius;
    public ushort Height;
    public byte DamageType;
    public byte Gender;
    public byte Sect;
    public EFeature Feature;
    public EHeroRank LowestRank;
    [myatt(5)]
    [myatt(5)]
    public byte[,] Attributes;
    public ushort SpecialSkillID;
    [myatt(6)]
    public ushort[] SkillIDs;
    public ushort AIID;
    [myatt(7)]
    public AttributeEffect[] CaptainEffect;
    public ushort IconIndex;
    public uint ExplainStrIndex;
    [myatt(2)]
    public HeroRelation[] Relations;
    [myatt(2)]
    public byte[] Voice;

    public uint GetNameStrIndex() { return NameStrIndex; }
    public ushort GetAIID() { return AIID; }
    public EWeapon GetWeapon() { return Weapon; }
    /// <summary>
    /// The Common slot comes from the weapon's normal attack rather than a stored id, and Special
    /// comes from SpecialSkillID; SkillIDs then fill from Active1 on. The loop runs at most
    /// SkillNumberPerCharacter - 2 times and stops when i + 2 reaches SkillNumberPerHero, so
    /// SkillIDs needs that many entries.
    /// </summary>
    public ushort[] GetBattleSkills() {
        ushort[] result = new ushort[Consts.SkillNumberPerHero];

        result[(int)ESkillIndex.Common] = GetWeapon().GetNormalAttackID();
        result[(int)ESkillIndex.Special] = this.SpecialSkillID;
        for ( int i = 0; i < ( Consts.SkillNumberPerCharacter - 2 ) && ( i + 2 ) < Consts.SkillNumberPerHero; ++i ) {
            result[(int)ESkillIndex.Active1 + i] = this.SkillIDs[i];
        }

        return result;
    }

    public float GetMoveSpeed() {
        return 1600F; // 各角色移速預設為相等時移速
    }

    public ushort GetRadius() {
        return Radius;
    }

    public ushort GetHeight() {
        return Height;
    }

    /// <summary>
    /// Stars at or above Consts.GodUpStar switch to the GodUp model and material; lower stars,
    /// including the default 0, use the base ones.
    /// </summary>
    public string GetModelName(byte iStar = 0) {
        return ( iStar >= Consts.GodUpStar ? GodUpModelName : ModelName );
    }

    public string GetMaterialName(byte iStar = 0) {
        return ( iStar >= Consts.GodUpStar ? GodUpMaterialName : MaterialName );
    }

    public ESkeleton GetAnimatorIndex() { return AnimatorIndex; }
    public float GetAITryDurationSec() { return 1F; }

    /// <summary>
    /// Each of gender, feature, weapon and sect sets at most one EResistF bit. A value with no
    /// case, such as a weapon other than the four listed, leaves that trait unmarked, so a hero can
    /// end with fewer than four bits.
    /// </summary>
    public BitMultiFlag GetBeResistFlag() {
        BitMultiFlag flag = new BitMultiFlag((int)EResistF.Total);

        switch ( (EGender)this.Gender ) {
            case EGender.Girl:
            flag[EResistF.Woman] = true;
            break;
            case EGender.Boy:
            flag[EResistF.Man] = true;
            break;
        }

        switch ( Feature ) {
            case EFeature.Defend:
            flag[EResistF.Defend] = true;
            break;
            case EFeature.Attack:
            flag[EResistF.Attack] = true;
            break;
            case EFeature.Support:
            flag[EResistF.Support] = true;
            break;
        }

        switch ( Weapon ) {
            case EWeapon.Sword:
            flag[EResistF.Sword] = true;
            break;
            case EWeapon.PoleWeapon:
            flag[EResistF.PoleWeapon] = true;
            break;
            case EWeapon.HeavyWeapon:
            flag[EResistF.HeavyWeapon] = true;
            break;
            case EWeapon.Fist:
            flag[EResistF.Fist] = true;
            break;
        }

        switch ( (ESect)Sect ) {
            case ESect.Shaolin:
            flag[EResistF.Shaolin] = true;
            break;
            case ESect.Wudang:
            flag[EResistF.Wudang] = true;
            break;
            case ESect.Emei:
            flag[EResistF.Emei] = true;
            break;
            case ESect.Kongtong:
            flag[EResistF.Kongtong] = true;
            break;
            case ESect.Kunlun:
            flag[EResistF.Kunlun] = true;
            break;
            case ESect.Gaibang:
            flag[EResistF.Gaibang] = true;
            break;
        }

        return flag;
    }

    /// <summary>
    /// Heroes get an empty resist mask here and in GetImmuneFlag; only NpcData unpacks masks from
    /// table fields.
    /// </summary>
    public BitMultiFlag GetResistFlag() {
        BitMultiFlag flag = new BitMultiFlag((int)EResistF.Total);

        return flag;
    }

    public BitMultiFlag GetImmuneFlag() {
        BitMultiFlag flag = new BitMultiFlag((int)EResistF.Total);

        return flag;
    }

    /// <summary>
    /// Fills the caller's array only for star levels 1 to 5; star 0 or above 5 returns with the
    /// array untouched. Row iStar - 1 of Consts.HeroCaptionEffectIndex gives, for each of the first
    /// two slots, an index into CaptainEffect or -1 for an empty slot, so star 3 reads row 2. Slots
    /// past index 1 are never written, and a shorter array is only partly filled.
    /// </summary>
    public void GetCaptainEffect(ref AttributeEffect[] iCaptainEffect, byte iStar) {
        if ( iStar == 0 || iStar > 5 )
            return;

        for ( int i = 0; i < iCaptainEffect.Length && i < 2; ++i ) {
            int index = Consts.HeroCaptionEffectIndex[iStar - 1, i];
            if ( index != -1 )
                iCaptainEffect[i] = CaptainEffect[index];
            else
                iCaptainEffect[i] = default(AttributeEffect);
        }
    }

    /// <summary>
    /// Feature's integer value indexes Consts.HeroFeatureStrIndex directly, so that table needs an
    /// entry for every EFeature value in use.
    /// </summary>
    public uint KindStrIndex {
        get {
            return Consts.HeroFeatureStrIndex[(int)Feature];
        }
    }
}
#endregion
#region RoleBattleData
public class RoleBattleData {
    public Appearance m_Appearance;
    public Vector3 m_Position = Vector3.zero;
    public Quaternion m_Rotation = Quaternion.identity;
    public List<SkillSaveData> m_Skills;
    public List<ushort> m_Statuses;
    public BattleAttribute m_Attr;

    /// <summary>
    /// None when there is no appearance or its Id is 0. Otherwise a zero npcStageId means a player
    /// and any other value an NPC.
    /// </summary>
    public EObject m_Kind {
        get {
            if ( m_Appearance == null || m_Appearance.Id == 0 )
                return EObject.None;

            return ( m_Appearance.npcStageId == 0 ? EObject.Player : EObject.Npc );
        }
    }

    /// <summary>
    /// 0 when the appearance is missing, which m_Kind also reports as None.
    /// </summary>
    public uint ID {
        get {
            return ( m_Appearance == null ? 0 : m_Appearance.Id );
        }
    }
}
#endregion
#region ItemSaveData
public class ItemSaveData {
    public ushort itemId;
    public ushort stackCount;
    /// <summary>
    /// Both constructors and Copy give each instance its own fresh zeroed fourteen-byte array.
    /// </summary>
    public byte[] reserve = new byte[14];

    public ItemSaveData() {
    }

    /// <summary>
    /// stackCount defaults to 1 when only an id is given.
    /// </summary>
    public ItemSaveData(ushort itemId, ushort stackCount = 1) {
        this.itemId = itemId;
        this.stackCount = stackCount;
        this.reserve = new byte[14];
    }

    public string name {
        get {
            return Function.GetItemName(this.itemId, false);
        }
    }

    public byte kind {
        get {
            return Function.GetItemKiind(this.itemId);
        }
    }

    /// <summary>
    /// Carries over itemId and stackCount only; the source's reserve bytes are not copied, and the
    /// copy gets a new zeroed array.
    /// </summary>
    public ItemSaveData Copy() {
        return new ItemSaveData {
            itemId = this.itemId,
            stackCount = this.stackCount,
            reserve = new byte[14]
        };
    }

    public override string ToString() {
        return string.Format("[ ItemSaveData: itemId = {0} , Count = {1} ]", this.itemId, this.stackCount);
    }
}
#endregion
#region 游戏内存储的Item数据
public class MyBagItem {
    public byte bagIndex;
    public byte itemIndex;
    /// <summary>
    /// Starts with an empty ItemSaveData so ToString works on a new instance.
    /// </summary>
    public ItemSaveData item = new ItemSaveData();
    public MyBagItem() {
    }

    public override string ToString() {
        return string.Format("[MyBagItem] bagIndex = {0} , itemIndex = {1} , {2} ", this.bagIndex, this.itemIndex, this.item.ToString());
    }
}
#endregion
#region IAGoldData
public struct IAGoldData {
    public byte Id;
    public byte buyFlag;
    public byte prePaidKind;
    public byte currency;
    public ushort price;
    public ushort immediatelyCash;
    public ushort icon;
    public uint titleID;
    public uint beforeBuyContentID;
    public uint afterBuyContentID;
    public ushort feedbackPic;
    public byte buyLevelLimit;
    [myatt(8)]
    public GrowingData[] growingData;
    public byte sortOrder;

    /// <summary>
    /// Maps currency codes 1, 2 and 3 to "NTD", "USD" and "HKD"; any other code, including 0, gives
    /// an empty string.
    /// </summary>
    public string GetPayKind() {
        string result = string.Empty;

        switch ( this.currency ) {
            case 1:
            result = "NTD";
            break;
            case 2:
            result = "USD";
            break;
            case 3:
            result = "HKD";
            break;
        }

        return result;
    }
}
#endregion
#region 联盟新生事件结果奖励数据
public struct RewardData {
    public EReward kind;
    [myatt(2)]
    public uint[] parameters;

    /// <summary>
    /// After either constructor, parameters holds exactly two entries.
    /// </summary>
    public RewardData(EReward kind, uint para1, uint para2) {
        this.kind = kind;
        this.parameters = new uint[2];
        this.parameters[0] = para1;
        this.parameters[1] = para2;
    }

    /// <summary>
    /// The three Get calls run in order: a byte for kind, then parameters[0], then parameters[1].
    /// Reordering them would change which packet values land where.
    /// </summary>
    public RewardData(ref Packet iPacket) {
        this.parameters = new uint[2];
        this.kind = (EReward)iPacket.Get<byte>(0);
        this.parameters[0] = iPacket.Get<uint>(0);
        this.parameters[1] = iPacket.Get<uint>(0);
    }

    /// <summary>
    /// Resource kinds map to fixed ids. Item, ClientItem and GangCallPeople use parameters[0] cut
    /// to 16 bits, so 70000 gives 4464. Unlisted kinds give 0.
    /// </summary>
    public ushort itemId {
        get {
            switch ( this.kind ) {
                case EReward.Exp: return 65400;
                case EReward.Money: return 65401;
                case EReward.Cash: return 65402;
                case EReward.Achieve: return 65407;
                case EReward.GuildDevelop: return 65409;
                case EReward.Vip: return 65416;
                case EReward.GuildMoney: return 65419;
                case EReward.WarriorExp: return 65418;
                case EReward.Physical: return 65406;
                case EReward.Energy: return 65425;
                case EReward.ClientItem:
                case EReward.GangCallPeople:
                case EReward.Item: return (ushort)parameters[0];
                case EReward.PVPMoney: return 65424;
                default: return 0;
            }
        }
    }

    /// <summary>
    /// Most kinds take their amount from parameters[1]. GangCallPeople and Achieve always count 1,
    /// and unlisted kinds count 0.
    /// </summary>
    public uint stackCount {
        get {
            switch ( this.kind ) {
                case EReward.ClientItem:
                case EReward.GuildMoney:
                case EReward.WarriorExp:
                case EReward.Physical:
                case EReward.Energy:
                case EReward.PVPMoney:
                case EReward.Cash:
                case EReward.Item:
                case EReward.Exp:
                case EReward.Money:
                case EReward.GuildDevelop:
                case EReward.Vip: return this.parameters[1];
                case EReward.GangCallPeople:
                case EReward.Achieve: return 1;
                default: return 0;
            }
        }
    }
}
#endregion
