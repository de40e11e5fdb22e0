using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace ProjectRoo{
    public class Splash : State
    {
        private Texture2D SplashTexture;
		Rectangle dest;
		private SoundEffect RooSound;
		private Boolean RooPlaying = false;

        public Splash(RooGame baseGame)
            : base(baseGame)
        {
			dest = new Rectangle(
				0,0,
				baseGame.GraphicsDevice.Viewport.Width + Game.WobbleX*2,
				baseGame.GraphicsDevice.Viewport.Height + Game.WobbleY*2
			);
        }


        // Loads content for the splash screen
        public override void LoadContent()
        {
            SplashTexture = Game.Content.Load<Texture2D>("splash");
			RooSound = Game.Content.Load<SoundEffect>("roooo");
        }

        // Unloads content for the splash screen
        public override void UnloadContent() {}

        // Handles all the updating for the splash screen
        public override void Update(GameTime gameTime)
        {
			if (RooPlaying == false)
			{
				RooPlaying = true;
				Game.PlaySound(RooSound);
			}

			Boolean tapped = false;
            // Move to menu only if the timer is up or the user presses the space key
            if (this.StateTime.TotalSeconds + 4 < gameTime.TotalGameTime.TotalSeconds ||
                Game.RooKeys.IsKeyDown(Keys.Space) || tapped)
            {
                Menu menuState = new Menu(Game);
                Game.SwitchState(menuState);
            }
        }

        // Draws the splash screen
        public override void Draw(GameTime gameTime)
        {
			Game.SpriteBatch.Begin();
			
			dest.X = -Game.WobbleX + Game.Random.Next(Game.WobbleX) - Game.WobbleX/2;
			dest.Y = -Game.WobbleY + Game.Random.Next(Game.WobbleY) - Game.WobbleY/2;
            Game.SpriteBatch.Draw(SplashTexture, null, dest, null, null, 0, null, null);

            Game.SpriteBatch.End();
        }
    }
}
