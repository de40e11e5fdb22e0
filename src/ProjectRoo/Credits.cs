/*
 * Runs a credits state. It stretches a background texture over the viewport and draws centred text
 * lines on it. Gamepad Back pops the state. Any of these switches to a freshly built Menu: a
 * 30-second timeout, a Space press followed by its release, or gamepad A.
 */
namespace ProjectRoo
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    public class Credits : State
    {
        /// <summary>
        /// Set once Space is seen down and never cleared. The switch then happens on release, so a
        /// held Space does not also set off the new Menu's Space shortcut, which fires while the
        /// key is down.
        /// </summary>
        private bool _downWasPressed;
        private Texture2D MenuTexture;
        public Credits(RooGame baseGame)
            : base(baseGame)
        {
            // Intentionally left empty.
        }

        public override void LoadContent()
        {
            MenuTexture = Game.Content.Load<Texture2D>("menu");
        }

        public override void UnloadContent() { }

        public override void Update(GameTime gameTime)
        {
            var transition = false;

            if (Game.RooPad.Buttons.Back == ButtonState.Pressed)
                Game.PopState();
            if (Game.RooKeys.IsKeyDown(Keys.Space))
                _downWasPressed = true;

            // The timeout compares StateTime with total game time. With StateTime at 100 s, this
            // fires once the total passes 130 s.
            if ((StateTime.TotalSeconds + 30) < gameTime.TotalGameTime.TotalSeconds ||  // Timeout after 30s
                    (_downWasPressed && Game.RooKeys.IsKeyUp(Keys.Space))  ||           // Return back to the menu screen after releasing the spacebar
                    transition || 
                    Game.RooPad.Buttons.A == ButtonState.Pressed)                       // Return back to menu screen when the A button is pressed
            {
                // Switch back to the home screen
                var menuScreen = new Menu(Game);
                Game.SwitchState(menuScreen);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Game.SpriteBatch.Begin();
            Game.SpriteBatch.Draw(MenuTexture, null, Game.GraphicsDevice.Viewport.Bounds);
            // The heading is drawn at twice the size of the other lines. The lines below step down
            // by 20*1, 20*3 and 20*5, and every size follows GameDevice.Scale.
            Game.SpriteBatch.DrawStringCenter(Game.GameFont, "Bonza Blokes!", Game, Color.Black, 0, -40, 0, 2.0f * Game.GameDevice.Scale, true);
            Game.SpriteBatch.DrawStringCenter(Game.GameFont, "Programming: Pat (Throw another tinnie on the barbie) Morgan", Game, Color.Black, 0, 20 * 1, 0, 0.5f * Game.GameDevice.Scale, true);
            Game.SpriteBatch.DrawStringCenter(Game.GameFont, "Graphics: Robin (Didjabringabeeralong) Hale", Game, Color.Black, 0, 20 * 3, 0, 0.5f * Game.GameDevice.Scale, true);
            Game.SpriteBatch.DrawStringCenter(Game.GameFont, "Emotional Support: Kit", Game, Color.Black, 0, 20 * 5, 0, 0.5f * Game.GameDevice.Scale, true);
            Game.SpriteBatch.End();
        }
    }
}
