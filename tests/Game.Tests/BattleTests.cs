using System.Collections.Generic;
using Xunit;

// A fighter's battle numbers come from its table rows through FightFormula.
public class BattleTests
{
	[Fact]
	public void NpcAttributesFollowTheGrowthRow()
	{
		NpcGrowData grow = new NpcGrowData
		{
			Level = 10,
			Weapon = EWeapon.Sword,
			WeaponColor = EItemColor.Green,
			OriBaseAttributes = new byte[] { 100, 20, 20, 50, 10 },
			BaseAttributes = new ushort[] { 90, 20, 30, 50, 10 },
			Health = 1000,
			ExternalAttack = 200,
			ExtraDamage = 7,
			HitRate = 95,
			Defense = 5000,
			BlockRate = 95,
		};
		BattleAttribute attr = new BattleAttribute();
		attr.CalcBattleAttribute(grow);

		// Only growth above the original value counts: the lower attribute 0 stays at 100.
		Assert.Equal(new ushort[] { 100, 20, 30, 50, 10 }, attr.BaseAttrs);
		// Health (20 * 10 * 0.7 + 30 * 6) + 1000; outer attack 1.2 * 200 * 1.02 + 200; inner 1.1 * 100 * 1.02.
		Assert.Equal(1320u, attr.AdvAttrs[(int)EAdvAttribute.Health]);
		Assert.Equal(444u, attr.AdvAttrs[(int)EAdvAttribute.ExternalAttack]);
		Assert.Equal(112u, attr.AdvAttrs[(int)EAdvAttribute.InternalAttack]);
		Assert.Equal(7u, attr.AdvAttrs[(int)EAdvAttribute.ExtraDamage]);
		// Rates are kept times 100 and cut to the NPC limits: hit 95% (with 20 from the base attributes) stays, block stops at 90%, defense at 4500.
		Assert.Equal(9520u, attr.AdvAttrs[(int)EAdvAttribute.HitRate]);
		Assert.Equal(9000u, attr.AdvAttrs[(int)EAdvAttribute.BlockRate]);
		Assert.Equal(4500u, attr.AdvAttrs[(int)EAdvAttribute.Defense]);
		// Normal attack: (1 + (2 * 20 + 100 + 50) / 1500) * (444 + 112) / 2.
		Assert.Equal(313, attr.BattleAttrs[0]);
	}

	static FightUnit Fighter(uint hp, uint maxHp)
	{
		RoleBattleData role = new RoleBattleData { m_Appearance = new Appearance { currentHp = hp, maxHp = maxHp }, m_Skills = new List<SkillSaveData>(), m_Statuses = new List<ushort>() };
		role.m_Attr.Initial();
		return new FightUnit(role, new FightSimulator());
	}

	[Fact]
	public void HitsAreCutByImmunityElseResistanceAndHpStaysInRange()
	{
		FightUnit attacker = Fighter(100, 100), target = Fighter(80, 100);

		Assert.Equal(50, DamageCalculate.HitValueWithResistAndImmune(attacker, target, 50, EDamageType.Heal));
		target.m_ImmuneRate = 30;
		target.m_ImmuneFlag[(int)EImmuneFlag.External] = true;
		// Immunity rounds toward zero: -101 at 30% gives -70; other damage types pass.
		Assert.Equal(-70, DamageCalculate.HitValueWithResistAndImmune(attacker, target, -101, EDamageType.External));
		Assert.Equal(-101, DamageCalculate.HitValueWithResistAndImmune(attacker, target, -101, EDamageType.Internal));
		target.m_ImmuneFlag[(int)EImmuneFlag.HpRateDamage] = true;
		Assert.Equal(0, DamageCalculate.HitValueWithResistAndImmune(attacker, target, -300, EDamageType.NowHpRate));

		// Resistance needs the attacker's kind among those the target resists.
		target.m_ImmuneRate = 0;
		target.m_ResistRate = 50;
		target.m_ResistFlag[3] = true;
		Assert.Equal(-101, DamageCalculate.HitValueWithResistAndImmune(attacker, target, -101, EDamageType.Internal));
		attacker.m_BeResistFlag[3] = true;
		Assert.Equal(-50, DamageCalculate.HitValueWithResistAndImmune(attacker, target, -101, EDamageType.Internal));

		Assert.Equal(0u, target.GetNewHP(-500));
		Assert.Equal(100u, target.GetNewHP(500));
		Assert.Equal(70u, target.GetNewHP(-10));
	}

	[Fact]
	public void AHeroineIsResistedAsAWoman()
	{
		Assert.True(new HeroData { Gender = (byte)EGender.Girl }.GetBeResistFlag()[EResistF.Woman]);
	}
}
