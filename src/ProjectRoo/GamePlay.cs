/*
 * Runs one level: the level scrolls at a speed that rises over time, while Roo is pulled back
 * toward a fixed x. LoadContent loads the sprites, sound and music, positions Roo and the
 * instruction sprite, and starts the instruction animation. Level scrolling waits until that
 * animation completes. Each Update reads jump input, updates the sprites, advances the level,
 * raises the speed and difficulty, and handles failure by resurrecting Roo or switching to
 * GameOver. Draw renders the level, Roo, the instruction overlay, the life icons and the distance.
 * The pause button, Start, Back or Escape pushes a Pause state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using System.Timers;

namespace ProjectRoo
{
	public class GamePlay : State
	{
	    private LevelData _level;
        private int lvlspeed;
        /// <summary>
        /// This is the time of the last speed step. Zero means it has not been set yet.
        /// </summary>
        private TimeSpan DiffStart;
        private TimeSpan LevelStart;
	    /// <summary>
	    /// Stays Zero while Roo has not failed, and is set on the first frame of a failure.
	    /// </summary>
	    private TimeSpan FailedTime;
	    private RooSprite _Roo;
	    private BaseSprite instructions;
	    private ButtonSprite pauseButton;
	    /// <summary>
	    /// Holds the previous frame's jump input, so JumpRelease fires only on the frame the input
	    /// goes from held to released.
	    /// </summary>
	    private bool lastUpdateJump;
        private Vector2 ResurrectionPoint;
        private SpriteFrame Lives;
        private SpriteSheet spriteSheet;
        private SoundEffect RooSound;
        private SoundEffect helpMeSound;
        private Song LevelMusic;
        /// <summary>
        /// The x position Roo is pulled back to after moving ahead.
        /// </summary>
        private int baseX;

	    /// <summary>
	    /// The time of the last move-back step, used to limit steps to one every 50 ms.
	    /// </summary>
	    private TimeSpan movebackTime = TimeSpan.Zero;
        private bool showInstructions;
		
		public GamePlay (RooGame baseGame) : base(baseGame)
		{
		    AlwaysDraw = true;
            Game.GameDevice.UseTextureScale = true;
		    _level = new LevelData(baseGame);
            
            _Roo = new RooSprite(baseGame, _level);
            instructions = new BaseSprite(baseGame);
		    // The button scale is picked by OnPlatform from four values; the first of them also
		    // depends on HiDef and IsTablet.
		    pauseButton = new ButtonSprite(Game, Game.GameDevice.OnPlatform(Game.GameDevice.HiDef && Game.GameDevice.IsTablet ? 1.6f : 0.6f, Game.GameDevice.HiDef ? 0.6f : 0.40f, 0.0f, 0.6f), "buttons");
		}

		public override void LoadContent ()
		{
		    _Roo.LoadContent();
            
            _level.LoadContent();
            spriteSheet = Game.Loader.Load("RooTextures");
            Lives = spriteSheet.Sprite("lives");

            helpMeSound = Game.Content.Load<SoundEffect>("roo-gogethelp");
            RooSound = Game.Content.Load<SoundEffect>("roooo");
            LevelMusic = Game.Content.Load<Song>("turbo");
            Game.PlayMusic(LevelMusic, true);

            pauseButton.LoadContent();
		    pauseButton.SetSkin("sound");
            pauseButton.RunAnimation(Game.SoundOn ? "click_on" : "click_off", false);
            // Clicking plays the opposite sound animation, and Pause runs from that animation's
            // completion callback. The next predicate also triggers the button from gamepad Start,
            // gamepad Back or Escape.
            RegisterButton("Pause Button", pauseButton, (b) => b.RunAnimation(Game.SoundOn ? "click_off" : "click_on", false, (s,i,e) => Pause()), null, b => Game.RooPad.Buttons.Start == ButtonState.Pressed || Game.RooPad.Buttons.Back == ButtonState.Pressed || Game.RooKeys.IsKeyDown(Keys.Escape), true);

		    // The start point is 256 scaled units in, plus half of HeightDifference vertically.
		    // For example, Scale 1 with HeightDifference 0 gives (256, 256), measured up from the
		    // viewport bottom.
		    var start = new Vector2(256f * Game.GameDevice.Scale, 256f * Game.GameDevice.Scale + Game.GameDevice.HeightDifference / 2);
            baseX = (int)start.X;

            // The resurrection point is 128 scaled units left of the screen edge and 128 scaled
            // units above Roo's start height.
            ResurrectionPoint = new Vector2((int)-(128f * Game.GameDevice.Scale), (Game.GraphicsDevice.Viewport.Height - (int)start.Y - (int)(128f * Game.GameDevice.Scale)));
            _Roo.SetXY((int)start.X, Game.GraphicsDevice.Viewport.Height - (int)start.Y);
		    showInstructions = true;
		    instructions.LoadContent("instructions", 2.5f * Game.GameDevice.Scale);
		    instructions.SetSkin("touch");
		    instructions.SetSkin("ouya");
		    instructions.SetXY(Game.GraphicsDevice.Viewport.Width - (int)(256f * Game.GameDevice.Scale), Game.GraphicsDevice.Viewport.Height - (int)(256f * Game.GameDevice.Scale));
		    // Completing the animation clears showInstructions, which hides the overlay and lets
		    // the level start scrolling.
		    instructions.RunAnimation("run", false, (s, i, e) => showInstructions = false);
		}

		public override void UnloadContent()
		{
			
		}

		public override void Update (GameTime gameTime)
		{
		    base.Update(gameTime);
            Game.GameDevice.UseTextureScale = true;
            // The level counts time only while Roo has not failed.
            _level.CountTime = !_Roo.Failed;

            pauseButton.Update(gameTime);
            var jump = false;
            //If the left mouse button is pressed
		    if (Game.RooMouse.LeftButton == ButtonState.Pressed)
		    {   
		        jump = true;
		    }

		    jump = Game.RooKeys.IsKeyDown(Keys.Space) || Game.RooPad.Buttons.A == ButtonState.Pressed || jump;

		    // Releasing fires on the falling edge, and Jump is called on every frame the input is
		    // held.
		    if (!jump && lastUpdateJump)
		        _Roo.JumpRelease();

		    if (jump)
		        _Roo.Jump();
            
		    lastUpdateJump = jump;

            instructions.Update(gameTime);
            _level.Update(gameTime);
            _Roo.Update(gameTime);

            // lvlspeed stays 0 until the ramp below sets it to 4.
            if (!showInstructions)
                _level.AdvanceLevelByX(lvlspeed);


		    // These Zero checks set the timers on the first Update, and the help sound plays only
		    // then.
		    if (DiffStart == TimeSpan.Zero)
		        DiffStart = gameTime.TotalGameTime;
            if (LevelStart == TimeSpan.Zero)
            {
                LevelStart = gameTime.TotalGameTime;
                Game.PlaySound(helpMeSound);
            }
		        

            if (_Roo.Failed)
		    {
                if (FailedTime == TimeSpan.Zero)
		            FailedTime = gameTime.TotalGameTime;
            }
            else
            {
		        // While Roo is ahead of baseX, it steps back by one at most every 50 ms and is
		        // then clamped so it never goes behind baseX.
		        if (_Roo.X > baseX)
		        {
		            var sincemove = gameTime.TotalGameTime - movebackTime;
		            if (sincemove.TotalMilliseconds > 50)
		            {
		                movebackTime = gameTime.TotalGameTime;
                        _Roo.MoveBackABit(1);
		            }
                    

                    if (_Roo.X < baseX)
                        _Roo.X = baseX;
                }


                // Between seconds 1 and 2 the speed is held at 4 and DiffStart keeps resetting.
                // After that, each gap of more than 4 s adds 1: about 5 at 6 s, 11 at 30 s
                // (sprint, difficulty 2) and 21 at 70 s (flat out, difficulty 3). The ramp does
                // not run while Roo has failed, so DiffStart keeps its old value and the first
                // step after resurrection can come sooner.
                if ((gameTime.TotalGameTime - LevelStart).TotalSeconds >= 1)
                {
                    if ((gameTime.TotalGameTime - LevelStart).TotalSeconds < 2)
                    {
                        lvlspeed = 4;
                        DiffStart = gameTime.TotalGameTime;
                    }
                    else
                    {
                        if ((gameTime.TotalGameTime - DiffStart).TotalSeconds > 4)
                        {
                            lvlspeed++;
                            DiffStart = gameTime.TotalGameTime;
                            if (lvlspeed > 10 && !_Roo.Sprint)
                            {
                                _Roo.Sprint = true;
                                _level.SetDifficulty(2);
                            }
                            if (lvlspeed > 20 && _Roo.Sprint)
                            {
                                _Roo.FlatOut = true;
                                _level.SetDifficulty(3);
                            }
                        }
                    }
                }
            }

		    // More than two seconds after a failure, Roo is resurrected at the resurrection point.
		    // If Resurrect returns false, GameOver is given the distance. If it succeeds,
		    // FailedTime is cleared and the roo sound plays.
		    if (FailedTime != TimeSpan.Zero)
		        if ((gameTime.TotalGameTime - FailedTime).TotalSeconds > 2)
			        if (!_Roo.Resurrect((int)ResurrectionPoint.X, (int)ResurrectionPoint.Y))
                    {
                        var go = new GameOver(Game, _level.Distance);
			            Game.SwitchState(go);
			            return;
			        }
			        else
			        {
			            FailedTime = TimeSpan.Zero;
                        Game.PlaySound(RooSound);
                    }
		}

		public override void Draw (GameTime gameTime)
		{
            var offsetX = Game.GameDevice.ScreenOffsetX;
            var offsetY = Game.GameDevice.ScreenOffsetY;
            Game.GameDevice.UseTextureScale = true;
            var viewport = Game.GraphicsDevice.Viewport.Bounds;
            _level.Draw(gameTime);

            // Roo gets its own SpriteBatch pair, and the instructions are drawn outside it through
            // the skeleton renderer.
            Game.SpriteBatch.Begin();
            _Roo.Draw(gameTime);
		    Game.SpriteBatch.End();
		    
            if (showInstructions)
                instructions.Draw(gameTime);

            //Make the distance appear properly
		    var dist = string.Format("Distance: {0}", _level.Distance);
            
            Game.SpriteBatch.Begin();
		    if (_Roo.Roos > 0)
            {
                // Each life icon is drawn at half its source size, scaled, and 30 unscaled pixels
                // right of the previous one. For example, at Scale 1 with three lives, x is
                // offsetX plus 50, 80 and 110.
                for (var i = 0; i < _Roo.Roos; i++)
                    Game.SpriteRenderer.Draw(Lives, new Rectangle(offsetX + (int)(50f * Game.GameDevice.Scale + 30 * i), offsetY + (int)(50f * Game.GameDevice.Scale), (int)((Lives.SourceRectangle.Width / 2) * Game.GameDevice.Scale), (int)((Lives.SourceRectangle.Height / 2) * Game.GameDevice.Scale)), null, 0.0f, 1.0f, SpriteEffects.None);
            }

            // x is center + center/2 - 50*Scale. For a 1280-wide viewport at Scale 1, that is 640
            // + 320 - 50 = 910.
            Game.SpriteBatch.DrawStringAt(Game.GameFont, dist, Game, Color.Black, viewport.Center.X + viewport.Center.X / 2 - (int)(50 * Game.GameDevice.Scale), (int)(8f * Game.GameDevice.Scale) + offsetY, 0.0f, 1.2f, true, 2);
            Game.SpriteBatch.End();
		}

		/// <summary>
		/// Pause is pushed with PushState, while game over uses SwitchState.
		/// </summary>
		public override void Pause()
		{
			var paused = new Pause(Game);
			Game.PushState(paused);
		}
	}
}
