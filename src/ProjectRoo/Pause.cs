/*
 * Acts as the pause game state: loading it pauses the music, builds resume and menu buttons, and
 * loads the controller button icons from the OUYAButtons sprite sheet. Resume plays a click
 * animation, then resumes the music and pops the state; Menu switches to a new Menu state. Each
 * frame Draw recomputes the button positions from the viewport and device scale, draws the title,
 * hint icons and labels in one sprite batch, then draws the buttons.
 */
#region

using Android.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Color = Microsoft.Xna.Framework.Color;

#endregion

namespace ProjectRoo
{
    public class Pause : State
    {
        private ButtonSprite playButton;
        private ButtonSprite menuButton;
        private Vector2 playOffset;
        private SpriteFrame OButton;
        private SpriteFrame UButton;
        private SpriteFrame YButton;
        private SpriteFrame AButton;
        private SpriteFrame StartButton;
        private SpriteFrame L1Button;
        private SpriteFrame L2Button;
        private SpriteSheet OUYAspriteSheet;


        public Pause(RooGame baseGame) : base(baseGame)
        {
            ShowMouse = true;

            // Both buttons share the same button asset; LoadContent picks each one's skin.
            playButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
            menuButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
        }

        #region Methods

        public override void LoadContent()
        {
            Game.PauseMusic();
            playButton.LoadContent();
            playButton.SetSkin("play");
            playButton.RunAnimation("button", false);

            // Each Sprite lookup below throws if the data file lacks that name.
            OUYAspriteSheet = Game.Loader.Load("OUYAButtons");

            OButton = OUYAspriteSheet.Sprite("o-button");
            UButton = OUYAspriteSheet.Sprite("u-button");
            YButton = OUYAspriteSheet.Sprite("y-button");
            AButton = OUYAspriteSheet.Sprite("a-button");
            StartButton = OUYAspriteSheet.Sprite("system-button");
            // The completion callback, not the click itself, resumes the music and pops the state,
            // so the click animation finishes first; the input check tests Space or pad A.
            RegisterButton("Play Button", playButton,
                b =>
                {
                    b.RunAnimation("click", false, (s, i, e) =>
                    {
                        Game.ResumeMusic();
                        Game.PopState();
                    });
                }, null, b => { return Game.RooKeys.IsKeyDown(Keys.Space) || Game.RooPad.Buttons.A==ButtonState.Pressed; },
                true);
            menuButton.LoadContent();
            menuButton.SetSkin("menu");
            menuButton.RunAnimation("button", false);
            RegisterButton("Menu Button", menuButton,
                b =>
                {
                    b.RunAnimation("click", false, (s, i, e) =>
                    {
                        // Leaving to the menu builds a new Menu, and the music paused on entry is
                        // not resumed on this path.
                        var menu = new Menu(Game);
                        Game.SwitchState(menu);
                    });
                }, null, b => { return Game.RooKeys.IsKeyDown(Keys.Escape) || Game.RooPad.Buttons.B==ButtonState.Pressed; },
                true);

            // Read after the button's content is loaded so its bounds are known; Draw uses this
            // size to place both buttons.
            playOffset = new Vector2(playButton.Bounds.Width, playButton.Bounds.Height);
        }

        public override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {

            base.Update(gameTime);
            playButton.Update(gameTime);
            menuButton.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            var offsetX = Game.GameDevice.ScreenOffsetX;
            int offsetY = Game.GameDevice.ScreenOffsetY;

            // The flag is left false once this state has drawn.
            Game.GameDevice.UseTextureScale = false;
            Game.SpriteBatch.Begin();

            Game.SpriteBatch.DrawStringCenter(Game.GameFont, string.Format("Paused"), Game,
                Color.White, 0, -180, 0f, 2f*Game.GameDevice.Scale, true);

            var vp = Game.GraphicsDevice.Viewport;

            // Placed from the right edge: at 1920 wide, scale 1, a 38-pixel offset and a 200-pixel
            // button, X = 1920 - 200 - 38 - 250 = 1432, vertically centred.
            playButton.SetXY(vp.Bounds.Width - (int)playOffset.X - offsetX - (int)(250f * Game.GameDevice.Scale), vp.Bounds.Center.Y);
            
            // The controller hint icon sits 100 scaled pixels left of the button, with the label
            // 100 to the right and 28 up.
            Game.SpriteRenderer.Draw(OButton, new Rectangle(playButton.X - (int)(100f * Game.GameDevice.Scale),
                playButton.Y, (int)(StartButton.SourceRectangle.Width*Game.GameDevice.Scale), (int)(StartButton.SourceRectangle.Height*Game.GameDevice.Scale)));
            Game.SpriteBatch.DrawStringAt(Game.GameFont, "Resume", Game,
                Color.White, playButton.X + (int)(100f * Game.GameDevice.Scale), playButton.Y - (int)(28f * Game.GameDevice.Scale), 0f, 1f, true);

            // Mirrored from the left edge; with the same example, 200 + 38 + 100 = 338.
            menuButton.SetXY((int)(playOffset.X) + offsetX + (int)(100 * Game.GameDevice.Scale), vp.Bounds.Center.Y);

            Game.SpriteRenderer.Draw(AButton, new Rectangle(menuButton.X - (int)(100f * Game.GameDevice.Scale),
                menuButton.Y, (int)(YButton.SourceRectangle.Width*Game.GameDevice.Scale), (int)(YButton.SourceRectangle.Height*Game.GameDevice.Scale)));
            Game.SpriteBatch.DrawStringAt(Game.GameFont, "Menu", Game,
                Color.White, menuButton.X + (int)(100f * Game.GameDevice.Scale), menuButton.Y - (int)(28f * Game.GameDevice.Scale), 0f, 1f, true);

            Game.SpriteBatch.End();
            // Buttons draw after End, outside this batch, using the positions just set.
            playButton.Draw(gameTime);
            menuButton.Draw(gameTime);
        }

        #endregion //Methods
    }
}
