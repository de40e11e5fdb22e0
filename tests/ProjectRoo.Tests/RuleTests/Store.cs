/*
 * Gives the rule tests raw access to the game's isolated store, in the same user-and-assembly
 * scope that Roo.ClearStore empties. It also calls the non-public static score methods of
 * Highscores by reflection.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using ProjectRoo;

/// <summary>The isolated store the game writes, and the internal high-score helpers, for the rule tests.</summary>
static class Store
{
	public static void Write(string file, byte[] bytes)
	{
		using var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
		using var stream = store.CreateFile(file);
		stream.Write(bytes);
	}

	public static bool Exists(string file)
	{
		using var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
		return store.FileExists(file);
	}

	/// <summary>
	/// Looks up a non-public static method of Highscores by name and invokes it with these
	/// arguments.
	/// </summary>
	static object Call(string name, params object[] args) =>
		typeof(Highscores).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

	public static void SaveScore(int distance) => Call("SaveScore", distance);

	public static int TopScore() => (int)Call("GetTopScore");

	/// <summary>
	/// Each loaded entry is reduced to its Distance field, read by reflection, in the stored order.
	/// </summary>
	public static List<int> Scores() => ((IEnumerable)Call("LoadScores")).Cast<object>().Select(s => (int)Roo.Get(s, "Distance")).ToList();
}
