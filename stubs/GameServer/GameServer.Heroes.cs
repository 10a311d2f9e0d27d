// Game server stand-in, main kind 8 (heroes): recruiting a hero (8-23), ranking one up (8-22), a skill's
// level (8-5) and all its skills' at once (8-9), the team (8-10), the role's skill book (8-6, 8-7, 8-8) and a hero's training (8-21), each checked against the role's heroes, bag and money as the tables price them;
// and a hero's experience from a pill (5-102, GameServer.Item.cs).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	static readonly bool heroKinds = On((byte)NetType.Send_And_Receive_Client2Game, (byte)Protocol_Game.Hero_Invite_Begin, Recruit)
		&& On(8, 22, RankUp) && On(8, 5, SkillUp) && On(8, 9, SkillsUp) && On((byte)NetworkCommand.HeroSetTeam, (byte)HeroTeamCommand.DepolySaveTeam, SetTeam)
		&& On(8, 6, ResetScroll) && On(8, 7, LearnScroll) && On(8, 8, SetScrollSkills) && On(8, 31, SetArenaTeam)
		&& On(8, 21, Train);

	/// <summary> A training's most that one try adds to each of the eight trainningValue (health, the four rates in tenths
	/// of a percent, the attacks and the last), and each one's top: fifty tries' worth, the most a hero gets. </summary>
	static readonly uint[] trainStep = { 10, 1, 1, 1, 1, 3, 3, 3 };
	/// <summary> The hero in training and what its last tries added, until kept or dropped. </summary>
	static readonly Dictionary<RoleState, KeyValuePair<Hero, uint[]>> training = new Dictionary<RoleState, KeyValuePair<Hero, uint[]>>();

	/// <summary>
	/// MAlchemyInfo.SendAlchemy. 1 (start), 1 silver or 2 gold, the hero, the tries (1 or 10): the tries are the hero's
	/// 50 less 10 a star below five, less those used; each costs formula 237 (silver) or 238 (gold) of its number, and adds
	/// 0 to its step to each value, within its top. Protocol_008_021 reads 1, then 1: the eight values added, 8 and each
	/// one's state (0 nothing, 1 raised, 2 at its top); 2 too little silver, 3 too little gold, 4 too few tries, 5 no such
	/// hero; a new start drops what the last one added. 2 (end), 1 keep or 2 drop: 2, 1, the hero and its record (the
	/// kept values added), 2 none in training.
	/// </summary>
	static void Train(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		byte step = packet.Get<byte>(), kind = packet.Get<byte>();
		KeyValuePair<Hero, uint[]> pending;
		Packet reply = ByteReply(step);
		if (step == 2)
		{
			bool found = training.TryGetValue(role, out pending);
			training.Remove(role);
			reply.Add((byte)(found ? 1 : 2));
			if (found)
			{
				for (int i = 0; i < 8 && kind == 1; i++)
					pending.Key.data.trainningValue[i] += pending.Value[i];
				pending.Key.data.Fighting = Fighting(pending.Key);
				reply.Add(pending.Key.data.npcId);
				reply.Add(pending.Key.data);
			}
			client.Send(8, 21, reply);
			return;
		}
		Hero hero = FindHero(role, packet.Get<ushort>());
		byte tries = packet.Get<byte>();
		int price = 0;
		for (int i = 1; hero != null && i <= tries; i++)
			price += Function.GetFormulaResult((ushort)(kind == 1 ? 237 : 238), hero.data.trainningTimes + i);
		byte result = hero == null ? (byte)5 : hero.data.trainningTimes + tries > 50 - 10 * (5 - Math.Min(hero.data.star, (byte)5)) ? (byte)4
			: kind == 1 ? (role.data.money < price ? (byte)2 : (byte)1) : role.data.cash < price ? (byte)3 : (byte)1;
		reply.Add(result);
		if (result == 1)
		{
			Pay(client, kind != 1, (uint)price);
			hero.data.trainningTimes += tries;
			uint[] added = new uint[8];
			byte[] states = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				for (int t = 0; t < tries; t++)
					added[i] += (uint)random.Next((int)trainStep[i] + 1);
				added[i] = Math.Min(added[i], trainStep[i] * 50 - hero.data.trainningValue[i]);
				states[i] = hero.data.trainningValue[i] + added[i] >= trainStep[i] * 50 ? (byte)2 : added[i] > 0 ? (byte)1 : (byte)0;
				reply.Add(added[i]);
			}
			reply.Add((byte)8);
			foreach (byte state in states)
				reply.Add(state);
			training[role] = new KeyValuePair<Hero, uint[]>(hero, added);
		}
		client.Send(8, 21, reply);
	}

	public partial class RoleState
	{
		/// <summary> The skill book: the tier learned of each of its six series, the three series in use (0 none). </summary>
		public byte[] scrollLevel = new byte[6], scrollActive = new byte[3];
		/// <summary> The heroes each arena (EArenaTeamIndex 1-3) fights with, once the role has set them. </summary>
		public Dictionary<byte, List<Hero>> arenaTeams = new Dictionary<byte, List<Hero>>();
	}

	/// <summary> UITeam.SendProtocol_8_31: the arena (1-3), the count, the heroes' ids (0 an empty place). ProtocolController's
	/// 8-31 reads 2 no such arena or more heroes than its 3, 6 or 9, 3 one not the role's or twice; 1 kept, then the arena, the
	/// count and the ids. </summary>
	static void SetArenaTeam(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		byte arena = packet.Get<byte>(), count = packet.Get<byte>();
		ushort[] ids = new ushort[count];
		for (int i = 0; i < count; i++)
			ids[i] = packet.Get<ushort>();
		List<Hero> team = new List<Hero>();
		byte result = arena < 1 || arena > 3 ? (byte)2 : (byte)1;
		foreach (ushort id in ids)
			if (result == 1 && id != 0)
			{
				Hero hero = FindHero(role, id);
				if (hero == null || team.Contains(hero))
					result = 3;
				team.Add(hero);
			}
		if (result == 1 && (team.Count == 0 || team.Count > arena * 3))
			result = 2;
		Packet reply = new Packet();
		reply.Add(result);
		if (result == 1)
		{
			role.arenaTeams[arena] = team;
			reply.Add(arena);
			reply.Add(count);
			foreach (ushort id in ids)
				reply.Add(id);
		}
		client.Send(8, 31, reply);
	}

	/// <summary> The skill book's points: one a level from level 2, as many as its 24 tiers; spent and left. </summary>
	static byte ScrollSpent(RoleState role)
	{
		int spent = 0;
		foreach (byte level in role.scrollLevel)
			spent += level;
		return (byte)spent;
	}

	/// <summary> Role data type 45 (ProtocolController.LoginRole.cs): the six series' tiers, the points spent and left, the three in use. </summary>
	static void SendScroll(Client client)
	{
		RoleState role = client.account.role;
		Packet packet = RoleData(45);
		foreach (byte level in role.scrollLevel)
			packet.Add(level);
		packet.Add(ScrollSpent(role));
		packet.Add((byte)(Math.Min(role.data.level - 1, 24) - ScrollSpent(role)));
		foreach (byte series in role.scrollActive)
			packet.Add(series);
		client.Send(2, 3, packet);
	}

	/// <summary> UIMysteryScroll.SendProtocol_8_7: a series 1-6. Its next tier is learned with a point when the role's level reaches
	/// its learnLv (SkillData, the tiers chained from Consts.MysteryScroll_Series_Final by PreSkillID); then type 45 and 1, else 2. </summary>
	static void LearnScroll(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		byte series = packet.Get<byte>();
		byte result = 2;
		if (series >= 1 && series <= 6 && role.scrollLevel[series - 1] < 4 && Math.Min(role.data.level - 1, 24) > ScrollSpent(role))
		{
			ushort id = Consts.MysteryScroll_Series_Final[series - 1];
			SkillData skill = null;
			for (int tier = 4; tier > role.scrollLevel[series - 1] && Singleton<Data>.Inst.m_SkillData.TryGetValue(id, out skill); tier--)
				id = skill.UpgradeCond.PreSkillID;
			if (skill != null && role.data.level >= skill.learnLv)
			{
				role.scrollLevel[series - 1]++;
				result = 1;
				SendScroll(client);
			}
		}
		Packet reply = new Packet();
		reply.Add(result);
		client.Send(8, 7, reply);
	}

	/// <summary> UIMysteryScroll.SendProtocol_8_8: the three series in use, each learned and once (0 none); then type 45 and 1, else 2. </summary>
	static void SetScrollSkills(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		byte[] active = new byte[3];
		for (int i = 0; i < 3; i++)
			active[i] = packet.Get<byte>();
		bool valid = Array.TrueForAll(active, s => s == 0 || s <= 6 && role.scrollLevel[s - 1] > 0 && Array.IndexOf(active, s) == Array.LastIndexOf(active, s));
		if (valid)
		{
			role.scrollActive = active;
			SendScroll(client);
		}
		Packet reply = new Packet();
		reply.Add(valid ? (byte)1 : (byte)2);
		client.Send(8, 8, reply);
	}

	/// <summary> UIMysteryScroll.OnClickConfirmButton up to level 20: the book reset for free, its points back; then type 45 and 1
	/// (above level 20 it is the cash sale EUISell.ResetMysteryScroll). </summary>
	static void ResetScroll(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		byte result = role.data.level <= 20 ? (byte)1 : (byte)2;
		if (result == 1)
		{
			role.scrollLevel = new byte[6];
			role.scrollActive = new byte[3];
			SendScroll(client);
		}
		Packet reply = new Packet();
		reply.Add(result);
		client.Send(8, 6, reply);
	}

	static Hero FindHero(RoleState role, ushort npcId)
	{
		return role.heroes.Find(hero => hero.data.npcId == npcId);
	}

	/// <summary> UITeamHero's pills (5-102 with the hero): the experience, and a level for each next level's
	/// LVData.m_KnightExp it reaches, the rest kept; the hero's record told (3-0 type 64). </summary>
	static void GiveHeroExp(Client client, Hero hero, int exp)
	{
		hero.data.exp += (uint)exp;
		LVData next;
		while (Singleton<Data>.Inst.lvData.TryGetValue((ushort)(hero.data.level + 1), out next) && hero.data.exp >= next.m_KnightExp)
		{
			hero.data.exp -= next.m_KnightExp;
			hero.data.level++;
		}
		RecountPower(client, hero);
	}

	/// <summary> A hero as it joins: level 1 at its lowest rank, its skills as Protocol_008_001 opens them, six empty
	/// equipment places (the arrays at their full lengths, as Packet writes them). </summary>
	static Hero NewHero(HeroData heroData)
	{
		Hero hero = new Hero { data = new WarriorSaveData { npcId = heroData.ID, level = 1, star = (byte)heroData.LowestRank, trainningValue = new uint[8], skillLv = new ushort[] { 1, 1, 1, (ushort)(heroData.LowestRank < EHeroRank.Nonpareil ? 0 : 1), 1, 1, 0 }, PillsUsed = new byte[15] } };
		// The six pieces that its Heroequ row names at its lowest rank (the client reads every slot's item).
		HeroEquipData gear = Array.Find(Table<HeroEquipData>("Heroequ_C", DataReader.ReadHeroEquipDataArray), g => g.heroID == heroData.ID && g.heroRare == (byte)heroData.LowestRank);
		hero.bag.WarriorBagData = new WarriorBagData[6];
		for (int i = 0; i < 6; i++)
			hero.bag.WarriorBagData[i] = new WarriorBagData { Id = gear.useItemID == null ? 0 : gear.useItemID[i], EffectIdx = new ushort[5], GemID = new ushort[3], Yubi = new byte[14] };
		hero.data.Fighting = Fighting(hero);
		return hero;
	}

	/// <summary> A new role's hero: the tables' first, who leads the first team (UIMain's team and equipment buttons
	/// open on the team's leader). </summary>
	static List<Hero> StartingHeroes()
	{
		List<Hero> heroes = new List<Hero>();
		HeroData first;
		if (Singleton<Data>.Inst.m_HeroData != null && Singleton<Data>.Inst.m_HeroData.TryGetValue(1, out first))
			heroes.Add(NewHero(first));
		return heroes;
	}

	static DeploySaveData StartingTeam()
	{
		DeploySaveData deploy = new DeploySaveData();
		if (Singleton<Data>.Inst.m_HeroData != null && Singleton<Data>.Inst.m_HeroData.ContainsKey(1))
			deploy.teamInfo[0].HeroIDAy[0] = 1;
		return deploy;
	}

	/// <summary> UIPermanentRed's pills (5-102 with the hero): counted in the hero's PillsUsed at the pill's place
	/// (ItemData effects[3].value), which FightFormula adds up; the record told (3-0 type 64). </summary>
	static void TakePermanentPill(Client client, Hero hero, int place, int num)
	{
		hero.data.PillsUsed[place] += (byte)num;
		RecountPower(client, hero);
	}

	/// <summary> A hero's fighting power: its five base attributes as the client counts them (FightFormula.GetBaseAttribute:
	/// the rank's, plus the effects of its equipment, gems, enchanting, washes, pills, training and skills), times its level. </summary>
	static uint Fighting(Hero hero)
	{
		int[] attributes = null;
		uint[] effects = null;
		FightFormula.GetOriBaseAttribute((byte)hero.data.npcId, (EHeroRank)hero.data.star, ref attributes);
		FightFormula.CalcAttributeEffects(ref hero.data, ref hero.bag, 0, ref effects, new List<ServerBuildData>());
		int sum = 0;
		for (int i = 0; i < attributes.Length; i++)
			sum += Math.Max(0, attributes[i] + (int)effects[1] + (int)effects[2 + i]);
		return (uint)(sum * hero.data.level);
	}

	/// <summary> The hero's power counted again after a change of its equipment or growth, its record told (3-0 type 64). </summary>
	static void RecountPower(Client client, Hero hero)
	{
		hero.data.Fighting = Fighting(hero);
		SendRoleValue(client, 64, hero.data);
	}

	/// <summary> The hero at level 1 and its lowest rank, with an empty equipment bag, joined to the role (8-1). </summary>
	static Hero JoinHero(Client client, HeroData heroData)
	{
		RoleState role = client.account.role;
		Hero hero = NewHero(heroData);
		role.heroes.Add(hero);
		Packet added = new Packet();
		added.Add((byte)1);
		added.Add((ushort)heroData.ID);
		added.Add(hero.bag);
		added.Add(hero.data.Fighting);
		client.Send(8, 1, added);
		return hero;
	}

	/// <summary> Warrior.InviteWarriorCheckCallback: the hero's id. 2 unknown or already had, 3 too few of its tokens
	/// (item 42000 + id, as many as Consts.Hero_Upgrade_Require_Shards asks at its lowest rank), 4 too little money
	/// (formula EHeroUpgradeType.Invite); 1: the tokens and money taken, the hero added (8-1), then 8-23. </summary>
	static void Recruit(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		ushort npcId = packet.Get<ushort>();
		HeroData heroData = null;
		byte result = 1;
		int shards = 0, money = 0;
		if (npcId > byte.MaxValue || !Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)npcId, out heroData) || !heroData.IsOpen || FindHero(role, npcId) != null)
			result = 2;
		else
		{
			shards = Consts.Hero_Upgrade_Require_Shards[(byte)heroData.LowestRank - 1];
			money = Function.GetFormulaResult((ushort)EHeroUpgradeType.Invite, (byte)heroData.LowestRank);
			if (CountOf(role, (ushort)(42000 + npcId)) < shards)
				result = 3;
			else if (role.data.money < money)
				result = 4;
		}
		Packet reply = ByteReply(result);
		if (Refuse(client, 8, 23, reply, result))
			return;
		TakeItem(client, (ushort)(42000 + npcId), shards);
		AddMoney(client, -money);
		JoinHero(client, heroData);
		reply.Add(npcId);
		client.Send(8, 23, reply);
	}

	/// <summary> MUpgradeInfo.SendProtocol_HeroUpgrade: the hero's id. 2 not had, 4 at the top rank already, 3 too few
	/// tokens for the next rank, 5 too little money (formula EHeroUpgradeType.Upgrade); 1: taken, the hero's new record
	/// (3-0 type 64), then 1, id, rank. </summary>
	static void RankUp(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		ushort npcId = packet.Get<ushort>();
		Hero hero = FindHero(role, npcId);
		int shards = 0, money = 0;
		byte result = 1;
		if (hero == null)
			result = 2;
		else if (hero.data.star >= (byte)EHeroRank.Legend)
			result = 4;
		else
		{
			shards = Consts.Hero_Upgrade_Require_Shards[hero.data.star];
			money = Function.GetFormulaResult((ushort)EHeroUpgradeType.Upgrade, hero.data.star);
			if (CountOf(role, (ushort)(42000 + npcId)) < shards)
				result = 3;
			else if (role.data.money < money)
				result = 5;
		}
		Packet reply = ByteReply(result);
		if (Refuse(client, 8, 22, reply, result))
			return;
		TakeItem(client, (ushort)(42000 + npcId), shards);
		AddMoney(client, -money);
		hero.data.star++;
		if (hero.data.star >= (byte)EHeroRank.Nonpareil)
			hero.data.skillLv[3] = Math.Max(hero.data.skillLv[3], (ushort)1);
		RecountPower(client, hero);
		reply.Add(npcId);
		reply.Add(hero.data.star);
		client.Send(8, 22, reply);
	}

	/// <summary> MMoreInfo.SendSetCaptain, UITeam: the team's index and its three heroes (0 an empty place), the first
	/// its leader; kept when each is a hero of the role, and told back as 8-11 (index, the three), which ResetTeam reads,
	/// then 8-10's state 1, the request's own answer that closes its waiting screen (2 refused). </summary>
	static void SetTeam(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		byte team = packet.Get<byte>();
		uint[] ids = new uint[3];
		for (int i = 0; i < 3; i++)
			ids[i] = packet.Get<uint>();
		if (team < 1 || team > role.deploy.teamInfo.Length || ids[0] == 0 || Array.Exists(ids, id => id != 0 && FindHero(role, (ushort)id) == null))
		{
			Packet refused = new Packet();
			refused.Add((byte)2);
			client.Send(8, 10, refused);
			return;
		}
		role.deploy.teamInfo[team - 1].HeroIDAy = ids;
		Packet reply = new Packet();
		reply.Add(team);
		foreach (uint id in ids)
			reply.Add(id);
		client.Send(8, 11, reply);
		Send(client, 8, 10, (byte)1);
	}

	/// <summary> MSkillInfo.SendSkillLVUP: the hero's id and the skill's place 1-7 (1 its special skill, then its
	/// skills in HeroData.SkillIDs). 254 not had, 252/253 no such place, 251 no such skill, 247 not open at its rank or level 0 (the
	/// seventh, learned from its book, aside), 250 at the hero's level, 243 too little money, 246 too few of the skill's
	/// item (SkillSaveData's costs at its level); 1: taken, the level up, the hero's new record (3-0 type 64) first. </summary>
	static void SkillUp(Client client, Packet packet)
	{
		RoleState role = client.account.role;
		Hero hero = FindHero(role, packet.Get<ushort>());
		byte place = packet.Get<byte>();
		Packet reply = new Packet();
		int slot = place - 1;
		byte result = hero == null ? (byte)254 : place < 1 ? (byte)252 : place > 7 ? (byte)253 : (byte)1;
		SkillData data = null;
		int money = 0, items = 0;
		if (result == 1)
		{
			HeroData heroData = Singleton<Data>.Inst.m_HeroData[(byte)hero.data.npcId];
			ushort level = hero.data.skillLv[slot];
			SkillSaveData skill = new SkillSaveData(slot == 0 ? heroData.SpecialSkillID : heroData.SkillIDs[slot - 1], level);
			Singleton<Data>.Inst.m_SkillData.TryGetValue(skill.ID, out data);
			bool learning = slot == 6 && level == 0;
			money = level == 0 ? 0 : skill.UpgradeCostMoney;
			items = learning ? Function.GetFormulaResult(285, 1) : skill.UpgradeCostItemNum;
			if (data == null)
				result = 251;
			else if ((level == 0 && !learning) || hero.data.star < (byte)data.OpenRank)
				result = 247;
			else if (level >= hero.data.level)
				result = 250;
			else if (role.data.money < money)
				result = 243;
			else if (CountOf(role, data.UpgradeCond.CostItemID) < items)
				result = 246;
		}
		reply.Add(result);
		if (result == 1)
		{
			TakeItem(client, data.UpgradeCond.CostItemID, items);
			if (money > 0)
				AddMoney(client, -money);
			hero.data.skillLv[slot]++;
			RecountPower(client, hero);
		}
		client.Send(8, 5, reply);
	}

	/// <summary> MSkillInfo.OnClock_OnceUpgrade: the hero's id. Its skills rise as SkillUp raises one, the lowest first, as far
	/// as the hero's level while the silver and the skill's item last: places 1-6 for Protocol_008_009's first state, the
	/// seventh (learned from its book) for the second. Each 1 all at the hero's level, 2 some risen before the silver or the
	/// items ran short, 248 none for too little silver, 249 for too few items, 250 none below the hero's level (or learned),
	/// 253 no such hero; the hero's new record (3-0 type 64) first. </summary>
	static void SkillsUp(Client client, Packet packet)
	{
		Hero hero = FindHero(client.account.role, packet.Get<ushort>());
		Packet reply = new Packet();
		reply.Add(hero == null ? (byte)253 : RaiseSkills(client, hero, 0, 6));
		reply.Add(hero == null ? (byte)253 : RaiseSkills(client, hero, 6, 7));
		if (hero != null)
			RecountPower(client, hero);
		client.Send(8, 9, reply);
	}

	/// <summary> The hero's learned skills of places first+1 to end, open at its rank, raised as SkillsUp tells; its state. </summary>
	static byte RaiseSkills(Client client, Hero hero, int first, int end)
	{
		RoleState role = client.account.role;
		HeroData heroData = Singleton<Data>.Inst.m_HeroData[(byte)hero.data.npcId];
		bool risen = false;
		while (true)
		{
			int slot = -1;
			SkillData data = null, open;
			for (int i = first; i < end; i++)
				if (hero.data.skillLv[i] > 0 && hero.data.skillLv[i] < hero.data.level && (slot < 0 || hero.data.skillLv[i] < hero.data.skillLv[slot])
					&& Singleton<Data>.Inst.m_SkillData.TryGetValue(i == 0 ? heroData.SpecialSkillID : heroData.SkillIDs[i - 1], out open) && hero.data.star >= (byte)open.OpenRank)
				{
					slot = i;
					data = open;
				}
			if (slot < 0)
				return risen ? (byte)1 : (byte)250;
			SkillSaveData skill = new SkillSaveData(data.Id, hero.data.skillLv[slot]);
			if (role.data.money < skill.UpgradeCostMoney)
				return risen ? (byte)2 : (byte)248;
			if (CountOf(role, data.UpgradeCond.CostItemID) < skill.UpgradeCostItemNum)
				return risen ? (byte)2 : (byte)249;
			TakeItem(client, data.UpgradeCond.CostItemID, skill.UpgradeCostItemNum);
			AddMoney(client, -skill.UpgradeCostMoney);
			hero.data.skillLv[slot]++;
			risen = true;
		}
	}
}
