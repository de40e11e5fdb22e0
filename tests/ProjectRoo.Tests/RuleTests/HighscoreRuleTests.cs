using System;
using ProjectRoo;
using Xunit;

public class HighscoreRuleTests
{
	[Fact]
	public void TheBestFiveAreKeptInOrder()
	{
		Roo.ClearStore();
		try
		{
			Assert.Equal(0, Store.TopScore());
			foreach (var distance in new[] { 30, 70, 10, 90, 50, 20, 80 })
				Store.SaveScore(distance);
			Assert.Equal(new[] { 90, 80, 70, 50, 30 }, Store.Scores());
			Assert.Equal(90, Store.TopScore());
		}
		finally
		{
			Roo.ClearStore();
		}
	}

	[Theory]
	[InlineData("FFFFFF7F0102")] // a count far past the end: the file ends early
	[InlineData("0100000005000000FFFFFFFFFFFFFF3F")] // one entry whose date is out of range
	public void ADamagedScoresFileIsDroppedAndTheTableStartsEmpty(string hex)
	{
		Roo.ClearStore();
		try
		{
			Store.Write("Highscores.dat", Convert.FromHexString(hex));
			Assert.Empty(Store.Scores());
			Assert.False(Store.Exists("Highscores.dat"));
			Store.SaveScore(42);
			Assert.Equal(new[] { 42 }, Store.Scores());
		}
		finally
		{
			Roo.ClearStore();
		}
	}
}
