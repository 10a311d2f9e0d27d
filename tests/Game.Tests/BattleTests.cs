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
		// Normal attack: (1 + (2 * 20 + 100 + 50) / 1500) * (444 + 112) / 2.
		Assert.Equal(313, attr.BattleAttrs[0]);
	}
}
