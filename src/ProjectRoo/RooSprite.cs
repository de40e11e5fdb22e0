/*
 * Drives the player kangaroo sprite each frame: it moves it by its velocities, applies gravity and
 * deceleration, and pushes it up out of the ground when it sinks in. It then checks small probe
 * rectangles against the level to decide between face plants, wall hits, free fall, cactus bounces
 * and perfect landings. These outcomes pick the Spine animation and sounds and award achievements.
 * Jump must be called repeatedly to hold the upward push, and Resurrect spends a life to clear the
 * failed state. Animation events call back into AnimationEvent to play sounds and shift running
 * gears.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace ProjectRoo
{
	public class RooSprite : BaseSprite
	{
		public bool Failed{
			get{return this.failed;}
		}

		public int Roos{
			get{ return this._Roos; }
		}

		/// <summary>
		/// Returns false without changes when no lives remain. Otherwise it takes one life,
		/// relaunches with a fixed velocity of 50 across and 30 up (not scaled), and clears failed
		/// so Update checks hazards again.
		/// </summary>
		public bool Resurrect(int X,int Y)
		{
			if (this._Roos <= 0)
				return false;

			this._Roos--;
			this._velocityX = 50;
			this._velocityY = 30;
			this.SetXY(X,Y);
			this.failed = false;
			this.JumpStart ();
			return true;
		}

		public bool Sprint
		{
			get{ return this.sprint; }
			set{ 
				if (this.sprint != value) {
					this.sprint = value;
				}
			}
		}

		public bool FlatOut
		{
			get{ return this.flatout; }
			set{ 
				if (this.flatout != value) {
					this.flatout = value;
				}
			}
		}
		/// <summary>
		/// Positive _velocityY moves the sprite up, because Update subtracts it from Y.
		/// </summary>
		private int _velocityX;
		private int _velocityY;
		private bool _jumpingUp;
		private bool _canJump;
		private int _jumpCount;
		/// <summary>
		/// Lives: Resurrect spends them and each rewarded perfect landing adds one.
		/// </summary>
		private int _Roos;
		private int perfectLandingCount;
		private string hopAnimation = "hop";
		private string playingAnimation = "";
		private int rooWidth;
		private int rooHeight;
		private int Xoffset;
		private int Yoffset;
		private bool failed;
		private bool sprint;
		private bool flatout;
		private bool PerfectLandingPlayable;
		private bool GoRooGoPlayed;
		private bool ComeOnRooPlayed;

		private Rectangle _floorTest;
		private Rectangle _tripTest;
		private Rectangle _perfectTest;
		private Rectangle _wallTest;
		private Rectangle _rooBody;
		private SoundEffect ouchSound;
		private SoundEffect jumpSound;
		private SoundEffect thudSound;
		private SoundEffect hopSound;
		private SoundEffect cactusOuchSound;
		private SoundEffect fallSound;
		private SoundEffect perfectSound;
		private SoundEffect GoRooGo;
		private SoundEffect ComeOnRoo;
		private LevelData _theLevel;

		private float  scale;
		private int rectHeight; 
		private int wall;
		private float flooroffset;

		private Texture2D rectTex;

		/// <summary>
		/// All sizes scale with GameDevice.Scale. At scale 1 the body is 64×120 with offsets (-31,
		/// -128) from X and Y. The probe X and Y set here are replaced on the first SetXY, and only
		/// their widths and heights are kept.
		/// </summary>
		public RooSprite (RooGame baseGame, LevelData theLevel) : base(baseGame)
		{
			rooWidth = (int)(64f * Game.GameDevice.Scale);
			rooHeight = (int)(120f * Game.GameDevice.Scale);
			Xoffset = (int)(-31f * Game.GameDevice.Scale);
			Yoffset = (int)(-128f * Game.GameDevice.Scale);
			scale = 0.25f * Game.GameDevice.Scale;
			rectHeight = (int)(12f * Game.GameDevice.Scale);
			wall = (int)(64f * Game.GameDevice.Scale);
			flooroffset = 32f * Game.GameDevice.Scale;

			this._theLevel = theLevel;
			// Floor probe under the feet. At scale 1 it is 32 wide (64 - 32) and 12 high.
			this._floorTest = new Rectangle(this.Xoffset,this.Yoffset+this.rooHeight+2, (int)(this.rooWidth-this.flooroffset), this.rectHeight);
			this._tripTest = new Rectangle(this.Xoffset + rooWidth, this.Yoffset +rooHeight-this.rectHeight, rectHeight,rectHeight);
			this._wallTest = new Rectangle(this.Xoffset + rooWidth, this.Yoffset, rectHeight, wall);
			this._rooBody = new Rectangle (this.Xoffset, this.Yoffset, this.rooWidth/2, this.rooHeight);
			// The perfect-landing probe sits below the floor probe.
			this._perfectTest = new Rectangle (this.Xoffset, this.Yoffset + this.rooHeight + rectHeight, rectHeight, rectHeight);


		}
		/// <summary>
		/// Idle runs last, after the "roo" content is loaded with the sprite scale.
		/// </summary>
		public override void LoadContent ()
		{
			this.LoadContent ("roo",scale);

			this.ouchSound = Game.Content.Load<SoundEffect> ("owch");
			this.jumpSound = Game.Content.Load<SoundEffect> ("jump2");
			this.thudSound = Game.Content.Load<SoundEffect> ("thud2");
			this.hopSound = Game.Content.Load<SoundEffect> ("hop");
			this.fallSound = Game.Content.Load<SoundEffect> ("woooahh");
			this.perfectSound = Game.Content.Load<SoundEffect> ("yeah");
			this.cactusOuchSound = Game.Content.Load<SoundEffect> ("cactusow");
			this.GoRooGo = Game.Content.Load<SoundEffect> ("goroogo");
			this.ComeOnRoo = Game.Content.Load<SoundEffect> ("comeonroo");
			this.rectTex = Game.Content.Load<Texture2D> ("rectangle");
			this.Idle ();
		}

		/// <summary>
		/// Frame order matters: move first, then apply gravity, then fix any sinking, then
		/// decelerate, and only after that test hazards and pick animations.
		/// </summary>
		public override void Update (GameTime gameTime)
		{
			// Cleared each frame; only a "hopped" animation event raised during base.Update sets
			// it again.
			this._canJump = false;
			base.Update (gameTime);

			this.SetXY (this.X + this._velocityX, this.Y - this._velocityY);

			this._velocityY -= (int)(2 * Game.GameDevice.Scale); // gravity acceleration

			// Landing can leave the body inside the ground; the upward push (64 pixels at scale 1)
			// runs after the move so hazard tests below see the corrected position.
			if (this.isRooSinking () == true) {
				this._velocityY = 0;
				this.StopRooSinking ((int)(64 * Game.GameDevice.Scale));
			}
				

			// Only forward speed decays. The negative speed set on failure keeps its value.
			if (_velocityX > 0) {
				this._velocityX -= (int)(2 * Game.GameDevice.Scale); /*decelearation*/
				if (_velocityX < 0) {
					this._velocityX = 0;
				}
			}

			// Once failed is set, none of the checks or animation choices below run until
			// Resurrect clears it. Each check also tests failed, so only the first matching
			// failure applies in a frame.
			if (this.failed == false) {

				if (this.isTrip () == true && this.isWall () == false && this.isOnGround() == true) { // this is actually a face plant not a trip
					WallHit ();
					Game.AwardAchievement (RooGame.FacePlant);
					this._velocityX = -this._theLevel.XSpeed;

					this.failed = true;
				}
				if (this.failed == false && this.isTrip () == true && this.isWall () == false && this.isOnGround() == false) { // this is actually a face plant not a trip
					WallHitOnFloor ();

					Game.AwardAchievement (RooGame.FacePlant);

					this._velocityX = -this._theLevel.XSpeed;

					this.failed = true;
				}
				// A wall hit in mid-air plays the fall sound only when already dropping faster
				// than 5 × scale.
				if (this.failed == false && this.isWall () == true && this.isOnGround () == false) { //you are hitting the wall mid air

					this.FacePlant ();

					Game.AwardAchievement (RooGame.FacePlant);
					this.failed = true;

					if (this._velocityY < -5 * Game.GameDevice.Scale) {
						Game.PlaySound (this.fallSound);
					}

					this._velocityX = -this._theLevel.XSpeed;
				}
				if (this.failed == false && this.isWall () == true && this.isOnGround () == true) { //you are hitting the wall while on the ground
					this.FacePlant ();

					this._velocityX = -this._theLevel.XSpeed;

					this.failed = true;
				}

				// Falling faster than 80 × scale downward while nothing is under the feet counts
				// as a failure.
				if (this.failed == false && this.isOnGround () == false && this._velocityY < -80 * Game.GameDevice.Scale) { // roo is in free fall
					this.failed = true;
					Game.PlaySound (this.fallSound);

					FallScared(); // play the animation

				}
					
				if (this._theLevel.BlocksPassed == 5) {
					Game.AwardAchievement(RooGame.FirstHurdles);
				}
					
				// In the air the animation follows vertical speed: 1..4 gives jump_mid, below -1
				// gives jump_end, and below -40 ends with fall, which overrides jump_end in the
				// same frame.
				if (this.isOnGround () == false) { 

					if (this._velocityY > 0 && this._velocityY < 5) {
						JumpMid ();
					}

					if(this._velocityY<-1){
						JumpEnd();

					}
						
					if(this._velocityY <-40)
					{
						FallScared();
					}

				} else { // when on the ground

					if (this.isTrip () == false) { // no tripped by obstacle, in other words you are good

						// A perfect landing is the floor probe touching while the probe behind and
						// below finds nothing, read here as landing at an edge.
						if (this.isPerfectLanding () == true && !this.isOnCactus()) {
							// Set by Jump at take-off and cleared once a perfect landing is seen,
							// so one jump gives at most one sound and one extra life.
							if (this.PerfectLandingPlayable) {
								Game.PlaySound (this.perfectSound);

								perfectLandingCount++;
								this._Roos++; //give extra life

								if (perfectLandingCount == 1) {
									Game.AwardAchievement (RooGame.PerfectLanding);
								}
								if (perfectLandingCount == 20) {
									Game.AwardAchievement (RooGame.LivingontheEdge);
								}
							}
							this.PerfectLandingPlayable = false;
						}

						if (this.isOnCactus () == true) {

							Game.PlaySound (this.cactusOuchSound);
							Game.AwardAchievement (RooGame.Ouch);
							// The cactus throws the roo back up (20 across, 30 up at scale 1)
							// instead of letting it run.
							this.JumpCactus ();

							this._velocityX = (int)(20 * Game.GameDevice.Scale);
							this._velocityY = (int)(30 * Game.GameDevice.Scale);

						} else {
							if (this._theLevel.XSpeed == 0) {
								this.Idle ();
							} else {
								this.Run ();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Every probe follows the sprite. Anything that changes X or Y without this method leaves
		/// the probes at the old position.
		/// </summary>
		public override void SetXY (int x, int y)
		{
			base.SetXY (x, y);
			// At scale 1 the floor probe starts at X-19 and spans Y-8..Y+4. The perfect probe
			// spans X-43..X-31 and Y+4..Y+16. The trip probe starts at (X+33, Y-20), and the wall
			// probe starts at (X+33, Y-128) and is 64 high.
			this._floorTest.X = this.X + this.Xoffset + this.rectHeight;
			this._floorTest.Y = this.Y + this.Yoffset + this.rooHeight;
			this._tripTest.X = this.X + this.Xoffset+this.rooWidth;
			this._tripTest.Y = this.Y + this.Yoffset + this.rooHeight - this.rectHeight;
			this._perfectTest.X = this.X + this.Xoffset - this.rectHeight;
			this._perfectTest.Y = this.Y + this.Yoffset + this.rooHeight+this.rectHeight;
			this._wallTest.X = this.X + this.Xoffset + rooWidth;
			this._wallTest.Y = this.Y + this.Yoffset;
			this._rooBody.X = this.X + this.Xoffset;
			this._rooBody.Y = this.Y + this.Yoffset;
		}

		/// <summary>
		/// Raises the sprite one pixel at a time from where it started and stops at the first
		/// height where the body is clear. If it never clears, it stays moveby-1 pixels up.
		/// </summary>
		private void StopRooSinking(int moveby)
		{
			int posX = this.X;
			int posY = this.Y;
			for (int i = 0;i < moveby;i++) {
				SetXY (posX,posY-i);

				if (isRooSinking () == false)
					return; // overlap fixed
			}
		}

		/// <summary>
		/// Writes X directly, so the probes keep their old place until the next SetXY in Update.
		/// </summary>
		public void MoveBackABit(float by)
		{
			this.X = (int)(this.X - by * Game.GameDevice.Scale);
		}
		public void JumpRelease ()
		{
			this._jumpingUp = false;
		}

		/// <summary>
		/// Take-off only starts on the ground while not already rising. Each later call holds
		/// upward speed at 20 × scale, for at most 16 calls, unless JumpRelease ends it first.
		/// </summary>
		public void Jump ()
		{
			if (this.failed == false) {
				if (this.isOnGround () == true && this._jumpingUp == false) {
					this._jumpCount = 0;
					this._jumpingUp = true;
					this.PerfectLandingPlayable = true;
					this.JumpStart ();
				}
				if (this._jumpingUp) {
					this._jumpCount++;
					this._velocityY = (int)(20 * Game.GameDevice.Scale);
				}
				// The 16th call still sets the velocity and then ends the rise.
				if (this._jumpCount > 15) {
					this._jumpingUp = false;
				}
				if (this._jumpingUp == false) {
					Game.HaltSound (this.jumpSound);
				}
			}
		}

		public override void Draw (GameTime gameTime)
		{
			base.Draw (gameTime);
		}

		/// <summary>
		/// Each probe test passes a rectangle to the level's checkRect with an empty name. The
		/// cactus test passes "cactus" with the floor probe instead.
		/// </summary>
		private bool isRooSinking()
		{
			return this._theLevel.checkRect (this._rooBody, "");
		}

		private bool isOnGround()
		{
			return this._theLevel.checkRect (this._floorTest,"");
		}

		private bool isPerfectLanding()
		{
			return this._theLevel.checkRect (this._perfectTest, "") == false && this.isOnGround () == true;
		}

		private bool isOnCactus()
		{
			return this._theLevel.checkRect (this._floorTest, "cactus");
		}

		private bool isTrip()
		{
			return this._theLevel.checkRect (this._tripTest, "");
		}

		private bool isWall(){
			return this._theLevel.checkRect (this._wallTest, "");
		}

		/// <summary>
		/// Every animation helper returns early when its animation is already playing, so calling
		/// it every frame does not restart it. Otherwise it stops the current track and records the
		/// new name. Only the hop gear and idle loop.
		/// </summary>
		private void Run()
		{
			// hopAnimation holds the current running gear (hop, sprint or flatout), so Run replays
			// whichever gear is active.
			if(this.playingAnimation.Equals(this.hopAnimation)){
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation (this.hopAnimation, true, null, this.AnimationEvent);
			this.playingAnimation = this.hopAnimation;
		}

		private void Idle()
		{
			if(this.playingAnimation.Equals("idle")){
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("idle", true, null, this.AnimationEvent);
			this.playingAnimation = "idle";
		}

		private void JumpStart()
		{
			if (this.playingAnimation.Equals("jump_start")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("jump_start", false, null, this.AnimationEvent);
			this.playingAnimation = "jump_start";
		}

		private void JumpCactus()
		{
			if (this.playingAnimation.Equals("jump_start_cactus")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("jump_start_cactus", false, null, this.AnimationEvent);
			this.playingAnimation = "jump_start_cactus";

		}

		private void JumpMid()
		{

			if (this.playingAnimation.Equals("jump_mid")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("jump_mid", false, null, this.AnimationEvent);
			this.playingAnimation = "jump_mid";


		}

		private void JumpEnd()
		{
			if (this.playingAnimation.Equals("jump_end")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("jump_end", false, null, this.AnimationEvent);
			this.playingAnimation = "jump_end";
		}

		private void FallScared()
		{
			if (this.playingAnimation.Equals("fall")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("fall", false, null, this.AnimationEvent);
			this.playingAnimation = "fall";
		}

		private void FacePlant()
		{
			if (this.playingAnimation.Equals("faceplant")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("faceplant", false, null, this.AnimationEvent);
			this.playingAnimation = "faceplant";
		}

		private void WallHitOnFloor()
		{
			if (this.playingAnimation.Equals("cornerhit")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("cornerhit", false, null, this.AnimationEvent);
			this.playingAnimation = "cornerhit";
		}

		private void WallFall()
		{
			if (this.playingAnimation.Equals("wallfall")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("wallfall", false, null, this.AnimationEvent);
			this.playingAnimation = "wallfall";
		}

		private void WallHit()
		{
			if (this.playingAnimation.Equals("wallhit")) {
				return;
			}

			this.StopAnimaton (this.playingAnimation);
			this.RunAnimation ("wallhit", false, null, this.AnimationEvent);
			this.playingAnimation = "wallhit";
		}

		/// <summary>
		/// Fired by Spine events from the running animation.
		/// </summary>
		private void AnimationEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{

			switch (e.Data.Name) {
			case "hopped":
				// Lets _canJump be true for the rest of the frame in which the hop happened.
				this._canJump = true;

				Game.PlaySound (this.hopSound);
				if (this.failed == false) {
							
					// Gears move up only on a hop event. If both sprint and flatout are set, hop
					// goes to sprint and then to flatout in the same event, because the first Run
					// makes sprint the playing animation. Nothing in this class sets hopAnimation
					// back to hop.
					if (this.sprint == true && this.playingAnimation == "hop") {
						this.StopAnimaton ("hop");
						this.hopAnimation = "sprint";

						// The GoRooGo line and the ChangeGears award happen once per sprite; the
						// flag is never cleared.
						if (this.GoRooGoPlayed == false) {
							this.GoRooGoPlayed = true;
							Game.PlaySound (this.GoRooGo);
							Game.AwardAchievement (RooGame.ChangeGears);
						}

						this.Run ();
					}

					if (this.flatout == true && this.playingAnimation == "sprint") {
						this.StopAnimaton ("sprint");
						this.hopAnimation = "flatout";
						if (this.ComeOnRooPlayed == false) {
							this.ComeOnRooPlayed = true;
							Game.PlaySound (this.ComeOnRoo);
						}
						this.Run ();
					}
				}
				break;
			case "jump":
				Game.PlaySound (this.jumpSound);
				break;
			case "hitface":
				Game.PlaySound (this.thudSound);
				break;
			case "tripped":
				Game.PlaySound (this.thudSound);
				break;
			case "hitground":
				Game.PlaySound (this.thudSound);
				break;
			}

		}

	}
}
