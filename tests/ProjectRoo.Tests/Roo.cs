using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectRoo;
using ProjectRoo.Ouya;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A RooGame joined as Activity1.OnCreate joins it, short of its endless Run loop: frames are
/// given by hand, with game time and the keys held.
/// </summary>
public sealed class Roo : IDisposable
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	public readonly RooGame Game;
	public TimeSpan Time;

	public Roo()
	{
		var activity = new Activity1();
		typeof(AndroidGameActivity).GetField("Current", Any).SetValue(null, activity);
		RooGame.Settings = null;
		Game = new RooGame();
		// One level layout for every run, so that a run is repeatable.
		Set(Game, "_Random", new Random(1));
		Game.Services.AddService<IAchievements>(new Achievements(Game));
		Game.Services.AddService<ILeaderboards>(new Leaderboards());
		activity.SetContentView(null);
		Game.RunOneFrame();
	}

	public State State => (State)Get(Game, "CurrentState");

	public static object Get(object o, string field) => Field(o, field).GetValue(o);

	public static void Set(object o, string field, object value) => Field(o, field).SetValue(o, value);

	static FieldInfo Field(object o, string name)
	{
		var type = o.GetType();
		while (type.GetField(name, Any) == null)
			type = type.BaseType;
		return type.GetField(name, Any);
	}

	/// <summary>One frame of the game loop, with these keys held.</summary>
	public void Tick(double seconds = 1 / 60.0, params Keys[] keys)
	{
		typeof(Keyboard).GetField("_keys", Any).SetValue(null, new List<Keys>(keys));
		Time += TimeSpan.FromSeconds(seconds);
		var time = new GameTime(Time, TimeSpan.FromSeconds(seconds));
		typeof(RooGame).GetMethod("Update", Any).Invoke(Game, new object[] { time });
		typeof(RooGame).GetMethod("Draw", Any).Invoke(Game, new object[] { time });
	}

	/// <summary>Presses the keys for a frame, then lets go and runs the frames that follow.</summary>
	public void Press(params Keys[] keys)
	{
		Tick(1 / 60.0, keys);
		Frames(30);
	}

	/// <summary>
	/// A frame with these pad buttons held: the pad is read where RooGame.Update reads it, and the
	/// current state is updated as RooGame.Update updates it.
	/// </summary>
	public void Pad(params Buttons[] buttons)
	{
		Set(Game, "_gamepad", new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons));
		Time += TimeSpan.FromSeconds(1 / 60.0);
		State.Update(new GameTime(Time, TimeSpan.FromSeconds(1 / 60.0)));
		Frames(30);
	}

	public void Frames(int count)
	{
		for (var i = 0; i < count; i++)
			Tick();
	}

	public static void ClearStore()
	{
		using var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
		foreach (var file in new[] { "Settings.dat", "Highscores.dat" })
			if (store.FileExists(file))
				store.DeleteFile(file);
		RooGame.Settings = null;
	}

	public void Dispose()
	{
		// The music plays on a thread of its own: it stops before the sound device goes.
		MediaPlayer.Stop();
		Game.Dispose();
		ClearStore();
	}
}
