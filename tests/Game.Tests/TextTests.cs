using System.Collections.Generic;
using Xunit;

// Table texts carry %N% and %N=M% tokens that Text.Get fills in; names are checked against lists.
public class TextTests
{
	[Fact]
	public void GetFillsTokensByTheirRules()
	{
		Singleton<Data>.Inst.textDictionary = new Dictionary<uint, string>
		{
			{ 1, "%1%，%2%請留步，%2%！" },
			{ 2, "%2%到了" },
			{ 3, "甲%99%乙%1%" },
			{ 2081, "少俠" },
			{ 2090, "女俠" },
		};
		Singleton<Role>.Inst.appearanceData.name = "阿%";
		Singleton<Role>.Inst.appearanceData.gender = EGender.Girl;

		// Every token is filled, the same token everywhere; the inserted name is not parsed again.
		Assert.Equal("阿%，女俠請留步，女俠！", Text.Get(1));
		// An unknown code stops all substitution, later tokens included.
		Assert.Equal("甲%99%乙%1%", Text.Get(3));
		// An unknown key gives empty text.
		Assert.Equal(string.Empty, Text.Get(5));

		Singleton<Role>.Inst.appearanceData.gender = EGender.Boy;
		Assert.Equal("少俠到了", Text.Get(2));
	}

	[Fact]
	public void IllegalNamesAreMaskedOneStarACharacterUpToFour()
	{
		Text.illegalNames = new List<string> { "超級大壞蛋", "", "大壞蛋", "壞" };
		Assert.Equal("*人****與***", "壞人超級大壞蛋與大壞蛋".ParseIllegalName());

		Text.illegalNames = new List<string> { "壞" };
		Assert.False("好壞".IsIllegalName());
		Assert.True("好人".IsIllegalName());
	}
}
