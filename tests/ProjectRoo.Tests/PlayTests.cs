/*
 * Plays past the menu through the Roo harness. It covers the story screen, a run's instructions, a
 * jump, a crash and game over, and the level speed rising to a sprint. It also covers pausing,
 * plus the game-over screen's score submission, saved table, retry and timeout. AtStory and AtPlay
 * chain from MenuTests.AtMenu, each pressing Space and checking the screen it reaches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectRoo;
using Xunit;

public class PlayTests
{
	static Roo AtStory()
	{
		var roo = MenuTests.AtMenu();
		roo.Press(Keys.Space);
		Assert.IsType<NewGame>(roo.State);
		return roo;
	}

	static Roo AtPlay()
	{
		var roo = AtStory();
		roo.Press(Keys.Space);
		Assert.IsType<GamePlay>(roo.State);
		return roo;
	}

	[Fact]
	public void StoryGoesBackToANewMenuOrOnToPlay()
	{
		using var roo = AtStory();
		roo.Press(Keys.Escape);
		Assert.IsType<Menu>(roo.State);
		roo.Press(Keys.Space);
		// Space on the new menu brings the story back, and a 5.5-second frame then moves the story
		// on to play without any key.
		roo.Tick(5.5);
		roo.Frames(30);
		Assert.IsType<GamePlay>(roo.State);
	}

	[Fact]
	public void LevelScrollsAfterTheInstructionsAndARunEndsInGameOver()
	{
		using var roo = AtPlay();
		var level = (LevelData)Roo.Get(roo.State, "_level");
		var kangaroo = (RooSprite)Roo.Get(roo.State, "_Roo");
		// After 150 frames the level has not moved and the instructions still show; 60 more frames
		// clear them.
		roo.Frames(150);
		Assert.Equal(0, level.Distance);
		Assert.True((bool)Roo.Get(roo.State, "showInstructions"));
		roo.Frames(60);
		Assert.False((bool)Roo.Get(roo.State, "showInstructions"));
		// Held, the jump key hops the roo off the ground.
		var ground = kangaroo.Y;
		// Y grows downward, so a smaller Y after two held frames means the roo has risen.
		roo.Tick(1 / 60.0, Keys.Space);
		roo.Tick(1 / 60.0, Keys.Space);
		Assert.True(kangaroo.Y < ground);
		// Left alone, the roo runs into the rock and, with no lives, the run is over.
		for (var i = 0; i < 600 && roo.State is GamePlay; i++)
			roo.Tick();
		Assert.True(kangaroo.Failed);
		Assert.IsType<GameOver>(roo.State);
		Assert.True(level.Distance > 0);
	}

	[Fact]
	public void SpeedGrowsEveryFourSecondsUntilTheRooSprints()
	{
		using var roo = AtPlay();
		var level = (LevelData)Roo.Get(roo.State, "_level");
		var kangaroo = (RooSprite)Roo.Get(roo.State, "_Roo");
		// With lives to spare, a crash resurrects the roo and the run goes on.
		Roo.Set(kangaroo, "_Roos", 99);
		for (var i = 0; i < 60 * 60 && !kangaroo.Sprint; i++)
			roo.Tick(1 / 60.0, Keys.Space);
		Assert.IsType<GamePlay>(roo.State);
		Assert.True(kangaroo.Sprint);
		// Once the roo sprints, the level speed reads 11.
		Assert.Equal(11, (int)Roo.Get(roo.State, "lvlspeed"));
		// The next "hopped" of the running roo changes its gait.
		for (var i = 0; i < 600 && (string)Roo.Get(kangaroo, "hopAnimation") != "sprint"; i++)
			roo.Tick();
		Assert.Equal("sprint", Roo.Get(kangaroo, "hopAnimation"));
		Assert.Contains(RooGame.FirstHurdles, (List<string>)Roo.Get(roo.Game, "awarded"));
	}

	[Fact]
	public void PauseResumesThePlayOrLeavesForTheMenu()
	{
		using var roo = AtPlay();
		var play = roo.State;
		roo.Press(Keys.Escape);
		Assert.IsType<Pause>(roo.State);
		Assert.Equal(MediaState.Paused, MediaPlayer.State);
		roo.Press(Keys.Space);
		Assert.Same(play, roo.State);
		Assert.Equal(MediaState.Playing, MediaPlayer.State);

		// OnDeactivated is non-public, so it is invoked by reflection with the game as sender;
		// losing focus during play opens Pause just as Escape does.
		typeof(RooGame).GetMethod("OnDeactivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(roo.Game, new object[] { roo.Game, EventArgs.Empty });
		Assert.IsType<Pause>(roo.State);
		roo.Press(Keys.Escape);
		Assert.IsType<Menu>(roo.State);
	}

	[Fact]
	public void GameOverSubmitsAndSavesTheRunThenRetriesOrTimesOut()
	{
		using var roo = MenuTests.AtMenu();
		var output = new StringWriter();
		// Console output is captured while the GameOver is built and switched to, so its
		// submission line can be checked; afterwards it points back at the real standard output.
		Console.SetOut(output);
		try
		{
			roo.Game.SwitchState(new GameOver(roo.Game, 42));
		}
		finally
		{
			Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		}
		Assert.Contains("TopScore: submitted 42", output.ToString());
		Assert.Equal(MediaState.Stopped, MediaPlayer.State);
		roo.Press(Keys.Space);
		Assert.IsType<GamePlay>(roo.State);

		roo.Game.SwitchState(new GameOver(roo.Game, 7));
		roo.Tick();
		// One frame, then a 4.5-second one, lets the second game over time out to the menu.
		roo.Tick(4.5);
		Assert.IsType<Menu>(roo.State);
		// A new Highscores reads the stored table: both runs are there, best first, with 42 ahead
		// of 7.
		var highscores = new Highscores(roo.Game);
		var scores = (System.Collections.IList)Roo.Get(highscores, "scores");
		Assert.Equal(2, scores.Count);
		Assert.Equal(42, (int)Roo.Get(scores[0], "Distance"));
	}
}
