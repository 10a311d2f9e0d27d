/*
 * Walks up from the test binary's folder to the directory holding src/Game.csproj and points
 * resource loading at its Assets/Resources. It then reads every table in Tables.Names into a map
 * from table name to row array. Rows and Ids are the only readers of that map. The checks that
 * follow mostly go through the `named` helper: each nonzero id a row refers to must be in the id
 * set of the table it points into. Plant layouts are decoded per stage to reach the NPCs each
 * stage places.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The committed tables load through the game's own readers, and what a row names stands in its table.
public class TablesTests
{
	[Fact]
	public void CommittedTablesLoadAndWhatTheirRowsNameExists()
	{
		// If no ancestor holds the project file, the walk reaches the filesystem root,
		// GetDirectoryName returns null and Path.Combine throws.
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "src", "Game.csproj"))) root = Path.GetDirectoryName(root);
		Resources.AssetRoot = Path.Combine(root, "Assets", "Resources");
		// Runs before Tables.Names is enumerated.
		Tables.Declare();
		Dictionary<string, Array> t = new Dictionary<string, Array>();
		foreach (string name in Tables.Names)
		{
			TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
			// The table name is the failure message, so a missing asset reports which one.
			Assert.True(asset != null, name);
			t[name] = Tables.Read(name, asset.bytes);
		}
		// Two more assets are checked through their own readers, outside the name map, and must
		// yield non-null results.
		Assert.NotNull(BinaryDataAssetDict<ushort, ParticleSysData>.CreateFromTextAsset(Resources.Load<TextAsset>("Data/PSData")));
		Assert.NotNull(BinaryAPI.Binary2Data<RecordEditorData>(Resources.Load<TextAsset>("Data/RecordEditorData")));

		// ToDictionary throws on a repeated idx, so duplicate text keys fail the test too.
		Dictionary<uint, string> text = Rows<UseTextData>(t, "TextData_C").ToDictionary(r => r.idx, r => r.text);
		// Throws rather than failing the assertion if key 121 is absent.
		Assert.True(text[121].Length >= 2);
		// The cash has one name, the top bar's 金葉.
		Assert.DoesNotContain(text.Values, v => v.Contains("元寶"));
		HashSet<long> items = Ids(t, "ItemData_C", (ItemData r) => r.Id), skills = Ids(t, "SkillData_C", (SkillData r) => r.Id);
		HashSet<long> ais = Ids(t, "AIData", (AIData r) => r.ID);
		// Zero is skipped as "no reference". A missing id fails with the kind and id, for example
		// "item text 7".
		Action<string, IEnumerable<long>, HashSet<long>> named = (what, ids, set) =>
		{
			foreach (long id in ids.Where(i => i != 0)) Assert.True(set.Contains(id), what + " " + id);
		};
		// The uint keys are widened to long so they compare with the long ids that `named` passes
		// in.
		HashSet<long> texts = new HashSet<long>(text.Keys.Select(k => (long)k));
		Dictionary<ushort, NpcData> npcs = Rows<NpcData>(t, "NpcData_C").ToDictionary(r => r.Id);
		Dictionary<ushort, NpcStageData> stageNpcs = Rows<NpcStageData>(t, "NpcStageData_C").ToDictionary(r => r.Id);

		foreach (ItemData r in Rows<ItemData>(t, "ItemData_C"))
		{
			named("item text", new long[] { r.name, r.description }, texts);
			// Only the first effect is read, and its kind is taken as a lucky bag id. A row with
			// no effects throws here.
			if (r.kind == EItem.LuckyBag) named("lucky bag", new long[] { r.effects[0].kind }, Ids(t, "LuckyBagData_C", (LuckyBagData b) => b.Id));
			// A money item's panels (UIBagItemInfo, UIBagSellInfo) show its silver effect's value; it sells for its price.
			if (r.kind == EItem.SellMoney && r.effects[0].kind == (ushort)EAttributeEffect.SilverCoin) Assert.True(r.effects[0].value == r.price, "money item " + r.Id);
		}
		foreach (LuckyBagData r in Rows<LuckyBagData>(t, "LuckyBagData_C"))
			named("lucky bag item", r.rewards.Where(w => w.kind == EReward.Item).Select(w => (long)w.parameters[0]), items);
		named("gem", Rows<GemData>(t, "GemData_C").Select(r => (long)r.id), items);
		foreach (HeroData r in Rows<HeroData>(t, "HeroData_C"))
		{
			named("hero text", new long[] { r.NameStrIndex, r.ExplainStrIndex }, texts);
			named("hero skill", r.SkillIDs.Select(s => (long)s).Concat(new long[] { r.SpecialSkillID }), skills);
			named("hero AI", new long[] { r.AIID }, ais);
			// Its tokens (42000 + id: the rank-up page opens their details) and its two relations (MHeroRelationFrame).
			named("hero token", new long[] { Consts.Hero_Shard_Base_Index + r.ID }, items);
			foreach (HeroRelation relation in r.Relations)
			{
				Assert.True(relation.DescriptionStrIndex != 0 && relation.HeroIDs.Any(h => h != 0 && h != r.ID), "hero " + r.ID + "'s relation");
				// Each attribute effect's label is text 5000 plus its kind, for example kind 3
				// needs text 5003, alongside the relation's own description.
				named("relation text", relation.AttrEffects.Select(e => 5000L + (byte)e.kind).Concat(new long[] { relation.DescriptionStrIndex }), texts);
				named("relation hero", relation.HeroIDs.Select(h => (long)h), Ids(t, "HeroData_C", (HeroData h) => h.ID));
			}
		}
		foreach (NpcData r in Rows<NpcData>(t, "NpcData_C"))
		{
			named("NPC text", new long[] { r.name }, texts);
			named("NPC skill", r.ActiveSkills.Concat(r.PassiveSkills).Select(s => (long)s).Concat(new long[] { r.NormalSkill }), skills);
			named("NPC growth", new long[] { r.grow }, Ids(t, "NpcGrowData_C", (NpcGrowData g) => g.ID));
		}
		foreach (NpcStageData r in Rows<NpcStageData>(t, "NpcStageData_C"))
		{
			// Every stage row's npcId must be an NpcData id.
			named("stage NPC", new long[] { r.npcId }, new HashSet<long>(npcs.Keys.Select(k => (long)k)));
			named("stage NPC text", new long[] { r.name, r.title }, texts);
		}
		// The mini-games' opening dialogues as their code opens them (UISteel, UIClickAddOne, UIEyeSight, 22-15 kind 2), row by row
		// to the end; VIP 1 to 15's gifts on the top-up screen.
		Dictionary<ushort, DialogData> dialogs = Rows<DialogData>(t, "DialogData_C").ToDictionary(r => r.m_ID);
		// Each chain starts at its first id and follows m_NextDialog until it reaches 0. Every id
		// on the way is checked before its next link is read.
		foreach (ushort first in new ushort[] { 30009, 30016, 30024, 30035 })
			for (ushort id = first; id != 0; id = dialogs[id].m_NextDialog)
			{
				Assert.True(dialogs.ContainsKey(id) && dialogs[id].m_Content != 0, "dialogue " + id);
				named("dialogue text", new long[] { dialogs[id].m_Content, dialogs[id].m_Name }, texts);
			}
		// The row with Id 0 is excluded. Each other level needs both gift ids to be items.
		foreach (VipData r in Rows<VipData>(t, "VipData_C").Where(v => v.Id > 0))
			Assert.True(items.Contains(r.freeGiftID) && items.Contains(r.buyGiftID), "VIP " + r.Id + "'s gifts");
		HashSet<long> formulas = Ids(t, "FormulaData_C", (FormulaData r) => r.Id);
		foreach (SkillData r in Rows<SkillData>(t, "SkillData_C"))
		{
			named("skill text", new long[] { r.name, r.description }, texts);
			named("skill action", new long[] { r.ActionDataID }, Ids(t, "ActionData_C", (ActionData a) => a.m_Id));
			named("skill status", r.statusAdds.Select(s => (long)s.statusID), Ids(t, "StatusData_C", (StatusData s) => s.Id));
			named("skill formula", new long[] { r.DamageFormula, r.CoolDownFormula, r.MaxDistanceFormula, r.DurationFormula }, formulas);
		}
		HashSet<long> stages = Ids(t, "StageData_C", (StageData r) => r.m_ID);
		foreach (WorldData r in Rows<WorldData>(t, "WorldData_C"))
		{
			named("chapter text", new long[] { r.AreaName, r.ChaptersStr }, texts);
			named("chapter stage", new long[] { r.StartStage }, stages);
		}
		// Every reward entry of every row must name a lucky bag.
		named("chapter reward", Rows<TownPuzzleRewardData>(t, "TownPuzzleRewardData_C").SelectMany(r => r.reward.Select(w => (long)w.reward)), Ids(t, "LuckyBagData_C", (LuckyBagData b) => b.Id));
		Dictionary<ushort, StageLogicData> logic = Rows<StageLogicData>(t, "StageLogicData_C").ToDictionary(r => r.Id);
		// Stage 102 must exist.
		Assert.Contains(102L, stages);
		foreach (StageData r in Rows<StageData>(t, "StageData_C"))
		{
			named("stage text", new long[] { r.m_Name, r.m_LoadingTip }, texts);
			// Throws if a stage's branch id has no StageLogicData row.
			StageLogicData l = logic[r.m_StageBranchId];
			named("stage start text", new long[] { l.MessageOfStart }, texts);
			Packet plant = new Packet();
			byte[] bytes = Resources.Load<TextAsset>("Data/" + PlantController.Plant_Id_To_Name(l.plantId)).bytes;
			plant.Add(bytes, 0, bytes.Length);
			// The first ushort is read and discarded. The second gives how many PlantObjectData
			// records follow.
			plant.Get<ushort>(0);
			int count = plant.Get<ushort>(0);
			List<PlantObjectData> objects = Enumerable.Range(0, count).Select(i => plant.Get(new PlantObjectData())).ToList();
			// Each stage's layout needs at least one start point.
			Assert.Contains(objects, o => o.kind == EPlantObject.StartPoint);
			// The parameter of an Npc object is a stage NPC id, which is resolved through
			// NpcStageData and then NpcData.
			List<long> placed = objects.Where(o => o.kind == EPlantObject.Npc).Select(o => (long)o.parameter).ToList();
			named("placed NPC", placed, new HashSet<long>(stageNpcs.Keys.Select(k => (long)k)));
			// A town NPC's AIID names the screen it opens (UINpcData), a fighter's its AI.
			named("placed NPC's AI or screen", placed.Select(p => (long)npcs[stageNpcs[(ushort)p].npcId].AIID), r.m_StageType == (byte)EStage.Town ? Ids(t, "UINpcData_C", (UINpcData u) => u.Id) : ais);
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for a table that was not read, and InvalidCastException when T
	/// does not match the stored rows.
	/// </summary>
	static IEnumerable<T> Rows<T>(Dictionary<string, Array> t, string name)
	{
		return t[name].Cast<T>();
	}

	/// <summary>
	/// Widens each row's id to long. Duplicate ids collapse into one entry.
	/// </summary>
	static HashSet<long> Ids<T>(Dictionary<string, Array> t, string name, Func<T, long> id)
	{
		return new HashSet<long>(Rows<T>(t, name).Select(id));
	}
}
