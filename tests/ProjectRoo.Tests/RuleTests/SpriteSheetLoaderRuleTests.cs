/*
 * Checks the sprite sheet loader against data files written for each test. Each line holds ten
 * ;-separated fields, comment and blank lines are skipped, and an @2x suffix is dropped from the
 * name. Pivots must read the same in any culture, and MultiLoad merges numbered sheets. WithSheets
 * puts each sheet's text beside a copy of rectangle.xnb in the output Content folder and deletes
 * both afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

public class SpriteSheetLoaderRuleTests
{
	static readonly string Content = Path.Combine(AppContext.BaseDirectory, "Content");

	/// <summary>Sheets of the test's own: the built "rectangle" texture under each name, with these data lines.</summary>
	static void WithSheets(Action test, params (string Name, string Data)[] sheets)
	{
		var files = new List<string>();
		try
		{
			foreach (var (name, data) in sheets)
			{
				files.Add(Path.Combine(Content, name + ".xnb"));
				// Each sheet borrows the built rectangle texture; true overwrites a copy left from
				// an earlier run.
				File.Copy(Path.Combine(Content, "rectangle.xnb"), files[^1], true);
				files.Add(Path.Combine(Content, name + ".txt"));
				File.WriteAllText(files[^1], data);
			}
			test();
		}
		finally
		{
			// This runs even when the test throws, so the sheets written are removed either way;
			// each path is listed before its file is made.
			files.ForEach(File.Delete);
		}
	}

	[Fact]
	public void LoadSkipsCommentsAndBlankLinesAndDropsTheRetinaSuffix()
	{
		using var roo = new Roo();
		WithSheets(() =>
		{
			var sheet = roo.Game.Loader.Load("ruletest_a");
			var hero = sheet.Sprite("hero");
			Assert.Equal(new Microsoft.Xna.Framework.Rectangle(1, 2, 30, 40), hero.SourceRectangle);
			Assert.Equal(new Microsoft.Xna.Framework.Vector2(5, 6), hero.Size);
			Assert.False(hero.IsRotated);
			Assert.True(sheet.Sprite("tile").IsRotated);
			Assert.Throws<KeyNotFoundException>(() => sheet.Sprite("hero@2x"));
			// A locale that writes decimals with a comma reads the file's pivots the same.
			var culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				// Pivot 0.5, 0.5 on the 30-by-40 source gives origin 15, 20; under de-DE, "0.5"
				// still has to read as a half.
				Assert.Equal(new Microsoft.Xna.Framework.Vector2(15, 20), roo.Game.Loader.Load("ruletest_a").Sprite("hero").Origin);
			}
			finally
			{
				// Restored in finally, so later tests on this thread keep the culture they started
				// with.
				CultureInfo.CurrentCulture = culture;
			}
		}, ("ruletest_a", "# name;rotated;x;y\r\n\r\n\nhero@2x;0;1;2;30;40;5;6;0.5;0.5\r\ntile;1;0;0;8;8;8;8;0;0\n#\n"));
	}

	[Fact]
	public void LoadRejectsALineWithoutTenFields()
	{
		using var roo = new Roo();
		WithSheets(() =>
		{
			// The first line of each file is valid, so the throw comes from the hero line with
			// nine or eleven fields.
			Assert.Throws<InvalidDataException>(() => roo.Game.Loader.Load("ruletest_nine"));
			Assert.Throws<InvalidDataException>(() => roo.Game.Loader.Load("ruletest_eleven"));
		},
		("ruletest_nine", "tile;0;0;0;8;8;8;8;0;0\nhero;0;1;2;30;40;5;6;0.5\n"),
		("ruletest_eleven", "tile;0;0;0;8;8;8;8;0;0\nhero;0;1;2;30;40;5;6;0.5;0.5;7\n"));
	}

	[Fact]
	public void MultiLoadMergesNumberedSheetsAndRejectsARepeatedName()
	{
		using var roo = new Roo();
		WithSheets(() =>
		{
			// With a count of 2, the numbered files ruletest_m0 and ruletest_m1 are read into one
			// sheet holding both names.
			var sheet = roo.Game.Loader.MultiLoad("ruletest_m{0}", 2);
			Assert.Equal(3, sheet.Sprite("one").SourceRectangle.X);
			Assert.Equal(4, sheet.Sprite("two").SourceRectangle.X);
			// ruletest_d1 repeats "one" from ruletest_d0, and the merge throws ArgumentException.
			Assert.Throws<ArgumentException>(() => roo.Game.Loader.MultiLoad("ruletest_d{0}", 2));
		},
		("ruletest_m0", "one;0;3;0;8;8;8;8;0;0\n"), ("ruletest_m1", "two;0;4;0;8;8;8;8;0;0\n"),
		("ruletest_d0", "one;0;3;0;8;8;8;8;0;0\n"), ("ruletest_d1", "two;0;4;0;8;8;8;8;0;0\none;0;5;0;8;8;8;8;0;0\n"));
	}
}
