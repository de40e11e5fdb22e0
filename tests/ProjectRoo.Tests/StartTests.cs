using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ProjectRoo;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheProgramRunsTheLauncherActivityFromSplashToMenu()
	{
		// The program runs as a player starts it, watched from inside by StartupHook below.
		var start = new ProcessStartInfo("dotnet", "ProjectRoo.dll")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardOutput = true,
		};
		start.Environment["DOTNET_STARTUP_HOOKS"] = typeof(StartupHook).Assembly.Location;
		using var program = Process.Start(start);
		var output = program.StandardOutput.ReadToEnd();
		Assert.True(program.WaitForExit(30000));

		Assert.Contains("Splash on Activity1 at scale 1", output);
		Assert.Contains("Menu on Activity1 at scale 1", output);
	}

	[Fact]
	public void SplashGivesWayToTheMenuOnSpaceOrAfterFourSeconds()
	{
		using (var roo = new Roo())
		{
			Assert.IsType<Splash>(roo.State);
			roo.Tick(1 / 60.0, Keys.Space);
			Assert.IsType<Menu>(roo.State);
		}

		using var later = new Roo();
		later.Tick(3.5);
		Assert.IsType<Splash>(later.State);
		later.Tick(1);
		Assert.IsType<Menu>(later.State);
	}
}

/// <summary>
/// Loaded into the started program: prints each screen it shows, with the activity it runs on,
/// and closes the game once the menu is up.
/// </summary>
class StartupHook
{
	public static void Initialize()
	{
		new Thread(() =>
		{
			object shown = null;
			while (true)
			{
				Thread.Sleep(100);
				var game = (RooGame)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				var state = game == null ? null : Roo.Get(game, "CurrentState");
				if (state == null || state == shown)
					continue;
				shown = state;
				Console.WriteLine("{0} on {1} at scale {2}", state.GetType().Name, Game.Activity.GetType().Name, game.GameDevice.Scale);
				if (state is Menu)
					game.Exit();
			}
		}) { IsBackground = true }.Start();
	}
}
