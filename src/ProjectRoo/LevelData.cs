/*
 * Generates, scrolls, draws and collision-tests an endless side-scrolling terrain made of tile
 * columns, with parallax background decals behind it. LoadContent fills the sprite cache and then
 * calls BuildLevel, which seeds a short starting island plus a run of generated columns.
 * AdvanceLevelByX shifts the head of LevelQueue left; once columns are far enough off-screen they
 * move to ColumnCache, and AddColumn generates the same number of replacements, reusing cached
 * columns. AddColumn alternates islands and gaps using the size fields as shared state. Draw and
 * checkRect walk LevelQueue with the same vertical layout, so changes to one layout should be
 * mirrored in the other.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ProjectRoo
{
	public class LevelData : GameObject
	{
		public int XPosition
		{
			get{ return Xpos;}
		}

		public int BlocksPassed
		{
			get{ return blockspassed;}
		}

		public int XSpeed
		{
			get{ return _XSpeed;}
		}

		public int Time
		{
			get{ return tTime;}
		}
			
		public bool CountTime{ get; set; }

		/// <summary>
		/// Scaled distance counted at half a tile per unit, clamped so a negative Time reads as 0;
		/// e.g. TileWidth 128 and Time 640 give 640 / 64 = 10, while RealDistance gives 640 / 128 =
		/// 5.
		/// </summary>
		public int Distance
		{
			get
			{
				return Math.Max(Time / (TileWidth / 2), 0);
			}
		}

		public int RealDistance
		{
			get
			{
				return Math.Max(Time / TileWidth, 0);
			}
		}

		Texture2D sky;
		SpriteSheet spriteSheet;

		/// <summary>
		/// Every tile, obstacle, grass and decal name used by the level must be a key here, because
		/// all lookups index the dictionary directly and a missing key throws.
		/// </summary>
		private Dictionary<string, SpriteFrame> TexCache = new Dictionary<string, SpriteFrame>();
		/// <summary>
		/// Columns in screen order from left to right; the head column is drawn at Xpos.
		/// </summary>
		private Queue<Column> LevelQueue = new Queue<Column>();
		/// <summary>
		/// Recycled columns waiting to be overwritten by AddColumn, so the scroll loop avoids
		/// allocating new Column objects.
		/// </summary>
		private Queue<Column> ColumnCache = new Queue<Column>();
		private List<Decal> Decals = new List<Decal>();
		/// <summary>
		/// Screen x of the head column; after any AdvanceLevelByX call with non-negative x it stays
		/// above -2 * TileWidth.
		/// </summary>
		private int Xpos;
		private int _XSpeed;
		private int tTime;
		/// <summary>
		/// Pixel size of one square tile, set in BuildLevel; it is 0 until then, which matters to
		/// SetDifficulty.
		/// </summary>
		private int TileWidth;

		/// <summary>
		/// Island and gap sizes count columns; maxIslandHeightChange is in pixels and is turned
		/// into 16-pixel height steps in AddColumn.
		/// </summary>
		private int currIslandSize = 10;
		private int currGapSize = 2;
		private int minIslandSize = 20;
		private int IslandWritten = 0;
		private int minGapSize = 1;
		private int maxGapSize = 1;
		private int maxIslandSize = 30;
		private int maxIslandHeightChange = 10;
		private int HazardFrequency = 50;
		/// <summary>
		/// Next number to hand to a column; it is incremented for every column created or reused,
		/// so it keeps rising for as long as the level runs.
		/// </summary>
		private int columnNumber = -20;
		private Column mostRecentColumn;

		private int blockspassed = 0;

		private bool hazardplaced = false;
		private Rectangle hillRect;
		private Rectangle cloudRect;
		private Rectangle ranchRect;
		private Rectangle windpumpRect;
		private int topScoreDistance;

		private Rectangle pos = new Rectangle();
		private Rectangle grndrect = new Rectangle();
		private Rectangle sunrect = new Rectangle();

		public LevelData(RooGame theGame)
			: base(theGame)
		{
		}

		/// <summary>
		/// The cache must be filled before BuildLevel, whose decal setup reads texture widths
		/// through GetTexWidth. Dictionary.Add throws on a repeated key, so this runs once per
		/// instance.
		/// </summary>
		public override void LoadContent()
		{
			spriteSheet = Game.Loader.Load("RooTextures");
			TexCache.Add("lefttile", spriteSheet.Sprite("lefttile"));
			TexCache.Add("toplefttile", spriteSheet.Sprite("toplefttile"));
			TexCache.Add("toptile", spriteSheet.Sprite("toptile"));
			TexCache.Add("tile", spriteSheet.Sprite("tile"));
			TexCache.Add("toprighttile", spriteSheet.Sprite("toprighttile"));
			TexCache.Add("righttile", spriteSheet.Sprite("righttile"));
			TexCache.Add("rock1", spriteSheet.Sprite("rock1"));
			TexCache.Add("cactus", spriteSheet.Sprite("cactus"));
			TexCache.Add("well", spriteSheet.Sprite("well"));
			TexCache.Add("lastprogress", spriteSheet.Sprite("lastprogress"));
			TexCache.Add("cloud1", spriteSheet.Sprite("cloud1"));
			TexCache.Add("cloud2", spriteSheet.Sprite("cloud2"));
			TexCache.Add("cloud3", spriteSheet.Sprite("cloud3"));
			TexCache.Add("baloon", spriteSheet.Sprite("baloon"));
			TexCache.Add("hill", spriteSheet.Sprite("hill"));
			TexCache.Add("levelground", spriteSheet.Sprite("levelground"));
			TexCache.Add("windpump", spriteSheet.Sprite("windpump"));
			TexCache.Add("ranch", spriteSheet.Sprite("ranch"));
			TexCache.Add("grass1", spriteSheet.Sprite("grass1"));
			TexCache.Add("grass2", spriteSheet.Sprite("grass2"));
			TexCache.Add("sun", spriteSheet.Sprite("sun"));
			TexCache.Add("bottle", spriteSheet.Sprite("bottle"));
			TexCache.Add("stone1", spriteSheet.Sprite("stone1"));
			TexCache.Add("stone2", spriteSheet.Sprite("stone2"));
			TexCache.Add("stone3", spriteSheet.Sprite("stone3"));
			TexCache.Add("stone4", spriteSheet.Sprite("stone4"));
			TexCache.Add("stone5", spriteSheet.Sprite("stone5"));
			TexCache.Add("stone6", spriteSheet.Sprite("stone6"));
			TexCache.Add("stone7", spriteSheet.Sprite("stone7"));
			TexCache.Add("stone8", spriteSheet.Sprite("stone8"));
			TexCache.Add("shadow1", spriteSheet.Sprite("shadow1"));
			TexCache.Add("shadow2", spriteSheet.Sprite("shadow2"));
			TexCache.Add("shadow3", spriteSheet.Sprite("shadow3"));

			sky = Game.Content.Load<Texture2D>("sky");

			BuildLevel();
		}

		/// <summary>
		/// Returns the unscaled source width of a cached frame; an unknown name throws.
		/// </summary>
		private int GetTexWidth(string texname)
		{
			return TexCache[texname].SourceRectangle.Width;
		}

		private int GetTexHeight(string texname)
		{
			return TexCache[texname].SourceRectangle.Height;
		}

		/// <summary>
		/// Sets TileWidth and the backdrop sizes from the device scale, queues a fixed seven-column
		/// island (well at the left edge, rock on the sixth), then generates 16 more columns.
		/// Backdrop decals get a Y equal to viewportTileY minus their scaled height, so their
		/// bottoms rest on one horizon line.
		/// </summary>
		private void BuildLevel()
		{
			float distanceFromBottom = 222 * Game.GameDevice.Scale;

			float viewportTileY;
			viewportTileY = Game.GraphicsDevice.Viewport.Height - distanceFromBottom;

			TileWidth = (int)(128 * Game.GameDevice.Scale);

			hillRect = new Rectangle(0, 0, (int)(1024 * Game.GameDevice.Scale), (int)(202 * Game.GameDevice.Scale));
			cloudRect = new Rectangle(0, 0, (int)(256 * Game.GameDevice.Scale), (int)(120 * Game.GameDevice.Scale));
			ranchRect = new Rectangle(0, 0, (int)(199 * Game.GameDevice.Scale), (int)(59 * Game.GameDevice.Scale));
			windpumpRect = new Rectangle(0, 0, (int)(55 * Game.GameDevice.Scale), (int)(104 * Game.GameDevice.Scale));

			hazardplaced = false;

			LevelQueue.Enqueue(new Column("lefttile", "toplefttile", "well", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++));
			LevelQueue.Enqueue(new Column("tile", "toptile", "", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++));
			LevelQueue.Enqueue(new Column("tile", "toptile", "", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++));
			LevelQueue.Enqueue(new Column("tile", "toptile", "", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++));
			LevelQueue.Enqueue(new Column("tile", "toptile", "", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++));
			LevelQueue.Enqueue(new Column("tile", "toptile", "rock1", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++));

			mostRecentColumn = new Column("righttile", "toprighttile", "", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++);

			topScoreDistance = Highscores.GetTopScore();

			LevelQueue.Enqueue(mostRecentColumn);

			// Each pass generates one column and then parks a blank in the cache, and the next
			// pass's AddColumn takes that blank back out. The queue therefore ends with 23 columns
			// and only one column left in ColumnCache. The first AddColumn call starts a new
			// island right after the seeded right edge, with no gap, because currIslandSize starts
			// at 10 and IslandWritten at 0.
			for (int i = 0; i < 16; i++)
			{
				AddColumn();
				ColumnCache.Enqueue(new Column("", "", "", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++));
			}

			int halfWidth = (int)(512 * Game.GameDevice.Scale);
			// Sky decals start at a random height in the top third of the screen. Clouds get
			// parallax factors of 0.25 to 0.74 (Next(25, 75) / 100), and the balloon starts one
			// screen to the right and moves far slower, at 0.05 to 0.148.
			Decals.Add(new Decal("baloon", Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width) + Game.GraphicsDevice.Viewport.Width, Game.Random.Next(0, (int)(Game.GraphicsDevice.Viewport.Height / 3f)), Game.Random.Next(25, 75) / 500f, GetTexWidth("baloon")));
			Decals.Add(new Decal("cloud1", Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width), Game.Random.Next(0, (int)(Game.GraphicsDevice.Viewport.Height / 3f)), Game.Random.Next(25, 75) / 100f, GetTexWidth("cloud1")));
			Decals.Add(new Decal("cloud1", Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width), Game.Random.Next(0, (int)(Game.GraphicsDevice.Viewport.Height / 3f)), Game.Random.Next(25, 75) / 100f, GetTexWidth("cloud1")));
			Decals.Add(new Decal("cloud2", Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width), Game.Random.Next(0, (int)(Game.GraphicsDevice.Viewport.Height / 3f)), Game.Random.Next(25, 75) / 100f, GetTexWidth("cloud2")));
			Decals.Add(new Decal("cloud2", Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width), Game.Random.Next(0, (int)(Game.GraphicsDevice.Viewport.Height / 3f)), Game.Random.Next(25, 75) / 100f, GetTexWidth("cloud2")));
			Decals.Add(new Decal("cloud3", Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width), Game.Random.Next(0, (int)(Game.GraphicsDevice.Viewport.Height / 3f)), Game.Random.Next(25, 75) / 100f, GetTexWidth("cloud3")));
			Decals.Add(new Decal("cloud3", Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width), Game.Random.Next(0, (int)(Game.GraphicsDevice.Viewport.Height / 3f)), Game.Random.Next(25, 75) / 100f, GetTexWidth("cloud3")));

			Decals.Add(new Decal("hill", Game.Random.Next(-halfWidth, Game.GraphicsDevice.Viewport.Width + halfWidth), (int)viewportTileY - (int)(202 * Game.GameDevice.Scale), 0.3f, GetTexWidth("hill")));
			Decals.Add(new Decal("windpump", Game.Random.Next(-halfWidth, Game.GraphicsDevice.Viewport.Width + halfWidth), (int)viewportTileY - (int)(104 * Game.GameDevice.Scale), 0.3f, GetTexWidth("windpump")));
			Decals.Add(new Decal("ranch", Game.Random.Next(-halfWidth, Game.GraphicsDevice.Viewport.Width + halfWidth), (int)viewportTileY - (int)(59 * Game.GameDevice.Scale), 0.3f, GetTexWidth("ranch")));
		}

		public override void UnloadContent()
		{
		}

		/// <summary>
		/// Moves the level left by x scaled pixels, recycles columns that have gone off-screen and
		/// scrolls the decals. Decals move by the unscaled x times their own factor.
		/// </summary>
		public void AdvanceLevelByX(int x)
		{
			
			_XSpeed = (int)(x * Game.GameDevice.Scale);
			Xpos -= (int)(x * Game.GameDevice.Scale);

			if (CountTime)
			{
				tTime+=(int)(x * Game.GameDevice.Scale);
			}

			//if the first column in the level queue is off the screen, move it to the column cache, then advance the rest of the level to fill the gap
			if (Xpos + TileWidth < 0)
			{
				//for robustness, calculate how many columns we need to remove based on the distance passed off-screen
				int CalculatedColumns = System.Convert.ToInt32(Math.Floor(Math.Abs(Xpos + TileWidth) / (float)(TileWidth)));
				if (CalculatedColumns > 0)
				{
					for (int i = 0; i < CalculatedColumns; i++)
					{
						ColumnCache.Enqueue(LevelQueue.Dequeue());
					}
						
					AddToLevel(CalculatedColumns);
				
					//move the level back by the column
					Xpos += CalculatedColumns * TileWidth;

					blockspassed += CalculatedColumns;
				}
			}

			foreach (Decal d in Decals)
			{
				d.X -= x * d.xSpeed;
				// A decal whose right edge has left the screen respawns between one and three
				// screen widths to the right, which staggers reappearances.
				if (d.X + (d.Width * Game.GameDevice.Scale) < 0)
				{
					d.X = Game.GraphicsDevice.Viewport.Width + Game.Random.Next(0, Game.GraphicsDevice.Viewport.Width * 2);
				}
			}
		}

		public void AddToLevel(int columns)
		{
			for (int i = 0; i < columns; i++)
			{
				AddColumn();
			}
		}

		/// <summary>
		/// Difficulty 2 with TileWidth 128 allows island heights of Next(0, 192 / 16) * 16, that is
		/// 0 to 176 pixels. Cases 2 and 3 keep the current minGapSize, and case 1 keeps the current
		/// HazardFrequency. Call this after LoadContent, because the height limits derive from
		/// TileWidth.
		/// </summary>
		public void SetDifficulty(int difficulty)
		{
			switch (difficulty)
			{
				case 1:
					minGapSize = 1;
					maxGapSize = 1;
					maxIslandSize = 30;
					maxIslandHeightChange = TileWidth;
					break;
				case 2:
					maxGapSize = 3;
					maxIslandSize = 25;
					HazardFrequency = 40;
					maxIslandHeightChange = (TileWidth) + TileWidth / 2;
					break;
				case 3:
					maxGapSize = 5;
					maxIslandSize = 20;
					HazardFrequency = 30;
					maxIslandHeightChange = TileWidth * 2;
					break;
				default:
					maxGapSize = 1;
					maxIslandSize = 30;
					HazardFrequency = 50;
					maxIslandHeightChange = TileWidth;
					break;

			}
		}


		/// <summary>
		/// Appends one column to LevelQueue and updates mostRecentColumn. An island runs for
		/// currIslandSize columns: a left edge at a new random height, middle columns, then a right
		/// edge at the same height, followed by currGapSize blank columns. Each branch reuses a
		/// cached column when it can, overwriting every tile field and calling Reset, and otherwise
		/// builds a new one.
		/// </summary>
		private void AddColumn()
		{
			int newHeight = mostRecentColumn.Height;

			if (this.currIslandSize > 0)
			{
				//-1 since we are adding one here.
				this.currIslandSize -= 1;

				//starting of an island
				if (IslandWritten == 0)
				{
					if (ColumnCache.Count > 0)
					{
						mostRecentColumn = ColumnCache.Dequeue();
						mostRecentColumn.ColumnNumber = columnNumber++;
						mostRecentColumn.StrataTile = "lefttile";
						mostRecentColumn.FloorTile = "toplefttile";
						mostRecentColumn.ObstacleTile = "";
						mostRecentColumn.TopTile = "";
						// The height is a multiple of 16 below maxIslandHeightChange; with 128
						// this gives Next(0, 8) * 16, that is 0 to 112. Larger values place the
						// column lower on screen.
						mostRecentColumn.Height = Game.Random.Next(0, maxIslandHeightChange / 16) * 16;
						mostRecentColumn.Reset();
					}
					else
					{
						mostRecentColumn = new Column("lefttile", "toplefttile", "", "", Game.Random.Next(0, maxIslandHeightChange / 16) * 16, Game.Random, Game.GameDevice.Scale, columnNumber++);
					}
					IslandWritten++;

				}
				else if (this.currIslandSize == 0)
				{    //end of an island
					if (ColumnCache.Count > 0)
					{
						mostRecentColumn = ColumnCache.Dequeue();
						mostRecentColumn.StrataTile = "righttile";
						mostRecentColumn.ColumnNumber = columnNumber++;
						mostRecentColumn.FloorTile = "toprighttile";
						mostRecentColumn.ObstacleTile = "";
						mostRecentColumn.TopTile = "";
						mostRecentColumn.Height = newHeight;
						mostRecentColumn.Reset();
					}
					else
					{
						mostRecentColumn = new Column("righttile", "toprighttile", "", "", newHeight, Game.Random, Game.GameDevice.Scale, columnNumber++);
					}

					// The upper bound of Random.Next is exclusive, so the +1 makes maxGapSize
					// itself reachable.
					this.currGapSize = Game.Random.Next(minGapSize, maxGapSize + 1);

				}
				else
				{
					//Random middle pieces
					string hazard = "";
					// Two independent rolls, each 1 in HazardFrequency; when both hit, the cactus
					// overwrites the rock.
					if (Game.Random.Next(0, HazardFrequency) == 1)
					{
						hazard = "rock1";
					}
					if (Game.Random.Next(0, HazardFrequency) == 2)
					{
						hazard = "cactus";
					}

					// Places the lastprogress marker once per BuildLevel, on the first middle
					// column whose number reaches half the stored top score. It replaces any
					// rolled hazard on that column.
					if (columnNumber >= topScoreDistance/2 && !hazardplaced)
					{
						hazard = "lastprogress";
						hazardplaced = true;
					}
					if (ColumnCache.Count > 0)
					{
						mostRecentColumn = ColumnCache.Dequeue();
						mostRecentColumn.ColumnNumber = columnNumber++;
						mostRecentColumn.StrataTile = "tile";
						mostRecentColumn.FloorTile = "toptile";
						mostRecentColumn.ObstacleTile = hazard;
						mostRecentColumn.TopTile = "";
						mostRecentColumn.Height = newHeight;
						mostRecentColumn.Reset();
					}
					else
					{
						mostRecentColumn = new Column("tile", "toptile", hazard, "", newHeight, Game.Random, Game.GameDevice.Scale, columnNumber++);
					}

				}
			}
			else
			{
				//blank columns

				if (ColumnCache.Count > 0)
				{
					mostRecentColumn = ColumnCache.Dequeue();
					mostRecentColumn.ColumnNumber = columnNumber++;
					mostRecentColumn.StrataTile = "";
					mostRecentColumn.FloorTile = "";
					mostRecentColumn.ObstacleTile = "";
					mostRecentColumn.TopTile = "";
					mostRecentColumn.Height = 0;
					mostRecentColumn.Reset();
				}
				else
				{
					mostRecentColumn = new Column("", "", "", "", 0, Game.Random, Game.GameDevice.Scale, columnNumber++);
				}
				currGapSize -= 1;
				//if gap is over, start a new island
				if (currGapSize <= 0)
				{
					IslandWritten = 0;
					// The upper bound is exclusive before the +1, so with 20 and 30 the next
					// island is 21 to 30 columns long.
					currIslandSize = Game.Random.Next(minIslandSize, maxIslandSize) + 1;
				}
			}
			LevelQueue.Enqueue(mostRecentColumn);

		}

		public override void Update(GameTime gameTime)
		{
		}

		/// <summary>
		/// Reports whether testRect overlaps any solid layer of the visible columns, returning on
		/// the first hit. An empty filter matches every layer; otherwise only layers whose tile
		/// name equals the filter are tested. Each column is stacked downward from ypos + Height as
		/// top tile, obstacle, floor and strata, each one TileWidth apart; strata is tested as a
		/// single tile even though Draw repeats it to the bottom.
		/// </summary>
		public bool checkRect(Rectangle testRect, string filter = "")
		{
			int j = 0;
			int ypos = Game.GraphicsDevice.Viewport.Height - (TileWidth * 4 + Game.GameDevice.ScreenOffsetY + Game.GameDevice.HeightDifference / 2);
			// Small height differences of under 8 scaled pixels are ignored, so the screen offsets
			// only shift the terrain when they are noticeable.
			if ((Math.Abs(Game.GameDevice.HeightDifference) < (8 * Game.GameDevice.Scale)))
			{
				ypos = Game.GraphicsDevice.Viewport.Height - (TileWidth * 4);
			}
			int xpos = Xpos;
			int newypos = 0;
			int w = Game.GraphicsDevice.Viewport.Width;
			Rectangle pos = new Rectangle();
			foreach (Column c in LevelQueue)
			{
				newypos = ypos + c.Height;
				if (c.TopTile != "")
				{
					if (filter == "" || c.TopTile == filter)
					{
						Rectangle prect = new Rectangle(xpos, newypos, TileWidth, TileWidth);
						if (testRect.Intersects(prect))
						{
							return true;
						}
					}
				}


				newypos += TileWidth;
				if (c.ObstacleTile != "")
				{
					if (filter == "" || c.ObstacleTile == filter)
					{
						pos.X = xpos;
						pos.Y = newypos;
						float extrascale = 1f;
						int ypushdown = 0;
						if (c.ObstacleTile == "cactus")
						{
							extrascale = 0.65f;
							ypushdown = (int)(8 * Game.GameDevice.Scale);
						}
						if (c.ObstacleTile == "rock1")
						{
							ypushdown = (int)(5 * Game.GameDevice.Scale);
						}
						if (c.ObstacleTile == "well")
						{
							ypushdown = (int)(5 * Game.GameDevice.Scale);
						}
						if (c.ObstacleTile == "lastprogress")
						{
							extrascale = 1.2f;
							ypushdown = (int)(8 * Game.GameDevice.Scale);
						}

						// The obstacle box is the texture size times scale and extrascale,
						// bottom-aligned in its tile cell and then pushed down. For example, a
						// 64-pixel-high rock at scale 1 gets Y += (128 - 64) + 5 = 69, so it sinks
						// 5 pixels into the floor row.
						pos.Height = (int)(TexCache[c.ObstacleTile].SourceRectangle.Height * Game.GameDevice.Scale * extrascale);
						pos.Width = (int)(TexCache[c.ObstacleTile].SourceRectangle.Width * Game.GameDevice.Scale * extrascale);
						pos.Y += (TileWidth - pos.Height) + ypushdown;

						Rectangle prect = new Rectangle(pos.X, pos.Y, pos.Width, pos.Height);

						if (testRect.Intersects(prect))
						{
							return true;
						}
					}
				}

				newypos += TileWidth;
				if (c.FloorTile != "")
				{
					if (filter == "" || c.FloorTile == filter)
					{
						Rectangle prect = new Rectangle(xpos, newypos, TileWidth, TileWidth);
						if (testRect.Intersects(prect))
						{
							return true;
						}
					}
				}

				newypos += TileWidth;
				if (c.StrataTile != "")
				{
					if (filter == "" || c.StrataTile == filter)
					{
						Rectangle prect = new Rectangle(xpos, newypos, TileWidth, TileWidth);
						if (testRect.Intersects(prect))
						{
							return true;
						}
					}
				}
				j++;

				//check if the column is off screen
				if (xpos > w)
				{
					break;
				}
				xpos += TileWidth;
			}
			return false;
		}

		/// <summary>
		/// The sky and the ground strip are drawn in an opaque batch. A second batch with default
		/// settings then draws the sun, backdrop decals and the terrain columns using the same
		/// layout as checkRect.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			int x, y;
			x = Game.GraphicsDevice.Viewport.Width;
			y = Game.GraphicsDevice.Viewport.Height;

			Game.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);

			Game.SpriteBatch.Draw(sky, Game.GraphicsDevice.Viewport.Bounds, Color.White);

			SpriteFrame grass = TexCache["levelground"];

			float height = (grass.Size.Y * Game.GameDevice.Scale);

			grndrect.Height = (int)height;
			grndrect.Width = x;
			grndrect.X = 0;
			grndrect.Y = Game.GraphicsDevice.Viewport.Height - (int)height;

			Game.SpriteBatch.Draw(grass.Texture, grndrect, grass.SourceRectangle, Color.White);

			Game.SpriteBatch.End();

			Game.SpriteBatch.Begin();

			SpriteFrame sun = TexCache["sun"];

			// The sun is inset by half its scaled size from the top-left corner.
			sunrect.X = (int)(sun.Size.X * .5f * Game.GameDevice.Scale);
			sunrect.Y = (int)(sun.Size.Y * .5f * Game.GameDevice.Scale);
			sunrect.Width = (int)(sun.Size.X * Game.GameDevice.Scale);
			sunrect.Height = (int)(sun.Size.Y * Game.GameDevice.Scale);

			Game.SpriteRenderer.Draw(sun, sunrect);

			foreach (Decal d in Decals)
			{
				// pos is a shared field reused for every decal and later for tiles; its width and
				// height are set here from each decal's name before drawing. Balloons use the
				// unscaled source size.
				pos.X = (int)d.X;
				pos.Y = (int)(d.Y + (4 * Game.GameDevice.Scale));

				if (d.DecalName == "hill")
				{
					pos.Width = hillRect.Width;
					pos.Height = hillRect.Height;
				}
				if (d.DecalName == "hill")
				{
					pos.Width = hillRect.Width;
					pos.Height = hillRect.Height;
				}
				if (d.DecalName == "ranch")
				{
					pos.Width = ranchRect.Width;
					pos.Height = ranchRect.Height;
				}
				if (d.DecalName == "windpump")
				{
					pos.Width = windpumpRect.Width;
					pos.Height = windpumpRect.Height;
				}
				if (d.DecalName.StartsWith("cloud"))
				{
					pos.Width = cloudRect.Width;
					pos.Height = cloudRect.Height;
				}

				if (d.DecalName.StartsWith("baloon"))
				{
					pos.Width = TexCache[d.DecalName].SourceRectangle.Width;
					pos.Height = TexCache[d.DecalName].SourceRectangle.Height;

				}

				Game.SpriteRenderer.Draw(TexCache[d.DecalName], pos);
			}


			int j = 0;
			int topspace = 0;
			int ypos = Game.GraphicsDevice.Viewport.Height - (TileWidth * 4 + Game.GameDevice.ScreenOffsetY + Game.GameDevice.HeightDifference / 2);
			if ((Math.Abs(Game.GameDevice.HeightDifference) < (8 * Game.GameDevice.Scale)))
			{
				ypos = Game.GraphicsDevice.Viewport.Height - (TileWidth * 4);
			}
			int xpos = Xpos;
			int newypos = 0;
			int w = Game.GraphicsDevice.Viewport.Width;
			SpriteFrame currTex;
			Rectangle shrubpos = new Rectangle();
			Rectangle tilepos = new Rectangle();
			foreach (Column c in LevelQueue)
			{
				newypos = ypos + c.Height;

				pos.X = xpos;
				pos.Y = newypos;
				pos.Width = TileWidth;
				pos.Height = TileWidth;
				if (c.TopTile != "")
				{
					Game.SpriteRenderer.Draw(TexCache[c.TopTile], pos);
				}
				pos.Y += TileWidth;

				if (c.ObstacleTile != "")
				{
					shrubpos.X = pos.X;
					shrubpos.Y = pos.Y;
					shrubpos.Width = pos.Width;
					shrubpos.Height = pos.Height;
					float extrascale = 1f;
					int ypushdown = 0;
					if (c.ObstacleTile == "cactus")
					{
						extrascale = 0.65f;
						ypushdown = (int)(10 * Game.GameDevice.Scale);
					}
					if (c.ObstacleTile == "rock1")
					{
						ypushdown = (int)(5 * Game.GameDevice.Scale);
					}
					if (c.ObstacleTile == "well")
					{
						ypushdown = (int)(5 * Game.GameDevice.Scale);
					}
					if (c.ObstacleTile == "lastprogress")
					{
						extrascale = 1.2f;
						ypushdown = (int)(8 * Game.GameDevice.Scale);
					}

					shrubpos.Height = (int)(TexCache[c.ObstacleTile].SourceRectangle.Height * Game.GameDevice.Scale * extrascale);
					shrubpos.Width = (int)(TexCache[c.ObstacleTile].SourceRectangle.Width * Game.GameDevice.Scale * extrascale);
					// Obstacles are scaled and bottom-aligned in their cell the same way as in
					// checkRect, so changes to one placement should be matched in the other.
					shrubpos.Y += (TileWidth - shrubpos.Height) + ypushdown;

					Game.SpriteRenderer.Draw(TexCache[c.ObstacleTile], shrubpos);
				}

				pos.Y += TileWidth;
				if (c.FloorTile != "")
				{
					// topspace records the floor row's Y; the strata decals below are placed
					// relative to it rather than to the strata rows.
					topspace = pos.Y;
					Game.SpriteRenderer.Draw(TexCache[c.FloorTile], pos);

					if (c.grass != "")
					{
						shrubpos.X = pos.X + c.grassoffset;
						// The grass sprite is centered vertically on the top edge of the floor
						// tile and shifted right by the column's own offset.
						shrubpos.Y = pos.Y - ((int)(TexCache[c.grass].Size.Y * Game.GameDevice.Scale) / 2);
						shrubpos.Width = (int)(TexCache[c.grass].Size.X * Game.GameDevice.Scale);
						shrubpos.Height = (int)(TexCache[c.grass].Size.Y * Game.GameDevice.Scale);
						Game.SpriteRenderer.Draw(TexCache[c.grass], shrubpos);
					}
				}
				pos.Y += TileWidth;

				if (c.StrataTile != "")
				{
					int bottomspace = pos.Y;
					// Strata tiles repeat down to the bottom of the viewport. pos.Y is then
					// restored so that pos.X and the following decals are measured from the
					// column, not from the last strata row.
					while (pos.Y < y)
					{
						Game.SpriteRenderer.Draw(TexCache[c.StrataTile], pos);
						pos.Y += TileWidth;
					}
					pos.Y = bottomspace;

					if (c.decal1 != null)
					{
						tilepos.X = pos.X + (int)(c.decal1.X);
						tilepos.Y = topspace + (int)(c.decal1.Y);

						currTex = TexCache[c.decal1.DecalName];

						tilepos.Width = (int)(currTex.Size.X * Game.GameDevice.Scale);
						tilepos.Height = (int)(currTex.Size.Y * Game.GameDevice.Scale);

						Game.SpriteRenderer.Draw(currTex, tilepos);


					}
					if (c.decal2 != null)
					{
						tilepos.X = pos.X + (int)(c.decal2.X);
						tilepos.Y = topspace + (int)(c.decal2.Y);
						currTex = TexCache[c.decal2.DecalName];
						tilepos.Width = (int)(currTex.Size.X * Game.GameDevice.Scale);
						tilepos.Height = (int)(currTex.Size.Y * Game.GameDevice.Scale);

						Game.SpriteRenderer.Draw(currTex, tilepos);
					}
					if (c.decal3 != null)
					{
						tilepos.X = pos.X + (int)(c.decal3.X);
						tilepos.Y = topspace + (int)(c.decal3.Y);
						currTex = TexCache[c.decal3.DecalName];
						tilepos.Width = (int)(currTex.Size.X * Game.GameDevice.Scale);
						tilepos.Height = (int)(currTex.Size.Y * Game.GameDevice.Scale);

						Game.SpriteRenderer.Draw(currTex, tilepos);
					}
					if (c.decal4 != null)
					{
						tilepos.X = pos.X + (int)(c.decal4.X);
						tilepos.Y = topspace + (int)(c.decal4.Y);
						currTex = TexCache[c.decal4.DecalName];
						tilepos.Width = (int)(currTex.Size.X * Game.GameDevice.Scale);
						tilepos.Height = (int)(currTex.Size.Y * Game.GameDevice.Scale);

						Game.SpriteRenderer.Draw(currTex, tilepos);
					}
				}
				j++;

				//check if the column is off screen
				if (xpos > w)
				{
					break;
				}
				xpos += TileWidth;
			}
			Game.SpriteBatch.End();
		}
	}
}
