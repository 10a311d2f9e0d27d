/*
 * Computes a unit's combat attributes either from NPC growth data or from a hero's save data plus
 * equipment, relation, guild buildings, captain effects and stage allies. Both paths call Initial,
 * copy level, original base attributes and weapon info, and gather attribute effects into
 * FixedAttrEffects. They then pass the whole struct by reference to FightFormula.GetAttribute with
 * the NPC or hero model kind. The fields are arrays inside a struct, so copying an instance copies
 * only the references, and the copies share one set of arrays.
 */
using System.Collections.Generic;
using System.Text;
using System;

public struct BattleAttribute
{
    /// <summary>
    /// A scratch buffer shared by every instance. The hero path passes it by reference to
    /// FightFormula.GetOriBaseAttribute and reads only its first five entries.
    /// </summary>
    private static int[] TmpOriBaseAttrs = null;

    public UInt16 RoleLevel;                    //角色等级
    public Byte[] OriBaseAttrs;                 //角色原始基础属性
    public EWeapon WeaponType;                  //英雄武器类型
    public EItemColor WeaponRank;               //英雄武器阶次
    public UInt32[] FixedAttrEffects;           //原始没有过滤过的属性列表
    public int[] UnfixedAttrEffects;            //当前已经过浮动过滤的属性列表, 这个列表只有在npc身上保存
    public UInt16[] BaseAttrs;                  //角色最终基础属性, 这个列表在hero上的数值和FixedAttrEffects是相等的, 在npc上的数值并不完全等于FixedAttrEffects中对应的属性数值
    public UInt32[] AdvAttrs;                   //角色最终高级属性
    public Int32[] BattleAttrs;                 //角色最终作战属性

    /// <summary>
    /// Allocates the arrays only on first use, using a non-null OriBaseAttrs as the marker. Later
    /// calls return without clearing, so any slot a path does not write keeps its earlier value.
    /// </summary>
    public void Initial()
    {
        if (this.OriBaseAttrs != null)
            return;

        this.OriBaseAttrs = new Byte[5];
        this.FixedAttrEffects = new UInt32[31];
        this.UnfixedAttrEffects = new int[31];
        this.BaseAttrs = new UInt16[5];
        this.AdvAttrs = new UInt32[14];
        this.BattleAttrs = new Int32[7];
        AdvAttrs[0] = 1;
    }

    public void CalcBattleAttribute(NpcGrowData iNpcGrowData)
    {
        Initial();
        RoleLevel = iNpcGrowData.Level;
        for (int i = 0; i < 5; i++)
            OriBaseAttrs[i] = iNpcGrowData.OriBaseAttributes[i];

        WeaponType = iNpcGrowData.Weapon;
        WeaponRank = iNpcGrowData.WeaponColor;

        for (int i = 0; i < 5; i++)
        {
            // Only growth above the original value is stored, in slots 2 to 6. Otherwise the slot
            // is set to 0.
            if (iNpcGrowData.BaseAttributes[i] > iNpcGrowData.OriBaseAttributes[i])
            {
                // The comparison runs first, so the unsigned subtraction cannot wrap. For example,
                // base 30 with original 25 stores 5, and base 20 with original 25 stores 0.
                FixedAttrEffects[2 + i] = (UInt32)iNpcGrowData.BaseAttributes[i] - (UInt32)iNpcGrowData.OriBaseAttributes[i];
            }
            else
            {
                FixedAttrEffects[2 + i] = 0;
            }
        }

        FixedAttrEffects[8] = iNpcGrowData.Health;
        FixedAttrEffects[9] = iNpcGrowData.ExternalAttack;
        FixedAttrEffects[11] = iNpcGrowData.InternalAttack;
        // Rates are scaled by 100 before storing, so a HitRate of 5 becomes 500 in slot 13; slots
        // 14 and 16 to 20 get the same scaling.
        FixedAttrEffects[13] = iNpcGrowData.HitRate * 100u;
        FixedAttrEffects[14] = iNpcGrowData.DodgeRate * 100u;
        FixedAttrEffects[15] = iNpcGrowData.Defense;
        FixedAttrEffects[16] = iNpcGrowData.CriticalRate * 100u;
        FixedAttrEffects[17] = iNpcGrowData.CriticalMultiple * 100u;
        FixedAttrEffects[18] = iNpcGrowData.AntiCriticalRate * 100u;
        FixedAttrEffects[19] = iNpcGrowData.DamageReduction * 100u;
        FixedAttrEffects[20] = iNpcGrowData.BlockRate * 100u;
        FixedAttrEffects[21] = iNpcGrowData.NormalAttackSpeed;
        FixedAttrEffects[22] = iNpcGrowData.ExtraDamage;
        FixedAttrEffects[23] = iNpcGrowData.ExtraDamageRedu;
        FightFormula.GetAttribute(ref this, new BitSingleFlag(), EModelKind.Npc);
    }

    /// <summary>
    /// Looks up the warrior's bag by npcId, its relation value and the player's guild building
    /// list, then delegates to the full overload.
    /// </summary>
    public void CalcBattleAttribute(ref WarriorSaveData iWarrior, AttributeEffect[] iCaptainEffect, StageData iStageData)
    {
        WarriorSaveBagData Equips = Singleton<Warrior>.Inst.GetWarriorBag(iWarrior.npcId);
        Byte Relation = FightFormula.GetRelationEffective(ref iWarrior);
        CalcBattleAttribute(ref iWarrior, ref Equips, Relation, iCaptainEffect, iStageData, Singleton<Society>.Inst.m_PlayerGuildData.BuildDataList);
    }

    /// <summary>
    /// iGuildBuilds can be null
    /// </summary>
    public void CalcBattleAttribute(ref WarriorSaveData iWarrior, ref WarriorSaveBagData iEquips, Byte iRelation, AttributeEffect[] iCaptainEffect,
                                    StageData iStageData, List<ServerBuildData> iGuildBuilds)
    {
        Initial();
        RoleLevel = iWarrior.level;
        // The original base attributes are written into the shared buffer and then narrowed to
        // bytes, so only each value's low byte is kept.
        FightFormula.GetOriBaseAttribute(iWarrior, ref TmpOriBaseAttrs);
        for (int i = 0; i < 5; ++i)
            OriBaseAttrs[i] = (byte)TmpOriBaseAttrs[i];

        WeaponType = iWarrior.WeaponType;       //拷贝英雄武器类型
        WeaponRank = Extension.GetWeaponRank(iEquips);       //拷贝英雄武器阶次
        FightFormula.CalcAttributeEffects(ref iWarrior, ref iEquips, iRelation, ref FixedAttrEffects, iGuildBuilds);
        // Effects are layered in order: CalcAttributeEffects fills the list first, then each
        // captain effect is added. iCaptainEffect must not be null but may be empty.
        for (int i = 0; i < iCaptainEffect.Length; i++)
        {
            FightFormula.AddOneAttributeEffect(FixedAttrEffects, iCaptainEffect[i]);
        }

        // Every stage ally entry whose m_ID equals this warrior's npcId adds its effect, so a
        // duplicate entry adds the effect again.
        for (int i = 0; i < iStageData.m_ArrayFriendOfWar.Length; i++)
        {
            if (iWarrior.npcId == iStageData.m_ArrayFriendOfWar[i].m_ID)
            {
                FightFormula.AddOneAttributeEffect(FixedAttrEffects, iStageData.m_ArrayFriendOfWar[i].m_AttrEffect);
            }
        }
        FightFormula.GetAttribute(ref this, new BitSingleFlag(), EModelKind.Hero);
    }

    /// <summary>
    /// Prints each value as its enum name, found by casting the index. Initial must have run first,
    /// because a null array here would throw.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < BaseAttrs.Length; i++)
        {
            sb.AppendFormat("{0}: {1}\n", ((EBaseAttribute)(Byte)i).ToString(), BaseAttrs[i]);
        }
        for (int i = 0; i < AdvAttrs.Length; i++)
        {
            sb.AppendFormat("{0}: {1}\n", ((EAdvAttribute)(Byte)i).ToString(), AdvAttrs[i]);
        }
        for (int i = 0; i < BattleAttrs.Length; i++)
        {
            sb.AppendFormat("{0}: {1}\n", ((EBattleAttribute)(Byte)i).ToString(), BattleAttrs[i]);
        }
        return sb.ToString();
    }
}
