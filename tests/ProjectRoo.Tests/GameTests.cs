/*
 * Drives a RooGame through the Roo harness, which steps frames by hand and reads private fields by
 * reflection. The tests check the achievement toast's queue and slide timing, how Restart treats
 * the state stack, settings kept in the store, and where text lands on a render target. Inked
 * measures text placement by scanning the target's pixels for the box that holds any ink.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectRoo;
using Xunit;

public class GameTests
{
	[Fact]
	public void EachAchievementIsToastedOnceSlidingUpAndBack()
	{
		using var roo = MenuTests.AtMenu();
		var toast = roo.Game.Components.OfType<AchievementToast>().Single();
		// Seven codes go in, with Ouch given twice, yet six are queued: a repeated award adds no
		// second toast.
		foreach (var code in new[] { RooGame.FirstHurdles, RooGame.ChangeGears, RooGame.FacePlant, RooGame.PerfectLanding, RooGame.LivingontheEdge, RooGame.Ouch, RooGame.Ouch })
			roo.Game.AwardAchievement(code);
		Assert.Equal(6, ((ICollection)Roo.Get(toast, "achievements")).Count);
		// After 70 frames the first toast has left the queue and taken its on-screen target.
		roo.Frames(70);
		Assert.Equal(5, ((ICollection)Roo.Get(toast, "achievements")).Count);
		Assert.Equal(1080 - 180 - 18, ((Rectangle)Roo.Get(toast, "targetRect")).Y);
		// Two seconds shown, a second to slide out, then the next one comes.
		var frames = 70;
		// Counts frames until the second toast is taken from the queue; 240 frames at 1/60 s each
		// is four seconds from the start.
		for (; frames < 400 && ((ICollection)Roo.Get(toast, "achievements")).Count == 5; frames++)
			roo.Tick();
		Assert.InRange(frames, 240, 250);
		Assert.Equal(1080 + 180, ((Rectangle)Roo.Get(toast, "targetRect")).Y);
	}

	[Fact]
	public void RestartOpensTheMenuOnlyWhenNoScreenIsUp()
	{
		using var roo = MenuTests.AtMenu();
		var menu = roo.State;
		roo.Game.Restart();
		Assert.Same(menu, roo.State);
		// With the menu as the only state, popping it leaves no state at all, and that is the case
		// where Restart pushes a fresh Menu.
		roo.Game.PopState();
		Assert.Null(roo.State);
		roo.Game.Restart();
		Assert.IsType<Menu>(roo.State);
	}

	[Fact]
	public void SettingsAreKeptInTheStoreAndDefaultedWhenMissing()
	{
		using var roo = new Roo();
		Assert.Equal("fast", roo.Game.GetSetting("speed", "fast"));
		roo.Game.SaveSetting("speed", "slow");
		// Clearing the cached settings makes GetSetting read the store again, so getting "slow"
		// back proves the save was written.
		RooGame.Settings = null;
		Assert.Equal("slow", roo.Game.GetSetting("speed", "fast"));
	}

	[Fact]
	public void TextIsDrawnAtItsPointOrCentred()
	{
		using var roo = new Roo();
		var batch = roo.Game.SpriteBatch;
		var target = new RenderTarget2D(roo.Game.GraphicsDevice, 400, 200);
		roo.Game.GraphicsDevice.SetRenderTarget(target);
		roo.Game.GraphicsDevice.Clear(Color.Transparent);
		batch.Begin();
		batch.DrawStringAt(roo.Game.GameFont, "ROO", roo.Game, Color.White, 10, 20, ShowShadow: false);
		batch.End();
		var at = Inked(target);
		roo.Game.GraphicsDevice.Clear(Color.Transparent);
		batch.Begin();
		batch.DrawStringCenter(roo.Game.GameFont, "ROO", roo.Game, Color.White, ShowShadow: false);
		batch.End();
		var centred = Inked(target);
		roo.Game.GraphicsDevice.SetRenderTarget(null);

		Assert.InRange(at.Left, 10, 16);
		Assert.InRange(at.Top, 20, 35);
		Assert.InRange(centred.Center.X, 195, 205);
		Assert.InRange(centred.Center.Y, 95, 110);
	}

	/// <summary>The box around the pixels drawn on the target.</summary>
	static Rectangle Inked(RenderTarget2D target)
	{
		var pixels = new Color[target.Width * target.Height];
		target.GetData(pixels);
		int left = target.Width, top = target.Height, right = 0, bottom = 0;
		// Pixels are row-major: index 8410 on a 400-wide target is x 10, y 21. On a blank target
		// left stays at the width and the size comes out negative, so the assertions fail.
		for (var i = 0; i < pixels.Length; i++)
			if (pixels[i].A > 0)
			{
				left = System.Math.Min(left, i % target.Width);
				right = System.Math.Max(right, i % target.Width);
				top = System.Math.Min(top, i / target.Width);
				bottom = System.Math.Max(bottom, i / target.Width);
			}
		return new Rectangle(left, top, right - left + 1, bottom - top + 1);
	}
}
