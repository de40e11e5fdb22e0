/*
 * Checks LevelData on its own, built and loaded without a play screen. It tests checkRect's hits
 * against floor tiles and named obstacles. It also tests how AdvanceLevelByX moves columns between
 * the level queue and the column cache and counts the blocks passed.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using ProjectRoo;
using Xunit;

public class LevelDataRuleTests
{
	static LevelData Level(Roo roo)
	{
		var level = new LevelData(roo.Game);
		level.LoadContent();
		return level;
	}

	[Fact]
	public void CheckRectHitsTheLevelsTilesAndObstaclesAndFiltersByKind()
	{
		using var roo = new Roo();
		var level = Level(roo);
		// The level starts with a well on column 0, plain ground on columns 1-4 and a rock on
		// column 5, each column 128 wide; the floor row's top is 2 tiles above the bottom.
		var floor = roo.Game.GraphicsDevice.Viewport.Height - 2 * 128;
		// x 266 to 286 lies inside column 2 and the box starts 10 below the floor row's top, so it
		// hits a "toptile" but no "toplefttile".
		var onFloor = new Rectangle(2 * 128 + 10, floor + 10, 20, 20);
		Assert.True(level.checkRect(onFloor));
		Assert.True(level.checkRect(onFloor, "toptile"));
		Assert.False(level.checkRect(onFloor, "toplefttile"));
		// This box ends 10 above the floor, so it touches nothing.
		Assert.False(level.checkRect(new Rectangle(2 * 128 + 10, floor - 30, 20, 20)));

		// x 10 to 30 is column 0, between 20 and 10 above the floor, where the well is but no
		// rock.
		var inWell = new Rectangle(10, floor - 20, 20, 10);
		Assert.True(level.checkRect(inWell, "well"));
		Assert.False(level.checkRect(inWell, "rock1"));
		Assert.True(level.checkRect(new Rectangle(5 * 128 + 10, floor - 20, 20, 10), "rock1"));
		Assert.False(level.checkRect(new Rectangle(4 * 128 + 10, floor - 20, 20, 10), "rock1"));
	}

	[Fact]
	public void ColumnsLeavingTheScreenArePassedAndComeBackFromTheCache()
	{
		using var roo = new Roo();
		var level = Level(roo);
		var queue = (Queue<Column>)Roo.Get(level, "LevelQueue");
		var cache = (Queue<Column>)Roo.Get(level, "ColumnCache");
		var first = queue.Peek();
		var cached = cache.Peek();
		var (queued, kept) = (queue.Count, cache.Count);

		// Before CountTime is set, scrolling counts neither blocks nor distance.
		level.AdvanceLevelByX(128);
		Assert.Equal(0, level.BlocksPassed);
		Assert.Equal(0, level.Distance);

		level.CountTime = true;
		level.AdvanceLevelByX(128);
		Assert.Equal(1, level.BlocksPassed);
		Assert.Equal(2, level.Distance);
		Assert.Equal(-128, level.XPosition);
		// The column that left is now last in the cache, and the cache's old head is last in the
		// queue; both counts are unchanged, so columns swap one for one.
		Assert.Same(first, cache.Last());
		Assert.Same(cached, queue.Last());
		Assert.Equal((queued, kept), (queue.Count, cache.Count));

		// A single call of 384 passes three columns at once, giving 1 + 3 = 4, and XPosition comes
		// back to -128.
		level.AdvanceLevelByX(3 * 128);
		Assert.Equal(4, level.BlocksPassed);
		Assert.Equal(-128, level.XPosition);
	}
}
