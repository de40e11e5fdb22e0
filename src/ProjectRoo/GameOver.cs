/*
 * Shows the game-over screen after a run: the constructor stops the music, submits the distance to
 * an online leaderboard if that service is registered, and saves it to the local top five. It also
 * picks one random tip. LoadContent loads the art and wires the restart button. Update plays the
 * sound once and falls back to the menu after four seconds. Draw redraws the splash with a random
 * shake, then the distance, the tip, the button, its icon and its label. The restart button and
 * the timeout both switch state, so whichever fires first decides where the player goes next.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectRoo
{
	public class GameOver : State
	{
		Texture2D SplashTexture;
		int distance;
		private string HintText = "";
		private List<string> Hints = new List<string>();
		#region starting animation stuff	
		private bool startingGame;
		SpriteFrame OButton;
		SpriteFrame UButton;
		SpriteFrame YButton;
		SpriteFrame AButton;
		SpriteFrame StartButton;
		SpriteFrame L1Button;
		SpriteFrame L2Button;

		SpriteSheet OUYAspriteSheet;
		#endregion

		/// <summary>
		/// Everything that must happen exactly once per finished run is done here rather than in
		/// LoadContent: stopping music, submitting the score and saving it locally.
		/// </summary>
		public GameOver(RooGame baseGame, int distance) : base(baseGame)
		{
			ShowMouse = true;

			Hints.Add("Jump over any obstacles and \ngaps in your way by pressing {0}.");
			Hints.Add("Remember, ROO runs faster and faster, \ntime your jumps and landings.");
			Hints.Add("You can jump on a cactus, but they hurt, \nmake you jump forwards and lose time to react.");
			Hints.Add("You can jump onto rocks, but don't trip on them.");
			Hints.Add("The longer you hold {0}, \nthe higher you jump.");
			Hints.Add("Getting a perfect landing is hard, \nbut you're rewarded with a second chance.");
			Hints.Add("If you like ROO, tell your friends, \nRate is and like our facebook page.\nROOtheGame.");

			string pressText = "the O button";

			// Random.Next(0, Count) returns 0 to Count - 1, so every hint can be chosen. Format
			// fills {0} with the button name, and hints without a placeholder pass through
			// unchanged.
			int i = Game.Random.Next(0, Hints.Count);
			HintText = string.Format(Hints.ToArray()[i], pressText);

			Game.StopMusic();
			this.distance = distance;

			// The leaderboard service is optional; when it isn't registered the run is only kept
			// in the local high-score file.
			ILeaderboards leaderboards = Game.Services.GetService<ILeaderboards>();
			if (leaderboards != null)
			{
				leaderboards.SubmitScore("TopScore", this.distance);
			}

			// Saved on every game over, whatever the distance; SaveScore keeps only the best five.
			Highscores.SaveScore(this.distance);

			// The splash is larger than the viewport by the wobble amount on each side, so the
			// random offset applied in Draw never uncovers the screen edge.
			dest = new Rectangle(0, 0, baseGame.GraphicsDevice.Viewport.Width + Game.WobbleX * 2, baseGame.GraphicsDevice.Viewport.Height + Game.WobbleY * 2);
			playButton = new ButtonSprite(Game, Game.SmallButton, "buttons");

		}
		private Rectangle dest;
		private SoundEffect NooSound;
		private bool NooPlaying = false;

		ButtonSprite playButton;
		public override void LoadContent()
		{
			startingGame = false;
			SplashTexture = Game.Content.Load<Texture2D>("gameover");
			NooSound = Game.Content.Load<SoundEffect>("noo");
			playButton.LoadContent();
			playButton.SetSkin("restart");
			playButton.RunAnimation("button", false);
			OUYAspriteSheet = Game.Loader.Load("OUYAButtons");
			OButton = OUYAspriteSheet.Sprite("o-button");
			UButton = OUYAspriteSheet.Sprite("u-button");
			YButton = OUYAspriteSheet.Sprite("y-button");
			AButton = OUYAspriteSheet.Sprite("a-button");
			StartButton = OUYAspriteSheet.Sprite("system-button");

			// The startingGame flag makes repeated presses during the click animation start only
			// one new game. The switch to GamePlay happens in the animation's completion callback,
			// not at the moment of the press. Back, Space or gamepad A also trigger it.
			RegisterButton("Restart Button", playButton, (b) =>
			{
				if(!startingGame)
				{
					startingGame = true;
					b.RunAnimation("click", false, (s, i, ee) =>
					                      {
						GamePlay next = new GamePlay(Game);
						Game.SwitchState(next);
					}, null);
				}
			}, null, (b) =>
			{
				return Game.RooPad.Buttons.Back == ButtonState.Pressed
				       || Game.RooKeys.IsKeyDown(Keys.Space)
				       || Game.RooPad.Buttons.A == ButtonState.Pressed;
			}, true);
			// Taken after LoadContent so the bounds reflect the loaded skin; Draw uses it to keep
			// the button clear of the right and top edges.
			playOffset = new Vector2(playButton.Bounds.Width, playButton.Bounds.Height);
		}

		private Vector2 playOffset;

		public override void UnloadContent()
		{

		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			playButton.Update(gameTime);
			// NooPlaying makes the sound play on the first Update only, not on every frame.
			if(!NooPlaying)
			{
				NooPlaying = true;
				Game.PlaySound(NooSound);
			}
			// Once total game time is more than four seconds past StateTime, the screen goes back
			// to the menu unless the restart has already switched state.
			if(StateTime.TotalSeconds + 4 < gameTime.TotalGameTime.TotalSeconds)
			{
				Menu next = new Menu(Game);
				Game.SwitchState(next);
			}
		}

		public override void Draw(GameTime gameTime)
		{
			SpriteBatch sb = Game.SpriteBatch;
			Game.SpriteBatch.Begin();
			Viewport view = Game.GraphicsDevice.Viewport;
			int offsetX = Game.GameDevice.ScreenOffsetX;
			int offsetY = Game.GameDevice.ScreenOffsetY;

			// With WobbleX = 10, Random.Next(10) gives 0..9, so X ranges from -10 + 0 - 5 = -15 to
			// -10 + 9 - 5 = -6. That shifts the oversized splash a little each frame.
			dest.X = -Game.WobbleX + Game.Random.Next(Game.WobbleX) - Game.WobbleX / 2;
			dest.Y = -Game.WobbleY + Game.Random.Next(Game.WobbleY) - Game.WobbleY / 2;
			sb.Draw(SplashTexture, null, dest);
			sb.DrawStringCenter(Game.GameFont, string.Format("Distance : {0}", distance), Game, Color.White, 0, 200, 0, 2 * Game.GameDevice.Scale);
			sb.DrawStringAt(Game.GameFont, string.Format(HintText, distance), Game, Color.White, offsetX * 3, offsetY * 3, 0, Game.GameDevice.Scale);

			// Placed 200 * Scale plus the button's own width from the right edge, and 50 * Scale
			// below its own height from the top. It is set on every Draw, so it follows viewport
			// or scale changes.
			playButton.SetXY(
				view.Bounds.Width - (int)(200 * Game.GameDevice.Scale) - (int)playOffset.X, 
				(int)playOffset.Y + (int)(50 * Game.GameDevice.Scale)
				);
			
			// The gamepad icon sits 100 * Scale to the left of the button. Its size comes from the
			// StartButton frame's source rectangle times the device scale.
			Game.SpriteRenderer.Draw(OButton,
			                            	new Rectangle(
			                            		playButton.X - (int)(100 * Game.GameDevice.Scale), 
												playButton.Y, 
			                            		(int)(StartButton.SourceRectangle.Width * Game.GameDevice.Scale), 
			                            		(int)(StartButton.SourceRectangle.Height * Game.GameDevice.Scale)));

			sb.DrawStringAt(Game.GameFont, "Retry", Game, Color.White, 
			                playButton.X + (int)(100 * Game.GameDevice.Scale),  
			                playButton.Y - (int)(28f * Game.GameDevice.Scale)
			               );
			Game.SpriteBatch.End();
			// Drawn after the batch ends, so the button appears over the splash and text.
			playButton.Draw(gameTime);
			
		}
	}
}
