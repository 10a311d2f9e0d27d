using Xunit;

// The login and naming screens check what the player types through TextChecker.
public class TextCheckerTests
{
	[Fact]
	public void FullWidthCharactersCountTwiceAgainstTheLengthLimits()
	{
		Assert.True(TextChecker.Check("ab中", TextChecker.Name, 4, 4));
		Assert.False(TextChecker.Check("ab中", TextChecker.Name, 0, 3));
		Assert.False(TextChecker.Check("a b", TextChecker.Name));
	}
}
