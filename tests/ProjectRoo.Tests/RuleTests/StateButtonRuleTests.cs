/*
 * Checks when a state acts on a registered button: when its key is released, when a mouse click is
 * pressed and released inside its bounds, or on time alone. MenuWithButton reaches the menu and
 * makes a button for the test. Mouse sets the game's mouse field and updates the state directly
 * for one frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ProjectRoo;
using Xunit;

public class StateButtonRuleTests
{
	/// <summary>The menu, reached as a player reaches it, and a button of the test's own at (300, 300).</summary>
	static (State Menu, ButtonSprite Button) MenuWithButton(Roo roo)
	{
		// Three frames, the middle one 5 seconds long, take the game past the splash to the menu.
		roo.Tick();
		roo.Tick(5);
		roo.Tick();
		var menu = Assert.IsType<Menu>(roo.State);
		var button = new ButtonSprite(roo.Game, 1f, "buttons");
		button.LoadContent();
		button.SetSkin("play");
		button.SetXY(300, 300);
		button.Update(new GameTime(roo.Time, TimeSpan.Zero));
		return (menu, button);
	}

	/// <summary>One frame of the state with the mouse here, as RooGame.Update runs it.</summary>
	static void Mouse(Roo roo, float x, float y, bool pressed)
	{
		var left = pressed ? ButtonState.Pressed : ButtonState.Released;
		Roo.Set(roo.Game, "_mouse", new MouseState((int)x, (int)y, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
		// The state is updated directly rather than through RooGame.Update, so the _mouse value
		// set above is the one it reads.
		roo.State.Update(new GameTime(roo.Time, TimeSpan.FromSeconds(1 / 60.0)));
	}

	[Fact]
	public void AButtonActsWhenItsKeyOrAClickInsideItIsReleased()
	{
		using var roo = new Roo();
		var (menu, button) = MenuWithButton(roo);
		var acted = 0;
		menu.RegisterButton("Rule", button, b => acted++, null, b => roo.Game.RooKeys.IsKeyDown(Keys.F));
		float x = (button.Bounds.MinX + button.Bounds.MaxX) / 2, y = (button.Bounds.MinY + button.Bounds.MaxY) / 2;
		Assert.True(button.Bounds.ContainsPoint(x, y));

		// Held, F does not act yet; the action comes on the frame it is let go, and only once.
		roo.Tick(1 / 60.0, Keys.F);
		Assert.Equal(0, acted);
		roo.Tick();
		Assert.Equal(1, acted);
		roo.Tick();
		Assert.Equal(1, acted);

		Mouse(roo, x, y, true);
		Assert.Equal(1, acted);
		Mouse(roo, x, y, false);
		Assert.Equal(2, acted);

		var outside = button.Bounds.MaxX + 50;
		Mouse(roo, outside, y, true);
		Mouse(roo, outside, y, false);
		Assert.Equal(2, acted);

		// Pressed inside, let go outside: no action.
		Mouse(roo, x, y, true);
		Mouse(roo, outside, y, false);
		Assert.Equal(2, acted);
	}

	[Fact]
	public void ATimedButtonActsOnTimeAlone()
	{
		using var roo = new Roo();
		var (menu, button) = MenuWithButton(roo);
		var acted = 0;
		menu.RegisterButton("Rule", button, b => acted++, null, null, true, 3);
		Assert.NotEqual(TimeSpan.Zero, menu.StateTime);
		// The frame's length brings Time to StateTime + 2.9, just short of the 3 seconds; 0.2 more
		// passes them and the button acts.
		roo.Tick(menu.StateTime.TotalSeconds + 2.9 - roo.Time.TotalSeconds);
		Assert.Equal(0, acted);
		roo.Tick(0.2);
		Assert.Equal(1, acted);
	}
}
