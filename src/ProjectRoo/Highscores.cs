/*
 * Shows the stored best runs on a sign over a sky, mountain, ground and title scene, with a Back
 * button that pops this state. The static helpers are also used by the game-over screen. They keep
 * up to five scores in isolated storage in a small binary file: an Int32 count, then for each
 * entry an Int32 distance and an Int64 from DateTime.ToBinary. SaveScore reads the file through
 * LoadScores, inserts, sorts, trims and rewrites it. LoadScores deletes a file it can't parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectRoo
{
	public class Highscores : State
	{
		SpriteFrame sky;
		SpriteFrame ground;
		SpriteFrame rootitle;
		SpriteFrame mountain;
		SpriteFrame songbird;
		
		SpriteFrame OButton;
		SpriteFrame UButton;
		SpriteFrame YButton;
		SpriteFrame AButton;
		SpriteFrame StartButton;
		SpriteFrame L1Button;
		SpriteFrame L2Button;
		
		SpriteSheet OUYAspriteSheet;
		
		Texture2D sign;
		SpriteSheet spriteSheet;

		List<Score> scores;
		ButtonSprite menuButton;

		public Highscores(RooGame baseGame)
			: base(baseGame)
		{
			// Scores are read once, when the state is built, so the list stays fixed while this
			// screen is shown.
			scores = LoadScores();

			ShowMouse = true;

			menuButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
		}
		
		public override void LoadContent()
		{

			spriteSheet = Game.Loader.Load("RooScreen");
			sky = spriteSheet.Sprite("sky");
			rootitle = spriteSheet.Sprite("RooTitle");
			mountain = spriteSheet.Sprite("mountain");
			ground = spriteSheet.Sprite("ground");
			sign = Game.Content.Load<Texture2D>("signblank");
			songbird = spriteSheet.Sprite("songbird2");
			
			OUYAspriteSheet = Game.Loader.Load("OUYAButtons");
			OButton = OUYAspriteSheet.Sprite("o-button");
			UButton = OUYAspriteSheet.Sprite("u-button");
			YButton = OUYAspriteSheet.Sprite("y-button");
			AButton = OUYAspriteSheet.Sprite("a-button");
			StartButton = OUYAspriteSheet.Sprite("system-button");
			
			menuButton.LoadContent();
			menuButton.SetSkin("menu");
			
			menuButton.RunAnimation("button", false);
			// On B or Space the click animation runs, and the state is popped only when it
			// completes.
			RegisterButton("Menu Button", menuButton, (b) => { b.RunAnimation("click", false, (s, i, ee) =>
			                                                                                  {
				Game.PopState();
			}, null); }, null, (b) =>
			{
				return Game.RooKeys.IsKeyDown(Keys.Space) || Game.RooPad.Buttons.B == ButtonState.Pressed;
			}, true, 30);
			playOffset = new Vector2(menuButton.Bounds.Width, menuButton.Bounds.Height);
		}

		private Vector2 playOffset;
		
		public override void UnloadContent()
		{

		}
		
		public override void Update(GameTime gameTime)
		{
			
			base.Update(gameTime);
			menuButton.Update(gameTime);
		}
		
		public override void Draw(GameTime gameTime)
		{

			
			int offsetX = Game.GameDevice.ScreenOffsetX;
			int offsetY = Game.GameDevice.ScreenOffsetY;

			Game.SpriteBatch.Begin();
			
			Rectangle view = Game.GraphicsDevice.Viewport.Bounds;
			
			double x = view.Width / 2;
			double scale = 1.6;
			
			double height = mountain.SourceRectangle.Height * scale * Game.GameDevice.Scale;
			double width = mountain.SourceRectangle.Width * scale * Game.GameDevice.Scale;
			float aspectRatio = mountain.Size.X / mountain.Size.Y;
			
			
			// Scales the backdrop so the mountain image spans the viewport width. With a 1920-wide
			// view and a 960-wide mountain frame, the ratio is 2, ySpace is 82 and the background
			// height is twice the frame height. The ground line then sits half that height above
			// the bottom.
			double groundSizeRatio = view.Width / (double) mountain.SourceRectangle.Width;
			double ySpace = 41 * groundSizeRatio;
			double backgroundHeight = mountain.SourceRectangle.Height * groundSizeRatio;
			int groundY = view.Height - (int) (backgroundHeight / 2);
			
			Game.SpriteRenderer.Draw(sky, view, null, 0, 1, SpriteEffects.None);
			
			Game.SpriteRenderer.Draw(songbird, new Rectangle(offsetX, offsetY, (int)(songbird.SourceRectangle.Width * Game.GameDevice.Scale), (int)(songbird.SourceRectangle.Height * Game.GameDevice.Scale)));
			
			// The top is placed 4/5 of the drawn height above groundY, so the lower fifth of the
			// mountain is hidden behind the ground drawn next.
			Game.SpriteRenderer.Draw(mountain, new Rectangle(view.Width - (int)(x  * Game.GameDevice.Scale), (int)(groundY - (height - height / 5)), (int) width, (int) height));
			
			// Extends 8 pixels past each side and the top, so no gap shows at the edges.
			Game.SpriteRenderer.Draw(ground, new Rectangle(-8, (int) (groundY - ySpace) - 8, view.Width + 16, (int) ((backgroundHeight + ySpace) / 1.5)));
			
			x = view.Width / 8;
			aspectRatio = rootitle.Size.X / rootitle.Size.Y;
			double xSize = rootitle.SourceRectangle.Width * Game.GameDevice.Scale;
			double ySize = rootitle.SourceRectangle.Height * Game.GameDevice.Scale;
			
			// Right-aligned inside the screen offset, with a margin of a twentieth of the title's
			// own width.
			Game.SpriteRenderer.Draw(rootitle, new Rectangle(view.Width - offsetX  - (int)(xSize + xSize / 20), (int)(offsetY + (rootitle.SourceRectangle.Width / 20)), (int) xSize, (int) ySize));
			
			aspectRatio = (float) sign.Width / sign.Height;
			// x is a quarter of the view width here (view.Width / 8 * 8 = view.Width), so the sign
			// is as wide as the view and starts an eighth of it off the left edge. On a 1920 view:
			// left -240, top 30, width 1920.
			Game.SpriteBatch.Draw(sign, null, new Rectangle((int) -x, (int) (x / 8), (int) x * 8, (int) (x * 8 / aspectRatio)));
			//measure
			Vector2 stringSize = Game.GameFont.MeasureString(header) * Game.GameDevice.Scale;
			float y = stringSize.Y;
			Game.SpriteBatch.DrawStringCenter(Game.GameFont, header, Game, Color.Black, (int) -(x + 100 * Game.GameDevice.Scale), (int) (y), 0, Game.GameDevice.Scale);
			y += stringSize.Y + 10;
			foreach (Score score in scores)
			{
				// The "g" format follows the current culture. Slashes and backslashes are turned
				// into hyphens so every row uses one separator style.
				string date = string.Format("{0:g}", score.Date).Replace("\\", "-").Replace("/", "-");
				string distance = string.Format("{0}", score.Distance);
				// Pads each row to the header's length so distances line up under "Distance". For
				// example, a 16-character date and a 4-digit distance get header.Length - 20
				// spaces.
				string space = new string(' ', header.Length - (distance.Length + date.Length));
				Game.SpriteBatch.DrawStringCenter(Game.GameFont, string.Format("{0}{1}{2}", date, space, distance), Game, Color.Black, (int)-(x + 100 * Game.GameDevice.Scale), (int) y, 0, Game.GameDevice.Scale);
				y += stringSize.Y + 10;
			}
			
			Viewport view2 = Game.GraphicsDevice.Viewport;
			// The button sits on the right, 100 * Scale below the vertical centre, with its icon
			// and "Back" label placed relative to it.
			menuButton.SetXY(
				view2.Bounds.Width - (int)(200 * Game.GameDevice.Scale) - (int)playOffset.X,
				view2.Bounds.Center.Y + (int)(100 * Game.GameDevice.Scale)
				);
			
			Game.SpriteRenderer.Draw(AButton,
			                         new Rectangle(
			                         	menuButton.X - (int)(100 * Game.GameDevice.Scale), 
			                         	menuButton.Y, 
			                         	(int)(StartButton.SourceRectangle.Width * Game.GameDevice.Scale), 
			                         	(int)(StartButton.SourceRectangle.Height * Game.GameDevice.Scale)));
			
			Game.SpriteBatch.DrawStringAt(Game.GameFont, "Back", Game, Color.White, 
			                menuButton.X + (int)(100 * Game.GameDevice.Scale),  
			                menuButton.Y - (int)(28f * Game.GameDevice.Scale)
			               );
			Game.SpriteBatch.End();
			menuButton.Draw(gameTime);

		}
		

		private const string header = "Date                   Distance";

		/// <summary>
		/// With no saved scores, FirstOrDefault yields a default Score, so the result is 0.
		/// </summary>
		internal static int GetTopScore()
		{
			List<Score> scores = LoadScores();
			return scores.OrderByDescending(x => x.Distance).FirstOrDefault().Distance;
		}

		internal static void SaveScore(int distance)
		{
			List<Score> scores = LoadScores();
			scores.Add(new Score
			           {
				Distance = distance,
				Date = DateTime.Now
			});
			// OrderByDescending is stable, so the new run lands after existing runs of equal
			// distance. If five runs are stored and the fifth has 100, a new 100 is dropped by
			// Take(5).
			scores = scores.OrderByDescending(x => x.Distance).Take(5).ToList();

			using (IsolatedStorageFile savegame = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null))
			{
				// When the file exists it is opened and written from its start. Its entry count
				// never shrinks, because the list was loaded from it and only grows up to five.
				FileMode fileMode = savegame.GetFileNames("Highscores.dat").Length == 0 ? FileMode.CreateNew : FileMode.Open;
				using (var isolatedStorageFileStream = new IsolatedStorageFileStream("Highscores.dat", fileMode, savegame))
				{
					var writer = new BinaryWriter(isolatedStorageFileStream);
					// The count comes first so LoadScores knows how many distance/date pairs to
					// read.
					writer.Write(scores.Count);
					foreach (Score score in scores)
					{
						writer.Write(score.Distance);
						writer.Write(score.Date.ToBinary());
					}
					writer.Flush();
				}
			}

		}

		internal static List<Score> LoadScores()
		{
			using (IsolatedStorageFile savegame = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null))
			{
				// No file yet means no runs recorded, which gives an empty list.
				if (savegame.GetFileNames("Highscores.dat").Length == 0)
				{
					return new List<Score>();
				}
				
				using (var isolatedStorageFileStream = new IsolatedStorageFileStream("Highscores.dat", FileMode.Open, savegame))
				{
					var reader = new BinaryReader(isolatedStorageFileStream);
					try{
						int count = reader.ReadInt32();
						List<Score> loaded = new List<Score>();
						for (int i = 0; i < count; i++)
						{
							int distance = reader.ReadInt32();
							DateTime date = DateTime.FromBinary(reader.ReadInt64());
							loaded.Add(new Score { Distance = distance, Date = date });
						}
						return loaded;
					}
					catch(Exception ex)
					{
						// A truncated file ends in EndOfStreamException, an IOException, and a bad
						// date value in ArgumentException. These delete the file and reset the
						// table to empty; any other exception is rethrown.
						if (!(ex is IOException) && !(ex is ArgumentException))
							throw;
						//might have changed file ... close and delete it
						isolatedStorageFileStream.Dispose();
						savegame.DeleteFile("Highscores.dat");
						return new List<Score>();
					}
				}
			}
		}

		[Serializable]
		internal struct Score
		{
			public int Distance;
			public DateTime Date;
		}
	}



}
