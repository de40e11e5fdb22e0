using System;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using System.Linq;

namespace ProjectRoo
{

    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class RooGame : Game
    {
        private const int wobblePercent = 2;

        //General
        public int WobbleX
        {
            get
            {
                return GraphicsDevice.Viewport.Width * wobblePercent / 100;
            }
        }
        public int WobbleY
        {
            get
            {
                return GraphicsDevice.Viewport.Height * wobblePercent / 100;
            }
        }
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Spine.SkeletonMeshRenderer skelly;
        private SpriteRender spriteRenderer;
        private SpriteSheetLoader loader;
        private Texture2D title;
		private IAchievements achievements = null;
		
		public KeyboardState RooKeys{
			get {
				return _keys;
			}
		}
		public GamePadState RooPad{
			get {
				return _gamepad;
			}
		}
		public MouseState RooMouse{
			get {
				return _mouse;
			}
		}
		public TouchCollection TouchState{
			get {
				return _touchState;
			}
		}
		public SpriteFont GameFont{
			get { return _GameFont;}
		}
		public Random Random{
			get { return _Random;}
		}
		
		public SpriteBatch SpriteBatch {
			get{ return spriteBatch;}
		}
		
		public SpriteRender SpriteRenderer {
			get{ return spriteRenderer;}
		}
		
		public SpriteSheetLoader Loader {
			get { return loader; }
		}
		
		public Spine.SkeletonMeshRenderer SkeletonRenderer {
			get { return skelly; }
		}

        //Debugging
        public FrameCounter FrameCounter
        {
            get { return _frameCounter; }
        }

		public GameDevice GameDevice {
			get{ return gamedevice;}
		}
		
		public float LargeButton {
			get{ return this.GameDevice.Scale * 1.5f;}
		}
		public float SmallButton {
			get{ return this.GameDevice.Scale * 0.6f;}
		}
		public float MediumButton {
			get{ return this.GameDevice.Scale;}
		}
        #region Achievements
        public static readonly String FirstHurdles = "FirstHurdles";
        public static readonly String ChangeGears = "ChangeGears";
        public static readonly String FacePlant = "Whythelongface?";
        public static readonly String PerfectLanding = "PerfectLanding";
        public static readonly String LivingontheEdge = "LivingontheEdge";
        public static readonly String Ouch = "Ouch";

        #endregion
		
        public RooGame()
        {
            States = new Stack<State>();
            _Random = new Random();
            _frameCounter = new FrameCounter();
			//set volume at 80%
			musicVolume = 0.8f;
			soundOn = true;
			musicOn = true;
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.IsFullScreen = true;
            // If the game is deactivated let it know that it should pause
            Deactivated += delegate(object sender, EventArgs e) { this.Pause(); }; ;

            // If we are coming back into focus let us know we don't save the current
            // value of the current song because the user might have turned off
            // background music since we were last running
            this.Activated += delegate(object sender, EventArgs e) { return; };

			
			awarded = new List<string>();
			
        }


        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
			gamedevice = new GameDevice(graphics);
			achievements = Services.GetService<IAchievements>();
			
			loader = new SpriteSheetLoader(Content, gamedevice);

            // Start the game with the splash screen state
            Splash splashState = new Splash(this);
            PushState(splashState);
			
			skelly = new Spine.SkeletonMeshRenderer(base.GraphicsDevice);
			skelly.PremultipliedAlpha = true;
			
			soundOn = Boolean.Parse(GetSetting("sound",Boolean.TrueString));
			musicOn = Boolean.Parse(GetSetting("music",Boolean.TrueString));

			if (achievements != null)
			{
				achievements.Initialize();
			}
        }
		public void AwardAchievement(string AchievementCode) {
			if (awarded.Where(e => e.Equals(AchievementCode)).Any() == false) {
				if (achievements != null) {
					achievements.Award(AchievementCode);
				}
				awarded.Add(AchievementCode);
			}
		}
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            spriteRenderer = new SpriteRender(spriteBatch);
			_GameFont = Content.Load<SpriteFont>("GameFont");
			title = Content.Load<Texture2D>("splash");
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
			_keys = Keyboard.GetState();
			_mouse = Mouse.GetState();
			_gamepad = GamePad.GetState(PlayerIndex.One);
			_touchState = TouchPanel.GetState();
			if (CurrentState != null) {
				if (CurrentState.StateTime == TimeSpan.Zero) {
					CurrentState.StateTime = gameTime.TotalGameTime;
				}
	            CurrentState.Update(gameTime);
			} 
            base.Update(gameTime);
        }
		
		/// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
			//update the screen
			if (CurrentState != null) {
				if (!CurrentState.ExclusiveDraw)
				{
					foreach (State state in States.Reverse())
					{
						if (CurrentState != state && state.AlwaysDraw) {
							state.Draw(gameTime);
						}
					}
				}
				CurrentState.Draw(gameTime);
			}
			else {
				SpriteBatch.Begin();
				spriteBatch.Draw(title, null, GraphicsDevice.Viewport.Bounds, null, null, 0, null, null);
				SpriteBatch.End();
			}
            base.Draw(gameTime);
        }

        #region State Functions

        // This function pushes a new game state on the current stack and performs
        // some generic setup for that state
        public void PushState(State newState)
        {
            // Set whether or not the mouse is visible at this point
            this.IsMouseVisible = newState.ShowMouse;

            // Reset state time
            newState.StateTime = TimeSpan.Zero;

            // Push the state onto the stack and refresh our reference
            States.Push(newState);
            CurrentState = States.Peek();
			CurrentState.LoadContent();
        }

        // This function should switch to a new state by popping the current state
        // and then pushing the new state
        public void SwitchState(State newState)
        {
            PopState();
			PushState(newState);
        }

        // This function should pop off the state passed to it and then make sure
        // that the state's UnloadContent function is called and it's properly cleaned
        // up
        public void PopState()
        {
            if (States.Count > 0) {
				CurrentState = States.Pop();
				CurrentState.UnloadContent();
				CurrentState.Dispose();
				CurrentState = null;
				if (States.Count > 0) {
					CurrentState = States.Peek();
					CurrentState.StateTime = TimeSpan.Zero;
				}
			}
        }
		

		public static Dictionary<String,String> Settings = null;

		public void SaveSetting(String setting, String value) {
			if (Settings == null) {
				Settings = LoadSettings();
			}
			Settings[setting] = value;
			using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null))
			{


				FileMode filemode = FileMode.CreateNew;
				if (isolatedStorageFile.GetFileNames("Settings.dat").Length > 0)
				{
					filemode = FileMode.Open;
				}
				using (IsolatedStorageFileStream isolatedStorageFileStream =
                    new IsolatedStorageFileStream("Settings.dat", filemode , isolatedStorageFile))
				using (BinaryWriter writer = new BinaryWriter(isolatedStorageFileStream))
				{
					writer.Write(Settings.Count);
					foreach (KeyValuePair<String,String> entry in Settings)
					{
						writer.Write(entry.Key);
						writer.Write(entry.Value ?? String.Empty);
					}
				}
			}
		}


		public Dictionary<String,String> LoadSettings()
		{
			// Open the file
			  using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null))
			  {

				if (isolatedStorageFile.GetFileNames("Settings.dat").Length == 0)
				{
					return new Dictionary<String,String>();
				}

				using (IsolatedStorageFileStream isolatedStorageFileStream =
                    new IsolatedStorageFileStream("Settings.dat", FileMode.Open, isolatedStorageFile))
				using (BinaryReader reader = new BinaryReader(isolatedStorageFileStream))
			  	{
					Dictionary<String,String> loaded = new Dictionary<String,String>();
					try
					{
						int count = reader.ReadInt32();
						for (int i = 0; i < count; i++)
						{
							String key = reader.ReadString();
							loaded[key] = reader.ReadString();
						}
					}
					catch (IOException)
					{
						// Unreadable settings, start over with the defaults
						loaded.Clear();
					}
					catch (FormatException)
					{
						loaded.Clear();
					}
					return loaded;

			  	}

			}

		}
		
		public String GetSetting(String setting, String defaultValue = "") {
			if (Settings == null) {
				Settings = LoadSettings();
			}
			if (Settings.ContainsKey(setting) == false) {
				Settings.Add (setting, defaultValue);
			}
			return Settings[setting];
		}
		
		#endregion
		#region Music and Sounds
		private Boolean soundOn;
		private Boolean musicOn;
		private Song currentMusic;
		//log repeat status of current music
		private Boolean currentRepeat;
		
		public Boolean SoundOn
		{
			get {
				return soundOn;
			}
			set {
				if (soundOn != value) {
					SaveSetting("sound",value.ToString());
				}
				soundOn = value;
			}
		}
		public Boolean MusicOn
		{
			get {
				return musicOn;
			}
			set {
				if (musicOn != value) {
					SaveSetting("music",value.ToString());
					musicOn = value;
					if (musicOn == false) {
						MediaPlayer.Stop();
					}
					else 
					{
						if (currentMusic != null) {
							PlayMusic(currentMusic, currentRepeat);
						}
					}
				}
			}
		}
		
		public void HaltSound(SoundEffect soundtoHalt) {
			// No Way to turn off Individual Sounds
		}
		public void PlaySound(SoundEffect soundToPlay) {
			if (SoundOn) {
				soundToPlay.Play();
			}
		}
		
		public void PauseMusic()
		{
			MediaPlayer.Pause();
		}
		
		public void ResumeMusic()
		{
			MediaPlayer.Resume();
		}
		
		public void StopMusic()
		{
			MediaPlayer.Stop();
		}
		
		public void PlayMusic(Song music, Boolean repeat)
		{
			//store references to music
			this.currentMusic = music;
			currentRepeat = repeat;
			
			MediaPlayer.Volume = musicVolume;
			if (MusicOn) {
				//play new music if not null
				MediaPlayer.IsRepeating = repeat;
				MediaPlayer.Play( music);
			}
		}
		#endregion
        #region StateManagement

		public void Pause() {
			if (CurrentState != null) {
				if (!(CurrentState is Pause)) {
					CurrentState.Pause ();
				}
			}
		}

		public void Restart() {
			if (CurrentState == null) {
				this.SwitchState(new Menu(this) );
			}			
		}
 	    #endregion
		private KeyboardState _keys;
		private GamePadState _gamepad;
		private MouseState _mouse;
		private Stack<State> States;
		private State CurrentState;
		private Random _Random;
		private FrameCounter _frameCounter;
		private float musicVolume;
		TouchCollection _touchState;
		GameDevice gamedevice;
		private List<String> awarded;
		
		private SpriteFont _GameFont;

		
    }
}
