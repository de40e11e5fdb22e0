using System;
using Microsoft.Xna.Framework.Media;
using Xunit;

public class SettingsRuleTests
{
	/// <summary>The game is closed and a new one started on the same store, as a player restarting it.</summary>
	static Roo Restart(Roo roo)
	{
		MediaPlayer.Stop();
		roo.Game.Dispose();
		return new Roo();
	}

	[Fact]
	public void SoundAndMusicComeBackAtTheNextStart()
	{
		Roo.ClearStore();
		var roo = new Roo();
		try
		{
			roo.Game.SaveSetting("sound", "False");
			roo.Game.SaveSetting("music", "False");
			roo = Restart(roo);
			Assert.False(roo.Game.SoundOn);
			Assert.False(roo.Game.MusicOn);
			roo.Game.SaveSetting("music", "True");
			roo = Restart(roo);
			Assert.False(roo.Game.SoundOn);
			Assert.True(roo.Game.MusicOn);
		}
		finally
		{
			roo.Dispose();
		}
	}

	[Theory]
	[InlineData("02000000" + "05736F756E64" + "0546616C7365" + "056D7573")] // "sound"="False", then cut short
	[InlineData("01000000FFFFFFFFFF")] // a string length that is no 7-bit number
	public void ADamagedSettingsFileFallsBackToTheDefaults(string hex)
	{
		Roo.ClearStore();
		Store.Write("Settings.dat", Convert.FromHexString(hex));
		using var roo = new Roo();
		Assert.True(roo.Game.SoundOn);
		Assert.True(roo.Game.MusicOn);
	}
}
