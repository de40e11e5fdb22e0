/*
 * Runs the title screen. LoadContent starts the title music, takes the backdrop and
 * controller-icon frames from two sprite sheets, and registers five ButtonSprites with
 * RegisterButton. Each registration pairs a click action with a predicate that fires it from a key
 * or gamepad button. Every action runs a "click" animation and does its real work only in that
 * animation's completion callback, so the press is seen before anything changes. Update passes
 * time to the base State and every button. Draw paints the scene in one SpriteBatch pass, places
 * the four visible buttons with SetXY, and only then draws them, so they always use that frame's
 * layout.
 */
namespace ProjectRoo
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    public class Menu : State
    {
        private SpriteFrame sky;
        private SpriteFrame ground;
        private SpriteFrame rootitle;
        private SpriteFrame mountain;
        private SpriteFrame sign;
        private SpriteFrame gamepad;
        private SpriteFrame songbird;
        private SpriteFrame OButton;
        private SpriteFrame UButton;
        private SpriteFrame YButton;
        private SpriteFrame AButton;
        private SpriteFrame StartButton;
        private SpriteFrame L1Button;
        private SpriteFrame L2Button;

        private SpriteSheet OUYAspriteSheet;
        private SpriteSheet spriteSheet;

        private Song titleMusic;

        private ButtonSprite playButton;
        private ButtonSprite highscoresButton;
        private ButtonSprite soundButton;
        private ButtonSprite musicButton;
        private ButtonSprite closeButton;
        private Vector2 playOffset;
        private Vector2 highScoreOffset;
        private Vector2 soundButtonOffset;
        private Vector2 musicButtonOffset;

        /// <summary>
        /// Stops a second game from starting. The play handler sets this before its click animation
        /// begins, so later triggers are ignored while the animation runs. A held Space or A keeps
        /// the predicate true each time it is checked. LoadContent clears the flag again.
        /// </summary>
        private bool startingGame;

        public Menu(RooGame baseGame)
            : base(baseGame)
        {
            ShowMouse = true;

            // All five buttons are built from the same SmallButton data and "buttons" asset. The
            // skin set in LoadContent is what tells them apart.
            playButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
            highscoresButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
            soundButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
            musicButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
            closeButton = new ButtonSprite(Game, Game.SmallButton, "buttons");
        }

        public override void LoadContent()
        {
            // Cleared on every content load, so a freshly loaded menu accepts a play press again.
            startingGame = false;

            titleMusic = Game.Content.Load<Song>("jammin");
            Game.PlayMusic(titleMusic, true);

            // The frame names below must exist in the RooScreen sheet, and the icon names must
            // exist in the OUYAButtons sheet.
            spriteSheet = Game.Loader.Load("RooScreen");
            sky = spriteSheet.Sprite("sky");
            rootitle = spriteSheet.Sprite("RooTitle");
            mountain = spriteSheet.Sprite("mountain");
            ground = spriteSheet.Sprite("ground");
            sign = spriteSheet.Sprite("Sign");
            gamepad = spriteSheet.Sprite("gamepad");
            songbird = spriteSheet.Sprite("songbird2");

            #region OUYA sprites for select button press visual

            OUYAspriteSheet = Game.Loader.Load("OUYAButtons");
            OButton = OUYAspriteSheet.Sprite("o-button");
            UButton = OUYAspriteSheet.Sprite("u-button");
            YButton = OUYAspriteSheet.Sprite("y-button");
            AButton = OUYAspriteSheet.Sprite("a-button");
            StartButton = OUYAspriteSheet.Sprite("system-button");

            #endregion

            playButton.LoadContent();
            playButton.SetSkin("play");
            playButton.RunAnimation("button");
            // The arguments are a name, the button, the click action, a fourth argument left null,
            // and an input predicate. Here the predicate is Space or gamepad A.
            RegisterButton("Play Button", playButton, b => 
            {
                if (!startingGame)
                {
                    startingGame = true;
                    // NewGame is pushed only from the completion callback of the click animation,
                    // not at the moment of the press.
                    b.RunAnimation("click", false, (s, i, e) => 
                    {
                        var play = new NewGame(Game);
                        Game.PushState(play);
                    });
                }
            }, null, 
            b => Game.RooKeys.IsKeyDown(Keys.Space) || Game.RooPad.Buttons.A == ButtonState.Pressed);

            highscoresButton.LoadContent();
            highscoresButton.SetSkin("highscores");
            highscoresButton.RunAnimation("button");
            // Unlike the play handler, no flag guards this one. Each completed click animation
            // pushes a new Highscores state.
            RegisterButton("High Score Button", highscoresButton, b =>
            {
                b.RunAnimation("click", false, (s, i, e) =>
                {
                    var highScoreScreen = new Highscores(Game);
                    Game.PushState(highScoreScreen);
                });
            }, null, 
            b => Game.RooKeys.IsKeyDown(Keys.H) || Game.RooPad.Buttons.X == ButtonState.Pressed);

            soundButton.LoadContent();
            soundButton.SetSkin("sound");
            // The idle animation shows the current setting, with click_on when sound is enabled. A
            // press plays the opposite animation and flips Game.SoundOn only when that animation
            // finishes. For example, with sound on, a press plays click_off and then sets SoundOn
            // to false.
            soundButton.RunAnimation(Game.SoundOn ? "click_on" : "click_off");
            RegisterButton("Sound Button", soundButton, b =>
            {
                b.RunAnimation(Game.SoundOn ? "click_off" : "click_on", false, (s, i, e) =>
                {
                    Game.SoundOn = !Game.SoundOn;
                });
            }, null,
            b => Game.RooKeys.IsKeyDown(Keys.S) || Game.RooPad.Buttons.Y == ButtonState.Pressed);

            musicButton.LoadContent();
            musicButton.SetSkin("music");
            // Works the same way as the sound button, but reads and flips Game.MusicOn.
            musicButton.RunAnimation(Game.MusicOn ? "click_on" : "click_off");
            RegisterButton("Music Button", musicButton, b =>
            {
                b.RunAnimation(Game.MusicOn ? "click_off" : "click_on", false, (s, i, e) =>
                {
                    Game.MusicOn = !Game.MusicOn;
                });
            }, null,
            b => Game.RooKeys.IsKeyDown(Keys.M) || Game.RooPad.Buttons.B == ButtonState.Pressed);

            playOffset = new Vector2(playButton.Bounds.Width, playButton.Bounds.Height);

            highScoreOffset = new Vector2(highscoresButton.Bounds.Width, highscoresButton.Bounds.Height);
            soundButtonOffset = new Vector2(soundButton.Bounds.Width, soundButton.Bounds.Height);
            musicButtonOffset = new Vector2(musicButton.Bounds.Width, musicButton.Bounds.Height);

            closeButton.LoadContent();
            closeButton.SetSkin("close");
            // The idle and click animations are chosen from Game.SoundOn, as on the sound button.
            // The completed click calls Game.Exit. Escape or gamepad Back triggers it.
            closeButton.RunAnimation(Game.SoundOn ? "click_on" : "click_off");
            RegisterButton("Close Button", closeButton, b =>
            {
                b.RunAnimation(Game.SoundOn ? "click_off" : "click_on", false, (s, i, e) =>
                {
                    Game.Exit();
                });
            }, null,
            b => Game.RooKeys.IsKeyDown(Keys.Escape) || Game.RooPad.Buttons.Back == ButtonState.Pressed);
        }

        public override void UnloadContent() { }

        public override void Update(GameTime gameTime)
        {
            if (Game.RooKeys.IsKeyDown(Keys.C) || Game.RooPad.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                Game.PushState(new Credits(Game));
                return;
            }

            // Every button must be updated here. Otherwise its animations, and with them the click
            // callbacks that change state, would not advance.
            base.Update(gameTime);

            playButton.Update(gameTime);
            highscoresButton.Update(gameTime);
            soundButton.Update(gameTime);
            musicButton.Update(gameTime);
            closeButton.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Screen offsets that inset the songbird and the title from the top corners.
            var offsetX = Game.GameDevice.ScreenOffsetX;
            var offsetY = Game.GameDevice.ScreenOffsetY;

            Game.SpriteBatch.Begin();

            var bounds = Game.GraphicsDevice.Viewport.Bounds;

            Game.SpriteRenderer.Draw(sky, bounds, null, 0, 1, SpriteEffects.None);
            // The songbird sits at the top-left offset, drawn at its frame size times
            // GameDevice.Scale.
            Game.SpriteRenderer.Draw(songbird, new Rectangle(offsetX, offsetY, (int)(songbird.SourceRectangle.Width * Game.GameDevice.Scale), (int)(songbird.SourceRectangle.Height * Game.GameDevice.Scale)), null, 0, 1.0f, SpriteEffects.None);

            double ip = bounds.Width / 2;
            double scaleMountain = 1.6;
            double scaleMountainOffsetY = mountain.SourceRectangle.Height * scaleMountain * Game.GameDevice.Scale;
            double scaleMountainOffsetX = mountain.SourceRectangle.Width * scaleMountain * Game.GameDevice.Scale;
            var mountainRatio = mountain.Size.X / mountain.Size.Y;

            // Ground scaling comes from the mountain frame's width, not the ground frame's. For
            // example, a 1920-wide viewport with a 960x400 mountain frame gives scaleGround 2,
            // scaleGroundOffsetY 82 and groundOffsetYBase 800. With a viewport height of 1080,
            // groundY is 1080 - 400 = 680.
            double scaleGround = (double)bounds.Width / (double)mountain.SourceRectangle.Width;
            double scaleGroundOffsetY = 41 * scaleGround;
            double groundOffsetYBase = mountain.SourceRectangle.Height * scaleGround;
            double scaleTitle = 1;
            int groundY = bounds.Height - (int)((groundOffsetYBase / 2));
            // The mountain's left edge is half the viewport width times Scale in from the right
            // edge. Its top is groundY - 0.8h, where h is the scaled height, so its lower fifth
            // sits below groundY. The ground drawn next covers that part.
            Game.SpriteRenderer.Draw(mountain, new Rectangle(bounds.Width - (int)(ip * Game.GameDevice.Scale), (int)((groundY - scaleMountainOffsetY) + scaleMountainOffsetY / 5), (int)scaleMountainOffsetX, (int)scaleMountainOffsetY), null, 0, 1.0f, SpriteEffects.None); // Bottom Right
            double signScaledHeight = sign.SourceRectangle.Height * scaleTitle * Game.GameDevice.Scale;
            double signScaledWidth = sign.SourceRectangle.Width * scaleTitle * Game.GameDevice.Scale;
            // The ground overhangs by 8 pixels on the left, right and top, so no seams show. With
            // the numbers above, its top is 680 - 82 - 8 = 590 and its height is (800 + 82) / 1.5
            // = 588.
            Game.SpriteRenderer.Draw(ground, new Rectangle(-8, ((int)(groundY - scaleGroundOffsetY)) - 8, bounds.Width + 16, (int)((groundOffsetYBase + scaleGroundOffsetY) / 1.5)), null, 0, 1, SpriteEffects.None);
            ip = bounds.Width / 8;

            float rootitleRatio = rootitle.Size.X / rootitle.Size.Y;
            double rootitleScaledWidth = rootitle.SourceRectangle.Width * Game.GameDevice.Scale;
            double rootitleScaledHeight = rootitle.SourceRectangle.Height * Game.GameDevice.Scale;
            // The title is right-aligned. Its x is the viewport width minus offsetX minus 1.05
            // times its scaled width, which leaves a gap of one twentieth. Its top gap is the
            // unscaled source width divided by 20.
            Game.SpriteRenderer.Draw(rootitle, new Rectangle(bounds.Width - offsetX - (int)(rootitleScaledWidth + (rootitleScaledWidth / 20)), offsetY + (rootitle.SourceRectangle.Width / 20), (int)rootitleScaledWidth, (int)rootitleScaledHeight), null, 0, 1, SpriteEffects.None);

            ip = bounds.Width / 4.5f;
            var signRatio = sign.Size.X / sign.Size.Y;
            // The sign stands one eighth of the way across. Its bottom edge lies at groundY +
            // scaleGroundOffsetY, inside the ground band.
            Game.SpriteRenderer.Draw(sign, new Rectangle(bounds.Width / 8, (int)(groundY - (signScaledHeight - scaleGroundOffsetY)), (int)signScaledWidth, (int)signScaledHeight), null, 0, 1, SpriteEffects.None);

            var viewport = Game.GraphicsDevice.Viewport;
            // The play button sits 200*Scale right of the viewport centre and 100*Scale above it,
            // and each later button is 140*Scale lower. Each icon is drawn 100*Scale to the left
            // of its button, and each label 100*Scale right and 28*Scale up. At Scale 1 on a
            // 1920x1080 viewport, the buttons land at y = 440, 580, 720 and 860, all at x = 1160.
            playButton.SetXY(viewport.Bounds.Center.X + (int)(200 * Game.GameDevice.Scale), viewport.Bounds.Center.Y - (int)(100 * Game.GameDevice.Scale));
            Game.SpriteRenderer.Draw(OButton, new Rectangle(playButton.X - (int)(100 * Game.GameDevice.Scale), playButton.Y, 
                                                            (int)(OButton.SourceRectangle.Width * Game.GameDevice.Scale), (int)(OButton.SourceRectangle.Height * Game.GameDevice.Scale)), null, 0, 1.0f, SpriteEffects.None);
            SpriteBatchExt.DrawStringAt(Game.SpriteBatch, Game.GameFont, "Start New Game", Game, Color.White, (playButton.X + (int)(100 * Game.GameDevice.Scale)), playButton.Y - (int)(28 * Game.GameDevice.Scale), 0, 1.0f, true);

            highscoresButton.SetXY(playButton.X, playButton.Y + (int)(140 * Game.GameDevice.Scale));
            Game.SpriteRenderer.Draw(UButton, new Rectangle(highscoresButton.X - (int)(100 * Game.GameDevice.Scale), highscoresButton.Y, 
                                                            (int)(YButton.SourceRectangle.Width * Game.GameDevice.Scale), (int)(YButton.SourceRectangle.Height * Game.GameDevice.Scale)), null, 0, 1.0f, SpriteEffects.None);
            SpriteBatchExt.DrawStringAt(Game.SpriteBatch, Game.GameFont, "View High Scores", Game, Color.White, (highscoresButton.X + (int)(100 * Game.GameDevice.Scale)), highscoresButton.Y - (int)(28 * Game.GameDevice.Scale), 0, 1.0f, true);

            soundButton.SetXY(highscoresButton.X, highscoresButton.Y + (int)(140 * Game.GameDevice.Scale));
            Game.SpriteRenderer.Draw(YButton, new Rectangle(soundButton.X - (int)(100 * Game.GameDevice.Scale), soundButton.Y, 
                                                            (int)(YButton.SourceRectangle.Width * Game.GameDevice.Scale), (int)(YButton.SourceRectangle.Height * Game.GameDevice.Scale)), null, 0, 1.0f, SpriteEffects.None);
            SpriteBatchExt.DrawStringAt(Game.SpriteBatch, Game.GameFont, "Toggle Sound On or Off", Game, Color.White, (soundButton.X + (int)(100 * Game.GameDevice.Scale)), soundButton.Y - (int)(28 * Game.GameDevice.Scale), 0, 1.0f, true);

            musicButton.SetXY(soundButton.X, soundButton.Y + (int)(140 * Game.GameDevice.Scale));
            Game.SpriteRenderer.Draw(AButton, new Rectangle(musicButton.X - (int)(100 * Game.GameDevice.Scale), musicButton.Y, 
                                                            (int)(YButton.SourceRectangle.Width * Game.GameDevice.Scale), (int)(YButton.SourceRectangle.Height * Game.GameDevice.Scale)), null, 0, 1.0f, SpriteEffects.None);
            SpriteBatchExt.DrawStringAt(Game.SpriteBatch, Game.GameFont, "Toggle Music On or Off", Game, Color.White, (musicButton.X + (int)(100 * Game.GameDevice.Scale)), musicButton.Y - (int)(28 * Game.GameDevice.Scale), 0, 1.0f, true);

            Game.SpriteBatch.End();

            // Buttons are drawn after the batch ends and after the SetXY calls above, so they
            // appear over the scene at this frame's positions.
            playButton.Draw(gameTime);
            highscoresButton.Draw(gameTime);
            soundButton.Draw(gameTime);
            musicButton.Draw(gameTime);
        }
    }
}
