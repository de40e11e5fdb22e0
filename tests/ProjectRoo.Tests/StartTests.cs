using System;
using Microsoft.Xna.Framework.Input;
using ProjectRoo;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashGivesWayToTheMenuOnSpace()
	{
		using var roo = new Roo();
		Assert.IsType<Splash>(roo.State);
		Assert.Equal(1f, roo.Game.GameDevice.Scale);
		roo.Tick(1 / 60.0, Keys.Space);
		Assert.IsType<Menu>(roo.State);
	}

	[Fact]
	public void SplashGivesWayToTheMenuAfterFourSeconds()
	{
		using var roo = new Roo();
		roo.Tick(3.5);
		Assert.IsType<Splash>(roo.State);
		roo.Tick(1);
		Assert.IsType<Menu>(roo.State);
	}
}
