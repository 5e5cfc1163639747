/*
 * Runs a portrait, vertically scrolling shooter on Android using MonoGame: Update advances timers
 * and, while a level is running, moves shots, enemies, crash animations, the scrolling map, the
 * player and explosions, then reads touch input; Draw renders everything into a fixed 320x480
 * render target and scales that image onto the real screen, with a frame image and ad-related
 * overlays on top. A single integer gamestate acts as the state machine that Update, Draw and
 * checkInput all branch on, and Draw also moves the game between some states. mCanvasWidth and
 * mCanvasHeight are shared by most helpers and are temporarily replaced by the 320x480 logical
 * size, then restored, so the same code can draw and simulate in logical space. Shots, explosions,
 * enemies and animations live in fixed 100-slot pools in which a sentinel value (x == 0, energy <
 * 0 or counter <= 0) marks a slot as free. Settings and the high-score table are read and written
 * as XML files in isolated storage.
 */
#region Using Statements
using System;
using System.IO.IsolatedStorage;
using System.Linq;

using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using MonoBMFont;
using PCLStorage;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.IO;
using Android.App;
using Android;
#endregion
namespace Pacific_Wings
{
	/// <summary>
	/// Holds the whole game in one class. gamestate values as this code uses them: 100 logo
	/// countdown, 0 title, 5 main menu, 9 alternate start menu, 10 options reached from the main
	/// menu, 11 options reached from pause, 3 pause, 2 get-ready, 1 playing, 6 player crashing, 7
	/// continue screen, 4 game over, 8 level finished, 12 trial stop, 13 controller picture, 14
	/// credits.
	/// </summary>
	public class Game1 : Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		Texture2D mSpriteTiles;
		Texture2D mSpritePlayer;
		Texture2D mSpriteEnemy32;
		Texture2D mSpriteEnemy98;
		Texture2D mSpriteShot1;
		Texture2D mSpriteShot2;
		Texture2D mSpriteExplosion;
		Texture2D mSpriteObject;
		Texture2D mSpriteTitle;
		Texture2D mSpriteBackground;
		Texture2D mSpriteBackgroundTall;
		Texture2D mSpriteBackTop;
		Texture2D mSpriteBackMiddle;
		Texture2D mSpriteBackBottom;
		Texture2D mSpritePause;
		Texture2D mSpriteFacebook;
		Texture2D mSpriteTwitter;
		Texture2D mSpriteSelection;
		Texture2D mSpriteController;
		Texture2D mSpriteTransback;
		Texture2D mSpriteEnemy64;
		Texture2D mSpriteEnemy52;
		Texture2D mSpriteEnemyShip;
		Texture2D mSpriteEnemyCannon;
		Texture2D mSpriteButton;
		Texture2D mSpriteEnergybar;
		Texture2D mSpriteEnergybar2;
		Texture2D mSpriteButtonVideo;
		Texture2D mSpriteBubble;
		Texture2D[] mSpriteMenuButtons;
		Texture2D mSpriteSplashscreen;

		BMFont Font1;
		BMFont Font2;
		SoundEffect[] soundEffect;

		/// <summary>
		/// Every game frame is drawn here at the 320x480 logical size first, then scaled onto the
		/// back buffer in Draw.
		/// </summary>
		RenderTarget2D target;

		Song music1;
		Song music2;

		/// <summary>
		/// Timestamp of the previous Update in milliseconds. Update clamps it so that now -
		/// mLastTime never exceeds 100, and most movement helpers read that difference directly.
		/// </summary>
		double mLastTime;
		double now;
		double mLastTimeShot;
		long logoTimer;
		/// <summary>
		/// Countdown in milliseconds, set to 3000 in LoadContent. Update calls playMusic(1) once it
		/// reaches zero and stops counting after it drops below -1.
		/// </summary>
		long soundTimer;
		/// <summary>
		/// Countdown in milliseconds that triggers saveData when it reaches zero. Update keeps
		/// decrementing it while it is not below -1.
		/// </summary>
		long saveRetroDelayTimer;
		double mGameTimer;
		double mAnimationTimer;
		bool mSound;
		bool mMusic;
		Random generator;

		/// <summary>
		/// When true, drawText first draws a darker, offset copy of the text behind the real one.
		/// </summary>
		bool bitmapFont = true;
		/// <summary>
		/// drawText compares the requested color against textColor2 and textColor3 to choose the
		/// matching background color BG2 or BG3. Any other color uses textColorBG1.
		/// </summary>
		Color textColor1 = new Color(222, 255, 248);
		Color textColor2 = new Color(240, 200, 50);
		Color textColor3 = new Color(225, 16, 14);
		Color textColorBG1 = new Color(32, 50, 48);
		Color textColorBG2 = new Color(60, 30, 20);
		Color textColorBG3 = new Color(90, 30, 22);

		int numberOfMenuItems;
		int buttonPressed;
		Rectangle[] rectButton;
		/// <summary>
		/// Oscillates between about -0.03 and +0.03 and is used to pulse the selected menu button
		/// and its label.
		/// </summary>
		float animCounter = 0;
		int animCounterDX = +1;

		int gamestate = 0;
		/// <summary>
		/// The pause menu's resume entry returns to this state unless it is 0, in which case it
		/// goes to the get-ready state 2 and resets this field to 0.
		/// </summary>
		int oldgamestate = 0;

		/// <summary>
		/// Box corners recorded by showMenu2 in logical coordinates.
		/// </summary>
		int infoX1;
		int infoX2;
		int infoY1;
		int infoY2;

		int mCanvasWidth;
		int mCanvasHeight;
		string[] stringMenuEntries;

		int lives;

		public sprite player;
		int mLevel;
		/// <summary>
		/// Logical playfield size. Simulation, collision and drawing all work in these units, and
		/// only the final blit is scaled.
		/// </summary>
		const int tubeWidth = 320;
		const int tubeHeight = 480;
		/// <summary>
		/// Screen rectangle that the logical image is stretched into. It is recomputed every Draw,
		/// and getTouchX and getTouchY invert it to map finger positions back to logical
		/// coordinates.
		/// </summary>
		Rectangle rectScreen = new Rectangle();
		/// <summary>
		/// Size of one map tile in pixels. It also serves as the frame size of several sprite
		/// sheets and as the spawn column width.
		/// </summary>
		const int tileWidth = 32;
		/// <summary>
		/// Pause button area in logical coordinates, set by drawScreenInfo and hit-tested by
		/// checkInput.
		/// </summary>
		Rectangle rectPause;
		/// <summary>
		/// Scroll position in pixels inside the level map. It starts near the bottom of the map and
		/// decreases while playing, and the level ends once it falls below 64.
		/// </summary>
		float offsetY;
		/// <summary>
		/// Scroll threshold. Whenever offsetY drops below it, enemyAI spawns the enemies of the map
		/// row at offsetY and moves the threshold one tile further on.
		/// </summary>
		float offsetEnemyY;
		/// <summary>
		/// Fractional part of the scroll inside the current tile, used to shift the drawn tile rows
		/// smoothly.
		/// </summary>
		float offsetGamefield;
		String messageText;

		/// <summary>
		/// Tile numbers indexed [column, row]. Each value is 1-based into the tile sheet, so 1 is
		/// its first tile.
		/// </summary>
		int[,] gameField;
		/// <summary>
		/// Enemy spawn codes indexed [column, row]. Zero means nothing spawns; other values are
		/// normalized by nextLevel.
		/// </summary>
		int[,] enemyField;

		int playerWidth;
		int playerHeight;
		int enemy32Width;
		int enemy32Height;
		int enemy98Width;
		int enemy98Height;
		int enemy52Width;
		int enemy52Height;
		int enemy64Width;
		int enemy64Height;
		int enemyShipWidth;
		int enemyShipHeight;
		int objectWidth;
		int objectHeight;
		int shot1Width;
		int shot1Height;
		int shot2Width;
		int shot2Height;
		int explosionWidth;
		int explosionHeight;

		float scaleFactor;
		long points;
		/// <summary>
		/// Enemy pool. A slot with energy below zero is free for newEnemy, and each hit decrements
		/// energy.
		/// </summary>
		sprite[] enemy;
		/// <summary>
		/// Crash animation pool. A slot whose counter is zero or below can be reused by
		/// NewAnimation.
		/// </summary>
		sprite[] animation;
		/// <summary>
		/// X of the falling power-up pickup. Zero means no pickup exists.
		/// </summary>
		float objectX;
		float objectY;
		int objectType;
		/// <summary>
		/// Explosion pool. x == 0 marks a free slot, and y is stored in level coordinates, that is,
		/// with offsetY added.
		/// </summary>
		sprite[] explosions;
		/// <summary>
		/// Shot pool. x == 0 marks a free slot; type 0 is the player's straight shot, 1 an enemy
		/// shot and 2 the player's diagonal shot.
		/// </summary>
		sprite[] shots;
		int levelHeight;
		int mapWidth;
		int mapHeight;
		/// <summary>
		/// Flat, row-major map data filled by loadLevelData, read ten values per row.
		/// </summary>
		int[] levelData;
		int[] enemyData;

		PlayerIndex controllingPlayer;
		bool controllerSet;
		HighScoreData hiscore_normal;

		int showHighscoreDialog;

		AsyncCallback SIPcbk;
		AsyncCallback MSGcbk;
		bool inputProcessed;
		string textMessage;

		string lastHighscoreName;

		/// <summary>
		/// Time at which the current centre-screen message was set. Zero means no message, and
		/// drawScreenInfo clears it after 3000 ms.
		/// </summary>
		double messageTimer;
		/// <summary>
		/// Milliseconds left until the player's automatic fire. It is reset to 300 after each
		/// volley.
		/// </summary>
		double shootTimer;

		/// <summary>
		/// Menu index under the last tap, or 99 for none. checkInput resets it on every call and
		/// drawMenu enlarges the matching button.
		/// </summary>
		int menuSelected;
		public bool gfxRetro;
		/// <summary>
		/// Last target derived from touch input, kept so that repeated identical positions do not
		/// reset the steering.
		/// </summary>
		int oldTargetX;
		int oldTargetY;
		/// <summary>
		/// True when height/width exceeds 1.5. Scale factors are then based on width instead of
		/// height.
		/// </summary>
		bool tallDisplay;

		int timesRun;
		bool alreadyRated;

		GamePadState lastState;
		/// <summary>
		/// Tells movePlayer that a fresh target arrived, so the arrival check is skipped for one
		/// step and the direction is recomputed.
		/// </summary>
		bool playerNewPosition = false;
		/// <summary>
		/// Plane and finger positions captured at touch-down; in control mode 0 the plane follows
		/// the finger's offset from this point.
		/// </summary>
		Vector2 zeroPositionPlane;
		Vector2 zeroPositionTouch;
		/// <summary>
		/// Video button and speech bubble of the continue screen. They are in real screen
		/// coordinates because they are drawn after the logical image has been scaled.
		/// </summary>
		Rectangle rectVideo;
		Rectangle rectBubble;
		IAsyncResult KeyboardResult;
		/// <summary>
		/// 0 means the plane moves relative to the finger's drag; 1 means it flies toward the
		/// finger's position.
		/// </summary>
		int controlMode;
		
		/// <summary>
		/// Must be assigned before Initialize runs, because Initialize and the high-score dialog
		/// use it.
		/// </summary>
		public AndroidGameActivity mainActivity;
		Android.Content.Res.Resources loader;

		/// <summary>
		/// Sets up a full-screen, portrait-only device and keeps the back buffer sized to the
		/// window.
		/// </summary>
		public Game1 ()
		{
			graphics = new GraphicsDeviceManager (this);
			Content.RootDirectory = "Content";
			graphics.IsFullScreen = true;
			graphics.SupportedOrientations = DisplayOrientation.Portrait;
			Window.ClientSizeChanged += new EventHandler<EventArgs>(Window_ClientSizeChanged);
		}

		/// <summary>
		/// Resizes the back buffer to the window and recomputes the canvas size and UI scale. For
		/// example, on 1080x1920 the ratio is 1.78 &gt; 1.5, so the display is tall and scaleFactor
		/// = 1080/700 ≈ 1.54; on 2048x1536 in portrait (width 1536, height 2048) the ratio is 1.33,
		/// so scaleFactor = 2048/1080 ≈ 1.90.
		/// </summary>
		void Window_ClientSizeChanged(object sender, EventArgs e)
		{
			graphics.PreferredBackBufferWidth = Window.ClientBounds.Width;
			graphics.PreferredBackBufferHeight = Window.ClientBounds.Height;
			graphics.ApplyChanges();
			mCanvasWidth = graphics.GraphicsDevice.Viewport.Width;
			mCanvasHeight = graphics.GraphicsDevice.Viewport.Height;
			if((float)mCanvasHeight / (float)mCanvasWidth > 1.5f)
			{
				tallDisplay = true;
			}
			else
			{
				tallDisplay = false;
			}

			scaleFactor = mCanvasHeight / 1080f;

			if(tallDisplay)
			{
				scaleFactor = mCanvasWidth / 700f;
			}

		}


		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize ()
		{
			// Builds a Resources object over the activity's assets; loader.GetText then supplies
			// the localized strings for all menus and messages.
			loader = new Resources(mainActivity.Assets, null, null);
			// initializeVars must run first, since it creates the player and the object pools that
			// initializeGamefield resets and fills.
			initializeVars();
			initializeGamefield();
			base.Initialize ();
		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent ()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			spriteBatch = new SpriteBatch (GraphicsDevice);
			// The render target is created at the logical size, so everything drawn into it uses
			// 320x480 coordinates.
			target = new RenderTarget2D (GraphicsDevice, tubeWidth, tubeHeight);

			mSpriteTiles = Content.Load<Texture2D> ("tiles");
			mSpriteBackground = Content.Load<Texture2D> ("background");
			mSpriteBackgroundTall = Content.Load<Texture2D>("backgroundtall");

			mSpritePlayer = Content.Load<Texture2D> ("player");
			mSpriteEnemy32 = Content.Load<Texture2D> ("enemy32");
			mSpriteEnemy98 = Content.Load<Texture2D> ("enemy98");
			mSpriteEnemy64 = Content.Load<Texture2D> ("enemy64");
			mSpriteEnemy52 = Content.Load<Texture2D> ("enemy52");
			mSpriteEnemyShip = Content.Load<Texture2D> ("ships");
			mSpriteEnemyCannon = Content.Load<Texture2D> ("shipcannon");
			mSpriteShot1 = Content.Load<Texture2D> ("shot1");
			mSpriteShot2 = Content.Load<Texture2D> ("shot2");
            mSpriteExplosion = Content.Load<Texture2D> ("explosion");
			mSpriteObject = Content.Load<Texture2D> ("object");
			mSpriteTitle = Content.Load<Texture2D> ("title");
			mSpriteBackTop = Content.Load<Texture2D> ("menubacktop");
			mSpriteBackMiddle = Content.Load<Texture2D> ("menubackmiddle");
			mSpriteBackBottom = Content.Load<Texture2D> ("menubackbottom");
			mSpritePause = Content.Load<Texture2D> ("pause");
			mSpriteFacebook = Content.Load<Texture2D> ("facebook");
			mSpriteTwitter = Content.Load<Texture2D> ("twitter");
			mSpriteSelection = Content.Load<Texture2D> ("selection2");
			mSpriteButton = Content.Load<Texture2D> ("button");
			mSpriteEnergybar = Content.Load<Texture2D> ("energybar");
			mSpriteEnergybar2 = Content.Load<Texture2D>("energybar2");
			mSpriteButtonVideo = Content.Load<Texture2D> ("buttonvideo");
			mSpriteBubble = Content.Load<Texture2D>("bubble");
			// Each bitmap font is built from a .fnt description read through TitleContainer plus
			// its glyph texture loaded via the content pipeline.
			string fileFntName = "stencil.fnt"; // The file we will load.

			Texture2D fontTexture = Content.Load<Texture2D>("stencil");
			// Load the font into the game!
			using (Stream fileStream =
				TitleContainer.OpenStream(Path.Combine("Content", fileFntName)))
			{
				FontData fntData = FontData.Load(fileStream);
				// Create the new bitmap font!
				this.Font1 = new BMFont(fontTexture, fntData, 0f, ' ');
			}

			fileFntName = "font2.fnt"; // The file we will load.
			fontTexture = Content.Load<Texture2D>("font2");
			// Load the font into the game!
			using (Stream fileStream =
				TitleContainer.OpenStream(Path.Combine("Content", fileFntName)))
			{
				FontData fntData = FontData.Load(fileStream);
				// Create the new bitmap font!
				this.Font2 = new BMFont(fontTexture, fntData, 0f, ' ');
			}

			Font1.DefaultCharacter = ' ';

			mSpriteSplashscreen = Content.Load<Texture2D>("miradex");
			mSpriteController = Content.Load<Texture2D>("controller");
			mSpriteTransback = Content.Load<Texture2D>("transback");

			// playSound takes a number from 1 to 5 and plays slot number-1. Slots 0 to 3 are
			// filled here: explosion, shot, game over and switch.
			soundEffect = new SoundEffect[5];
			soundEffect[0] = Content.Load<SoundEffect> ("explosionsound");
			soundEffect[1] = Content.Load<SoundEffect> ("shot");
			soundEffect[2] = Content.Load<SoundEffect> ("gameover");
			soundEffect[3] = Content.Load<SoundEffect> ("switch");

			music1 = Content.Load<Song> ("LongingandConcern");
			music2 = Content.Load<Song> ("FailingDefense");

			// Music starts about three seconds after Update begins running, when this timer
			// expires.
			soundTimer = 3000;
			MediaPlayer.Volume = 1.0f;

			animCounterDX = 1;

			// The player sheet holds three frames side by side, so one frame is a third of the
			// width.
			playerWidth = mSpritePlayer.Width / 3;
			playerHeight = mSpritePlayer.Height;

			// Collision and drawing sizes for the enemy sheets. The large enemy's 98x76 source
			// frame is drawn into a 125x97 box, so its hit box follows the drawn size, not the
			// frame size.
			enemy32Height = 32;
			enemy32Width = 32;
			enemy98Width = 125;
			enemy98Height = 97;
			enemy52Width = 52;
			enemy52Height = 42;
			enemy64Width = 60;
			enemy64Height = 48;
			// The ship and pickup sheets hold two frames side by side.
			enemyShipWidth = mSpriteEnemyShip.Width / 2;
			enemyShipHeight = mSpriteEnemyShip.Height;
			objectWidth = mSpriteObject.Width / 2;
			objectHeight = mSpriteObject.Height;
			shot1Width = mSpriteShot1.Width;
			shot1Height = mSpriteShot1.Height;
			shot2Width = mSpriteShot2.Width;
			shot2Height = mSpriteShot2.Height;
			// Explosions are treated as square, with both sides taken from the sheet height.
			explosionWidth = mSpriteExplosion.Height;
			explosionHeight = mSpriteExplosion.Height;
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent ()
		{
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update (GameTime gameTime)
		{
			// Clamps the frame time to at most 100 ms. For example, after a 2000 ms stall
			// mLastTime becomes now-100, so delta is 100 and nothing jumps far. mLastTime itself
			// is adjusted because the movement helpers compute now - mLastTime on their own.
			now = gameTime.TotalGameTime.TotalMilliseconds;
			if(now - mLastTime > 100)
			{
				mLastTime = now - 100;
			}

			double delta = now - mLastTime;
			// Counts down the post-hit invincibility. drawPlayer flickers the plane while it is
			// positive.
			if(player.invincibleTimer > 0)
			{
				player.invincibleTimer -= delta;
			}
			if(soundTimer > -1)
			{
				soundTimer -= gameTime.ElapsedGameTime.Milliseconds;
				if(soundTimer <= 0)
				{
					playMusic(1);
				}
			}
			if(saveRetroDelayTimer > -1)
			{
				saveRetroDelayTimer -= gameTime.ElapsedGameTime.Milliseconds;
				if(saveRetroDelayTimer <= 0)
				{
					saveData();
				}
			}


			// Moves animCounter at 0.4 units per second and reverses at ±0.03, so each sweep takes
			// about 0.15 s.
			animCounter += (float) delta / 1000f * animCounterDX * 0.4f;
			if(animCounter > 0.03f)
			{
				animCounterDX = -1;
			}
			if(animCounter < -0.03f)
			{
				animCounterDX = 1;
			}


			// Simulation runs while playing, crashing or getting ready. The canvas size is
			// switched to the logical size so that the off-screen checks and spawn positions in
			// the helpers use 320x480, and it is restored afterwards for Draw.
			if (gamestate == 1 || gamestate == 6 || gamestate == 2)
			{
				int oldWidth = mCanvasWidth;
				int oldHeight = mCanvasHeight;
				mCanvasWidth = tubeWidth;
				mCanvasHeight = tubeHeight;

				// Order matters: shots move and hit first, enemyAI spawns and steers, moveEnemy
				// then moves enemies and tests player collisions, and the map scrolls before the
				// player moves.
				updateShot();
				enemyAI(delta);
				UpdateAnimation(delta);
				moveEnemy();
				moveGameField();
				movePlayer();
				updateExplosion();

				// The level is complete once the scroll is within two tiles of the map top. The
				// trial check leads to state 12 only when GuideIsTrialMode is true.
				if(offsetY < 64)
				{
					if(GuideIsTrialMode() && mLevel == 2)
					{
						gamestate = 12;
					}
					else
					{
						gamestate = 8;
					}
				}

				mCanvasWidth = oldWidth;
				mCanvasHeight = oldHeight;

				// Automatic fire every 300 ms while playing. Power 0 fires one centred shot and
				// power 1 two parallel shots; power 2 adds two forward diagonal type-2 shots and
				// power 3 two more going backwards.
				shootTimer -= delta;
				if(shootTimer < 0 && gamestate == 1)
				{
					playSound(2);
					if(player.specialShot == 0)
					{
						newShot((int)player.x, (int)player.y - playerHeight / 2, 0f, -8f, 0);
					}
					else
					{
						newShot((int)player.x - playerWidth / 4, (int)player.y - playerHeight / 2, 0f, -8f, 0);
						newShot((int)player.x + playerWidth / 4, (int)player.y - playerHeight / 2, 0f, -8f, 0);
						if(player.specialShot >= 2)
						{
							newShot((int)player.x, (int)player.y - playerHeight / 2, -4f, -4f, 2);
							newShot((int)player.x, (int)player.y - playerHeight / 2, 4f, -4f, 2);
						}
						if(player.specialShot >= 3)
						{
							newShot((int)player.x, (int)player.y - playerHeight / 2, -4f, 4f, 2);
							newShot((int)player.x, (int)player.y - playerHeight / 2, 4f, 4f, 2);
						}
					}
					shootTimer = 300;
				}
			}

			// The time base is updated after the simulation, so the next frame's delta starts
			// here. Input is handled after movement, so new targets take effect on the next
			// Update.
			mLastTime = now;
			checkInput();
			base.Update (gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw (GameTime gameTime)
		{
			// First pass: draw the logical frame into the 320x480 render target.
			GraphicsDevice.SetRenderTarget(target);
			spriteBatch.Begin();


			int oldWidth = mCanvasWidth;
			int oldHeight = mCanvasHeight;
			mCanvasWidth = tubeWidth;
			mCanvasHeight = tubeHeight;

			// Menu-like states show the scrolling tile backdrop with the high-score list and the
			// title graphic.
			if (gamestate == 0 || gamestate == 5 || gamestate == 9 || gamestate == 10 || gamestate == 100 || gamestate == 13 || gamestate == 14)
			{
				

				showHiscore();

				spriteBatch.Draw(mSpriteTitle, new Rectangle((int)(mCanvasWidth / 2 - mSpriteTitle.Width * 0.5f), 20, mSpriteTitle.Width, mSpriteTitle.Height),Color.White);

			}
			else
			{
				// Gameplay layers from back to front: ground tiles, crash animations, layer-1
				// ground enemies, layer-2 aircraft, shots, the player (hidden on game over),
				// explosions and the HUD.
				drawGameField();
				DrawAnimation();
				drawEnemy(1);
				drawEnemy(2);
				drawShot();
				if(gamestate != 4)
				{
					drawPlayer();
				}
				drawExplosions();
				drawScreenInfo();
			}

			if(gamestate == 0)
			{
				// value cycles from 0 to 255 every 2.56 s, and values below 128 are mirrored. The
				// prompt therefore fades from 255 down to 128 and back, for example value 50 gives
				// 205 and value 200 stays 200.
				int value = (int)((now / 10) % 256);
				Color color = new Color(value, value, value, value);
				if(value < 128)
				{
					color = new Color(255 - value, 255 - value, 255 - value, 255 - value);
				}

				drawText(loader.GetText(Resource.String.text_touchtostart), (mCanvasWidth / 2), (int)(mCanvasHeight * 0.5f), color, Font1, 1.5f, 300);
			}

			if (gamestate == 2)
			{
				drawText (loader.GetText(Resource.String.text_getready), mCanvasWidth / 2, mCanvasHeight / 2, Color.White, Font1, 1f, 300);
				// The get-ready state lasts 2 s, measured from mAnimationTimer, and is left here
				// in Draw rather than in Update. mLastTime is reset so the first playing frame has
				// no large delta.
				if (mLastTime - mAnimationTimer > 2000)
				{
					mLastTime = now;
					mGameTimer = now;
					gamestate = 1;
					mAnimationTimer = 0;
				}
			}
			else if (gamestate == 3)
			{
				showMenu3(loader.GetText(Resource.String.text_Resume), loader.GetText(Resource.String.text_Options), loader.GetText(Resource.String.text_MainMenu));
			}
			else if (gamestate == 5)
			{
				showMenu4(loader.GetText(Resource.String.text_newgame), loader.GetText(Resource.String.text_Options), loader.GetText(Resource.String.text_highscore), loader.GetText(Resource.String.text_QuitGame));
			}
			else if (gamestate == 9)
			{
				showMenu3("Start game", "Settings", "Resume \nsaved game");
			}
			else if (gamestate == 7)
			{
				drawTransBackground();
				drawText(loader.GetText(Resource.String.text_ready), mCanvasWidth / 2, 140, Color.White, Font1, 1.2f, 300);
				drawText(loader.GetText(Resource.String.text_getbonus), mCanvasWidth / 2, 180, Color.White, Font1, 1.2f, 300);
			}
			else if (gamestate == 10 || gamestate == 11)
			{
				// Each label shows the opposite of the current setting; for example, with sound on
				// the entry reads "sound off", because tapping it toggles the flag.
				String soundstring = loader.GetText(Resource.String.text_soundOn);
				String musicstring = loader.GetText(Resource.String.text_musicOn);
				String controlstring = loader.GetText(Resource.String.text_ctrlType1);
				if (mSound)
				{
					soundstring = loader.GetText(Resource.String.text_soundOff);
				}
				if (mMusic)
				{
					musicstring = loader.GetText(Resource.String.text_musicOff);
				}
				if (controlMode == 1)
				{
					controlstring = loader.GetText(Resource.String.text_ctrlType2);
				}
				showMenu4(soundstring, musicstring, controlstring, loader.GetText(Resource.String.text_Back));
			}
			else if (gamestate == 4)
			{
				drawTransBackground();
				drawText(loader.GetText(Resource.String.text_gameover), mCanvasWidth / 2, mCanvasHeight / 2 - mCanvasHeight / 10, Color.White, Font1, 1.2f, 300);
				drawText(loader.GetText(Resource.String.text_ready), mCanvasWidth / 2, mCanvasHeight / 2, Color.White, Font1, 1.2f, 300);
				drawText(loader.GetText(Resource.String.text_again), mCanvasWidth / 2, mCanvasHeight / 2 + mCanvasHeight / 10, Color.White, Font1, 1.2f, 300);
			}
			else if (gamestate == 8)
			{
				drawTransBackground();
				// Levels below 20 offer the next level. At 20 the win text is shown, and
				// checkInput then returns to the title.
				if(mLevel < 20)
				{
					drawText(loader.GetText(Resource.String.text_finished), mCanvasWidth / 2, mCanvasHeight / 2 - mCanvasHeight / 10, Color.White, Font1, 1.2f, 300);
					drawText(loader.GetText(Resource.String.text_ready), mCanvasWidth / 2, mCanvasHeight / 2, Color.White, Font1, 1.2f, 300);
					drawText(loader.GetText(Resource.String.text_nextlevel), mCanvasWidth / 2, mCanvasHeight / 2 + mCanvasHeight / 10, Color.White, Font1, 1.2f, 300);
				}
				else
				{
					drawText(loader.GetText(Resource.String.text_win1), mCanvasWidth / 2, mCanvasHeight / 2 - mCanvasHeight / 10, Color.White, Font1, 1.2f, 300);
					drawText(loader.GetText(Resource.String.text_win2), mCanvasWidth / 2, mCanvasHeight / 2 , Color.White, Font1, 1.2f, 300);
					drawText(loader.GetText(Resource.String.text_ready) + " " + loader.GetText(Resource.String.text_again), mCanvasWidth / 2, mCanvasHeight / 2 + mCanvasHeight / 10, Color.White, Font1, 1.2f, 300);
				}
			}
			else if (gamestate == 13)
			{
				drawTransBackground();

				drawMenuTexture(300);

				// The controller picture is centred, and its labels are placed at fixed fractions
				// of the picture so they line up with it at any size.
				Rectangle pictureRect = new Rectangle(mCanvasWidth / 2 - mSpriteController.Width / 2, mCanvasHeight / 2 - mSpriteController.Height / 2, mSpriteController.Width, mSpriteController.Height);
				spriteBatch.Draw(mSpriteController, pictureRect, Color.White);
				drawText(loader.GetText(Resource.String.text_ctrlleft), (int)(pictureRect.X + pictureRect.Width * 0.32f), (int)(pictureRect.Y + pictureRect.Height * 0.05f), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.4f));
				drawText(loader.GetText(Resource.String.text_ctrlright), (int)(pictureRect.X + pictureRect.Width * 0.73f), (int)(pictureRect.Y + pictureRect.Height * 0.95f), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.4f));
				drawText(loader.GetText(Resource.String.text_ctrlboost), (int)(pictureRect.X + pictureRect.Width * 0.29f), (int)(pictureRect.Y + pictureRect.Height * 0.95f), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.4f));

			}
			else if (gamestate == 14)
			{
				drawTransBackground();

				Rectangle pictureRect = drawMenuTexture(300);

				// Credit lines start 20% down the panel and are spaced at 10% of its height.
				float textStart = pictureRect.Y + pictureRect.Height * 0.2f;
				float distance = pictureRect.Height * 0.1f;

				drawText(loader.GetText(Resource.String.text_credits), (int)(mCanvasWidth * 0.5f), (int)(textStart + distance * 0), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.9f));
				drawText("GAMESTUDIO.EXAMPLE", (int)(mCanvasWidth * 0.5f), (int)(textStart + distance * 1), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.9f));
				drawText("(" + loader.GetText(Resource.String.text_website) + ")", (int)(mCanvasWidth * 0.5f), (int)(textStart + distance * 2), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.9f));
				drawText(loader.GetText(Resource.String.text_music), (int)(mCanvasWidth * 0.5f), (int)(textStart + distance * 3), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.9f));
				drawText("Kevin Macleod", (int)(mCanvasWidth * 0.5f), (int)(textStart + distance * 4), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.9f));
				drawText("(incompetech.com)", (int)(mCanvasWidth * 0.5f), (int)(textStart + distance * 5), Color.White, Font1, 1f, (int)(pictureRect.Width * 0.9f));
			}


			// The canvas size is restored before the second pass, which works in real screen
			// pixels.
			spriteBatch.End();
			mCanvasWidth = oldWidth;
			mCanvasHeight = oldHeight;


			GraphicsDevice.SetRenderTarget(null);


			spriteBatch.Begin();

			// The logical image is shown at 480x720 times screenScale, keeping its 2:3 aspect. For
			// example, on a tall 1080x1920 screen screenScale = 1080/1.05/460 ≈ 2.24, giving a
			// rectangle of about 1073x1610 at (3, 155).
			float screenScale = graphics.GraphicsDevice.Viewport.Height / 1.05f / 768;
			if(tallDisplay)
			{
				screenScale = graphics.GraphicsDevice.Viewport.Width / 1.05f / 460;
			}
			rectScreen = new Rectangle((int)(mCanvasWidth * 0.5f - 240 * screenScale), (int)(mCanvasHeight * 0.5f - 360 * screenScale), (int)(480 * screenScale), (int)(720 * screenScale));
			spriteBatch.Draw(target, rectScreen, Color.White);
			spriteBatch.End();

			spriteBatch.Begin();
			// The frame background is drawn after the game image, so it lies on top of it. It is
			// scaled by scaleFactor and centred horizontally.
			if(tallDisplay)
			{
				spriteBatch.Draw(mSpriteBackgroundTall, new Rectangle((int)(mCanvasWidth * 0.5f - mSpriteBackgroundTall.Width * scaleFactor * 0.5f), (int)(mCanvasHeight * 0.5f - mSpriteBackgroundTall.Height * scaleFactor * 0.5f), (int)(mSpriteBackgroundTall.Width * scaleFactor), (int)(mSpriteBackgroundTall.Height * scaleFactor)), Color.White);
			}
			else
			{
				spriteBatch.Draw(mSpriteBackground, new Rectangle((int)(mCanvasWidth * 0.5f - mSpriteBackground.Width * scaleFactor * 0.5f), 0, (int)(mSpriteBackground.Width * scaleFactor), (int)(mSpriteBackground.Height * scaleFactor)), Color.White);
			}
			spriteBatch.End();

			spriteBatch.Begin();

			// Continue screen overlay in real screen coordinates. When no interstitial is ready,
			// the button is moved to 1.1 times the screen width, and the bubble placed to its
			// right goes off-screen too, so neither can be seen or tapped.
			if(gamestate == 7)
			{
				rectVideo = new Rectangle((int)(mCanvasWidth * 0.15f - mSpriteButtonVideo.Width * scaleFactor * 0.8f), (int)(mCanvasHeight * 0.5f - mSpriteButtonVideo.Height * scaleFactor * 0.5f), (int)(mSpriteButtonVideo.Width * 1.6f * scaleFactor), (int)(mSpriteButtonVideo.Height * 1.6f * scaleFactor));
				if(!isInterstitialAvailable())
				{
					rectVideo = new Rectangle((int)(mCanvasWidth * 1.1f), 0, 10, 10);
				}
				rectBubble = new Rectangle(rectVideo.X + rectVideo.Width, (int)(rectVideo.Y + rectVideo.Height * 0.5f), (int)(mSpriteBubble.Width * 1.6f * scaleFactor), (int)(mSpriteBubble.Height * 1.6f * scaleFactor));


				spriteBatch.Draw(mSpriteButtonVideo, rectVideo, Color.White);
				spriteBatch.Draw(mSpriteBubble, rectBubble, Color.White);

				float start = rectBubble.Y + rectBubble.Height * 0.5f;
				float distance = rectBubble.Height / 5;

				float textstart = rectBubble.X + rectBubble.Width * 0.5f;
				if(!isInterstitialAvailable())
				{
					rectVideo = new Rectangle((int)(mCanvasWidth * 1.1f), 0, 10, 10);
				}

				// Regex.Unescape turns escape sequences stored in the resource text, such as \n,
				// into real characters before drawing.
				drawText(Regex.Unescape(loader.GetText(Resource.String.bonusvideo)), (int)textstart, (int)(start - 0f * distance), Color.White, Font1, 1.5f * scaleFactor, (int)(rectBubble.Width * 0.8f));
			}

			if(gamestate == 12)
			{
				drawTransBackground();
				drawText(loader.GetText(Resource.String.textpicture1), mCanvasWidth / 2, mCanvasHeight / 2 - mCanvasHeight / 10, Color.White, Font1, 3f, (int)(mCanvasWidth * 0.9f));
				drawText(loader.GetText(Resource.String.textpicture2), mCanvasWidth / 2, mCanvasHeight / 2, Color.White, Font1, 3f, (int)(mCanvasWidth * 0.9f));
				drawText(loader.GetText(Resource.String.textpicture3), mCanvasWidth / 2, mCanvasHeight / 2 + mCanvasHeight / 10, Color.White, Font1, 3f, (int)(mCanvasWidth * 0.9f));
				// GuideIsTrialMode returns false, so state 12 switches to state 8 on the first
				// frame it is drawn.
				if(!GuideIsTrialMode())
				{
					gamestate = 8;
				}
			}


			spriteBatch.End();

			// The logo is shown for 3 s. The game then goes to the title, starts the menu music
			// and shows the banner ad.
			if (gamestate == 100)
			{
				logoTimer += gameTime.ElapsedGameTime.Milliseconds;
				if (logoTimer > 3000)
				{
					gamestate = 0;
					playMusic(1);
					showAds();
				}
			}
			base.Draw (gameTime);
		}

		/// <summary>
		/// Always false here, so none of the trial-only branches run.
		/// </summary>
		public bool GuideIsTrialMode()
		{

			return false;
		}

		/// <summary>
		/// Plays a looping track only when the game controls the media player and music is enabled.
		/// Numbers other than 1 and 2 do nothing, and any exception from the media player is
		/// swallowed.
		/// </summary>
		void playMusic(int number)
		{
			try
			{
				if (MediaPlayer.GameHasControl && mMusic)
				{
					MediaPlayer.IsRepeating = true;
					switch (number)
					{
						case 1:
							MediaPlayer.Play(music1);
							break;
						case 2:
							MediaPlayer.Play(music2);
							break;
					}
				}
			}
			catch(Exception e)
			{
			}
		}

		void stopMusic()
		{
			try
			{
				if (MediaPlayer.GameHasControl)
				{
					MediaPlayer.Stop();
				}
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Plays slot number-1 when sound is enabled. Numbers outside 1 to 5 are ignored.
		/// </summary>
		void playSound(int number)
		{
			if (mSound)
			{
				if(number > 0 && number <= 5)
				{
					soundEffect[number - 1].Play();
				}
			}
		}

		/// <summary>
		/// Draws the text twice, first in black one pixel down and to the right as a shadow, then
		/// in the requested color.
		/// </summary>
		private void DrawString(SpriteFont font, string text, Vector2 position, Color color)
		{
			spriteBatch.DrawString(font, text, new Vector2(position.X + 1, position.Y + 1), Color.Black);

			spriteBatch.DrawString(font, text, position, color);
		}

		/// <summary>
		/// Same shadowed drawing with scaling. The origin at half the line spacing makes position.Y
		/// the vertical centre of the text.
		/// </summary>
		private void DrawString(SpriteFont font, string text, Vector2 position, Color color, float fontScale)
		{
			spriteBatch.DrawString(font, text, new Vector2(position.X + 1, position.Y + 1), Color.Black, 0, 
				new Vector2(0, font.LineSpacing / 2), fontScale, SpriteEffects.None, 0);

			spriteBatch.DrawString(font, text, position, color, 0, new Vector2(0, font.LineSpacing / 2), fontScale, 
				SpriteEffects.None, 0);
		}

		/// <summary>
		/// Draws text centred on (x, y). If maxWidth is set and the text would be wider, the scale
		/// is reduced to fit: a 200-wide string at scale 1.5 with maxWidth 250 measures 300, so
		/// scale becomes 1.5*250/300 = 1.25. The background copy is shifted right and down by
		/// 4*scaleFactor*scale pixels, and the method returns that copy's left edge.
		/// </summary>
		public int drawText(string output, int x, int y, Color c, BMFont font, float scale, int maxWidth = 0)
		{
			if (maxWidth > 0)
			{
				if (font.MeasureString(output).X * scale > maxWidth)
				{
					scale = scale * ((float)maxWidth / (font.MeasureString(output).X * scale));
				}

			}
			Vector2 titleSize = font.MeasureString(output);
			int actualx = (int)(x - (int)titleSize.X / 2 * scale);

			if(bitmapFont)
			{
				Color textBGColor = textColorBG1;
				if(c == textColor2)
				{
					textBGColor = textColorBG2;
				}
				if(c == textColor3)
				{
					textBGColor = textColorBG3;
				}

				actualx = (int)(x - (int)(titleSize.X / 2 - 4 * scaleFactor) * scale);

				spriteBatch.DrawString(font, output, new Vector2((int)(x - (int)(titleSize.X / 2 - 4 * scaleFactor) * scale), y - (int)(titleSize.Y / 2 - 4 * scaleFactor) * scale), textBGColor, 0f, new Vector2(0, 0), scale, SpriteEffects.None, 0);
			}
			spriteBatch.DrawString(font, output, new Vector2((int)(x - (int)titleSize.X / 2 * scale), y - (int)titleSize.Y / 2 * scale), c, 0f, new Vector2(0, 0), scale, SpriteEffects.None, 0);

			return actualx;
		}

		/// <summary>
		/// Like drawText, but x is the left edge; the text is still centred vertically on y.
		/// </summary>
		public void drawTextLeftAligned(string output, int x, int y, Color c, BMFont font, float scale, int maxWidth = 0)
		{
			if (maxWidth > 0)
			{
				if (font.MeasureString(output).X * scale > maxWidth)
				{
					scale = scale * ((float)maxWidth / (font.MeasureString(output).X * scale));
				}

			}
			Vector2 titleSize = Font1.MeasureString(output);
			spriteBatch.DrawString(font, output, new Vector2(x, y - (int)titleSize.Y / 2 * scale), c, 0f, new Vector2(0, 0), scale, SpriteEffects.None, 0);
		}

		/// <summary>
		/// Like drawText, but x is the right edge, so the text ends there.
		/// </summary>
		public void drawTextRightAligned(string output, int x, int y, Color c, BMFont font, float scale, int maxWidth = 0)
		{
			if (maxWidth > 0)
			{
				if (font.MeasureString(output).X * scale > maxWidth)
				{
					scale = scale * ((float)maxWidth / (font.MeasureString(output).X * scale));
				}

			}
			Vector2 titleSize = Font1.MeasureString(output);
			spriteBatch.DrawString(font, output, new Vector2((int)(x - (int)titleSize.X * scale), y - (int)titleSize.Y / 2 * scale), c, 0f, new Vector2(0, 0), scale, SpriteEffects.None, 0);
		}

		public void drawTransBackground()
		{
			// Covers the whole logical canvas with the translucent backdrop texture to dim what is
			// behind a menu.
			Color transColor = new Color(160, 160, 160, 160);
			spriteBatch.Draw(mSpriteTransback, new Rectangle(0, 0, mCanvasWidth, mCanvasHeight), transColor);
		}

		/// <summary>
		/// Draws a three-part panel of the given height, centred on the canvas: top and bottom at
		/// their natural heights, with the middle stretched to fill the rest. It returns the panel
		/// rectangle so callers can place buttons inside it.
		/// </summary>
		Rectangle drawMenuTexture(int height)
		{
			Rectangle backRect = new Rectangle((int)(mCanvasWidth * 0.5f - mSpriteBackTop.Width * 0.5f), (int)(mCanvasHeight * 0.5f - height * 0.5f), mSpriteBackTop.Width, height);

			spriteBatch.Draw(mSpriteBackTop, new Rectangle(backRect.X, backRect.Y, backRect.Width, mSpriteBackTop.Height), Color.White);

			spriteBatch.Draw(mSpriteBackMiddle, new Rectangle(backRect.X, backRect.Y + mSpriteBackTop.Height, backRect.Width, height - mSpriteBackTop.Height - mSpriteBackBottom.Height), Color.White);

			spriteBatch.Draw(mSpriteBackBottom, new Rectangle(backRect.X, backRect.Bottom - mSpriteBackBottom.Height, backRect.Width, mSpriteBackBottom.Height), Color.White);

			return backRect;
		}

		/// <summary>
		/// Converts a screen touch to logical coordinates and tests it against the button
		/// rectangles laid out by the most recent showMenu call, returning 99 when no button is
		/// hit.
		/// </summary>
		int whichMenuIsSelected(float x, float y)
		{
			for (int i = 0; i < numberOfMenuItems; i++)
			{
				if (rectButton[i].Contains(getTouchX(x), getTouchY(y)))
				{
					return i;
				}
			}
			return 99;
		}

		/// <summary>
		/// Inverts the final blit. For example, with rectScreen at X=3 and width 1073, the ratio is
		/// about 3.35, so a touch at x=540 maps to (540-3)/3.35 ≈ 160, the logical centre.
		/// </summary>
		int getTouchX(float x)
		{
			float ratio = rectScreen.Width / (float)tubeWidth;
			return (int)((x - rectScreen.X) / ratio);
		}

		/// <summary>
		/// Uses the width ratio for Y as well; this works because rectScreen keeps the same 2:3
		/// aspect as the 320x480 target.
		/// </summary>
		int getTouchY(float y)
		{
			float ratio = rectScreen.Width / (float)tubeWidth;
			return (int)((y - rectScreen.Y) / ratio);
		}

		/// <summary>
		/// Draws the buttons and their labels. The selected one is grown by 2*animCounter and
		/// shifted by animCounter of its size so it stays centred; for example, a 200-wide button
		/// at 0.03 becomes 212 wide and moves 6 pixels left.
		/// </summary>
		void drawMenu(int numberItems)
		{
			numberOfMenuItems = numberItems;
			for (int i = 0; i < numberItems; i++)
			{
				if (i == menuSelected)
				{
					Rectangle rect = new Rectangle((int)(rectButton[i].X - rectButton[i].Width * animCounter), (int)(rectButton[i].Y - rectButton[i].Height * animCounter), (int)(rectButton[i].Width * (1 + animCounter * 2)), (int)(rectButton[i].Height * (1 + animCounter * 2)));
					spriteBatch.Draw(mSpriteMenuButtons[i], rect, Color.White);
					drawText(stringMenuEntries[i], (mCanvasWidth / 2), rectButton[i].Center.Y, Color.White, Font1, 1f + animCounter * 2, (int)(rect.Width * 0.95f));

				}
				else
				{
					spriteBatch.Draw(mSpriteMenuButtons[i], rectButton[i], Color.White);
					drawText(stringMenuEntries[i], (mCanvasWidth / 2), rectButton[i].Center.Y, Color.White, Font1, 1f, (int)(rectButton[i].Width * 0.95f));
				}
			}

		}

		/// <summary>
		/// Shows two centred text lines over the dimmed background and records an info box of a
		/// third of the width and height around the centre. It sets the item count but leaves
		/// rectButton unchanged.
		/// </summary>
		void showMenu2(string str1, string str2)
		{
			numberOfMenuItems = 2;
			drawTransBackground();

			infoX1 = mCanvasWidth / 2 - (mCanvasWidth / 3);
			infoY1 = mCanvasHeight / 2 - (mCanvasHeight / 6);
			infoX2 = mCanvasWidth / 2 + (mCanvasWidth / 3);
			infoY2 = mCanvasHeight / 2 + (mCanvasHeight / 6);

			drawText("" + str1, (mCanvasWidth / 2), mCanvasHeight / 2 - (infoY2 - infoY1) / 4 + mCanvasHeight / 80, Color.White, Font1, 1f);
			drawText("" + str2, (mCanvasWidth / 2), mCanvasHeight / 2 + (infoY2 - infoY1) / 4 + mCanvasHeight / 80, Color.White, Font1, 1f);

		}
		/// <summary>
		/// Lays out three buttons spaced at 1.3 button heights, starting 0.6 button heights below
		/// the panel top, in a panel one spacing shorter than the four-button one. For example,
		/// with 40-pixel buttons the spacing is 52 and the panel is 183 tall.
		/// </summary>
		void showMenu3(string str1, string str2, string str3)
		{
			drawTransBackground();
			float height = mSpriteButton.Height * 1.3f;
			float topy = drawMenuTexture(235 - (int)height).Y;

			float topYPosition = topy + mSpriteButton.Height * 0.6f;

			for (int i = 0; i < 3; i++)
			{
				rectButton[i].X = (int)(mCanvasWidth * 0.5f - mSpriteButton.Width * 0.5f);
				rectButton[i].Y = (int)(topYPosition + height * i);
				rectButton[i].Width = mSpriteButton.Width;
				rectButton[i].Height = mSpriteButton.Height;
				mSpriteMenuButtons[i] = mSpriteButton;
			}
			stringMenuEntries[0] = str1;
			stringMenuEntries[1] = str2;
			stringMenuEntries[2] = str3;

			drawMenu(3);
		}

		/// <summary>
		/// Four-button layout in a panel 235 pixels tall, using the same spacing rules as
		/// showMenu3.
		/// </summary>
		void showMenu4(string str1, string str2, string str3, string str4)
		{
			drawTransBackground();
			float topy = drawMenuTexture(235).Y;

			float topYPosition = topy + mSpriteButton.Height * 0.6f;

			float height = mSpriteButton.Height * 1.3f;

			for (int i = 0; i < 4; i++)
			{
				rectButton[i].X = (int)(mCanvasWidth * 0.5f - mSpriteButton.Width * 0.5f);
				rectButton[i].Y = (int)(topYPosition + height * i);
				rectButton[i].Width = mSpriteButton.Width;
				rectButton[i].Height = mSpriteButton.Height;
				mSpriteMenuButtons[i] = mSpriteButton;
			}
			stringMenuEntries[0] = str1;
			stringMenuEntries[1] = str2;
			stringMenuEntries[2] = str3;
			stringMenuEntries[3] = str4;

			drawMenu(4);
		}

		/// <summary>
		/// Five-button layout with the panel made one button spacing taller than the four-button
		/// one.
		/// </summary>
		void showMenu5(string str1, string str2, string str3, string str4, string str5)
		{
			drawTransBackground();
			float height = mSpriteButton.Height * 1.3f;
			float topy = drawMenuTexture(235 + (int)height).Y;

			float topYPosition = topy + mSpriteButton.Height * 0.6f;

			for (int i = 0; i < 5; i++)
			{
				rectButton[i].X = (int)(mCanvasWidth * 0.5f - mSpriteButton.Width * 0.5f);
				rectButton[i].Y = (int)(topYPosition + height * i);
				rectButton[i].Width = mSpriteButton.Width;
				rectButton[i].Height = mSpriteButton.Height;
				mSpriteMenuButtons[i] = mSpriteButton;
			}
			stringMenuEntries[0] = str1;
			stringMenuEntries[1] = str2;
			stringMenuEntries[2] = str3;
			stringMenuEntries[3] = str4;
			stringMenuEntries[4] = str5;

			drawMenu(5);
		}

		/// <summary>
		/// Restarts the game field and removes any pickup. The new-game paths call
		/// initializeGamefield just before this, so the reset runs twice in a row.
		/// </summary>
		public void doStart()
		{
			initializeGamefield();
			objectX = 0;
		}

		/// <summary>
		/// True only when the button is down now and was up in lastState.
		/// </summary>
		protected bool isNewButtonPress(Buttons button)
		{
			return GamePad.GetState(controllingPlayer).IsButtonDown(button) && lastState.IsButtonUp(button);
		}

		protected void checkInput()
		{
			// Only the first touch is acted on. When the screen is not touched, touches[0] keeps
			// its default state, which matches neither Pressed nor Moved, so no branch fires.
			TouchCollection touchCollection = TouchPanel.GetState();
			menuSelected = 99;
			{
				int count = 0;
				TouchLocation[] touches = new TouchLocation[10];
				foreach (TouchLocation tl in touchCollection)
				{
					touches[count] = tl;
					count++;
				}

				if (gamestate == 1 || gamestate == 2)
				{

					// rectPause is in logical coordinates, so the touch is converted before the
					// test. Pausing shows the banner ad.
					if (touches[0].State == TouchLocationState.Pressed && rectPause.Contains(getTouchX(touches[0].Position.X), getTouchY(touches[0].Position.Y)))
					{
						showAds();
						gamestate = 3;

					}
					if (touches[0].State == TouchLocationState.Pressed || touches[0].State == TouchLocationState.Moved)
					{
						// Relative control: on touch-down the plane and finger positions are
						// recorded, and while moving the target is the plane's start plus the
						// finger's travel. For example, plane (160,369), press (100,400) and move
						// to (130,380) give target (190,349).
						if (controlMode == 0)
						{
							if(touches[0].State == TouchLocationState.Pressed)
							{
								zeroPositionPlane = new Vector2(player.x, player.y);
								zeroPositionTouch = new Vector2(getTouchX(touches[0].Position.X), getTouchY(touches[0].Position.Y));
							}
							else if(touches[0].State == TouchLocationState.Moved)
							{
								int newTargetX = (int)(zeroPositionPlane.X + getTouchX(touches[0].Position.X) - zeroPositionTouch.X);
								int newTargetY = (int)(zeroPositionPlane.Y + getTouchY(touches[0].Position.Y) - zeroPositionTouch.Y);
								// A target is only set when it differs from both the previous
								// touch result and the current target, which avoids restarting the
								// steering every frame.
								if(newTargetX != oldTargetX || newTargetY != oldTargetY)
								{
									if(newTargetX != player.targetX || newTargetY != player.targetY)
									{
										player.targetX = newTargetX;
										player.targetY = newTargetY;
										playerNewPosition = true;
									}
								}
								oldTargetX = newTargetX;
								oldTargetY = newTargetY;
							}
						}
						else if (controlMode == 1)
						{
							// Absolute control: the plane heads straight for the finger's logical
							// position.
							playerNewPosition = true;

							int newTargetX = getTouchX(touches[0].Position.X);
							int newTargetY = getTouchY(touches[0].Position.Y);
							if(newTargetX != oldTargetX || newTargetY != oldTargetY)
							{
								player.targetY = newTargetY;
								player.targetX = newTargetX;
							}
							oldTargetX = newTargetX;
							oldTargetY = newTargetY;
						}

					}

				}
				else if (gamestate != 1)
				{
					if (touches[0].State == TouchLocationState.Pressed)
					{
						menuSelected = whichMenuIsSelected(touches[0].Position.X, touches[0].Position.Y);
						if (gamestate == 3)
						{
							if (menuSelected == 0)
							{
								// Resume resets mLastTime so the paused time does not arrive as
								// one large step.
								mLastTime = now;
								if (oldgamestate == 0)
								{
									gamestate = 2;
								}
								else
								{
									gamestate = oldgamestate;
									oldgamestate = 0;
								}
								hideAds();

								playSound(4);
							}
							else if (menuSelected == 1)
							{
								playSound(4);
								gamestate = 11;
							}
							else if (menuSelected == 2)
							{
								// The dialog is offered only when the score beats the tenth table
								// entry.
								if (points > hiscore_normal.Score[9])
								{
									ShowHighscoreDialog();
								}
								playSound(4);
								gamestate = 0;
								stopMusic();
								playMusic(1);

							}
						}
						else if (gamestate == 5)
						{
							// New game: resets the field, enters the 2 s get-ready state timed
							// from mAnimationTimer, clears shots and switches to the in-game
							// track.
							if (menuSelected == 0)
							{
								playSound(4);
								initializeGamefield();
								doStart();

								gamestate = 2;
								hideAds();
								resetShots();
								stopMusic();
								playMusic(2);
								mAnimationTimer = now;
							}
							else if (menuSelected == 1)
							{
								playSound(4);
								gamestate = 10;
							}
							else if (menuSelected == 2)
							{
								playSound(4);
								gamestate = 14;
							}
							else if (menuSelected == 3)
							{
								playSound(4);
								Exit();
							}
							else if (menuSelected == 4)
							{
								playSound(4);
								Exit();
							}

						}
						else if (gamestate == 9)
						{
							if (menuSelected == 0)
							{
								playSound(4);
								initializeGamefield();
								doStart();
								gamestate = 2;
								resetShots();
								mAnimationTimer = now;
							}
							else if (menuSelected == 2)
							{
								playSound(4);
								initializeGamefield();
								gamestate = 3;
								mAnimationTimer = now;
							}
						}
						else if (gamestate == 7)
						{
							gamestate = 2;
							resetPlayer();
							resetEnemies();
							resetShots();
							resetExplosions();
							offsetEnemyY = offsetY + 224;
							offsetY += tubeWidth;
							if (offsetY > (levelHeight - 21) * tileWidth)
							{
								offsetY = (levelHeight - 21) * tileWidth;
							}
							// These rectangles are in screen coordinates, so the raw touch
							// position is used. Watching the video grants power level 3 and opens
							// the pause menu, whose resume entry then leads into get-ready.
							if(rectBubble.Contains(touches[0].Position.X, touches[0].Position.Y) || rectVideo.Contains(touches[0].Position.X, touches[0].Position.Y))
							{
								showInterstitialAd();
								player.specialShot = 3;
								gamestate = 3;
							}
						}
						else if (gamestate == 10 || gamestate == 11)
						{
							if (menuSelected == 0)
							{
								// Sound on/off
								mSound = !mSound;
								saveData();
								playSound(4);
							}
							else if (menuSelected == 1)
							{
								// Music on/off
								playSound(4);
								mMusic = !mMusic;
								if (mMusic)
								{
									// Turning music back on plays the menu track from the
									// main-menu options and the in-game track from the pause
									// options.
									if(gamestate == 10)
									{
										playMusic(1);
									}
									else
									{
										playMusic(2);
									}
								}
								else
								{
									stopMusic();
								}
								saveData();
							}
							else if (menuSelected == 2)
							{
								controlMode++;
								if (controlMode > 1)
								{
									controlMode = 0;
								}
							}
							else if (menuSelected == 3)
							{
								playSound(4);
								// Back returns to the main menu from state 10 and to the pause
								// menu from state 11.
								if (gamestate == 10)
								{
									gamestate = 5;
								}
								else
								{
									gamestate = 3;
								}
								menuSelected = 1;
							 	
							}

						}
						else if (gamestate == 0)
						{
							// A tap on the title screen ends in the main menu, state 5, with its
							// first entry marked.
							playSound(4);
							gamestate = 9;
							gamestate = 5;
							menuSelected = 0;
						}
						else if (gamestate == 13)
						{
							playSound(4);
							gamestate = 5;
						}
						else if (gamestate == 14)
						{
							playSound(4);
							gamestate = 5;
						}
					}

					// Handles the end-of-level and game-over screens on the same press, after the
					// menu logic above.
					if (touches[0].State == TouchLocationState.Pressed)
					{
						// The next level starts directly in state 1 without the get-ready pause;
						// nextLevel increments mLevel and resets enemies and shots.
						if ((gamestate == 8 && mLevel < 20) || (gamestate == 12 && mLevel < 2))
						{
							playSound(4);
							resetExplosions();
							gamestate = 1;
							hideAds();
							nextLevel();
							mAnimationTimer = now;
						}
						else if ((gamestate == 4) || (gamestate == 8 && mLevel >= 20))
						{
							playSound(4);
							if (points > hiscore_normal.Score[9])
							{
								ShowHighscoreDialog();
							}
							gamestate = 0;
							stopMusic();
							playMusic(1);
							showAds();
							showInterstitialAd();
						}
						else if(gamestate == 12 && mLevel >= 2)
						{
							if (points > hiscore_normal.Score[9])
							{
								ShowHighscoreDialog();
							}
							gamestate = 0;
							stopMusic();
							playMusic(1);
							showAds();
						}
					}

					// A new Y press on the gamepad only plays the switch sound in the trial state;
					// any exception from it is swallowed.
					if(isNewButtonPress(Buttons.Y) && gamestate == 12)
					{
						try
						{
							playSound(4);
						}
						catch(Exception e)
						{

						}
					}
				}
			}
		}

		void showHiscore()
		{
			int i, j, k;

			// Scroll offset between -32 and -1 that advances one pixel every 50 ms, so the tile
			// backdrop repeats every 1.6 s. Ten columns of 32 cover the 320 width, and two extra
			// rows hide the wrap.
			int offset = ((int)((now / 50) % tileWidth)) - tileWidth;
			for (j = 0; j < 10; j++)
			{
				for (k = 0; k < (mCanvasHeight / tileWidth) + 2; k++)
				{
					spriteBatch.Draw(mSpriteTiles, new Rectangle(j * tileWidth, k * tileWidth + offset, tileWidth, tileWidth), new Rectangle(0, 0, tileWidth, tileWidth), Color.White);
				}
			}

			string hiscoreString = loader.GetText(Resource.String.text_highscores);
			drawText(hiscoreString, (mCanvasWidth / 2), (5 * mCanvasHeight) / 18, Color.White, Font1, 1f, 450);

			for (i = 0; i < 10; i++)
			{
				// Rows sit at eighteenths of the height: 480/18 = 26, so the ten entries run from
				// y=156 to y=390 below the heading at 5/18.
				int y = (i + 6) * (mCanvasHeight / 18);

				// The loop reads entries 0 to 9 whenever the table is not empty. Names are cut to
				// 10 characters to fit the left column.
				if (hiscore_normal.Count > 0)
				{
					string names = "" + hiscore_normal.PlayerName[i];
					if (names.Length > 10)
					{
						names = names.Substring(0, 10);
					}
					drawTextLeftAligned((i + 1).ToString() + " - " + names, 50, y, Color.White, Font1, 1f);
					drawTextRightAligned("" + hiscore_normal.Score[i], tubeWidth - 50, y, Color.White, Font1, 1f);
				}
			}
		}


		/// <summary>
		/// Opens a native input dialog prefilled with the last name used. The dialog does not
		/// block, so points is read only when OK is pressed, and OK then inserts the score and
		/// writes both the table and the settings.
		/// </summary>
		public void ShowHighscoreDialog()
		{
			string title = loader.GetString(Resource.String.text_highscorepopup);
			string name = lastHighscoreName;
			Android.App.AlertDialog.Builder alert = new AlertDialog.Builder(mainActivity);
			
			alert.SetTitle(title);

			EditText txtName = new EditText(mainActivity);

			txtName.Text = name;

			alert.SetView(txtName);

			alert.SetPositiveButton("OK", (senderAlert, args) =>
			{
				lastHighscoreName = txtName.Text;
				SaveHighScore(points, txtName.Text);
				SaveHighScores();
				saveData();
			});

			alert.SetNegativeButton("Cancel", (senderAlert, args) =>
			{
			});
			alert.Show();


		}

		/// <summary>
		/// Serializes the current settings to settings.xml, replacing the file. The method contains
		/// no await, so it runs to completion on the caller's thread, and any storage error is
		/// ignored.
		/// </summary>
		async void saveData()
		{
			settingsData settings = new settingsData();
			settings.mMusic = mMusic;
			settings.mSound = mSound;
			settings.alreadyRated = alreadyRated;
			settings.timesRun = timesRun;
			settings.gfxRetro = gfxRetro;
			settings.controlMode = controlMode;
			settings.lastHighscoreName = lastHighscoreName;

			try
			{
				using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
				{
					using (
						IsolatedStorageFileStream stream = new IsolatedStorageFileStream("settings.xml", FileMode.Create, isoStore))
					{
						var serializer = new XmlSerializer(typeof(settingsData));
						serializer.Serialize(stream, settings);
					}
				}
			}
			catch(Exception e)
			{
			}
		}

		/// <summary>
		/// Reads settings.xml back into the fields. If reading fails for any reason, including a
		/// missing file, music and sound are turned on and the other listed values reset;
		/// controlMode keeps its current value.
		/// </summary>
		async void loadData()
		{
			settingsData settings = new settingsData();
			try
			{
				using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
				{
					using (
						IsolatedStorageFileStream stream = new IsolatedStorageFileStream("settings.xml", FileMode.Open, isoStore))
					{
						var serializer = new XmlSerializer(typeof(settingsData));
						settings = (settingsData)serializer.Deserialize(stream);
					}
				}

				mMusic = settings.mMusic;
				mSound = settings.mSound;
				alreadyRated = settings.alreadyRated;
				timesRun = settings.timesRun;
				gfxRetro = settings.gfxRetro;
				controlMode = settings.controlMode;
				lastHighscoreName = settings.lastHighscoreName;
			}			
			catch (Exception e)
			{
				mMusic = true;
				mSound = true;
				gfxRetro = false;
				alreadyRated = false;
				lastHighscoreName = "";
				timesRun = 0;
			}
		}

		/// <summary>
		/// Writes the whole high-score table to highscore.xml, replacing it; errors are ignored.
		/// </summary>
		async void SaveHighScores()
		{
			
			try
			{
				using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
				{
					using (
						IsolatedStorageFileStream stream = new IsolatedStorageFileStream("highscore.xml", FileMode.Create, isoStore))
					{
						var serializer = new XmlSerializer(typeof(HighScoreData));
						serializer.Serialize(stream, hiscore_normal);
					}
				}
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Starts from a fresh HighScoreData and replaces it with the stored table when
		/// highscore.xml can be read.
		/// </summary>
		public async void LoadHighScores()
		{
			hiscore_normal = new HighScoreData();
			try
			{
				using(IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
				{
					using (
						IsolatedStorageFileStream stream = new IsolatedStorageFileStream("highscore.xml", FileMode.Open, isoStore))
					{
						var serializer = new XmlSerializer(typeof(HighScoreData));
						hiscore_normal = (HighScoreData)serializer.Deserialize(stream);
					}
				}
			}
			catch (Exception e)
			{
				
			}
		}

        /// <summary>
        /// Inserts the score above the first entry it strictly beats, shifting lower entries down
        /// and dropping the last one. For example, scores 500, 300, 100 and a new 400 give rank 1
        /// and the table 500, 400, 300. A score equal to an entry lands below it, and a score that
        /// beats nothing changes nothing.
        /// </summary>
        private void SaveHighScore(long score, string playerName)
        {
            if (playerName != null)
            {
                    int rank = -1;
                    for(int i = 0; i < hiscore_normal.Count; i++)
                    {
                        if(score > hiscore_normal.Score[i])
                        {
                            rank = i;
                            break;
                        }
                    }

                    if (rank > -1)
                    {
                        for (int i = hiscore_normal.Count - 1; i > rank; i--)
                        {
                            hiscore_normal.PlayerName[i] = hiscore_normal.PlayerName[i - 1];
                            hiscore_normal.Score[i] = hiscore_normal.Score[i - 1];
                            hiscore_normal.Level[i] = hiscore_normal.Level[i - 1];
                        }
                        hiscore_normal.PlayerName[rank] = playerName;
                        hiscore_normal.Score[rank] = score;
                        hiscore_normal.Level[rank] = 0;

                        SaveHighScores();
                    }
            }
        }

		/// <summary>
		/// Starts a new game from the first level.
		/// </summary>
		public void initializeGamefield()
		{
			// Starts a new game at level 1 with two spare lives; the game only ends when lives
			// drops below zero, on the third crash. specialShot is set to 1 and resetPlayer lowers
			// it to 0, so a new game begins with the single shot.
			points = 0;
			mGameTimer = 0;
			lives = 2;
			mLevel = 0;
			player.specialShot = 1;
			resetPlayer();
			nextLevel();

		}

		/// <summary>
		/// Creates a new shot in the first free slot.
		/// </summary>
		private void newShot(int x, int y, float dX, float dY, int type)
		{
			// Uses the first free slot; if all 100 are busy, the shot is dropped silently.
			// Non-enemy shots also record their time in mLastTimeShot.
			int i;
			for (i = 0; i < shots.Length; i++)
			{
				if (shots[i].x == 0)
				{
					shots[i].x = x;
					shots[i].y = y;
					shots[i].dy = dY;
					shots[i].dx = dX;
					shots[i].type = type;
					break;
				}
			}
			// Need to check if weapon type is targeting or single shot to update cooldown
			if (type != 1)
			{
				mLastTimeShot = now;
			}
		}

		/// <summary>
		/// Checks whether two rectangles overlap.
		/// </summary>
		private bool collisionCheck(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			// Axis-aligned box test with inclusive edges, so touching boxes count as overlapping.
			// For example, (0,0,10,10) and (10,0,5,5) overlap because 0+10 < 10 is false.
			if (y1 + h1 < y2)
			{
				return false;
			}
			if (y1 > y2 + h2)
			{
				return false;
			}
			if (x1 + w1 < x2)
			{
				return false;
			}
			if (x1 > x2 + w2)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Creates new (more difficult) level for player
		/// </summary>
		public void nextLevel()
		{
			// Builds the next level in logical coordinates: loads the map, fills the tile and
			// enemy grids, puts the scroll at the bottom of the map and resets the player, enemies
			// and shots.
			int oldWidth = mCanvasWidth;
			int oldHeight = mCanvasHeight;
			mCanvasWidth = tubeWidth;
			mCanvasHeight = tubeHeight;

			levelData = new int[100];
			enemyData = new int[100];
			mLevel++;
			loadLevelData(mLevel);
			mGameTimer = 0;
			levelHeight = mapHeight;
			gameField = new int[mapWidth, mapHeight];
			int i, j;
			for (i = 0; i < levelHeight; i++)
			{
				for (j = 0; j < 10; j++)
				{
					// Map values below 2 are replaced by a random 1 or 2, so plain ground varies
					// between two tiles. The loop reads ten columns per row.
					if (levelData[i * 10 + j] < 2)
					{
						gameField[j, i] = generator.Next(2) + 1;
					}
					else
					{
						gameField[j, i] = levelData[i * 10 + j];
					}
				}
			}

			enemyField = new int[10, levelHeight];
			// copy enemy data from playfield to local

			int minEnemy = 10000;
			for (i = 0; i < levelHeight; i++)
			{
				for (j = 0; j < 10; j++)
				{
					if (enemyData[i * 10 + j] > 0 && minEnemy > enemyData[i * 10 + j])
					{
						minEnemy = enemyData[i * 10 + j];
					}
				}
			}
			for (i = 0; i < levelHeight; i++)
			{
				for (j = 0; j < 10; j++)
				{
					if (enemyData[i * 10 + j] > 0)
					{
						enemyField[j, i] = enemyData[i * 10 + j] - minEnemy + 1;
					}
				}
			}

			// The view starts 21 rows above the map bottom, and spawning starts two rows higher.
			// For example, with 200 rows offsetY = 5728 and the threshold 5664, so the first spawn
			// comes after 64 pixels of scrolling. At about 53 pixels per second, such a level
			// takes roughly 106 s to reach 64.
			offsetY = (levelHeight - 21) * tileWidth;
			offsetEnemyY = (levelHeight - 23) * tileWidth;

			// The plane starts centred horizontally at 1/1.3 of the height, about y=369, with no
			// target.
			player.x = tubeWidth / 2;
			player.y = tubeHeight / 1.3f;
			player.targetX = 0;
			player.targetY = 0;
			resetEnemies();
			resetShots();

			mCanvasWidth = oldWidth;
			mCanvasHeight = oldHeight;
		}

		/// <summary>
		/// Loads the level from the tmx-file.
		/// Layer "Ebene 1" is the background, layer "Objekte" holds the enemies.
		/// </summary>
        private void loadLevelData(int level)
        {
			// Reads a Tiled .tmx map from content: the map element gives width and height, and
			// each layer's data text is base64-decoded. The layer named "Ebene 1" fills the tile
			// data and "Objekte" the enemy data. On any error the method returns quietly with the
			// sizes left at 0.
			mapWidth = 0;
			mapHeight = 0;
			
            mLevel = level;
			byte[] tileLayerData = new byte[100];
			byte[] objectLayerData = new byte[100];
            try
            {
				var settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.CloseInput = true;
				
				using XmlReader reader = XmlReader.Create(TitleContainer.OpenStream(System.IO.Path.Combine("Content", "Level" + level.ToString() + ".tmx")), settings);

				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name == "map")
						{
							mapWidth = Convert.ToInt32(reader.GetAttribute("width"));
							mapHeight = Convert.ToInt32(reader.GetAttribute("height"));
						}
					}
					if(reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name == "layer")
						{
							string layerName = reader.GetAttribute("name");
							// Skips forward to the layer's data element and then to its text node,
							// which holds the base64 payload.
							while(!(reader.NodeType == XmlNodeType.Element && reader.Name == "data"))
							{
								reader.Read();
							}
                            while (reader.NodeType != XmlNodeType.Text)
                            {
                                reader.Read();
                            }

							
							if(layerName == "Ebene 1")
							{
								tileLayerData = Convert.FromBase64String(reader.Value);
							}
                            if (layerName == "Objekte")
                            {
								objectLayerData = Convert.FromBase64String(reader.Value);
                            }
						}
					}
				}

				gameField = new int[mapWidth, mapHeight];
				levelData = new int[mapWidth * mapHeight];
				enemyData = new int[mapWidth * mapHeight];

				// Each tile is stored as four bytes and only the first byte of each group is read.
				// Nonzero object values are reduced by 8 before nextLevel normalizes them further.
				for(int i = 0; i < mapWidth * mapHeight; i++)
				{
					levelData[i] = tileLayerData[i * 4];
					if (objectLayerData[i*4] != 0)
					{
						enemyData[i] = objectLayerData[i * 4] - 8;
					}
				}
            }
			catch (Exception e)
            {
            }
        }

		private void resetShots()
		{
			int i;
			for (i = 0; i < shots.Length; i++)
			{
				// Setting x to zero is what frees a shot slot.
				shots[i].x = 0;
			}
		}

		private void resetEnemies()
		{
			// Delete all enemies on screen
			for (int i = 0; i < enemy.Length; i++)
			{
				// Replaces every enemy slot with a new sprite object.
				enemy[i] = new sprite();
			}
		}

		/// <summary>
		/// Puts the player plane back to its start position
		/// </summary>
		private void resetPlayer()
		{
			int oldWidth = mCanvasWidth;
			int oldHeight = mCanvasHeight;
			mCanvasWidth = tubeWidth;
			mCanvasHeight = tubeHeight;
			player.specialShot--;
			if(player.specialShot < 0)
			{
				player.specialShot = 0;
			}

			player.x = mCanvasWidth / 2;
			player.y = mCanvasHeight / 1.3f;
			player.dy = 0;
			player.dx = 0;
			mCanvasWidth = oldWidth;
			mCanvasHeight = oldHeight;
		}

		/// <summary>
		/// Switches all explosions off
		/// </summary>
		private void resetExplosions()
		{
			for (int i = 0; i < explosions.Length; i++)
			{
				explosions[i].x = 0;
			}
		}

		/// <summary>
		/// Plane crashes in an animation and delivers points
		/// </summary>
		/// <param name="enemyIndex"></param>
		private void crashPlane(int enemyIndex)
		{
			// This method is for the small planes
			if (enemy[enemyIndex].type >= 10 && enemy[enemyIndex].type <= 12)
			{
				NewAnimation(enemy[enemyIndex].type, enemy[enemyIndex].x, enemy[enemyIndex].y,
					enemy[enemyIndex].dx * 0.5f, enemy[enemyIndex].dy * 0.5f, 2000);
			}
			else
			{
				NewAnimation(enemy[enemyIndex].type, enemy[enemyIndex].x, enemy[enemyIndex].y,
					enemy[enemyIndex].dx * 0.5f, enemy[enemyIndex].dy * 0.5f, 500);
				newExplosion((int)enemy[enemyIndex].x, (int)enemy[enemyIndex].y, 1.0f, 0.0f, 0.0f);
			}
		}

		/// <summary>
		/// Updates shots, also deletes shots that are off screen
		/// </summary>
		private void updateShot()
		{
			int i;
			for (i = 0; i < shots.Length; i++)
			{
				if (shots[i].x > 0) // not null
				{
					shots[i].y += shots[i].dy * (float)((now - mLastTime) / 6000.0 * mCanvasHeight);
					shots[i].x += shots[i].dx * (float)((now - mLastTime) / 6000.0 * mCanvasHeight);

					if (shots[i].y < 0 || shots[i].y > mCanvasHeight
						|| shots[i].x < 0 || shots[i].x > mCanvasWidth)
					{
						shots[i].x = 0;
					}
					int shotWidth,shotHeight;
					if (shots[i].type == 0)
					{
						shotWidth = shot1Width;
						shotHeight = shot1Height;
					}
					else
					{
						shotWidth = shot2Width;
						shotHeight = shot2Height;
					}

					if (gamestate == 1)
					{
						// Enemy shots test the player with two boxes: a wide one over the upper
						// half and a narrow full-height one through the middle. A hit with no
						// power left starts the crash state 6; otherwise the player loses one
						// power level and gets 3 s of invincibility.
						if (shots[i].type == 1)
						{
							if (collisionCheck((int)shots[i].x - shotWidth / 2, (int)shots[i].y - shotHeight / 2, shotWidth, shotHeight, (int)(player.x - playerWidth / 2.1f), (int)(player.y - playerHeight / 2), (int)(playerWidth / 1.05f), playerHeight / 2) ||
								collisionCheck((int)shots[i].x - shotWidth / 2, (int)shots[i].y - shotHeight / 2, shotWidth, shotHeight, (int)(player.x - playerWidth / 4), (int)(player.y - playerHeight / 2), playerWidth / 2, playerHeight))
							{
								if (player.invincibleTimer <= 0)
								{
									if (player.specialShot == 0)
									{
										newExplosion((int)shots[i].x, (int)shots[i].y, 1f, player.dx, player.dy);
										playSound(1);
										NewAnimation(98, player.x, player.y, player.dx, player.dy, 750);
										shots[i].x = 0;
										lives--;
										objectX = 0;
										gamestate = 6;
										mAnimationTimer = now;
									}
									else
									{
										newExplosion((int)shots[i].x, (int)shots[i].y, 1f, 0f, 0);
										playSound(1);
										NewAnimation(99, shots[i].x, shots[i].y, 0f, 0.25f, 2000);
										shots[i].x = 0;
										player.invincibleTimer = 3000;
										player.specialShot -= 1;
									}
								}
							}
						}
					}

					int j1;
					// Player shots are tested against every live enemy, using box sizes chosen by
					// type. Types below 10 and type 15 use their full box. Types 10 and up use a
					// cross shape: a vertical strip a fifth of the width plus a horizontal band a
					// quarter of the height starting a seventh above centre.
					if (shots[i].type != 1)
					{
						for (j1 = 0; j1 < enemy.Length; j1++)
						{
							if (shots[i].x != 0 && enemy[j1].energy >= 0)
							{
								int tempwidth, tempheight;
								if (enemy[j1].type < 10)
								{
									tempwidth = enemy32Width;
									tempheight = enemy32Height;
								}
								else if (enemy[j1].type < 12)
								{
									tempwidth = enemy98Width;
									tempheight = enemy98Height;

								}
								else if(enemy[j1].type == 12)
								{
									tempwidth = enemy52Width;
									tempheight = enemy52Height;
								}
								else if(enemy[j1].type == 13)
								{
									tempwidth = enemy64Width;
									tempheight = enemy64Height;
								}
								else if(enemy[j1].type == 14)
								{
									tempwidth = enemyShipWidth;
									tempheight = enemyShipHeight;
								}
								else
								{
									tempwidth = 27;
									tempheight = 27;
								}

								if(!enemy[j1].invincible)
								{
									if (((enemy[j1].type < 10 || enemy[j1].type == 15) && 
										(collisionCheck((int)shots[i].x - shotWidth / 2, (int)shots[i].y - shotHeight / 2, shotWidth, shotHeight, (int)enemy[j1].x - tempwidth / 2, (int)enemy[j1].y - tempheight / 2, tempwidth, tempheight))) ||
										(enemy[j1].type >= 10 && 
										(collisionCheck((int)shots[i].x - shotWidth / 2, (int)shots[i].y - shotHeight / 2, shotWidth, shotHeight, (int)enemy[j1].x - tempwidth / 10, (int)enemy[j1].y - tempheight / 2, tempwidth / 5, tempheight) ||
										collisionCheck((int)shots[i].x - shotWidth / 2, (int)shots[i].y - shotHeight / 2, shotWidth, shotHeight, (int)enemy[j1].x - tempwidth / 2, (int)enemy[j1].y - tempheight / 7, tempwidth, tempheight / 4)))
										)
									{

										if (enemy[j1].type >= 10 && enemy[j1].type <= 12)
										{
											newExplosion((int)shots[i].x, (int)shots[i].y, 1.0f, enemy[j1].dx, enemy[j1].dy);
											playSound(1);
										}
										else
										{
											newExplosion((int)shots[i].x, (int)(enemy[j1].y + tempheight * 0.5f), 1.0f, enemy[j1].dx, enemy[j1].dy);
											playSound(1);
										}
										shots[i].x = 0;
										// An enemy is destroyed only when energy drops below zero,
										// so energy N takes N+1 hits; for example, the type-10
										// enemy spawned with 20 needs 21 hits. A destroyed type 6
										// drops the pickup where it was.
										enemy[j1].energy--;
										long oldPoints = points;
										if (enemy[j1].energy < 0)
										{
											crashPlane(j1);
											// Objectgenerator
											if (enemy[j1].type == 6)
											{
												objectX = enemy[j1].x;
												objectY = enemy[j1].y;
												objectType = 1;
											}
											switch (enemy[j1].type)
											{
												case 1:
													points += 10;
													break;
												case 2:
													points += 30;
													break;
												case 3:
													points += 30;
													break;
												case 10:
													points += 200;
													break;
												case 11:
													points += 500;
													break;
												case 12:
													points += 100;
													break;
												case 13:
													points += 100;
													break;
												case 15:
													points += 30;
													break;
												default:
													points += 10;
													break;
											}

										}
										// A bonus life is awarded whenever the score crosses a
										// multiple of 5000; for example, 4990 + 30 = 5020 changes
										// 4990/5000 = 0 into 1.
										if (oldPoints / 5000 != points / 5000)
										{
											messageTimer = now;
											messageText = loader.GetText(Resource.String.text_bonuslive);
											lives++;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates new explosions at a position
		/// </summary>
		private void newExplosion(int x, int y, double size, float dx = 0, float dy = 0)
		{
			// Uses the first free slot and stores y in level coordinates, adding offsetY.
			// drawExplosions subtracts offsetY again, so explosions stay fixed to the ground while
			// it scrolls. Each one starts with no drift and a random rotation.
			for (int i = 0; i < explosions.Length; i++)
			{

				if (explosions[i].x == 0)
				{
					explosions[i].x = x;
					explosions[i].y = (int)(y + offsetY);
					explosions[i].size = size;
					explosions[i].counter = now;
					explosions[i].dx = 0;
					explosions[i].dy = 0;
					explosions[i].angle = (float)DegreeToRadian(generator.Next(360));
					break;
				}
			}
		}

		/// <summary>
		/// Explosions live for 800 ms. Their drift uses the same step size as enemies,
		/// (delta/1200)*64 per unit of velocity.
		/// </summary>
		private void updateExplosion()
		{
			int i;

			float delay = 1200f;
			float moveval;
			moveval = (float)((now - mLastTime) / delay * 64);

			for (i = 0; i < explosions.Length; i++)
			{
				if (explosions[i].x > 0) // not null
				{

					if (now - explosions[i].counter > 800)
					{
						explosions[i].x = 0;
					}
					explosions[i].y += moveval * explosions[i].dy;
					explosions[i].x += moveval * explosions[i].dx;
				}
			}
		}

		/// <summary>
		/// Moves all enemies and test for colllision with player
		/// </summary>
		
		private void moveEnemy()
		{
			float delay = 1200;
			float moveval = (float)((now - mLastTime) / delay * 64);
			int j;
			for (j = 0; j < enemy.Length; j++)
			{
				if (enemy[j].energy >= 0)
				{
					enemy[j].y += moveval * enemy[j].dy;
					enemy[j].x += moveval * enemy[j].dx;
					int tempwidth, tempheight;
					if (enemy[j].type < 10)
					{
						tempwidth = enemy32Width;
						tempheight = enemy32Height;
					}
					else if (enemy[j].type < 12)
					{
						tempwidth = enemy98Width;
						tempheight = enemy98Height;

					}
					else if(enemy[j].type == 12)
					{
						tempwidth = enemy52Width;
						tempheight = enemy52Height;
					}
					else if(enemy[j].type == 13)
					{
						tempwidth = enemy64Width;
						tempheight = enemy64Height;
					}
					else if(enemy[j].type == 14)
					{
						tempwidth = enemyShipWidth;
						tempheight = enemyShipHeight;
					}
					else
					{
						tempwidth = 27;
						tempheight = 27;
					}

					// An enemy is removed once it leaves the logical area by half its size in the
					// direction it is moving. Enemies that start off-screen while moving inward
					// are kept.
					if (enemy[j].dy > 0 && enemy[j].y > (mCanvasHeight + tempheight / 2))
					{
						enemy[j].energy = -1;
					}
					if (enemy[j].dy < 0 && enemy[j].y < (0 - tempheight / 2))
					{
						enemy[j].energy = -1;
					}

					if (enemy[j].dx > 0 && enemy[j].x > tubeWidth + tempwidth / 2)
					{
						enemy[j].energy = -1;
					}
					if (enemy[j].dx < 0 && enemy[j].x < 0 - tempwidth / 2)
					{
						enemy[j].energy = -1;
					}

					// Only airborne enemies can hit the player. The crash path mirrors the
					// shot-hit path: with no power left the player crashes, otherwise the enemy is
					// destroyed and the player loses a power level and gains 3 s of invincibility.
					if (gamestate == 1 && enemy[j].onGround == false)
					{
						if ((enemy[j].type < 10 && collisionCheck((int)enemy[j].x - tempwidth / 2, (int)enemy[j].y - tempheight / 2, tempwidth, tempheight, (int)(player.x - playerWidth / 2.1f), (int)(player.y - playerHeight / 2), (int)(playerWidth / 1.05f), playerHeight / 2)) ||
							(collisionCheck((int)enemy[j].x - tempwidth / 2, (int)enemy[j].y - tempheight / 2, tempwidth, tempheight, (int)(player.x - playerWidth / 4), (int)(player.y - playerHeight / 2), playerWidth / 2, playerHeight)) ||
							enemy[j].type >= 10 && 
							collisionCheck((int)enemy[j].x - tempwidth / 10, (int)enemy[j].y - tempheight / 2, tempwidth / 5, tempheight, (int)(player.x - playerWidth / 2), (int)(player.y - playerHeight / 2), playerWidth, playerHeight) ||
							collisionCheck((int)enemy[j].x - tempwidth / 2, (int)enemy[j].y - tempheight / 7, tempwidth, tempheight / 4, (int)(player.x - playerWidth / 2), (int)(player.y - playerHeight / 2), playerWidth, playerHeight) 
							)
							{
								if(player.invincibleTimer <= 0)
								{
								if (player.specialShot == 0)
								{
									// Exlosion 
									newExplosion((int)player.x, (int)player.y, mCanvasWidth / 12, enemy[j].dx, enemy[j].dy);
									playSound(1);
									NewAnimation(98, player.x, player.y, player.dx, player.dy, 750);
									enemy[j].energy = -1;
									lives--;
									objectX = 0;
									gamestate = 6;
									mAnimationTimer = now;
								}
								else
								{
									NewAnimation(99, player.x, player.y, 0f, 0.25f, 2000);
									playSound(1);
									crashPlane(j);
									enemy[j].energy = -1;
									player.invincibleTimer = 3000;
									player.specialShot--;
								}
							}
						}
					}
				}
			}

			// The pickup falls at the scroll speed, disappears below the bottom edge and raises
			// the power level when it touches the player.
			if (objectX != 0)
			{
				objectY += moveval;
				if (objectY > mCanvasHeight)
				{
					objectX = 0;
				}
				if (collisionCheck((int)objectX - objectWidth / 2, (int)objectY - objectHeight / 2, objectWidth, objectHeight, (int)player.x - playerWidth, (int)player.y - playerHeight, playerWidth, playerHeight))
				{
					objectX = 0;
					player.specialShot++;
				}

			}
		}

		/// <summary>
		/// Uses the first slot whose counter has run out. counterOrig keeps the full duration so
		/// the remaining fraction can be computed later.
		/// </summary>
		private void NewAnimation(int type, float x, float y, float dx, float dy, int counter)
		{
			for (int i = 0; i < animation.Length; i++)
			{
				if (animation[i].counter <= 0)
				{
					animation[i].x = x;
					animation[i].y = y;
					animation[i].dx = dx;
					animation[i].dy = dy;
					animation[i].counter = counter;
					animation[i].counterOrig = counter;
					animation[i].type = type;
					break;
				}
			}
		}

		/// <summary>
		/// counter counts down in milliseconds, and scale is the remaining fraction, so a 2000 ms
		/// animation is drawn at half size after 1000 ms. Every 100 ms it spawns an explosion sized
		/// by that fraction.
		/// </summary>
		private void UpdateAnimation(double delta)
		{
			int j;

			float delay = 1200f;
			float moveval;
			moveval = (float)((now - mLastTime) / delay * 64);

			for (j = 0; j < animation.Length; j++)
			{
				if (animation[j].counter > 0) // not null
				{
					if (animation[j].counter < 0)
					{
						animation[j].x = 0;
					}
					animation[j].y += moveval * animation[j].dy;
					animation[j].x += moveval * animation[j].dx;
					animation[j].counter -= delta;
					animation[j].scale = (float)(animation[j].counter / animation[j].counterOrig);
					animation[j].explosionTimer -= delta;
					if(animation[j].explosionTimer < 0)
					{
						newExplosion((int)animation[j].x, (int)animation[j].y, animation[j].counter / animation[j].counterOrig);
						animation[j].explosionTimer = 100;
					}
				}
			}
		}

		/// <summary>
		/// Draws each animation slot with positive x. The sprite is rotated to its direction of
		/// travel using calcAngle plus 180, and frame sources match drawEnemy; type 98 draws the
		/// player plane and 99 the pickup.
		/// </summary>
		private void DrawAnimation()
		{
			for (int j = 0; j < animation.Length; j++)
			{
				if (animation[j].x > 0) // not null
				{
					float angle;
					int frame = 0;
					angle = (float)DegreeToRadian(calcAngle(0f, 0f, animation[j].dx, animation[j].dy) + 180);
					if (animation[j].type < 10)
					{
						spriteBatch.Draw(mSpriteEnemy32, new Vector2((int)animation[j].x, (int)animation[j].y),
								  new Rectangle(((animation[j].type - 1) * 3 + frame) * tileWidth, 0, tileWidth, tileWidth),
								  Color.White, angle, new Vector2(16f, 16f), animation[j].scale, SpriteEffects.None, 0f);
					}
					else if (animation[j].type < 12)
					{
						spriteBatch.Draw(mSpriteEnemy98, new Vector2((int)animation[j].x, (int)animation[j].y),
								  new Rectangle(((animation[j].type - 10) * 3 + frame) * 98, 0, 98, 76),
								  Color.White, angle, new Vector2(49f, 38f), animation[j].scale, SpriteEffects.None, 0f);
					}
					else if (animation[j].type == 12)
					{
						spriteBatch.Draw(mSpriteEnemy52, new Vector2((int)animation[j].x, (int)animation[j].y),
								  new Rectangle(frame * 52, 0, 52, 42),
								  Color.White, angle, new Vector2(26, 21), animation[j].scale, SpriteEffects.None, 0f);
					}
					else if(animation[j].type == 13)
					{
						spriteBatch.Draw(mSpriteEnemy64, new Vector2((int)animation[j].x, (int)animation[j].y),
								  new Rectangle(frame * 60, 0, 60, 48),
								  Color.White, angle, new Vector2(30, 24), animation[j].scale, SpriteEffects.None, 0f);
					}
					else if(animation[j].type == 98)
					{
						spriteBatch.Draw(mSpritePlayer, new Vector2((int)animation[j].x, (int)animation[j].y),
								  new Rectangle(0, 0, 48, 35),
								  Color.White, 0f, new Vector2(24, 18), animation[j].scale, SpriteEffects.None, 0f);
					}
					else if(animation[j].type == 99)
					{
						spriteBatch.Draw(mSpriteObject, new Vector2((int)animation[j].x, (int)animation[j].y),
								  new Rectangle(0, 0, tileWidth, tileWidth),
								  Color.White, 0f, new Vector2(16, 16), animation[j].scale, SpriteEffects.None, 0f);
					}
				}
			}
		}

		/// <summary>
		/// Moves player, also manages getting killed by enemy plane:
		/// first player blows up then game is restarted
		/// </summary>
		private void movePlayer()
		{

			// Player gets killed
			if (gamestate == 6)
			{
				// While crashing, the game waits 2 s and then shows game over if no lives remain,
				// otherwise the continue screen.
				if (mAnimationTimer + 2000 < now)
				{
					mAnimationTimer = now;
					if (lives < 0)
					{
						gamestate = 4;
					}
					else
					{
						gamestate = 7;
					}
				}
			}
			else
			{
				// targetX == 0 means no target. The dominant axis gets a speed of ±1 and the other
				// a proportional share; for example, from (160,369) toward (220,339) gives dx=1
				// and dy=-30/60=-0.5. Arrival is detected only when the plane passes the target in
				// x, and only when no fresh target came in this frame.
				if (player.targetX != 0)
				{
					if (!playerNewPosition && player.dx > 0 && player.x >= player.targetX)
					{
						player.dx = 0;
						player.dy = 0;
						player.x = player.targetX;
						player.y = player.targetY;
						player.targetX = 0;
					}
					else if (!playerNewPosition && player.dx < 0 && player.x <= player.targetX)
					{
						player.dx = 0;
						player.dy = 0;
						player.x = player.targetX;
						player.y = player.targetY;
						player.targetX = 0;
					}
					else if (Math.Abs(player.x - player.targetX) > Math.Abs(player.y - player.targetY))
					{

						if (player.x > player.targetX)
						{
							player.dx = -1f;
						}
						else
						{
							player.dx = 1f;
						}
						player.dy = (player.targetY - player.y) / Math.Abs(player.x - player.targetX);
					}
					else if (Math.Abs(player.x - player.targetX) < Math.Abs(player.y - player.targetY))
					{
						if (player.y > player.targetY)
						{
							player.dy = -1f;
						}
						else
						{
							player.dy = 1f;
						}
						player.dx = (player.targetX - player.x) / Math.Abs(player.y - player.targetY);
					}
					playerNewPosition = false;
				}
				// The dominant axis moves at 320 pixels per 1500 ms, about 213 pixels per second.
				// The position is then clamped to a 10-pixel margin inside the logical area.
				player.x += (float)((now - mLastTime) / 1500 * tubeWidth * player.dx);
				player.y += (float)((now - mLastTime) / 1500 * tubeWidth * player.dy);
				if (player.x < 10)
				{
					player.x = 10;
				}
				if (player.x > tubeWidth - 10)
				{
					player.x = tubeWidth - 10;
				}
				if (player.y < 10)
				{
					player.y = 10;
				}
				if (player.y > tubeHeight - 10)
				{
					player.y = tubeHeight - 10;
				}
			}
		}

		private void enemyAI(double delta)
		{
			// Spawn the enemies of the row that scrolled into view
			if (offsetY < offsetEnemyY)
			{
				// Reads the map row under the current scroll. Code 4 enters from column -1 (off
				// the left edge) and code 5 from column 11 (off the right edge). Once a row spawns
				// anything, the threshold moves one tile further, so that row cannot spawn twice.
				for (int column = 0; column < 10; column++)
				{
					int spawnType = enemyField[column, (int)(offsetY / tileWidth)];
					if (spawnType == 4)
					{
						newEnemy(spawnType, -1);
						offsetEnemyY = offsetY - tileWidth;
					}
					else if (spawnType == 5)
					{
						newEnemy(spawnType, 11);
						offsetEnemyY = offsetY - tileWidth;
					}
					else if (spawnType != 0)
					{
						newEnemy(spawnType, column);
						offsetEnemyY = offsetY - tileWidth;
					}
				}
			}

			for (int i = 0; i < enemy.Length; i++)
			{
				if (enemy[i].energy >= 0)
				{
					// Headings follow calcAngle: 0 is up, 90 right, 180 down and 270 left. Type 2
					// turns from 90 to 270 between 1 s and 3 s after spawning; for example, at 2 s
					// the angle is 180 and it moves straight down at speed 3. Type 3 makes the
					// mirror-image turn.
					if (enemy[i].type == 2)
					{
						if (now - enemy[i].timer > 1000 && now - enemy[i].timer < 3000)
						{
							double angle = ((now - enemy[i].timer - 1000) * 0.09f) + 90;

							enemy[i].dx = (float)(Math.Sin(DegreeToRadian((int)angle)) * 3);
							enemy[i].dy = (float)(-1 * Math.Cos(DegreeToRadian((int)angle)) * 3);
						}
					}
					else if (enemy[i].type == 3)
					{
						if (now - enemy[i].timer > 1000 && now - enemy[i].timer < 3000)
						{

							int angle = 270 - (int)((now - enemy[i].timer - 1000) * 0.09f);

							enemy[i].dx = (float)(Math.Sin(DegreeToRadian(angle)) * 3);
							enemy[i].dy = (float)(-1 * Math.Cos(DegreeToRadian(angle)) * 3);
						}
					}
					else if (enemy[i].type == 12)
					{
						// Type 12 homes on the player at speed 3 every frame.
						int angle = calcAngle(enemy[i].x, enemy[i].y, player.x, player.y);

						enemy[i].dx = 2f * (float)(Math.Sin(DegreeToRadian(angle)) * 1.5f);
						enemy[i].dy = 2f * (float)(-1 * Math.Cos(DegreeToRadian(angle)) * 1.5f);
					}
					else if (enemy[i].type == 13)
					{
						// Type 13 weaves: status 0 flies left until x < 100, status 1 turns over 1
						// s through downward to the right, status 2 flies right until x >
						// tubeWidth-100, and status 3 turns back, so the enemy snakes across the
						// screen at speed 3.5.
						int angle = 11;
						enemy[i].moveTimer += delta;
						if(enemy[i].moveTimer > 1000 && enemy[i].status == 1)
						{
							enemy[i].status = 2;
						}
						if(enemy[i].moveTimer > 1000 && enemy[i].status == 3)
						{
							enemy[i].status = 0;
						}
						if(enemy[i].status == 0)
						{
							if(enemy[i].x < 100)
							{
								enemy[i].moveTimer = 0;
								enemy[i].status = 1;
							}
						}
						if (enemy[i].status == 2)
						{
							if(enemy[i].x > tubeWidth - 100)
							{
								enemy[i].moveTimer = 0;
								enemy[i].status = 3;
							}
						}
						if (enemy[i].status == 0)
						{
							angle = 270;
						}
						else if(enemy[i].status == 1)
						{
							angle = 270 - (int)(enemy[i].moveTimer / 1000 * 180);
						}
						else if (enemy[i].status == 2)
						{
							angle = 90;
						}
						else if (enemy[i].status == 3)
						{
							angle = 90 + (int)(enemy[i].moveTimer / 1000 * 180);
						}

						enemy[i].dx = ((float)(Math.Sin(DegreeToRadian(angle)) * 3.5));
						enemy[i].dy = ((float)(-1 * Math.Cos(DegreeToRadian(angle)) * 3.5));
					}

					// Type 10 fires eight shots in all directions at each interval. Type 11 fires
					// two shots aimed at the player from its wing tips. Other armed types fire one
					// aimed shot at speed 1.8. Because shotTimer starts up to 500 ms in the
					// future, the first shot comes 1250 to 1750 ms after spawning at the default
					// interval.
					if (enemy[i].type == 10)
					{
						if (enemy[i].shotTimer + enemy[i].shotFrequency < now)
						{
							enemy[i].shotTimer = now;
							newShot((int)enemy[i].x, (int)enemy[i].y, 1f, 0f, 1);
							newShot((int)enemy[i].x, (int)enemy[i].y, -1f, 0f, 1);
							newShot((int)enemy[i].x, (int)enemy[i].y, 0, 1f, 1);
							newShot((int)enemy[i].x, (int)enemy[i].y, 0, -1f, 1);
							newShot((int)enemy[i].x, (int)enemy[i].y, 1f, 1f, 1);
							newShot((int)enemy[i].x, (int)enemy[i].y, -1f, -1f, 1);
							newShot((int)enemy[i].x, (int)enemy[i].y, -1f, 1f, 1);
							newShot((int)enemy[i].x, (int)enemy[i].y, 1f, -1f, 1);
						}
					}
					else if (enemy[i].type == 11)
					{
						if (enemy[i].shotTimer + enemy[i].shotFrequency < now)
						{
							enemy[i].shotTimer = now;
							int angle = calcAngle(enemy[i].x - enemy98Width / 2, enemy[i].y, player.x, player.y);
							float newdx = (float)(Math.Sin(DegreeToRadian(angle)) * 1.5f);
							float newdy = (float)(-1 * Math.Cos(DegreeToRadian(angle)) * 1.5f);
							newShot((int)enemy[i].x - enemy98Width / 2, (int)enemy[i].y, newdx, newdy, 1);

							angle = calcAngle(enemy[i].x + enemy98Width / 2, enemy[i].y, player.x, player.y);
							newdx = (float)(Math.Sin(DegreeToRadian(angle)) * 1.5f);
							newdy = (float)(-1 * Math.Cos(DegreeToRadian(angle)) * 1.5f);
							newShot((int)enemy[i].x + enemy98Width / 2, (int)enemy[i].y, newdx, newdy, 1);
						}
					}
					else if (enemy[i].shotTimer + enemy[i].shotFrequency < now)
					{
						if (!enemy[i].noGuns)
						{
							int angle = calcAngle(enemy[i].x, enemy[i].y, player.x, player.y);
							enemy[i].shotTimer = now;
							float newdx = (float)(Math.Sin(DegreeToRadian(angle)) * 1.8f);
							float newdy = (float)(-1 * Math.Cos(DegreeToRadian(angle)) * 1.8f);
							newShot((int)enemy[i].x, (int)enemy[i].y, newdx, newdy, 1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Generates new enemy or bonus on screen
		/// </summary>
		private void newEnemy(int enemyTypeOf, int x, int y = 0, int data = -1)
		{
			int i;

			for (i = 0; i < enemy.Length; i++)
			{
				if (enemy[i].energy < 0)
				{
					enemy[i].frames = 3;
					enemy[i].invincible = false;
					enemy[i].noGuns = false;
					enemy[i].onGround = false;
					enemy[i].shotFrequency = 1250;
					enemy[i].layer = 2;
					if (enemyTypeOf == 1)
					{
						enemy[i].x = x * tubeWidth / 10 + enemy32Width / 2;
						enemy[i].y = enemy32Height * -2;
						enemy[i].dy = 3f;
						enemy[i].dx = 0;
						enemy[i].type = 1;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 2)
					{
						enemy[i].x = x * tubeWidth / 10 + enemy32Width / 2;
						enemy[i].y = enemy32Height * -2;
						enemy[i].dy = 3f;
						enemy[i].dx = 1;
						enemy[i].type = 1;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 3)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = enemy32Height * -2;
						enemy[i].dy = 3f;
						enemy[i].dx = -1f;
						enemy[i].type = 1;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 4)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = enemy32Height * 3;
						enemy[i].dy = 0;
						enemy[i].dx = 3f;
						enemy[i].type = 2;
						enemy[i].timer = now;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 5)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = (enemy32Height * 4);
						enemy[i].dy = 0;
						enemy[i].dx = -3f;
						enemy[i].type = 3;
						enemy[i].timer = now;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 6)
					{

						// Type 6 enters from whichever side is nearer its column and flies toward
						// the other side.
						if (x < 5)
						{
							x = -1;
						}
						else
						{
							x = 11;
						}
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = (enemy32Height * 2);
						enemy[i].dy = 0;
						enemy[i].dx = 3f;
						if (x == 11)
						{
							enemy[i].dx = -3f;
						}
						enemy[i].type = 6;
						enemy[i].timer = now;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 7)
					{
						// Enemy Transport from right
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = mCanvasHeight + (enemy32Height * 3);
						enemy[i].dy = -3f;
						enemy[i].dx = -1f;

						enemy[i].type = 4;
						enemy[i].timer = now;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
						messageTimer = now;
						messageText = loader.GetText(Resource.String.text_incomingtransport);
					}
					else if (enemyTypeOf == 8)
					{
						// Enemy Transport from left
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = mCanvasHeight + (enemy32Height * 3);
						enemy[i].dy = -3f;
						enemy[i].dx = 1f;
						enemy[i].type = 4;
						enemy[i].timer = now;
						enemy[i].energy = 0;
						enemy[i].shotTimer = now + generator.Next(500);
						messageTimer = now;
						messageText = loader.GetText(Resource.String.text_incomingtransport);
					}
					else if (enemyTypeOf == 10)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = 0 - enemy98Height;
						enemy[i].dy = 1.2f;
						enemy[i].dx = 0;
						enemy[i].type = 10;
						enemy[i].energy = 20;
						enemy[i].timer = now;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 11)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = mCanvasHeight + enemy98Height * 2;
						enemy[i].dy = -2f;
						enemy[i].dx = 0;
						enemy[i].type = 11;
						enemy[i].energy = 10;
						enemy[i].timer = now;
						enemy[i].shotTimer = now + generator.Next(500);
						messageTimer = now;
						messageText = loader.GetText(Resource.String.text_incomingtransport);
					}
					else if (enemyTypeOf == 12)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = 0 - enemy52Height;
						enemy[i].dy = 2.0f;
						enemy[i].dx = 0;
						enemy[i].type = 12;
						enemy[i].energy = 4;
						enemy[i].timer = now;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if (enemyTypeOf == 13)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = 0 - enemy64Height;
						enemy[i].dy = 1.0f;
						enemy[i].dx = 0;
						enemy[i].type = 13;
						enemy[i].energy = 6;
						enemy[i].timer = now;
						enemy[i].shotTimer = now + generator.Next(500);
					}
					else if(enemyTypeOf == 14)
					{
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = 0 - enemyShipHeight;
						enemy[i].dy = 1.0f;
						enemy[i].dx = 0;
						enemy[i].type = 14;
						enemy[i].energy = 1;
						enemy[i].timer = now;
						enemy[i].shotTimer = now + generator.Next(500);
						enemy[i].frames = 2;
						enemy[i].invincible = true;
						enemy[i].noGuns = true;
						enemy[i].onGround = true;
						enemy[i].layer = 1;
						// The ship occupies slot i before these calls, so the four cannons take
						// other slots. They are placed above and below it, inherit its velocity
						// through data and move with it.
						newEnemy(15, x, (int)enemy[i].y + 130, i);
						newEnemy(15, x, (int)enemy[i].y + 92, i);
						newEnemy(15, x, (int)enemy[i].y - 115, i);
						newEnemy(15, x, (int)enemy[i].y - 152, i);
					}
					else if(enemyTypeOf == 15)
					{
						int mastership = data;
						if(mastership < 0)
						{
							// With no ship index given, the cannon copies the velocity of slot 1.
							mastership = 1;
						}
						enemy[i].x = x * tubeWidth / 10;
						enemy[i].y = y;
						enemy[i].dy = enemy[mastership].dy;
						enemy[i].dx = enemy[mastership].dx;
						enemy[i].type = 15;
						enemy[i].energy = 3;
						enemy[i].timer = now;
						enemy[i].shotFrequency = 1000;
						enemy[i].shotTimer = now + generator.Next(500);
						enemy[i].onGround = true;
						enemy[i].frames = 0;
						enemy[i].layer = 1;
						enemy[i].data = data;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Scrolls gamefield up
		/// </summary>
		private void moveGameField()
		{
			// Scrolls at (delta/1200)*64 pixels per frame, about 53 pixels per second.
			float delay = 1200f;
			float moveval = (float)((now - mLastTime) / delay * 64);

			offsetY -= moveval;
		}

		/// <summary>
		/// Draws all stuff on playfield
		/// </summary>
		private void drawGameField()
		{
			int i, j;

			// Draws 10 columns by 19 rows of tiles. The first row starts one tile above the top,
			// shifted by the fractional scroll, so rows slide in smoothly.
			offsetGamefield = offsetY % tileWidth;

			for (i = 0; i < 10; i++)
			{
				for (j = 0; j < 19; j++)
				{
					int row = (int)(offsetY / tileWidth) + j;
					int tilesPerRow = mSpriteTiles.Width / tileWidth;
					// Tile values are 1-based into a sheet read left to right, top to bottom. For
					// example, with 8 tiles per sheet row, value 11 selects column 2 of row 1.
					int x = (gameField[i, row] - 1) % tilesPerRow;
					int y = (gameField[i, row] - 1) / tilesPerRow;
					spriteBatch.Draw(mSpriteTiles, new Rectangle(i * tileWidth, ((j - 1) * tileWidth) - (int)offsetGamefield, tileWidth, tileWidth),
						new Rectangle(x * tileWidth, y * tileWidth, tileWidth, tileWidth), Color.White);
				}
			}
		}

		private void drawPlayer()
		{
			try
			{
				// Frames cycle every 200 ms through the three sheet frames. While invincible, the
				// plane is drawn with a random alpha each frame, so it flickers.
				int frame = (int)(Math.Floor(now / 200) % 3);
				if (frame > 2)
				{
					frame = 2;
				}
				else if (frame < 0)
				{
					frame = 0;
				}
				Color color = Color.White;
				if(player.invincibleTimer > 0)
				{
					color = new Color(255, 255, 255, generator.Next(255));
				}
				if (gamestate != 6)
				{
					spriteBatch.Draw(mSpritePlayer, new Rectangle((int)(player.x - playerWidth / 2), (int)(player.y - playerHeight / 2), playerWidth, playerHeight),
							  new Rectangle((frame * mSpritePlayer.Width / 3), 0, mSpritePlayer.Width / 3, mSpritePlayer.Height), color);
				}
			}
			catch (Exception e)
			{
			}
		}

		private void drawExplosions()
		{
			try
			{
				for (int i = 0; i < explosions.Length; i++)
				{
					if (explosions[i].x > 0) // not null
					{
						int j;
						// Frames advance every 140 ms and stop at frame 5. The stored level y is
						// turned back into screen y by subtracting offsetY, and the size scales
						// both the box and the rotation origin.
						j = (int)((now - explosions[i].counter) / 140);
						if (j > 5)
						{
							j = 5;
						}
						if (j < 0)
						{
							j = 0;
						}
						spriteBatch.Draw(mSpriteExplosion, new Rectangle((int)(explosions[i].x - explosionWidth / 2 * explosions[i].size), (int)(explosions[i].y - explosionHeight / 2 * explosions[i].size - offsetY), (int)(explosionWidth * explosions[i].size), (int)(explosionHeight * explosions[i].size)),
								new Rectangle(j * tileWidth, 0, tileWidth, tileWidth), Color.White, explosions[i].angle, new Vector2((int)(16.0 * explosions[i].size), (int)(16.0 * explosions[i].size)), SpriteEffects.None, 0f);
					}
				}
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Draws the enemies of one layer so that ground objects (layer 1) can be drawn under
		/// aircraft (layer 2). The destination rectangle's corner is the enemy's centre because the
		/// origin is set to half the frame, and the frame index is limited by each enemy's frame
		/// count.
		/// </summary>
		private void drawEnemy(int layer)
		{
			// Draw enemies
			for (int i = 0; i < enemy.Length; i++)
			{
				if (enemy[i].energy >= 0 && enemy[i].layer == layer)
				{
					float angle;
					angle = (float)DegreeToRadian(calcAngle(0f, 0f, enemy[i].dx, enemy[i].dy) + 180);
					int frame = (int)(Math.Floor(now / 200) % 3);
					if (frame > enemy[i].frames - 1)
					{
						frame = enemy[i].frames - 1;
					}
					else if (frame < 0)
					{
						frame = 0;
					}
					if (enemy[i].type < 10)
					{
						spriteBatch.Draw(mSpriteEnemy32, new Rectangle((int)enemy[i].x, (int)enemy[i].y, enemy32Width, enemy32Height),
								  new Rectangle(((enemy[i].type - 1) * 3 + frame) * tileWidth, 0, tileWidth, tileWidth),
								  Color.White, angle, new Vector2(16f, 16f), SpriteEffects.None, 0f);
					}
					else if (enemy[i].type < 12)
					{
						spriteBatch.Draw(mSpriteEnemy98, new Rectangle((int)enemy[i].x, (int)enemy[i].y, enemy98Width, enemy98Height),
								  new Rectangle(((enemy[i].type - 10) * 3 + frame) * 98, 0, 98, 76),
								  Color.White, angle, new Vector2(49f, 38f), SpriteEffects.None, 0f);
					}
					else if (enemy[i].type == 12)
					{
						spriteBatch.Draw(mSpriteEnemy52, new Rectangle((int)enemy[i].x, (int)enemy[i].y, enemy52Width, enemy52Height),
								  new Rectangle(frame * 52, 0, 52, 42),
								  Color.White, angle, new Vector2(26, 21), SpriteEffects.None, 0f);
					}
					else if(enemy[i].type == 13)
					{
						spriteBatch.Draw(mSpriteEnemy64, new Rectangle((int)enemy[i].x, (int)enemy[i].y, enemy64Width, enemy64Height),
								  new Rectangle(frame * 60, 0, 60, 48),
								  Color.White, angle, new Vector2(30, 24), SpriteEffects.None, 0f);
					}
					else if (enemy[i].type == 14)
					{
						spriteBatch.Draw(mSpriteEnemyShip, new Rectangle((int)enemy[i].x, (int)enemy[i].y, enemyShipWidth, enemyShipHeight),
								  new Rectangle(frame * mSpriteEnemyShip.Width / 2, 0, mSpriteEnemyShip.Width / 2, mSpriteEnemyShip.Height),
								  Color.White, angle, new Vector2(mSpriteEnemyShip.Width / 4, mSpriteEnemyShip.Height / 2), SpriteEffects.None, 0f);
					}
					else if (enemy[i].type == 15)
					{
						int tempsize = 27;
						// Cannons ignore their own motion and are rotated to face the player.
						float angle2 = (float)DegreeToRadian(calcAngle(player.x, player.y, enemy[i].x, enemy[i].y) + 180);
						spriteBatch.Draw(mSpriteEnemyCannon, new Rectangle((int)enemy[i].x, (int)enemy[i].y, tempsize, tempsize),
								  new Rectangle(0, 0, mSpriteEnemyCannon.Width, mSpriteEnemyCannon.Height),
								  Color.White, angle2, new Vector2(mSpriteEnemyCannon.Width / 2, mSpriteEnemyCannon.Height / 2), SpriteEffects.None, 0f);
					}
				}
			}

			// The pickup's sheet frame is chosen by objectType.
			if (objectX != 0)
			{
				spriteBatch.Draw(mSpriteObject, new Rectangle((int)objectX - objectWidth / 2, (int)(objectY) - objectHeight / 2, objectWidth, objectHeight),
					new Rectangle((objectType - 1) * tileWidth, 0, tileWidth, tileWidth), Color.White);
			}
		}

		private void drawShot()
		{
			for (int i = 0; i < shots.Length; i++)
			{
				if (shots[i].x > 0) // not null
				{
					if (shots[i].type == 0)
					{
						// Uses fixed 17x17 and 9x9 source areas from the shot textures, stretched
						// to the measured texture sizes.
						spriteBatch.Draw(mSpriteShot1, new Rectangle((int)shots[i].x - shot1Width / 2, (int)shots[i].y - shot1Height / 2, shot1Width, shot1Height),
							 new Rectangle(0, 0, 17, 17), Color.White);
					}
					else
					{
						spriteBatch.Draw(mSpriteShot2, new Rectangle((int)shots[i].x - shot2Width / 2, (int)shots[i].y - shot2Height / 2, shot2Width, shot2Height),
							 new Rectangle(0, 0, 18 / 2, 18 / 2), Color.White);
					}
				}
			}
		}

		private double DegreeToRadian(double angle)
		{
			return Math.PI * angle / 180.0;
		}

		private double RadianToDegree(double angle)
		{
			return (angle * (180.0 / Math.PI));
		}

		/// <summary>
		/// Returns the bearing from point 1 to point 2 in whole degrees, measured clockwise from up
		/// (negative y). For example, from (0,0) to (1,-1) gives 45 and to (1,1) gives 135.
		/// Straight horizontal and vertical cases are handled first, so no branch divides by zero.
		/// </summary>
		int calcAngle(float x1, float y1, float x2, float y2)
		{
			if(y1-y2 == 0 && x1 > x2)
			{
				return 270;
			}
			if (y1 - y2 == 0 && x1 < x2)
			{
				return 90;
			}
			if (x1-x2 == 0 && y1 < y2)
			{
				return 180;
			}
			if (x1 - x2 == 0 && y1 > y2)
			{
				return 0;
			}

			if(x2>=x1 && y2 <= y1)
			{
				return (int)RadianToDegree(Math.Atan((x2-x1)/(y1-y2)));
			}
			if(x2>=x1 && y2 >= y1)
			{
				return (int)(180.0 - RadianToDegree(Math.Atan((x2 - x1) / (y2 - y1))));
			}
			if (x2 <= x1 && y2 <= y1)
			{
				return (int)(360 - RadianToDegree(Math.Atan((x1 - x2) / (y1 - y2))));
			}
			
			return (int)(180+RadianToDegree(Math.Atan((x1-x2)/(y2-y1))));
		}

		private void drawScreenInfo()
		{
			int i, j;
			if (gamestate != 0 && gamestate != 7)
			{
				// Progress percentage, offset by 3 and capped at 100. For example, with 200 rows
				// the start gives (int)(100 - 5728/5760*100) + 3 = 3, and offsetY=64 gives 98 + 3,
				// capped to 100.
				int lev = (int)(100 - (offsetY / ((levelHeight - 20) * tileWidth) * 100));

				lev += 3;
				if (lev > 100)
				{
					lev = 100;
				}
				
				drawTextLeftAligned(loader.GetText(Resource.String.text_score) + points, 10, mCanvasHeight / 20, Color.White, Font1, 1f, (int)(mCanvasWidth * 0.4f));
				drawTextRightAligned(loader.GetText(Resource.String.text_level) + ":" + mLevel.ToString() + "-" + lev.ToString() + "%", mCanvasWidth - 10, mCanvasHeight / 20, Color.White, Font1, 1f, (int)(mCanvasWidth * 0.4f));
				if (messageTimer != 0)
				{
					if (messageTimer + 3000 < now)
					{
						messageTimer = 0;
					}
					drawText("" + messageText, mCanvasWidth / 2, mCanvasHeight / 2, Color.White, Font1, 1.2f, 310);
				}
			}
			// One bar per power level plus one, at most 15, hidden while crashing and on game
			// over.
			j = player.specialShot + 1;
			if(j > 15)
			{
				j = 15;
			}
			if (gamestate != 6 && gamestate != 4)
			{
				for (i = 0; i < j; i++)
				{
					spriteBatch.Draw(mSpriteEnergybar2, new Rectangle(10 + i * mSpriteEnergybar2.Width, (int)(mCanvasHeight - 16 - mSpriteEnergybar2.Height * 0.5f), mSpriteEnergybar2.Width, mSpriteEnergybar2.Height), Color.White);
				}
			}

			spriteBatch.Draw(mSpritePlayer, new Rectangle(260, (int)(mCanvasHeight - 15 - (playerHeight / 3) * 0.5f), playerWidth / 3, playerHeight / 3),
				new Rectangle(0, 0, mSpritePlayer.Width / 3, mSpritePlayer.Height), Color.White);
			drawTextLeftAligned("x", 280, (int)(mCanvasHeight - 7 - (playerHeight/3) * 0.5f), Color.White, Font1, 0.5f);
			drawTextLeftAligned("" + lives, 290, (int)(mCanvasHeight - 7 - (playerHeight/3) * 0.5f), Color.White, Font1, 0.7f);
			// The pause button rectangle is set here each frame in logical coordinates, and
			// checkInput hit-tests it.
			rectPause = new Rectangle(145, 10, 30, 30);
			spriteBatch.Draw(mSpritePause, rectPause, Color.White);

		}

		/// <summary>
		/// Sets up everything that does not need content: canvas size and scale, the 100-slot
		/// pools, the player, the stored high scores and settings, and the initial title state. The
		/// pools are created before resetEnemies fills them.
		/// </summary>
		void initializeVars()
		{
			generator = new Random();
			mCanvasWidth = graphics.GraphicsDevice.Viewport.Width;
			mCanvasHeight = graphics.GraphicsDevice.Viewport.Height;
			if((float)mCanvasHeight / (float)mCanvasWidth > 1.5f)
			{
				tallDisplay = true;
			}
			else
			{
				tallDisplay = false;
			}
			scaleFactor = mCanvasHeight / 1080f;
			if(tallDisplay)
			{
				scaleFactor = mCanvasWidth / 700f;
			}

			mSpriteMenuButtons = new Texture2D[10];
			rectButton = new Rectangle[100];
			stringMenuEntries = new string[10];

			enemy = new sprite[100];

			shots = new sprite[100];
			for (int i = 0; i < shots.Length; i++)
			{
				shots[i] = new sprite();
			}

			resetEnemies();

			player = new sprite();

			LoadHighScores();

			loadData();

			gamestate = 0;
			explosions = new sprite[100];
			for (int i = 0; i < explosions.Length; i++)
			{
				explosions[i] = new sprite();
			}



			animation = new sprite[100];
			for (int i = 0; i < animation.Length; i++)
			{
				animation[i] = new sprite();
			}

			initXbox();
			showAds();
		}

		void initXbox()
		{
		}

		/// <summary>
		/// These ad helpers cast the hosting activity to Activity1, so the game must run inside
		/// that activity.
		/// </summary>
		void hideAds()
		{

			((Activity1)Game.Activity).HideBannerAd();
		}
		void showAds()
		{
			((Activity1)Game.Activity).CreateBannerAd();
		}

        void showInterstitialAd()
        {
            ((Activity1)Game.Activity).ShowInterstitialAd();
        }

        bool isInterstitialAvailable()
		{
			return ((Activity1)Game.Activity).isInterstitialAvailable();
		}
	}
}
