/*
 * Checks the menu's keys and pad buttons through the Roo harness. It checks which screen each one
 * opens and whether going back returns the same Menu instance or a new one. It also checks that
 * the sound and music toggles save to the settings store and act on MediaPlayer. AtMenu is the
 * shared starting point for these and other test classes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectRoo;
using Xunit;

public class MenuTests
{
	/// <summary>A game past its splash, on the menu.</summary>
	public static Roo AtMenu()
	{
		var roo = new Roo();
		// A single 4.5-second frame is enough for the splash to give way to the menu.
		roo.Tick(4.5);
		Assert.IsType<Menu>(roo.State);
		return roo;
	}

	[Fact]
	public void PlayOpensTheStoryOnceTheClickCompletes()
	{
		using var roo = AtMenu();
		// Space is held for one frame and released on the next; the story opens only after the
		// frames that follow.
		roo.Tick(1 / 60.0, Keys.Space);
		roo.Tick();
		Assert.IsType<Menu>(roo.State);
		roo.Frames(30);
		Assert.IsType<NewGame>(roo.State);
	}

	[Fact]
	public void HighScoresOpenAndGoBackToTheSameMenu()
	{
		using var roo = AtMenu();
		var menu = roo.State;
		roo.Press(Keys.H);
		Assert.IsType<Highscores>(roo.State);
		roo.Press(Keys.Space);
		Assert.Same(menu, roo.State);
		roo.Pad(Buttons.X);
		Assert.IsType<Highscores>(roo.State);
		// A single 31-second frame lets the highscores screen close on time alone.
		roo.Tick(31);
		roo.Frames(30);
		Assert.Same(menu, roo.State);
	}

	[Fact]
	public void SoundToggleIsSavedAndReadAtTheNextStart()
	{
		var first = AtMenu();
		Assert.True(first.Game.SoundOn);
		first.Press(Keys.S);
		Assert.False(first.Game.SoundOn);
		Assert.Equal("False", first.Game.GetSetting("sound"));
		MediaPlayer.Stop();
		// Only the game is disposed, not the Roo, so the store keeps the saved sound setting for
		// the next Roo to read.
		first.Game.Dispose();

		using var next = new Roo();
		Assert.False(next.Game.SoundOn);
		next.Tick(4.5);
		next.Pad(Buttons.Y);
		Assert.True(next.Game.SoundOn);
	}

	[Fact]
	public void MusicToggleStopsAndRestartsTheMusic()
	{
		using var roo = AtMenu();
		Assert.Equal(MediaState.Playing, MediaPlayer.State);
		roo.Press(Keys.M);
		Assert.False(roo.Game.MusicOn);
		Assert.Equal("False", roo.Game.GetSetting("music"));
		Assert.Equal(MediaState.Stopped, MediaPlayer.State);
		roo.Pad(Buttons.B);
		Assert.True(roo.Game.MusicOn);
		Assert.Equal(MediaState.Playing, MediaPlayer.State);
	}

	[Fact]
	public void CloseExitsTheGame()
	{
		using var roo = AtMenu();
		roo.Press(Keys.Escape);
		Assert.True((bool)Roo.Get(roo.Game, "_shouldExit"));
	}

	[Fact]
	public void CreditsOpenOnCAndGoToANewMenuOnSpace()
	{
		using var roo = AtMenu();
		var menu = roo.State;
		roo.Tick(1 / 60.0, Keys.C);
		Assert.IsType<Credits>(roo.State);
		roo.Pad(Buttons.Back);
		Assert.Same(menu, roo.State);
		roo.Pad(Buttons.LeftShoulder);
		Assert.IsType<Credits>(roo.State);
		// While Space is still held nothing happens; the new Menu comes on the frame Space is
		// released.
		roo.Tick(1 / 60.0, Keys.Space);
		Assert.IsType<Credits>(roo.State);
		roo.Tick();
		Assert.IsType<Menu>(roo.State);
		Assert.NotSame(menu, roo.State);
	}
}
