/*
 * Base for battle roles. Most properties read through the appearance data object and fall back to
 * 0, an empty string or another default when it is null. Setters write into appearance and then
 * call an empty virtual hook that subclasses override to react. The HP setters pass that hook the
 * rate from before the write. The protected state value feeds predicates such as canMove,
 * m_Attacking and serverLocked. The status set is kept beside a bit flag of action limits, which
 * AddStatus and RemoveStatus maintain and canMove reads.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class BaseRoleController : MonoBehaviourEx
{
    public EObject kind;
    /// <summary>
    /// Protected so subclasses drive it; every state predicate below, from isDead to m_Attacking,
    /// reads only this value.
    /// </summary>
    protected ERoleState state;
    public Appearance appearance;
    public bool showApproach;
    // 限制行动的属性状态
    private BitSingleFlag m_LimitActionStatusFlag;

    /// <summary>
    /// Saved skill entries that GetSkillSave searches.
    /// </summary>
    public List<SkillSaveData> skills = new List<SkillSaveData>();
    public byte TreasuresNum = 0;

    #region property
    public ERoleState roleState
    {
        get
        {
            return state;
        }
    }

    /// <summary>
    /// Exposes the action-limit bits. Each bit index is the limit kind mapped from a status;
    /// AddStatus sets it, RemoveStatus clears it, and RemoveAllStatus zeroes every bit.
    /// </summary>
    public BitSingleFlag LimitActionStatusFlag
        {
        get
        {
            return m_LimitActionStatusFlag;
        }
    }

    // 角色id
    public uint roleId
    {
        get
        {
            // Each appearance-backed getter follows this pattern: a null appearance yields a fixed
            // default instead of throwing.
            if (appearance == null)
            {
                return 0;
            }
            return appearance.Id;
        }
    }
    // 是否主角
    public bool isPlayer
    {
        get
        {
            // Compares ids with the logged-in role, whereas isPlayerControl compares this object
            // with the stage's current player.
            return roleId == Role.Inst.roleId;
        }
    }
    public bool isPlayerControl
    {
        get
        {
            return this == Stage.Inst.player;
        }
    }
    public bool fightingCanControl
    {
        get
        {
            // Only player-owned roles with id 1 to 3 qualify. Id 2 gives true; id 0 or 4 gives
            // false.
            return ownerIsPlayer && roleId > 0 && roleId <= 3;
        }
    }
    public ushort npcId
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.npcId;
        }
    }
    public ushort npcStageId
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.npcStageId;
        }
    }
    public uint plantId
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.plantId;
        }
    }
    public uint ownerId
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.ownerId;
        }
        set
        {
            if (appearance != null)
            {
                appearance.ownerId = value;
            }
            // The hook runs on every assignment, even when appearance is null and nothing was
            // stored.
            OnOwnerChanged();
        }
    }
    public bool ownerIsPlayer
    {
        get
        {
            // The nonzero check means an unowned role, with ownerId 0, never counts as the
            // player's.
            return ownerId != 0 && ownerId == Role.Inst.roleId;
        }
    }
    public byte star
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.star;
        }
    }
    public bool invalid
    {
        get
        {
            if (appearance == null)
            {
                return false;
            }
            return appearance.invalid;
        }
    }
    public EGender gender
    {
        get
        {
            if (appearance == null)
            {
                return EGender.Girl;
            }
            return appearance.gender;
        }
    }
    public byte force
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.force;
        }
        set
        {
            if (appearance == null)
            {
                return;
            }
            appearance.force = value;
        }
    }
    public ushort level
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.level;
        }
    }
    public float hpRate
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            // The full-health test comes first, so currentHp at or above maxHp gives 1, including
            // 0 of 0. Below that, the rate comes from a double division; for example, 250 of 1000
            // gives 0.25.
            if (appearance.currentHp >= appearance.maxHp)
            {
                return 1;
            }
            if (appearance.maxHp == 0)
            {
                return 0;
            }
            return (float)((double)appearance.currentHp / appearance.maxHp);
        }
    }
    public uint CurrentHP
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.currentHp;
        }
        set
        {
            if (appearance == null)
            {
                return;
            }
            if (appearance.currentHp == value)
            {
                return;
            }
            // The old rate is captured before the write, so OnHpChanged receives it. Assigning the
            // current value returns early and skips the hook.
            float ori = hpRate;
            appearance.currentHp = value;
            OnHpChanged(ori);
        }
    }
    public uint maxHp
    {
        get
        {
            if (appearance == null)
            {
                return 0;
            }
            return appearance.maxHp;
        }
        set
        {
            if (appearance == null)
            {
                return;
            }
            if (appearance.maxHp == value)
            {
                return;
            }
            // Uses the same order as CurrentHP: capture the old rate, write, then call the hook.
            float ori = hpRate;
            appearance.maxHp = value;
            OnHpChanged(ori);
        }
    }
    public float moveSpeed
    {
        get
        {
            // The stored speed is scaled by 0.01, so a stored 500 reads as 5. With no appearance
            // it reads as 5.
            return appearance != null ? appearance.moveSpeed * 0.01f : 5;
        }
        set
        {
            // Logging happens before the null check, so it fires even when nothing is stored.
            if (UIDebug.battleLog)
            {
                Debug.LogWarning("Role [" + roleId + "] Change Speed [" + value + "]");
            }
            if (appearance == null)
                return;
            appearance.moveSpeed = value;
            OnSpeedChanged();
        }
    }
    public bool ShowHUD
    {
        set
        {
            // Write-only: nothing is stored here, and the value goes straight to the hook.
            OnShowHUD(value);
        }
    }
    public bool ShowPrompt
    {
        set
        {
            OnPromptChanged(value);
        }
    }
    public uint TitleName
    {
        get
        {
            return appearance != null ? appearance.TitleStrIndex : 0;
        }
    }
    public string GuildName
    {
        get
        {
            return appearance != null ? appearance.guildName : string.Empty;
        }
        set
        {
            if (appearance == null)
            {
                return;
            }
            // Unchanged names return early, so OnGuildNameChanged runs only when the name actually
            // changes.
            if (appearance.guildName == value)
            {
                return;
            }
            appearance.guildName = value;
            OnGuildNameChanged();
        }
    }
    public string RoleName
    {
        get
        {
            return appearance != null ? appearance.name : string.Empty;
        }
        set
        {
            if (appearance == null || appearance.name == value)
            {
                return;
            }
            appearance.name = value;
            OnRoleNameChanged();
        }
    }
    public ushort Achievement
    {
        get
        {
            return appearance != null ? appearance.AchievementId : (ushort)0;
        }
        set
        {
            if (appearance == null || appearance.AchievementId == value)
            {
                return;
            }
            appearance.AchievementId = value;
            OnAchievementChanged();
        }
    }
    public EWeapon weaponKind
    {
        get
        {
            // This class always returns None.
            return EWeapon.None;
        }
    }
    public bool isDead
    {
        get
        {
            return state.In(ERoleState.Dead);
        }
    }
    public float radius
    {
        get
        {
            return appearance != null ? appearance.radius : 0;
        }
    }
    public float height
    {
        get
        {
            return appearance != null ? appearance.height : 0;
        }
    }
    public bool loopAttack
    {
        get
        {
            // True in any of the four looped or frozen attack states listed.
            return state.In(ERoleState.FreezeLoopAttack, ERoleState.FreezeRemoteAttack, ERoleState.LoopAttack, ERoleState.FreezeLoopAttack2);
        }
    }
    public bool canMove
    {
        get
        {
            // Moving needs state None or LoopAttack, a living role, and a limit flag that allows
            // moving; if any one fails, it returns false.
            if (!state.In(ERoleState.None, ERoleState.LoopAttack))
                return false;
            if (isDead)
                return false;
            if (!LimitActionStatusFlag.CanMove())
                return false;
            return true;
        }
    }
    public bool m_CanUseSkill
    {
        get
        {
            // Skills need state None or ActionCanCut and a living role; the action-limit flag is
            // not consulted here.
            if (!state.In(ERoleState.None, ERoleState.ActionCanCut))
                return false;
            if (isDead)
                return false;
            return true;
        }
    }
    public bool serverLocked
    {
        get
        {
            return state.In(
                ERoleState.ReviveWake,
                ERoleState.Approach,
                ERoleState.ChangeScene,
                ERoleState.Reviving,
                ERoleState.Dead,
                ERoleState.KnockBack,
                ERoleState.Dizzy,
                ERoleState.KnockDownWake,
                ERoleState.KnockDown,
                ERoleState.KnockUp,
                ERoleState.Suction,
                ERoleState.KnockBackByStatus,
                ERoleState.Static
                );
        }
    }
    public bool m_Attacking
    {
        get
        {
            // True for any of the spell, action or attack states listed.
            return state.In(
                ERoleState.Spell,
                ERoleState.StartAction,
                ERoleState.EndAction,
                ERoleState.FreezeLoopAttack,
                ERoleState.FreezeRemoteAttack,
                ERoleState.LoopAttack,
                ERoleState.FreezeLoopAttack2,
                ERoleState.ActionCanCut
                );
        }
    }
    public Vector3 m_StartPosition { get; set; }
    #endregion

    #region function

    /// <summary>
    /// The On* hooks are empty here; subclasses override them to react to the setters above.
    /// </summary>
    protected virtual void OnOwnerChanged()
    {
    }

    protected virtual void OnHpChanged(float oriHp)
    {
    }
    protected virtual void OnSpeedChanged()
    {
    }
    protected virtual void OnRoleNameChanged()
    {
    }
    protected virtual void OnGuildNameChanged()
    {
    }
    protected virtual void OnTitleNameChanged()
    {
    }
    protected virtual void OnAchievementChanged()
    {
    }
    protected virtual void OnPromptChanged(bool iShowPrompt)
    {
    }
    protected virtual void OnShowHUD(bool iShowAll)
    {
    }
    protected virtual void OnAppearanceChanged()
    {
    }

    public void ChangeRoleLook(ushort iDataIndex, byte iRank)
    {
        if (appearance == null)
            return;
        // iDataIndex is cast to byte for the hero data lookup, so only its low 8 bits are checked.
        if (!Data.Inst.m_HeroData.ContainsKey((byte)iDataIndex))
        {
            return;
        }
        // Rank must be 1 to 5; 0 or 6 returns without any change.
        if (iRank == 0 || iRank > 5)
        {
            return;
        }
        // If the same index and rank are already set, it returns with no change and no hook call.
        if (iDataIndex == appearance.m_DataIndex && iRank == appearance.star)
        {
            return;
        }
        // moveSpeed and name are captured before the index and star change and written back
        // afterwards, so they keep their values.
        float oriSpeed = appearance.moveSpeed;
        string oriName = appearance.name;
        appearance.m_DataIndex = iDataIndex;
        appearance.star = iRank;
        appearance.moveSpeed = oriSpeed;
        appearance.name = oriName;
        OnAppearanceChanged();
    }
    public virtual void AddStatus(ushort statusId, uint ownerRoleId = 0, bool updateLook = true)
    {
        StatusData statusData = null;
        // Unknown status ids are ignored; neither the set nor the flag changes.
        if (!Data.Inst.m_StatusData.TryGetValue(statusId, out statusData))
            return;
        if (!status.Contains(statusId))
            status.Add(statusId);
        // The limit bit index comes from the kind of the status data's first attribute, mapped
        // through ToStatusLimitAction.
        m_LimitActionStatusFlag[(int)Extension.ToStatusLimitAction((EStatusSpecEffect)statusData.attributeAdd[0].kind)] = true;
    }
    public virtual void RemoveStatus(ushort statusId)
    {
        StatusData statusData = null;
        if (!Data.Inst.m_StatusData.TryGetValue(statusId, out statusData))
            return;
        if (this.status.Contains(statusId))
            this.status.Remove(statusId);
        // Clears the same bit that AddStatus set for this status id.
        m_LimitActionStatusFlag[(int)Extension.ToStatusLimitAction((EStatusSpecEffect)statusData.attributeAdd[0].kind)] = false;
    }
    public virtual void RemoveAllStatus()
    {
        status.Clear();
        // Clearing the set and zeroing the flag together drop every status and limit at once.
        m_LimitActionStatusFlag.flag = 0;
    }
    #endregion

    /// <summary>
    /// Ids of active statuses; being a set, each id appears at most once.
    /// </summary>
    public HashSet<ushort> status = new HashSet<ushort>();

    public bool GetSkillSave(ushort iSkillID, out SkillSaveData iData)
    {
        // Linear scan; the first entry with a matching ID wins.
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].ID == iSkillID)
            {
                iData = skills[i];
                return true;
            }
        }
        // On a miss, iData is a fresh default entry and the method returns false.
        iData = new SkillSaveData();
        return false;
    }
}
