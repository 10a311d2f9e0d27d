/*
 * Describes how a hero or NPC in the world looks, plus its basic stats. Each constructor sets the
 * model kind before m_DataIndex. Giving m_DataIndex a new value runs SetData, which loads the hero
 * or NPC definition for that kind and overwrites name, moveSpeed, radius, height and gender. Any
 * field a constructor assigns after m_DataIndex therefore replaces the derived value. The model
 * parameters, weapon, AIID, GrowID and BattleSkills all read the definition that SetData cached.
 * AchievementId keeps TitleStrIndex in step with the achievement's PicId.
 */
using UnityEngine;

public class Appearance
{
    public Appearance() { }//KBE serialize
    /// <summary>
    /// The setter skips unchanged values. An iDataID of 0 on a new instance therefore never runs
    /// SetData, and characterData stays null.
    /// </summary>
    public Appearance(uint iRoleID, EModelKind iModelKind, ushort iDataID)
    {
        Id = iRoleID;
        m_ModelKind = iModelKind;
        m_DataIndex = iDataID;
    }
    /// <summary>
    /// If the stage id is unknown, only Id, the Npc kind and npcStageId get set.
    /// </summary>
    public Appearance(uint id, ushort iNpcStageId)
    {
        Id = id;
        m_ModelKind = EModelKind.Npc;

        npcStageId = iNpcStageId;

        NpcStageData npcStageData;
        if (!Singleton<Data>.Inst.npcStageData.TryGetValue(npcStageId, out npcStageData))
        { return; }

        m_DataIndex = npcStageData.npcId;

        if(npcStageData.name != 0)
            name = Text.Get(npcStageData.name);
        force = npcStageData.faction;
        level = npcStageData.levelCorrection;
        rankadd = npcStageData.rankAdd;
        titleStrIndex = npcStageData.title;
    }
    /// <summary>
    /// m_DataIndex is assigned after the copied stats. When the NPC lookup succeeds, SetData
    /// replaces the copied moveSpeed and sets name, radius and height. The block below then sets
    /// name, scale, height and radius again.
    /// </summary>
    public Appearance(uint id, NpcAppearanceData appearanceData)//KBE
    {
        Id = id;
        force = appearanceData.force;
        level = appearanceData.level;
        currentHp = appearanceData.currentHp;
        maxHp = appearanceData.maxHp;
        moveSpeed = appearanceData.moveSpeed;
        ownerId = appearanceData.ownerId;
        star = appearanceData.star;
        invalid = appearanceData.invalid;
        plantId = appearanceData.plantId;
        npcStageId = appearanceData.npcStageId;
        npcId = appearanceData.npcId;
        m_ModelKind = EModelKind.Npc;
        m_DataIndex = npcId;

        NpcData npcData;
        if (Singleton<Data>.Inst.npcData.TryGetValue(npcId, out npcData))
        {
            if (Singleton<Data>.Inst.npcStageData.ContainsKey(npcStageId))
            {
                if (Singleton<Data>.Inst.npcStageData[npcStageId].name != 0)
                    name = Text.Get(Singleton<Data>.Inst.npcStageData[npcStageId].name);
                else
                    name = Function.GetNpcName(npcData.Id);
            }
            else
                name = Function.GetNpcName(npcData.Id);

            achievementId = 0;
            guildName = string.Empty;
            // Table values are in hundredths: a scale of 150 becomes 1.5f.
            scale = 0.01f * npcData.scale;
            height = 0.01f * npcData.height;
            radius = 0.01f * npcData.radius;
        }
    }
    /// <summary>
    /// m_DataIndex is set first, so the moveSpeed, gender and name copied afterward replace what
    /// SetData derived from the hero definition. AchievementId goes through its setter, which also
    /// updates TitleStrIndex.
    /// </summary>
    public Appearance(uint id, AppearanceData appearanceData)//KBE
    {
        Id = id;
        m_ModelKind = EModelKind.Hero;
        m_DataIndex = appearanceData.heroID;
        force = appearanceData.force;
        level = appearanceData.level;
        currentHp = appearanceData.currentHp;
        maxHp = appearanceData.maxHp;
        moveSpeed = appearanceData.moveSpeed;
        gender = appearanceData.gender;
        ownerId = 0u;
        npcStageId = 0;
        npcId = 0;
        name = appearanceData.name;
        AchievementId = appearanceData.achievementId;
        guildName = appearanceData.guildName;
        star = appearanceData.heroRank;
    }

    public uint Id;
    /// <summary>
    /// Defaults to Npc, so an index set on a parameterless instance resolves against the NPC table.
    /// </summary>
    private EModelKind ModelKind = EModelKind.Npc;
    public EModelKind m_ModelKind { get { return ModelKind; } private set { ModelKind = value; } }
    public byte force;
    public EGender gender = EGender.Boy;
    public ushort level;
    public uint currentHp;
    public uint maxHp;
    public float moveSpeed;
    public uint ownerId;
    public byte star;
    public bool invalid;
    public uint plantId;
    public ushort npcStageId;
    public ushort npcId;
    public ushort achievementId;
    public string name = string.Empty;
    public string guildName = string.Empty;
    public string AnimControllerName = string.Empty;
    
    ushort DataIndex;
    /// <summary>
    /// Reassigning the same index does not reload. A new index reloads at once, using whatever
    /// m_ModelKind holds at that moment.
    /// </summary>
    public ushort m_DataIndex { get { return DataIndex; } set { if (value == DataIndex)return; DataIndex = value; SetData(); } }
    public float scale = 1f;
    public uint titleStrIndex;
    public float height;
    public float radius;
    public ushort clothesId;
    public byte enhanceLevel;
    public ERankAdd rankadd;

    private CharacterData m_CharacterData;
    public CharacterData characterData { get { return m_CharacterData; } }
    /// <summary>
    /// For heroes the index is cast to byte for the lookup. If the lookup fails, m_CharacterData
    /// keeps its earlier value, and the derived fields refresh only when that value is non-null.
    /// </summary>
    private void SetData()
    {
        switch (m_ModelKind)
        {
            case EModelKind.Hero:
                HeroData heroData;
                if (Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)m_DataIndex, out heroData))
                    m_CharacterData = heroData as CharacterData;
                break;
            case EModelKind.Npc:
                NpcData npcData;
                if (Singleton<Data>.Inst.npcData.TryGetValue(m_DataIndex, out npcData))
                {
                    m_CharacterData = npcData as CharacterData;
                    // Only the NPC branch keeps npcId and scale in step with the index.
                    npcId = m_DataIndex;
                    scale = 0.01f * npcData.scale;
                }
                break;
        }

        if (m_CharacterData == null)
            return;

        name = m_CharacterData.GetNameStrIndex() != 0 ? Text.Get(m_CharacterData.GetNameStrIndex()) : string.Empty;
        moveSpeed = m_CharacterData.GetMoveSpeed();
        radius = 0.01f * m_CharacterData.GetRadius();
        height = 0.01f * m_CharacterData.GetHeight();

        // Gender follows the skeleton: animator indices that In accepts for Woman and
        // Animator_00005 give Girl, and all others give Boy.
        gender = ((int)m_CharacterData.GetAnimatorIndex()).In((int)ESkeleton.Woman, (int)ESkeleton.Animator_00005) ? EGender.Girl : EGender.Boy;
    }

    public void UpdateWeapon(ushort weaponId)
    {
    }

    public void UpdateClothes(ushort clothesId)
    {
    }

    /// <summary>
    /// Built anew on every read. invalid wins and returns Consts.TransparentModel. Without a
    /// definition, the fields stay at their defaults. Model and material depend on star, and a
    /// non-empty AnimControllerName overrides the skeleton's own controller name.
    /// </summary>
    public CombineModelParas m_CombineModelParas
    {
        get
        {
            CombineModelParas combineModelParas = new CombineModelParas();

            if (invalid)
            {
                combineModelParas = Consts.TransparentModel;
            }
            else if (m_CharacterData != null)
            {
                combineModelParas.ModelName = m_CharacterData.GetModelName(star);
                combineModelParas.MaterialName = m_CharacterData.GetMaterialName(star);
                combineModelParas.m_Skeleton = m_CharacterData.GetAnimatorIndex();
                combineModelParas.AnimControllerName = (string.IsNullOrEmpty(AnimControllerName)) ?
                    combineModelParas.m_Skeleton.GetName() : AnimControllerName;
            }
            return combineModelParas;
        }
    }
    public ENpcRank NpcRank
    {
        get
        {
            NpcStageData npcInfo;

            if (!Singleton<Data>.Inst.npcStageData.TryGetValue(npcStageId, out npcInfo))
            {
                return ENpcRank.None;
            }

            return npcInfo.rank;
        }
    }
    public uint TitleStrIndex { get { return titleStrIndex; } set { titleStrIndex = value; } }
    public EWeapon weapon { get { return m_CharacterData == null ? EWeapon.None : m_CharacterData.GetWeapon(); } }
    public ushort AIID
    {
        get
        {
            return m_CharacterData == null ? (ushort)0 : m_CharacterData.GetAIID();
        }
    }
    /// <summary>
    /// Only NPC definitions carry a grow id; heroes and a missing definition give 0.
    /// </summary>
    public ushort GrowID { get { return m_CharacterData is NpcData ? (m_CharacterData as NpcData).grow : (ushort)0; } }
    /// <summary>
    /// Null when no definition is loaded.
    /// </summary>
    public ushort[] BattleSkills { get { return m_CharacterData == null ? null : m_CharacterData.GetBattleSkills(); } }
    public ushort AchievementId
    {
        get
        {
            return achievementId;
        }
        // An unknown achievement id sets the title index to 0.
        set
        {
            if (achievementId == value)
                return;
            achievementId = value;

            AchievementData2 iAchievementData2;
            if (Singleton<Data>.Inst.achievementData2.TryGetValue(achievementId, out iAchievementData2))
            { TitleStrIndex = iAchievementData2.PicId; }
            else { TitleStrIndex = 0; }
            
        }
    }
}
