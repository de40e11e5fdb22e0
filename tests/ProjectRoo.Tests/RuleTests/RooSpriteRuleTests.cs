using System;
using Microsoft.Xna.Framework;
using ProjectRoo;
using Xunit;

public class RooSpriteRuleTests
{
	static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

	/// <summary>A roo on a new, still level, at (x, y), after a few frames to settle.</summary>
	static RooSprite RooAt(Roo roo, int x, int y)
	{
		var level = new LevelData(roo.Game);
		level.LoadContent();
		var sprite = new RooSprite(roo.Game, level);
		sprite.LoadContent();
		sprite.SetXY(x, y);
		for (var i = 0; i < 30; i++)
			sprite.Update(Frame);
		Assert.False(sprite.Failed);
		return sprite;
	}

	/// <summary>Jumps with the button held for these frames; returns how high the roo rose.</summary>
	static int Jump(RooSprite sprite, int heldFrames)
	{
		var ground = sprite.Y;
		var top = ground;
		for (var i = 0; i < heldFrames; i++)
		{
			sprite.Jump();
			sprite.Update(Frame);
			top = Math.Min(top, sprite.Y);
		}
		sprite.JumpRelease();
		for (var i = 0; i < 120; i++)
		{
			sprite.Update(Frame);
			top = Math.Min(top, sprite.Y);
		}
		Assert.Equal(ground, sprite.Y);
		Assert.False(sprite.Failed);
		return ground - top;
	}

	static void FallOffTheLevel(RooSprite sprite)
	{
		sprite.SetXY(-2000, 300);
		for (var i = 0; i < 200 && !sprite.Failed; i++)
			sprite.Update(Frame);
		Assert.True(sprite.Failed);
	}

	[Fact]
	public void AJumpIsHigherTheLongerItIsHeld()
	{
		using var roo = new Roo();
		var ground = roo.Game.GraphicsDevice.Viewport.Height - 256;
		var tap = Jump(RooAt(roo, 256, ground), 1);
		var held = Jump(RooAt(roo, 256, ground), 10);
		var longest = Jump(RooAt(roo, 256, ground), 16);
		var longer = Jump(RooAt(roo, 256, ground), 40);
		Assert.True(tap > 0);
		Assert.True(held > tap);
		Assert.True(longest > held);
		Assert.Equal(longest, longer);
	}

	[Fact]
	public void APerfectLandingGivesALifeThatAFallSpends()
	{
		using var roo = new Roo();
		// Dropped onto the well at the level's left edge, the roo's back foot is over nothing.
		var sprite = RooAt(roo, 30, roo.Game.GraphicsDevice.Viewport.Height - 400);
		Assert.Equal(0, sprite.Roos);
		Jump(sprite, 2);
		Assert.Equal(1, sprite.Roos);

		FallOffTheLevel(sprite);
		Assert.True(sprite.Resurrect(256, 500));
		Assert.Equal(0, sprite.Roos);
		Assert.False(sprite.Failed);
		Assert.Equal((256, 500), (sprite.X, sprite.Y));

		FallOffTheLevel(sprite);
		Assert.False(sprite.Resurrect(256, 500));
		Assert.Equal(0, sprite.Roos);
		Assert.True(sprite.Failed);
		Assert.NotEqual(256, sprite.X);
	}
}
