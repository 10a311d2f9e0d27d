/*
 * Decodes game table data from little-endian binary buffers into typed records. The array readers
 * wrap a byte array in a MemoryStream and BinaryReader, read a 32-bit record count, call the
 * matching single-record reader that many times, and throw if bytes remain unread. The enchanting
 * array reader differs: it takes the count as group records and builds one entry per ten.
 * Single-record readers consume fields in a fixed order and pass the same reader to the small
 * helper readers at the bottom, so the stream position carries from field to field and from record
 * to record. That read order is the file format, so reordering, adding or removing a read shifts
 * every later field.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
public class DataReader
{
	/// <summary>
	/// The constructor has no body; every reader here is static and takes its BinaryReader or byte
	/// buffer as a parameter, so an instance is never needed to decode data.
	/// </summary>
	public DataReader ()
	{
	}
	
	/// <summary>
	/// Reads one fixed-width skill record of 109 bytes, counting the nested upgrade condition, the
	/// three status adds, the three attribute effects and the four description bytes. The layout
	/// has no strings or length prefixes, so a record always starts 109 bytes after the previous
	/// one, and any single read moved out of place misaligns every later field and every later
	/// record.
	/// </summary>
	public static SkillData ReadSkillData (System.IO.BinaryReader br)
	{
		SkillData data = new SkillData ();
		data.Id = br.ReadUInt16 ();
		data.name = br.ReadUInt32 ();
		// The enum casts do not check the byte, so a value outside the enum's defined members is
		// stored as is and no exception is raised here.
		data.ActiveType = (ESkillActiveType)br.ReadByte ();
		data.DamageType = (EDamageType)br.ReadByte ();
		data.kind = (ESkillKind)br.ReadByte ();
		data.attackKind = (ESkillAttackKind)br.ReadByte ();
		data.TriggerCond = (ETriggerCond)br.ReadByte (); 
		data.TargetKind = (ETargetKind)br.ReadByte ();
		data.UseKind = (ESkillUseKind)br.ReadByte (); // 0 normal; 1 auto release 
		data.TargetRoleKind = (ESkillTarget)br.ReadByte ();
		data.targetLimit = br.ReadByte ();
		data.targetCondition = (ESkillTargetCondition)br.ReadByte ();
		data.EffectKind = (ESkillEffectKind)br.ReadByte ();
		data.picture = br.ReadUInt16 ();
		data.icon = br.ReadUInt16 ();
		data.OpenRank = (EHeroRank)br.ReadByte ();		
		// The upgrade condition is read inline, taking 10 bytes between OpenRank and
		// calculateRadius, so its helper's field order is also part of this record's layout.
		data.UpgradeCond = ReadSkillUpgradeCondition (br);
		// ReadBoolean consumes one byte and gives true for any nonzero value.
		data.calculateRadius = br.ReadBoolean ();
		data.ScopeKind = (ESkillScopeKind)br.ReadByte ();
		data.ScopePara1Formula = br.ReadUInt16 ();
		data.ScopePara2Formula = br.ReadUInt16 ();
		data.minDistance = br.ReadUInt16 ();
		data.MaxDistanceFormula = br.ReadUInt16 ();
		data.spellTime = br.ReadUInt16 ();
		data.SpellingMove = (ESpellingMove)br.ReadByte ();
		data.GuideIntervalTime = br.ReadUInt16 ();
		data.DurationFormula = br.ReadUInt16 ();
		data.CoolDownFormula = br.ReadUInt16 ();
		data.HitRate = br.ReadUInt16 ();
		data.CostHPFormula = br.ReadUInt16 ();
		data.IngoreBits = br.ReadByte ();		
		data.MustCriticalBits = br.ReadByte ();
		data.TriggerRateFormula = br.ReadUInt16 ();		
		// The three status slots are always read, whether or not a slot is in use, because the
		// count is fixed by the format and not stored in the data.
		data.statusAdds = new StatusAdd[3];
		for (int i = 0; i < 3; i++) {
			data.statusAdds [i] = ReadStatusAdd (br);
		}
		data.attributeAdd = new AttributeEffect[3];
		for (int i = 0; i < 3; i++) {
			data.attributeAdd [i] = ReadAttributeEffect (br);
		}
		data.VampireRateFormula = br.ReadUInt16 ();
		data.DamageFormula = br.ReadUInt16 ();
		data.description = br.ReadUInt32 ();
		// These four bytes are copied raw, with no conversion, in the order they appear.
		data.DescriptionParas = new byte[4];
		for (int i = 0; i < 4; i++) {
			data.DescriptionParas [i] = br.ReadByte ();
		}
		data.animationAccelerate = br.ReadUInt16 ();
		data.animationMove = br.ReadBoolean ();
		data.CanInterruptSkill = br.ReadBoolean ();
		data.roleSoundId = br.ReadUInt16 ();
		data.soundDelay = br.ReadByte ();
		data.cameraEffect = (ESkillCameraEffect)br.ReadByte ();
		data.FlySpeed = br.ReadUInt16 ();
		data.flyMode = br.ReadByte ();
		data.flyThrough = br.ReadBoolean ();
		data.SkillMultiple = br.ReadByte ();
		data.MoveKind = (ESkillMoveKind)br.ReadByte ();
		data.ChargeAttackMode = (EChargeAttackMode)br.ReadByte();
		data.ChargePosition = (EChargePosition)br.ReadByte();
		data.NextSkillID = br.ReadUInt16();
		data.ActionDataID = br.ReadUInt16();
		return data;
	}

	/// <summary>
	/// Decodes a whole skill table: a 4-byte count followed by that many 109-byte records. For
	/// example, a count of 2 needs exactly 4 + 2 × 109 = 222 bytes; a 223-byte buffer leaves one
	/// byte unread and throws. The reader and stream are disposed on leaving the using blocks, and
	/// the finished array is returned.
	/// </summary>
	public static SkillData[] ReadSkillDataArray (byte[] tdata)
	{
		SkillData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				// A count of zero gives an empty array and then passes only if the buffer is
				// exactly 4 bytes. A negative count makes the array allocation throw an
				// OverflowException.
				int number = br.ReadInt32 ();
				dataArray = new SkillData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadSkillData (br);
				}
				// Catches a header count lower than the number of records present, since leftover
				// bytes then remain. A count that is too high fails earlier, when a fixed-width
				// read runs past the end and BinaryReader throws EndOfStreamException.
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read SkillData error");
				}
			}
		}
		return dataArray;
	}
	
	/// <summary>
	/// Reads one hero record. Its length varies because four strings sit near the start, so callers
	/// cannot step over records by a fixed size and must read each one in order.
	/// </summary>
	public static HeroData ReadHeroData (System.IO.BinaryReader br)
	{
		HeroData data = new HeroData ();
		data.ID = br.ReadByte ();
		data.NameStrIndex = br.ReadUInt32 ();
		data.IsOpen = br.ReadBoolean();
		// A string is stored as an unsigned 16-bit byte length followed by UTF-16 little-endian
		// text; a two-character name has the prefix 4 and then 4 bytes. The prefix counts bytes,
		// not characters, so one string is limited to 65535 bytes.
		int number = br.ReadUInt16 ();
		// At the end of the stream ReadBytes returns fewer bytes instead of throwing, so a
		// truncated string decodes short and the next fixed-width read is the one that fails.
		byte[] bytes = br.ReadBytes (number);
		string str = System.Text.Encoding.Unicode.GetString (bytes);
		data.ModelName = str;
		
		number = br.ReadUInt16 ();
		bytes = br.ReadBytes (number);
		str = System.Text.Encoding.Unicode.GetString (bytes);
		data.MaterialName = str;
		
		number = br.ReadUInt16 ();
		bytes = br.ReadBytes (number);
		str = System.Text.Encoding.Unicode.GetString (bytes);
		data.GodUpModelName = str;
		
		number = br.ReadUInt16 ();
		bytes = br.ReadBytes (number);
		str = System.Text.Encoding.Unicode.GetString (bytes);
		data.GodUpMaterialName = str;
		
		data.AnimatorIndex = (ESkeleton)br.ReadByte ();
		data.Weapon = (EWeapon)br.ReadByte ();		
		data.Radius = br.ReadUInt16 ();		
		data.Height = br.ReadUInt16 ();
		data.DamageType = br.ReadByte();
		data.Gender = br.ReadByte ();
		data.Sect = br.ReadByte ();
		data.Feature = (EFeature)br.ReadByte ();
		data.LowestRank = (EHeroRank)br.ReadByte ();
		// The loops fill the 5 × 5 grid row by row: the first five bytes go to Attributes[0,0]
		// through Attributes[0,4], the next five to row 1, and so on.
		data.Attributes = new byte[5, 5];
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 5; j++) {
				data.Attributes [i, j] = br.ReadByte ();
			}
		}
		data.SpecialSkillID = br.ReadUInt16 ();
		data.SkillIDs = new ushort[6];
		for (int i = 0; i < 6; i++) {
			data.SkillIDs [i] = br.ReadUInt16 ();
		}
		data.AIID = br.ReadUInt16 ();
		// The seven captain effects take 21 bytes, 3 per effect through ReadAttributeEffect.
		data.CaptainEffect = new AttributeEffect[7];
		for (int i = 0; i < 7; i++) {
			data.CaptainEffect [i] = ReadAttributeEffect (br);
		}
		data.IconIndex = br.ReadUInt16 ();
		data.ExplainStrIndex = br.ReadUInt32 ();
		data.Relations = new HeroRelation[2];
		for (int i = 0; i < 2; i++) {
			data.Relations [i] = ReadHeroRelation (br);
		}
		data.Voice = new byte[2];
		for (int i = 0; i < 2; i++) {
			data.Voice [i] = br.ReadByte ();
		}
		return data;
	}

	/// <summary>
	/// Follows the same count, loop and leftover-byte check as the skill table. Because hero
	/// records vary in length, a wrong count only shows up when the stream ends early or bytes
	/// remain.
	/// </summary>
	public static HeroData[] ReadHeroDataArray (byte[] tdata)
	{
		HeroData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new HeroData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadHeroData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read HeroData error");
				}
			}
		}
		return dataArray;
	}
	
	/// <summary>
	/// Reads one NPC record with two length-prefixed UTF-16 strings near the start, followed by
	/// fixed-width fields, so its length depends on the two name lengths.
	/// </summary>
	public static NpcData ReadNpcData (System.IO.BinaryReader br)
	{
		NpcData data = new NpcData ();
		data.Id = br.ReadUInt16 ();
		data.name = br.ReadUInt32 ();
		data.available = br.ReadBoolean ();
		int number = br.ReadUInt16 ();
		byte[] bytes = br.ReadBytes (number);
		string str = System.Text.Encoding.Unicode.GetString (bytes);
		data.ModelName = str;
		
		number = br.ReadUInt16 ();
		bytes = br.ReadBytes (number);
		str = System.Text.Encoding.Unicode.GetString (bytes);
		data.MaterialName = str;
		data.AnimatorIndex = (ESkeleton)br.ReadByte ();
		data.Weapon = (EWeapon)br.ReadByte ();
		data.icon = br.ReadUInt16 ();
		data.scale = br.ReadUInt16 ();		
		data.radius = br.ReadUInt16 ();
		data.height = br.ReadUInt16 ();		
		data.approach = (EApproach)br.ReadByte ();
		data.approachParticle = br.ReadUInt16();
		data.chaseDistance = br.ReadUInt16 ();
		data.AIID = br.ReadUInt16 ();
		data.AIIntervalTime = br.ReadUInt16 ();
		data.MoveIntervalTime = br.ReadUInt16 ();
		data.moveSpeed = br.ReadUInt16 ();
		data.NormalSkill = br.ReadUInt16 ();
		// Five active skill slots and then two passive skill slots are read as 16-bit IDs; all
		// seven are always present in the layout.
		data.ActiveSkills = new ushort[5];
		for (int i = 0; i < 5; i++) {
			data.ActiveSkills [i] = br.ReadUInt16 ();
		}
		data.PassiveSkills = new ushort[2];
		for (int i = 0; i < 2; i++) {
			data.PassiveSkills [i] = br.ReadUInt16 ();
		}
		data.SkillMultiple = br.ReadUInt16 ();
		data.grow = br.ReadUInt16 ();
		data.ResistFlag = br.ReadUInt16 ();
		data.ResistRate = br.ReadByte ();
		data.ImmuneFlag = br.ReadUInt16 ();
		data.ImmuneRate = br.ReadByte ();
		data.Score = br.ReadUInt16();
		return data;
	}
	
	/// <summary>
	/// Decodes the NPC table with the shared pattern: 32-bit count, variable-length records, then a
	/// check that no bytes remain.
	/// </summary>
	public static NpcData[] ReadNpcDataArray (byte[] tdata)
	{
		NpcData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new NpcData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadNpcData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read NpcData error");
				}
			}
		}
		return dataArray;
	}
		
	/// <summary>
	/// Reads a fixed 54-byte growth record: six bytes of header, five byte-wide base attributes,
	/// five 16-bit base attributes, three 32-bit totals, eight 16-bit rates, one speed byte and two
	/// 16-bit damage fields.
	/// </summary>
	public static NpcGrowData ReadNpcGrowData (System.IO.BinaryReader br)
	{
		NpcGrowData data = new NpcGrowData ();
		data.ID = br.ReadUInt16 ();
		data.Level = br.ReadByte ();
		data.Rank = (EHeroRank)br.ReadByte ();
		data.Weapon = (EWeapon)br.ReadByte ();
		data.WeaponColor = (EItemColor)br.ReadByte ();
		// The original attributes are single bytes while the next five are 16-bit, so the two
		// arrays take 5 and 10 bytes even though they have the same count.
		data.OriBaseAttributes = new byte[5];
		for (int i = 0; i<5; i++) {
			data.OriBaseAttributes [i] = br.ReadByte ();
		}
		data.BaseAttributes = new ushort[5];
		for (int i = 0; i<5; i++) {
			data.BaseAttributes [i] = br.ReadUInt16 ();
		}
		data.Health = br.ReadUInt32 ();
		data.ExternalAttack = br.ReadUInt32 ();
		data.InternalAttack = br.ReadUInt32 ();
		data.HitRate = br.ReadUInt16 ();
		data.DodgeRate = br.ReadUInt16 ();
		data.Defense = br.ReadUInt16 ();
		data.CriticalRate = br.ReadUInt16 ();
		data.CriticalMultiple = br.ReadUInt16 ();
		data.AntiCriticalRate = br.ReadUInt16 ();
		data.DamageReduction = br.ReadUInt16 ();
		data.BlockRate = br.ReadUInt16 ();
		data.NormalAttackSpeed = br.ReadByte ();
		data.ExtraDamage = br.ReadUInt16();
		data.ExtraDamageRedu = br.ReadUInt16();
	
		return data;
	}

	/// <summary>
	/// Decodes the growth table; with 54-byte records a count of 10 needs exactly 4 + 540 = 544
	/// bytes.
	/// </summary>
	public static NpcGrowData[] ReadNpcGrowDataArray (byte[] tdata)
	{
		NpcGrowData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new NpcGrowData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadNpcGrowData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read NpcGrowData error");
				}
			}
		}
		return dataArray;
	}
	
	/// <summary>
	/// The object initializer assigns its members in the order they are written, so that written
	/// order is the read order of this 53-byte record; moving an initializer line changes which
	/// bytes a field receives.
	/// </summary>
	public static StageLogicData ReadStageLogicData (BinaryReader br)
	{
		StageLogicData stageTempData = new StageLogicData (){
			Id = br.ReadUInt16 (),
			sceneId = br.ReadUInt16 (),
			plantId = br.ReadUInt16 (),
			phase = br.ReadUInt16 (),
			LightMap = br.ReadByte (),
			cameraAngle = br.ReadByte (),
			cameraRotation = br.ReadUInt16 (),
			cameraDistance = br.ReadByte (),
			WideAngel = br.ReadByte (),
			music = br.ReadUInt16 (),
			musicOfBoss = br.ReadUInt16 (),
			MessageOfStart = br.ReadUInt32 (),
			Animation = br.ReadUInt16 (),
			PhaseEffect = br.ReadUInt16 (),
			PhaseParaOne = br.ReadUInt32 (),
			PhaseParaTwo = br.ReadUInt32 (),
			PhaseRequirement = br.ReadByte (),
			SucceussRequirement = br.ReadByte (),
			SuccessParameter = br.ReadUInt16 (),
			FailRequirement = br.ReadByte (),
			FailParameter = br.ReadUInt16 (),
			ContinueRequirement = br.ReadByte (),
			ContinueParameter = br.ReadUInt16 (),
			BranchRequirement = br.ReadByte (),
			BranceParameter = br.ReadUInt16 (),
			SuccessBranch = br.ReadUInt16 (),
			FailBranch = br.ReadUInt16 (),
			AcomplishSign = br.ReadUInt16 (),			
		};
		return stageTempData;
	}
	
	/// <summary>
	/// Decodes the stage logic table with the shared pattern; a count of 3 needs 4 + 3 × 53 = 163
	/// bytes.
	/// </summary>
	public static StageLogicData[] ReadStageLogicDataArray (byte[] tdata)
	{
		StageLogicData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new StageLogicData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadStageLogicData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read StageLogicData error");
				}
			}
		}
		return dataArray;
	}
	
	/// <summary>
	/// Reads a fixed 57-byte action record: 4 header bytes, six 6-byte effects, four 16-bit
	/// timings, three 16-bit hit values, one byte and a final 16-bit voice ID.
	/// </summary>
	public static ActionData ReadActionData (BinaryReader br)
	{
		ActionData data = new ActionData ();
		data.m_Id = br.ReadUInt16 ();
		data.m_SpellId = br.ReadByte ();
		data.m_AttackId = br.ReadByte ();
		// Each of the six effect slots is read through ReadSkillEffect, which in turn reads a
		// one-byte ParticlePart, so the effect helper's layout is nested in this record.
		data.m_Effects = new SkillEffect[6];
		for (int j = 0; j < 6; j++) {
			data.m_Effects [j] = ReadSkillEffect (br);
		}
		data.m_SpellTime = br.ReadUInt16 ();
		data.m_MoveStart = br.ReadUInt16 ();
		data.m_MoveEnd = br.ReadUInt16 ();
		data.m_TotalTime = br.ReadUInt16 ();
		data.m_Hits = new ushort[3];
		for (int j = 0; j < 3; j++) {
			data.m_Hits [j] = br.ReadUInt16 ();
		}
		data.m_CloseUpRate = br.ReadByte ();
		data.m_VoiceId = br.ReadUInt16 ();
		return data;
	}
	
	/// <summary>
	/// Decodes the action table with the shared pattern; a count of 1 needs exactly 61 bytes.
	/// </summary>
	public static ActionData[] ReadActionDataArray (byte[] tdata)
	{
		ActionData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new ActionData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadActionData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read ActionData error");
				}
			}
		}
		return dataArray;
	}
	
	// Herocollectdata
	
	public static HeroEquipData ReadHeroEquipData (System.IO.BinaryReader br)
	{
		// Declared without new, so HeroEquipData is a struct and every one of its fields must be
		// assigned before the return compiles; a new field needs a read here. The record is 40
		// bytes: a 16-bit ID, two bytes and eighteen 16-bit item IDs.
		HeroEquipData data;
		data.ID = br.ReadUInt16 ();
		data.heroID = br.ReadByte ();
		data.heroRare = br.ReadByte ();
		data.useItemID = new ushort[18]; //需要收集的道具
		for (int i = 0; i < 18; i++) {
			data.useItemID [i] = br.ReadUInt16 ();
		}
		
		return data;
	}

	/// <summary>
	/// Decodes the hero equipment table with the shared pattern; two records need 4 + 80 = 84
	/// bytes.
	/// </summary>
	public static HeroEquipData[] ReadHeroEquipDataArray (byte[] tdata)
	{
		HeroEquipData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new HeroEquipData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadHeroEquipData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read HeroEquipData error");
				}
			}
		}
		return dataArray;
	}
	
	public static HeadIconDataType ReadHeadIconDataType (System.IO.BinaryReader br)
	{
		// Reads a 13-byte struct record made of three bytes, a 32-bit limit, a 16-bit icon number
		// and a 32-bit function value.
		HeadIconDataType data;
		data.ID = br.ReadByte ();
		data.Type = br.ReadByte ();
		data.Option = br.ReadByte ();
		data.Limit = br.ReadUInt32 ();
		data.IconNo = br.ReadUInt16 ();
		data.Function = br.ReadUInt32 ();
		
		return data;
	}

	/// <summary>
	/// Decodes the head icon table with the shared pattern and its 13-byte records.
	/// </summary>
	public static HeadIconDataType[] ReadHeadIconDataTypeArray (byte[] tdata)
	{
		HeadIconDataType[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new HeadIconDataType[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadHeadIconDataType (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read HeadIconDataType error");
				}
			}
		}
		return dataArray;
	}
	// Randomdata
	
	public static RandomData ReadRandomData (System.IO.BinaryReader br)
	{
		// Reads a 4-byte struct pair made of two 16-bit values.
		RandomData data;
		data.ID = br.ReadUInt16 ();
		data.Value = br.ReadUInt16 ();
		return data;
	}

	/// <summary>
	/// Decodes the random table; three records need exactly 4 + 3 × 4 = 16 bytes.
	/// </summary>
	public static RandomData[] ReadRandomDataArray (byte[] tdata)
	{
		RandomData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new RandomData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadRandomData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read RandomData error");
				}
			}
		}
		return dataArray;
	}
	
	// status
	
	public static StatusData ReadStatusData (System.IO.BinaryReader br)
	{
		// Reads a fixed 46-byte status record that includes three 3-byte attribute effects and two
		// 6-byte skill effects read through the shared helpers.
		StatusData data = new StatusData ();
		data.Id = br.ReadUInt16 ();
		data.IsGood = br.ReadBoolean ();
		data.GroupID = br.ReadUInt16 ();
		data.ReplaceRule = (EStatusReplaceRule)br.ReadByte ();
		data.Kind = (EStatusKind)br.ReadByte ();
		data.DurationFormula = br.ReadUInt16 ();
		data.IntervalFormula = br.ReadUInt16 ();
		data.hurtKind = (EDamageType)br.ReadByte ();
		data.hurtValueFormula = br.ReadUInt16 ();
		data.attributeAdd = new AttributeEffect[3];
		for (int i = 0; i < 3; i++) {
			data.attributeAdd [i] = ReadAttributeEffect (br);
		}
		data.VampireRateFormula = br.ReadUInt16 ();
		data.effects = new SkillEffect[2];
		for (int i = 0; i < 2; i++) {
			data.effects [i] = ReadSkillEffect (br);
		}
		data.roleAnimation = (EStatusAnimation)br.ReadByte ();
		data.roleScale = br.ReadUInt16 ();
		data.roleColor = br.ReadByte ();
		data.roleAlpha = br.ReadByte ();
		data.CannotRemove = br.ReadBoolean ();
		data.icon = br.ReadUInt16 ();
		data.priority = br.ReadByte ();
		return data;
	}

	/// <summary>
	/// Decodes the status table with the shared pattern and its 46-byte records.
	/// </summary>
	public static StatusData[] ReadStatusDataArray (byte[] tdata)
	{
		StatusData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new StatusData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadStatusData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read StatusData error");
				}
			}
		}
		return dataArray;
	}
	// NEW：升级类
	
	public static IntensifyData ReadIntensifyData (System.IO.BinaryReader br)
	{		
		// Reads a 205-byte struct: a 16-bit ID, a one-byte effect kind and 101 sixteen-bit values.
		IntensifyData data;
		data.id = br.ReadUInt16 ();
		data.valueType = (EAttributeEffect)br.ReadByte ();
		// The 101 slots are indexed 0 through 100 and are all read, filling the whole array.
		data.eachLvValue = new ushort[101];
		for (int i = 0; i < 101; i++) {
			data.eachLvValue [i] = br.ReadUInt16 ();
		}
		return data;
	}

	/// <summary>
	/// Decodes the intensify table with the shared pattern; one record needs 4 + 205 = 209 bytes.
	/// </summary>
	public static IntensifyData[] ReadIntensifyDataArray (byte[] tdata)
	{
		IntensifyData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new IntensifyData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadIntensifyData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read IntensifyData error");
				}
			}
		}
		return dataArray;
	}
	
	//图鉴扭蛋 GashaponItemDataType
	
	public static GashaponItemDataType ReadGashaponItemDataType (System.IO.BinaryReader br)
	{
		// Reads a 25-byte struct record whose last 18 bytes are an OnSale block of two 8-byte
		// doubles and a 16-bit price.
		GashaponItemDataType data;
		data.ID = br.ReadByte ();
		data.Kind = br.ReadByte ();
		data.ItemID = br.ReadUInt16 ();
		data.ItemRank = br.ReadByte ();
		data.Ensure = br.ReadByte ();
		data.Reveal = br.ReadByte ();
		data.HeroOnSale = ReadOnSale (br);
		return data;
	}

	/// <summary>
	/// Decodes the gashapon item table with the shared pattern and its 25-byte records.
	/// </summary>
	public static GashaponItemDataType[] ReadGashaponItemDataTypeArray (byte[] tdata)
	{
		GashaponItemDataType[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new GashaponItemDataType[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadGashaponItemDataType (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read GashaponItemDataType error");
				}
			}
		}
		return dataArray;
	}
	
	// 收集 扭蛋GashaponKind
	
	public static GashaponKindDataType ReadGashaponKindDataType (System.IO.BinaryReader br)
	{
		// Reads a record that ends in a length-prefixed UTF-16 string after 9 fixed bytes, so its
		// size is 11 bytes plus the string's byte length.
		GashaponKindDataType data;
		data.Kind = (EGashaponKind)br.ReadByte ();
		data.Illustrate = br.ReadUInt32 ();
		data.Ensure = br.ReadUInt32 ();
		int number = br.ReadUInt16 ();
		byte[] bytes = br.ReadBytes (number);
		string str = System.Text.Encoding.Unicode.GetString (bytes);
		data.Material = str;
		
		return data;
	}

	/// <summary>
	/// Decodes the gashapon kind table with the shared pattern; the variable string means the count
	/// is only checked by the leftover-byte test.
	/// </summary>
	public static GashaponKindDataType[] ReadGashaponKindDataTypeArray (byte[] tdata)
	{
		GashaponKindDataType[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new GashaponKindDataType[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadGashaponKindDataType (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read GashaponKindDataType error");
				}
			}
		}
		return dataArray;
	}
	
	//转生 Purify
	
	public static PurifyData ReadPurifyData (System.IO.BinaryReader br)
	{
		// Reads a fixed 456-byte record: 7 bytes of scalars, five weight bytes and 148 three-byte
		// wash entries.
		PurifyData data = new PurifyData ();
		data.Id = br.ReadUInt16 ();
		data.Value = br.ReadByte ();
		data.BasisValue = br.ReadUInt16 ();
		data.MaxValue = br.ReadUInt16 ();
		data.Weights = new byte[5];
		for (int i = 0; i < 5; i++) {
			data.Weights [i] = br.ReadByte ();
		}
		// The 148 entries take 444 bytes, 3 each through ReadWashPractice.
		data.WashPracticeValue = new WashPractice[148];
		for (int i = 0; i < 148; i++) {
			data.WashPracticeValue [i] = ReadWashPractice (br);
		}
		return data;
	}

	/// <summary>
	/// Decodes the purify table with the shared pattern; one record needs 4 + 456 = 460 bytes.
	/// </summary>
	public static PurifyData[] ReadPurifyDataArray (byte[] tdata)
	{
		PurifyData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new PurifyData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadPurifyData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read PurifyData error");
				}
			}
		}
		return dataArray;
	}
	// Build
	
	public static BuildData ReadBuildData (System.IO.BinaryReader br)
	{
		// Reads a fixed 30-byte struct record: a 16-bit ID, four bytes, a 32-bit value, two 16-bit
		// values and four 32-bit values.
		BuildData data;
		data.Id = br.ReadUInt16 ();
		data.ChuldTab = br.ReadByte ();
		data.Kind = br.ReadByte ();	
		data.LimitLv = br.ReadByte ();
		data.BuildLv = br.ReadByte ();
		data.NeedExp = br.ReadUInt32 ();
		data.AttributesId = br.ReadUInt16 ();
		data.BuildValue = br.ReadUInt16 ();
		data.BuildPicId = br.ReadUInt32 ();
		data.MainAttribStr = br.ReadUInt32 ();
		data.SecAttribStr = br.ReadUInt32 ();
		data.BuildStr = br.ReadUInt32 ();
		return data;
	}

	/// <summary>
	/// Decodes the build table with the shared pattern and its 30-byte records.
	/// </summary>
	public static BuildData[] ReadBuildDataArray (byte[] tdata)
	{
		BuildData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new BuildData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadBuildData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read BuildData error");
				}
			}
		}
		return dataArray;
	}
	
	public static UINpcData ReadUINpcData (System.IO.BinaryReader br)
	{		
		// Reads a fixed 31-byte struct record. Its coordinates and offsets are unsigned 16-bit
		// reads, so no negative value comes out at this level.
		UINpcData data;
		data.Id = br.ReadUInt16 ();
		data.HUDShow = br.ReadByte ();
		data.BoxC_X = br.ReadUInt16 ();
		data.BoxC_Y = br.ReadUInt16 ();
		data.BoxC_Z = br.ReadUInt16 ();
		data.Offset_X = br.ReadUInt16 ();
		data.Offset_Y = br.ReadUInt16 ();
		data.Offset_Z = br.ReadUInt16 ();
		data.Scaling = br.ReadByte ();
		data.Improve = br.ReadUInt16 ();
		data.Angle = br.ReadUInt16 ();
		data.Rot = br.ReadUInt16 ();
		data.Distance = br.ReadUInt16 ();
		data.Wide = br.ReadUInt16 ();
		data.Year = br.ReadUInt16 ();
		data.Month = br.ReadByte ();
		data.Day = br.ReadByte ();
		data.Method = (EInterFaceKind)br.ReadByte ();
		return data;
	}

	/// <summary>
	/// Decodes the UI NPC table with the shared pattern and its 31-byte records.
	/// </summary>
	public static UINpcData[] ReadUINpcDataArray (byte[] tdata)
	{
		UINpcData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new UINpcData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadUINpcData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read UINpcData error");
				}
			}
		}
		return dataArray;
	}

	//Recall
	public static RecallData ReadRecallData (BinaryReader br)
	{
		// Reads a chapter record whose first string follows 10 fixed bytes and whose second string
		// follows a fixed 212-byte block, so both string lengths shift the later fields.
		RecallData data = new RecallData ();
		data.ChapterID = br.ReadUInt16 ();
		data.ChapterTitle = br.ReadUInt32 ();
		data.ChapterName = br.ReadUInt32 ();
		
		int number = br.ReadUInt16 ();
		byte[] bytes = br.ReadBytes (number);
		string str = System.Text.Encoding.Unicode.GetString (bytes);
		data.BackgroundSavePackName = str;
		
		data.ChapterUnlockFlag = br.ReadUInt16 ();
		data.IsSharedFlag = br.ReadUInt16 ();
		
		// The 25 dialog entries are 8 bytes each, 200 bytes in all, read through
		// ReadRecallDialogData.
		data.DialogData = new RecallDialogData[25];
		for(int i = 0; i < 25; ++i)
		{
			data.DialogData[i] = ReadRecallDialogData (br);
		}
		
		data.WarriorStory = new ushort[4];
		for (int i=0; i < 4; ++i) 
		{
			data.WarriorStory[i] = br.ReadUInt16 ();	
		}
		
		// This second string is read only after the dialog block and the four story IDs, so any
		// change in their counts moves where it starts.
		number = br.ReadUInt16 ();
		bytes = br.ReadBytes (number);
		str = System.Text.Encoding.Unicode.GetString (bytes);
		data.ShareIconURL = str;
		
		data.ShareMainTitle = br.ReadUInt32 ();
		data.ShareSecondTitle = br.ReadUInt32 ();
		
		return data;
	}
	
	/// <summary>
	/// Decodes the recall table with the shared pattern for variable-length records.
	/// </summary>
	public static RecallData[] ReadRecallDataArray (byte[] tdata)
	{
		RecallData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new RecallData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadRecallData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read RecallData error");
				}
			}
		}
		return dataArray;
	}
	
	//Story
	
	public static StoryData ReadStoryData (System.IO.BinaryReader br)
	{
		// Reads a fixed 14-byte struct made of seven 16-bit values.
		StoryData data;
		data.StoryID = br.ReadUInt16 ();
		data.WarriorID = br.ReadUInt16 ();		
		data.StageID_1 = br.ReadUInt16 ();
		data.StageID_2 = br.ReadUInt16 ();
		data.StageID_3 = br.ReadUInt16 ();
		data.StageID_4 = br.ReadUInt16 ();
		data.StageID_5 = br.ReadUInt16 ();
		return data;
	}

	/// <summary>
	/// Decodes the story table; two records need exactly 4 + 28 = 32 bytes.
	/// </summary>
	public static StoryData[] ReadStoryDataArray (byte[] tdata)
	{
		StoryData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new StoryData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadStoryData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read StoryData error");
				}
			}
		}
		return dataArray;
	}
	
	//World
	
	public static WorldData ReadWorldData (System.IO.BinaryReader br)
	{		
		// Reads a world area record with two length-prefixed strings in the middle, so the fields
		// after them start at offsets that depend on both string lengths.
		WorldData data;
		data.ID = br.ReadUInt16 ();
		data.AreaName = br.ReadUInt32 ();
		data.Type = br.ReadByte ();
		data.AreaPreface = br.ReadByte ();
		
		data.Coord_X = br.ReadUInt16 ();
		data.Coord_Y = br.ReadUInt16 ();
		data.Coord_Z = br.ReadUInt16 ();
		
		data.Rotate_Y = br.ReadUInt16 ();
		
		int number = br.ReadUInt16 ();
		byte[] bytes = br.ReadBytes (number);
		string str = System.Text.Encoding.Unicode.GetString (bytes);
		data.ModelName = str;
		
		number = br.ReadUInt16 ();
		bytes = br.ReadBytes (number);
		str = System.Text.Encoding.Unicode.GetString (bytes);
		data.StageBGName = str;
		data.LevelLimit = br.ReadUInt16 ();
		
		data.PrefaceSign = br.ReadUInt16 ();
		data.StarLimit = br.ReadUInt16 ();		
		data.StartStage = br.ReadUInt16 ();
		
		data.StageCount = br.ReadByte ();
		
		data.ChaptersStr = br.ReadUInt32 ();

		return data;
	}
	
	
	/// <summary>
	/// Decodes the world table with the shared pattern for variable-length records.
	/// </summary>
	public static WorldData[] ReadWorldDataArray (byte[] tdata)
	{
		WorldData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new WorldData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadWorldData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read WorldData error");
				}
			}
		}
		return dataArray;
	}

	//SpecialattrData
	public static SpecialattrData ReadSpecialattrData (System.IO.BinaryReader br)
	{
		// Reads a 34-byte struct: a 16-bit ID and eight 4-byte effect pairs.
		SpecialattrData data;
		data.Id = br.ReadUInt16 ();
		data.SpecialWeaponsEffect = new SpecialWeaponsEffectData[8];
		for (int i = 0; i < 8; i++) {
			data.SpecialWeaponsEffect [i] = ReadSpecialWeaponsEffectData (br);
		}
		return data;
	}

	/// <summary>
	/// Decodes the special attribute table with the shared pattern and its 34-byte records.
	/// </summary>
	public static SpecialattrData[] ReadSpecialattrDataArray (byte[] tdata)
	{
		SpecialattrData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new SpecialattrData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadSpecialattrData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read SpecialattrData error");
				}
			}
		}
		return dataArray;
	}
	// Transport
	
	public static TransportData ReadTansportData (BinaryReader br)
	{
		// Reads a fixed 73-byte record that ends in five 9-byte reward entries.
		TransportData data = new TransportData ();
		
		data.Id = br.ReadUInt16 ();
		data.available = br.ReadBoolean ();
		data.MissionSrtId = br.ReadUInt32 ();
		data.OpenLevel = br.ReadByte ();
		data.NpcIconAry = new ushort[4];
		for (int i=0; i<4; ++i) 
		{
			data.NpcIconAry[i] = br.ReadUInt16 ();
		}
		data.NpcTotalFP = br.ReadUInt32 ();
		data.PointHeroId = br.ReadUInt16 ();
		data.PointSuggestFP = br.ReadUInt16 ();
		data.PointMaxFP = br.ReadUInt16 ();
		data.TansportHour = br.ReadByte ();
		data.TansportMin = br.ReadByte ();
		data.RewardDataAry = new RewardData[5];
		for (int i=0; i<5; ++i) 
		{
			data.RewardDataAry[i] = ReadRewardData (br);
		}
		
		return data;
	}

	/// <summary>
	/// Decodes the transport table with the shared pattern; one record needs 4 + 73 = 77 bytes.
	/// </summary>
	public static TransportData[] ReadTansportDataArray (byte[] tdata)
	{
		TransportData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new TransportData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadTansportData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read TansportData error");
				}
			}
		}
		return dataArray;
	}
	
	
	//Enchanting
	public static EnchantingGroupsData ReadEnchantingData (System.IO.BinaryReader br)
	{
		// Reads the 11-byte body of one enchanting group: a level byte, four 16-bit effects and a
		// 16-bit exp. It does not read the ID byte that comes before each group;
		// ReadEnchantingDataArray reads that byte.
		EnchantingGroupsData data = new EnchantingGroupsData ();
		
		data.LV = br.ReadByte ();
		data.Effect = new ushort[4];
		for (int i = 0; i < 4; i++) {
			data.Effect [i] = br.ReadUInt16 ();
		}
		data.Exp = br.ReadUInt16 ();
		
		return data;
	}

	/// <summary>
	/// Builds enchanting entries from groups of ten records, each record being one ID byte plus an
	/// 11-byte group body, so an entry takes 120 bytes. The header counts group records, not
	/// entries.
	/// </summary>
	public static EnchantingData[] ReadEnchantingDataArray (byte[] tdata)
	{
		EnchantingData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				// The integer division drops any remainder: a header of 25 gives 2 entries and 20
				// records read, and the 60 bytes of the other 5 records stay unread, so the
				// leftover check then throws.
				int shuzhu = br.ReadInt32 () / 10;
				dataArray = new EnchantingData[shuzhu];
				for (int j = 0; j < shuzhu; j++) {
					
					EnchantingData data = new EnchantingData ();
					data.Groups = new EnchantingGroupsData[10];
					for (int m = 0; m < 10; m++) {
						// The ID byte is read before every group and assigned to the same field,
						// so the stored ID is the one read with the tenth group.
						data.Id = br.ReadByte ();
						data.Groups [m] = ReadEnchantingData (br);
					}
					dataArray [j] = data;
				}
				// With a header of 20 the buffer must be exactly 4 + 2 × 120 = 244 bytes to pass
				// this check.
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read EnchantingData error");
				}
			}
		}
		return dataArray;
	
	}
	
	///引导
	public static RookieGuideDataType ReadRookieGuideDataType (System.IO.BinaryReader br)
	{		
		// Reads a fixed 83-byte guide record: 4 bytes, three 5-byte conditions, 5 bytes of sound
		// and display values, three 19-byte dialog entries, then a 16-bit next lesson ID.
		RookieGuideDataType data = new RookieGuideDataType ();
		data.LessonID = br.ReadUInt16 ();
		data.LessonFlagID = br.ReadUInt16 ();
		data.Condition = new RGConditionInfo[3];
		for (int i = 0; i < 3; i++) {
			data.Condition [i] = ReadRGConditionInfo (br);
		}
		data.SoundID = br.ReadUInt16 ();
		data.GuideKind = (ERGuideKind)br.ReadByte ();
		data.MotionID = br.ReadByte ();
		data.MaskAlpha = br.ReadByte ();
		data.DialogIfo = new RGDialogInfo[3];
		for (int i = 0; i < 3; i++) {
			data.DialogIfo [i] = ReadRGDialogInfo (br);
		}
		data.NextLessonID = br.ReadUInt16 ();
		return data;
	}

	/// <summary>
	/// Decodes the guide table with the shared pattern and its 83-byte records.
	/// </summary>
	public static RookieGuideDataType[] ReadRookieGuideDataTypeArray (byte[] tdata)
	{
		RookieGuideDataType[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new RookieGuideDataType[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadRookieGuideDataType (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read RookieGuideDataType error");
				}
			}
		}
		return dataArray;
	}
	
	//inner struct
	public static SkillUpgradeCondition ReadSkillUpgradeCondition (System.IO.BinaryReader br)
	{
		// Builds a 10-byte condition; as with the stage record, the initializers run in written
		// order, and that order is the byte order.
		return new SkillUpgradeCondition (){
			Level = br.ReadByte (),
			PreSkillID = br.ReadUInt16 (),
			CostSkillPoint = br.ReadByte (),
			CostItemID = br.ReadUInt16 (),
			CostItemNumFormula = br.ReadUInt16 (),
			CostMoneyFormula = br.ReadUInt16 (),
		};
	}
	
	/// <summary>
	/// Reads a 3-byte struct: a one-byte target kind and a 16-bit status ID.
	/// </summary>
	public static StatusAdd ReadStatusAdd (System.IO.BinaryReader br)
	{
		StatusAdd data;
		data.targetRoleKind = (ESkillTarget)br.ReadByte ();
		data.statusID = br.ReadUInt16 ();
		return data;
	}

	/// <summary>
	/// Reads a 3-byte struct of a kind byte and a 16-bit value. Skill, hero, relation and status
	/// records share this helper, so a change here shifts all of them.
	/// </summary>
	public static AttributeEffect ReadAttributeEffect (System.IO.BinaryReader br)
	{
		AttributeEffect data;
		data.kind = (EAttributeEffect)br.ReadByte ();
		data.value = br.ReadUInt16 ();
		return data;
	}

	/// <summary>
	/// Reads a 13-byte relation: a 32-bit string index, three hero ID bytes and two 3-byte
	/// attribute effects.
	/// </summary>
	public static HeroRelation ReadHeroRelation (System.IO.BinaryReader br)
	{
		HeroRelation data = new HeroRelation ();
		data.DescriptionStrIndex = br.ReadUInt32 ();
		data.HeroIDs = new byte[3];
		for (int i = 0; i < 3; i++) {
			data.HeroIDs [i] = br.ReadByte ();
		}
		data.AttrEffects = new AttributeEffect[2];
		for (int i = 0; i < 2; i++) {
			data.AttrEffects [i] = ReadAttributeEffect (br);
		}
		return data;
	}
	
	/// <summary>
	/// Reads a 6-byte struct: a timing byte, a one-byte particle part, and two 16-bit IDs. Action
	/// and status records both use it.
	/// </summary>
	public static SkillEffect ReadSkillEffect (System.IO.BinaryReader br)
	{
		SkillEffect data;
		data.timing = (ESkillEffectTiming)br.ReadByte ();
		data.particlePart = ReadParticlePart (br);
		data.particleId = br.ReadUInt16 ();
		data.soundId = br.ReadUInt16 ();
		return data;
	}
	
	/// <summary>
	/// Reads an 18-byte struct: two 8-byte IEEE 754 doubles in little-endian order, then a 16-bit
	/// price.
	/// </summary>
	public static OnSale ReadOnSale (System.IO.BinaryReader br)
	{
		OnSale data;
		data.OnSaleDate = br.ReadDouble ();
		data.ShelvesDate = br.ReadDouble ();
		data.Price = br.ReadUInt16 ();
		return data;
	}
	
	//复合结构数据
	public static WashPractice ReadWashPractice (System.IO.BinaryReader br)
	{		
		// Reads a 3-byte struct: a 16-bit value followed by a weight byte.
		WashPractice data;
		data.Value = br.ReadUInt16 ();
		data.Weights = br.ReadByte ();
		return data;
	}
	
	public static RecallDialogData ReadRecallDialogData (System.IO.BinaryReader br)
	{
		// Reads an 8-byte struct: a 16-bit flag, a 32-bit name index and a 16-bit dialog ID.
		RecallDialogData data;
		data.OpenFlag = br.ReadUInt16();
		data.DialogName= br.ReadUInt32();
		data.DialogID= br.ReadUInt16();
		return data;
	}
	
	public static SpecialWeaponsEffectData ReadSpecialWeaponsEffectData (System.IO.BinaryReader br)
	{
		// Reads a 4-byte struct made of two 16-bit values.
		SpecialWeaponsEffectData data;
		data.kind = br.ReadUInt16 ();
		data.value = br.ReadUInt16 ();
		return data;
	}

	public static RewardData ReadRewardData (System.IO.BinaryReader br)
	{
		// Reads a 9-byte struct: a reward kind byte and two 32-bit parameters.
		RewardData data;
		data.kind = (EReward)br.ReadByte ();
		data.parameters = new uint[2];
		for (int i = 0; i < 2; i++) {
			data.parameters [i] = br.ReadUInt32 ();
		}
		return data;
	}
	
	public static RGConditionInfo ReadRGConditionInfo (System.IO.BinaryReader br)
	{		
		// Reads a 5-byte struct: a check kind byte and two 16-bit values.
		RGConditionInfo data;
		data.Kind = (ERGCheckKind)br.ReadByte ();
		data.Value_1 = br.ReadUInt16 ();
		data.Value_2 = br.ReadUInt16 ();
		return data;
	}
	
	
	public static RGDialogInfo ReadRGDialogInfo (System.IO.BinaryReader br)
	{		
		// Reads 19 bytes: the 11-byte arrow first, then the 8-byte context; the two helpers must
		// be called in that order.
		RGDialogInfo data;
		data.Arrow = ReadRGArrowInfo (br);
		data.Context = ReadRGContextInfo (br);
		return data;
	}

	public static ParticlePart ReadParticlePart (System.IO.BinaryReader br)
	{				
		// Wraps a single byte in a struct, so it adds 1 byte wherever a skill effect is read.
		ParticlePart data;
		data.flag = br.ReadByte ();		
		return data;
	}
	
	
	public static RGArrowInfo ReadRGArrowInfo (System.IO.BinaryReader br)
	{		
		// Reads an 11-byte struct: five 16-bit values and a one-byte duration.
		RGArrowInfo data;
		data.Rotation = br.ReadUInt16 ();
		data.FromPosX = br.ReadUInt16 ();
		data.FromPosY = br.ReadUInt16 ();
		data.ToPosX = br.ReadUInt16 ();
		data.ToPosY = br.ReadUInt16 ();	
		data.Duration = br.ReadByte ();
		return data;
	}
	
	public static RGContextInfo ReadRGContextInfo (System.IO.BinaryReader br)
	{		
		// Reads an 8-byte struct: a 32-bit text ID and two 16-bit positions.
		RGContextInfo data;
		data.ContextID = br.ReadUInt32 ();
		data.ContentPosX = br.ReadUInt16 ();
		data.ContentPosY = br.ReadUInt16 ();
		return data;
	}
	//jingjichang
	
	public static WorldRewardData ReadWorldRewardData (System.IO.BinaryReader br)
	{
		// Reads a fixed 19-byte struct: a 16-bit ID, a kind byte, two 16-bit ranking bounds and
		// three 32-bit amounts.
		WorldRewardData data;
		data.ID = br.ReadUInt16 ();
		data.RewardKind = br.ReadByte ();
		data.RankingUpperBound = br.ReadUInt16 ();
		data.RankingLowerBound = br.ReadUInt16 ();
		data.SilverMoneyAmount = br.ReadUInt32 ();
		data.GoldMoneyAmount = br.ReadUInt32 ();
		data.BattleAchievementToken = br.ReadUInt32 ();
		return data;
	}
	
	
	/// <summary>
	/// Decodes the world reward table with the shared pattern; three records need 4 + 57 = 61
	/// bytes.
	/// </summary>
	public static WorldRewardData[] ReadWorldRewardDataArray (byte[] tdata)
	{
		WorldRewardData[] dataArray = null;
		using (MemoryStream ms = new MemoryStream(tdata)) {
			using (BinaryReader br = new BinaryReader(ms)) {
				int number = br.ReadInt32 ();
				dataArray = new WorldRewardData[number];
				for (int j = 0; j < number; j++) {
					dataArray [j] = ReadWorldRewardData (br);
				}
				if (br.BaseStream.Position != br.BaseStream.Length) {
					throw new System.Exception ("read WorldRewardData error");
				}
			}
		}
		return dataArray;
	}

}
