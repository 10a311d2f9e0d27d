/*
 * Fills the formula table and checks Function.GetFormulaResult against each formula kind, along
 * with GetWanMoneyString's shortening of large sums.
 */
using System.Collections.Generic;
using Xunit;

// Prices, costs and growth come from the formula table through Function.GetFormulaResult.
public class FormulaTests
{
	static FormulaData Row(ushort id, byte no, ushort a, ushort b, ushort c = 0, ushort d = 0, ushort e = 0)
	{
		return new FormulaData { Id = id, formulaNo = no, A = a, B = b, C = c, D = d, E = e };
	}

	[Fact]
	public void EachFormulaKindFollowsItsRule()
	{
		// Each row's key, Id and formulaNo are the same number, so the first argument of
		// GetFormulaResult picks both the row and its rule.
		Singleton<Data>.Inst.formulaData = new Dictionary<ushort, FormulaData>
		{
			{ 2, Row(2, 2, 100, 7) },
			{ 3, Row(3, 3, 150, 10) },
			{ 5, Row(5, 5, 100, 50, 150) },
			{ 6, Row(6, 6, 10, 2, 1, 5, 9) },
			{ 7, Row(7, 7, 1000, 90) },
			{ 9, Row(9, 9, 10, 4) },
			{ 13, Row(13, 13, 11, 22, 33, 44, 55) },
			{ 18, Row(18, 18, 100, 50, 3) },
		};

		Assert.Equal(135, Function.GetFormulaResult(2, 5));
		Assert.Equal(2, Function.GetFormulaResult(3, 5));
		Assert.Equal(500, Function.GetFormulaResult(5, 5));
		// With an input of 0, formula 5 gives 0.
		Assert.Equal(0, Function.GetFormulaResult(5, 0));
		Assert.Equal(22, Function.GetFormulaResult(6, 6));
		Assert.Equal(810, Function.GetFormulaResult(7, 3));
		Assert.Equal(22, Function.GetFormulaResult(9, 5));
		Assert.Equal(10, Function.GetFormulaResult(9, 1));
		Assert.Equal(33, Function.GetFormulaResult(13, 5));
		Assert.Equal(55, Function.GetFormulaResult(13, 40));
		Assert.Equal(3, Function.GetFormulaResult(18, 10, 20));
		// An unknown formula gives 0.
		Assert.Equal(0, Function.GetFormulaResult(99, 5));
	}

	[Fact]
	public void LargeMoneyIsShownInTenThousands()
	{
		// Text 388 is the format for ten-thousands; text 1027 is the unit appended to smaller
		// sums.
		Singleton<Data>.Inst.textDictionary = new Dictionary<uint, string> { { 388, "{0}萬" }, { 1027, "兩" } };
		// 25999 shows as 2: the remainder below ten thousand is dropped. -15000 gives -1, so the
		// cut goes toward zero, and 9999 stays in whole units.
		Assert.Equal("2萬", Function.GetWanMoneyString(25999));
		Assert.Equal("-1萬", Function.GetWanMoneyString(-15000));
		Assert.Equal("9999兩", Function.GetWanMoneyString(9999));
	}
}
