/*
 * Runs the story screen shown before play. LoadContent plays a voice clip, loads the scene frames
 * and controller icons, and registers two buttons. Play, on Space or gamepad A, switches to
 * GamePlay once its click animation ends; Back, on Escape or gamepad B, switches to a new Menu.
 * startingGame lets one switch of the two be queued. Draw builds the Menu-style backdrop, sizes two
 * character images from the viewport width, pins the buttons to the bottom corners, and draws the
 * buttons after the sprite batch ends.
 */
namespace ProjectRoo
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    // Set up screen about story of game before the actual gameplay
    public class NewGame : State
    {
        private SpriteSheet spriteSheet;
        private SpriteFrame sky;
        private SpriteFrame ground;
        private SpriteFrame mountain;
        private SpriteFrame wellsplash;
        private SpriteFrame concernedroo;

        private SoundEffect lookawell;

        private ButtonSprite playButton;
        private ButtonSprite menuButton;

        private bool startingGame;

        private Vector2 playOffset;

        private SpriteFrame OButton;
        private SpriteFrame UButton;
        private SpriteFrame YButton;
        private SpriteFrame AButton;
        private SpriteFrame StartButton;
        private SpriteFrame L1Button;
        private SpriteFrame L2Button;

        private SpriteSheet OUYAspriteSheet;

        public NewGame(RooGame baseGame)
            : base(baseGame)
        {
            ShowMouse = true;
            ExclusiveDraw = true;
            menuButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
            playButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
        }

        public override void LoadContent()
        {
            // Cleared on every load, so a reloaded screen accepts a play press again.
            startingGame = false;

            spriteSheet = Game.Loader.Load("RooStartScreen");
            sky = spriteSheet.Sprite("sky");
            ground = spriteSheet.Sprite("ground");
            mountain = spriteSheet.Sprite("mountain");
            wellsplash = spriteSheet.Sprite("wellsplash");
            concernedroo = spriteSheet.Sprite("concernedroo");

            #region Roo sound effect
            // Played from LoadContent, so the clip plays each time this state's content is loaded.
            lookawell = Game.Content.Load<SoundEffect>("lookroo-a-well");
            Game.PlaySound(lookawell);
            #endregion

            #region OUYA sprites for select button press visual

            OUYAspriteSheet = Game.Loader.Load("OUYAButtons");
            OButton = OUYAspriteSheet.Sprite("o-button");
            UButton = OUYAspriteSheet.Sprite("u-button");
            YButton = OUYAspriteSheet.Sprite("y-button");
            AButton = OUYAspriteSheet.Sprite("a-button");
            StartButton = OUYAspriteSheet.Sprite("system-button");

            #endregion

            // Play Button
            playButton.LoadContent();              // Load button content
            playButton.SetSkin("play");            // Set button skin
            playButton.RunAnimation("button");     // Default animation to play
            RegisterButton("Play Button", playButton, b => 
            {
                if (!startingGame)
                {
                    startingGame = true;
                    // GamePlay replaces this state through SwitchState, and only after the click
                    // animation completes.
                    b.RunAnimation("click", false, (s, i, e) => 
                    {
                        var gamePlay = new GamePlay(Game);
                        Game.SwitchState(gamePlay);
                    });
                }
            }, null, 
            b => Game.RooKeys.IsKeyDown(Keys.Space) || Game.RooPad.Buttons.A == ButtonState.Pressed, true, 5);   // Controller is A button, keyboard is Spacebar

            menuButton.LoadContent();              // Load button content
            menuButton.SetSkin("menu");            // Set button skin
            menuButton.RunAnimation("button");     // Default animation to play
            RegisterButton("Menu Button", menuButton, b =>
            {
                if (startingGame)
                    return;
                startingGame = true;
                // A new Menu is built here rather than returning to an earlier one. When its
                // LoadContent runs, it starts the title music again.
                b.RunAnimation("click", false, (s, i, e) =>
                {
                    var menuScreen = new Menu(Game);
                    Game.SwitchState(menuScreen);
                });
            }, null,
            b => Game.RooKeys.IsKeyDown(Keys.Escape) || Game.RooPad.Buttons.B == ButtonState.Pressed);

            // Both buttons use the menu button's size in Draw to stay clear of the bottom corners.
            playOffset = new Vector2(menuButton.Bounds.Width, menuButton.Bounds.Height);
        }

        public override void UnloadContent() { }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            playButton.Update(gameTime);
            menuButton.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            var offsetX = Game.GameDevice.ScreenOffsetX;
            var offsetY = Game.GameDevice.ScreenOffsetY;

            Game.SpriteBatch.Begin();

            var bounds = Game.GraphicsDevice.Viewport.Bounds;

            double ip = bounds.Width / 2;           // Half the width of the viewport
            double scaleMountain = 1.6;             // The aspect / scale of the sprite
            // The backdrop uses the same mountain-derived scaling as the title menu. The
            // mountain's top sits at groundY - 0.8h, where h is its scaled height.
            double scaleMountainOffsetY = mountain.SourceRectangle.Height * scaleMountain * Game.GameDevice.Scale;
            double scaleMountainOffsetX = mountain.SourceRectangle.Width * scaleMountain * Game.GameDevice.Scale;
            var mountainRatio = mountain.Size.X / mountain.Size.Y;

            double scaleGround = (double)bounds.Width / (double)mountain.SourceRectangle.Width;
            double scaleGroundOffsetY = 41 * scaleGround;
            double groundOffsetYBase = mountain.SourceRectangle.Height * scaleGround;
            int groundY = bounds.Height - (int)((groundOffsetYBase / 2));

            Game.SpriteRenderer.Draw(sky, new Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height), null, 0, 1.0f, SpriteEffects.None);
            Game.SpriteRenderer.Draw(mountain, new Rectangle(bounds.Width - (int)(ip * Game.GameDevice.Scale), (int)((groundY - scaleMountainOffsetY) + scaleMountainOffsetY / 5), (int)scaleMountainOffsetX, (int)scaleMountainOffsetY), null, 0, 1.0f, SpriteEffects.None); // Bottom Right
            Game.SpriteRenderer.Draw(ground, new Rectangle(-8, ((int)(groundY - scaleGroundOffsetY)) - 8, bounds.Width + 16, (int)((groundOffsetYBase + scaleGroundOffsetY) / 1.5)), null, 0, 1, SpriteEffects.None);

            // The well splash is a fixed fraction of the viewport width, and its height keeps the
            // frame's aspect ratio. For example, at 1400x1080, ip is 400, x is 1400 - 600 = 800, y
            // is 1080 - 480 = 600, and the size is 400 by 400 / ratio.
            ip = (int)(bounds.Width / 3.5);
            var wellsplashRatio = wellsplash.Size.X / wellsplash.Size.Y;
            Game.SpriteRenderer.Draw(wellsplash, new Rectangle(bounds.Width - (int)(ip * 1.5), (bounds.Height) - (int)(ip * 1.2f), (int)ip, (int)(ip / wellsplashRatio)), null, 0, 1, SpriteEffects.None);

            // At 1400 wide, ip is 560, so the kangaroo image sits 10 pixels from the left with its
            // top at 1080 - 616 = 464.
            ip = (int)(bounds.Width / 2.5);
            var concernedRooRatio = concernedroo.Size.X / concernedroo.Size.Y;
            Game.SpriteRenderer.Draw(concernedroo, new Rectangle(10, (bounds.Height) - (int)(ip * 1.1f), (int)ip, (int)(ip / concernedRooRatio)), null, 0, 1, SpriteEffects.None);

            var viewport = Game.GraphicsDevice.Viewport;
            // The back button sits at the bottom left, with its y one button height above the
            // bottom offset. Its x adds the button width and 100*Scale to offsetX, which leaves
            // room for the icon drawn 100*Scale to its left.
            menuButton.SetXY((int)(playOffset.X + offsetX) + (int)(100 * Game.GameDevice.Scale), viewport.Bounds.Height - offsetY - (int)playOffset.Y);
            Game.SpriteRenderer.Draw(AButton, new Rectangle(menuButton.X - (int)(100 * Game.GameDevice.Scale), menuButton.Y,
                                                            (int)(AButton.SourceRectangle.Width * Game.GameDevice.Scale), (int)(AButton.SourceRectangle.Height * Game.GameDevice.Scale)), null, 0, 1.0f, SpriteEffects.None); 
            SpriteBatchExt.DrawStringAt(Game.SpriteBatch, Game.GameFont, "Back", Game, Color.White, (menuButton.X + (int)(100 * Game.GameDevice.Scale)), menuButton.Y - (int)(28 * Game.GameDevice.Scale), 0, 1, true);
            // The play button mirrors this at the bottom right. Its x is the viewport width minus
            // 150*Scale, offsetX and the button width.
            playButton.SetXY((viewport.Bounds.Width - (int)(150 * Game.GameDevice.Scale)) - offsetX - (int)playOffset.X, viewport.Bounds.Height - offsetY - (int)playOffset.Y);
            Game.SpriteRenderer.Draw(OButton, new Rectangle(playButton.X - (int)(100 * Game.GameDevice.Scale), playButton.Y,
                                                            (int)(OButton.SourceRectangle.Width * Game.GameDevice.Scale), (int)(OButton.SourceRectangle.Height * Game.GameDevice.Scale)), null, 0, 1.0f, SpriteEffects.None);
            SpriteBatchExt.DrawStringAt(Game.SpriteBatch, Game.GameFont, "GO!", Game, Color.White, (playButton.X + (int)(100 * Game.GameDevice.Scale)), playButton.Y - (int)(28 * Game.GameDevice.Scale), 0, 1, true);
            Game.SpriteBatch.End();

            // Drawn after the batch ends, using the positions just set.
            menuButton.Draw(gameTime);
            playButton.Draw(gameTime);
        }
    }
}
