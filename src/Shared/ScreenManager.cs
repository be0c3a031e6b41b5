/*
 * Runs the game's screens as a MonoGame drawable component, and owns the shared sprite batch,
 * camera, fonts, tween manager and ad hooks. A static list holds every GameScreen shown so far,
 * and static fields point at the screen that gets updates, the one drawn on top, and an optional
 * faded screen drawn underneath it. setCurrentScreen loads a screen on first use and
 * re-initialises it on every switch; swapScreen and onBackKey fall back to the faded screen. Each
 * frame, Update sends the back key, updates the active screen and advances the tweens, and Draw
 * renders everything inside one camera-transformed batch. base.Initialize triggers LoadContent,
 * which creates the camera, batch and tween manager that Update and Draw need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Toy_Blast;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using System.Xml.Linq;
using System.Resources;
using MonoGame.Extended.BitmapFonts;
using TweenAccesors;
using TweenEngine;
using MyCamera;
using MyCamera.ViewportAdapters;
using Spine;
using Android.Content;
using Android.App;
using System.Timers;

namespace Shared
{
    public class ScreenManager : DrawableGameComponent
    {
        /// <summary>
        /// Static, so every ScreenManager shares it, and Initialize empties it. Update and Draw
        /// look screens up here with IndexOf, so the active, drawn and faded screens must all be
        /// members.
        /// </summary>
        public static List<GameScreen> gameScreens = new List<GameScreen>();        
        public enum Language
        {
            English,
            NonEnglish
        }

        public enum Orientation
        {
            Portrait,
            Landscape
        }

        #region varaibles
        public static Language language;
        public Orientation screen_orientation;

        public int device_width, device_height;

        public ContentManager screenManagerContent;

        public SpriteBatch spriteBatch;

        public static SpriteFont GameFont;
        public static SpriteFont ArialFont;
        public MonoGame.Extended.BitmapFonts.BitmapFont _newFont;
        public static GestureSample lastGesture;
        public Texture2D blank;
        public static Texture2D massageBox;
        public static MouseState mouseState;
        public TweenManager tweenManager;
        /// <summary>
        /// updateableGameScreen receives Update and input; drawableGameScreen is drawn last, on
        /// top; fadedGameScreen, when not null, is drawn first as a backdrop. Draw sets
        /// AddPageGameScreen to the drawn screen.
        /// </summary>
        public static GameScreen updateableGameScreen,drawableGameScreen,fadedGameScreen,AddPageGameScreen;
        Rectangle fadedRect;

        public BitmapFont _bitmapFont;
        public static System.Xml.Linq.XDocument languageManagerDocument, launguageDocument;
        private string currentCulture;

        public static string Game_Name = "Pet Blast 2";
        private float Button_BorderPercentage = 20, TextScaling_Limit = 50;

        public Rectangle adProviderRectangle;

        public static bool isBrowserLaunch;
        bool isMicrosoftAddAvailable;
        public static bool isScreenChange = false;
        public static int GameVersion = 2;
        public static bool isNewVersionAvailable = false;
        public static float _backgoundScale = 1;
        private static List<string> workingList = new List<string>();

        private System.Timers.Timer adTimer;
        AdManager _ads;
        int bannerAdCount;
        public AdRequest _bannerAd;
        
        public Coin _coin_reward;

        public Texture2D coin_back;
        public Matrix skeleton_projection;
        public Activity1 _activiy;
        /// <summary>
        /// Holds the first ScreenManager constructed; later constructions leave it unchanged.
        /// </summary>
        public static ScreenManager _instance;
        public bool requestInterstitial;
        public Camera2D _camera;
        public static bool can_load_reward_video;
        public SkeletonRenderer skeletonRenderer;
        

        #endregion varaibles

        /// <summary>
        /// Fills the static instance only when it is empty and caches the activity's static
        /// instance. The first banner request is sent here, before Initialize starts the timer that
        /// schedules later refreshes.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
            _coin_reward = new Coin();
            #region Initialisations
            if (_instance == null)
                _instance = this;
            isNewVersionAvailable = false;
            Game_Name = "Pet Blast 2";
            GameVersion = 2;
            _activiy = Activity1._instance;
            // Counted in one-second timer ticks. The counter climbs from 0 to 600 over 600 ticks,
            // and the 601st tick resets it and requests a new banner, so a refresh comes about
            // every 601 seconds.
            banner_ad_refresh_count = 600;
            MainPage.GetCScoreList();

            _bannerAd = new AdRequest(this, string.Empty);
            _bannerAd.RequestAd();
            #endregion
        }
        int currentLevel;
        /// <summary>
        /// Clears the shared screen list and the banner counter on each call. The timer and the ad
        /// manager are built only when null, so repeated calls never subscribe the tick handler
        /// twice. Setting requestInterstitial makes the first tick load an interstitial.
        /// </summary>
        public override void Initialize()
        {
            free_coins = false;
            requestInterstitial = true;
            gameScreens.Clear();
            bannerAdCount = 0;
            #region Timer_Initialise
            if (adTimer == null)
            {
                adTimer = new System.Timers.Timer();
                adTimer.Interval = 1000;
                adTimer.Elapsed += adTimer_Elapsed;
                adTimer.Start();
            }
            #endregion

            if(_ads==null)
            {
                _ads = new AdManager();
                _ads.CreateAd(_activiy);
            }

            base.Initialize();
        }

        #region ADS
        public int banner_ad_refresh_count=600;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the game thread. Every
        /// ad call here sits inside a try block whose exceptions are caught and discarded.
        /// </summary>
        protected void adTimer_Elapsed(object sender, ElapsedEventArgs e)
        {           
            try
            {
                if (bannerAdCount < banner_ad_refresh_count)
                {
                    bannerAdCount += 1;
                }
                else
                {
                    bannerAdCount = 0;                    
                    _bannerAd.RequestAd();
                }
                // Each flag is cleared before its load call, so one request produces one load.
                // Setting a flag to true again queues another load on the next tick.
                if (requestInterstitial)
                {
                    requestInterstitial = false;                    
                    _ads.LoadInterstitial();
                }
                if (can_load_reward_video)
                {
                    can_load_reward_video = false;
                    _ads.LoadRewardAd();                    
                }

            }
            catch (Exception) 
            { }
        }

        void LoadFullScreenAd()
        {

        }

        #region interstitial
        public bool Is_Interstitial_Loaded()
        {
            return _ads.Is_Interstitial_Loaded();
        }
        #endregion
        #region Video_Reward

        void LoadRewardAd()
        {
        }
        public void ShowRewardedVideo()
        {
            _ads.ShowRewardedVideo();
        }
       
        public bool IsRewardLoaded()
        {
            return _ads.IsRewardLoaded();
        }
        #endregion
        /// <summary>
        /// Stores the level in currentLevel and passes it on to the ad manager.
        /// </summary>
        public void ShowInterstitialAd(int level)
        {
            currentLevel = level;
            _ads.ShowInterstitialAd(currentLevel);                        
        }

        void ShowFullScreenAd()
        {
        }

        /// <summary>
        /// Chooses the payout of a finished rewarded video: true gives 10 coins, false gives
        /// GamePlay's extra moves. CloseVideo sets it back to false after a coin video.
        /// </summary>
        internal static bool free_coins = false;
        public bool Is_Any_Vidoe_Ad_Available()
        {
            return _ads.Is_Any_Video_Ad_Available();                
        }

        /// <summary>
        /// Coin mode adds 10 to TotalCoins, saves the new total through storeLevelAndTotalScore
        /// with key 2, then starts the coin overlay animation for 10 coins. For example, 250 coins
        /// becomes 260 and the overlay shows 10.
        /// </summary>
        public void Reward_User()
        {
            if (free_coins)
            {
                MainPage.TotalCoins+=10;
                MainPage.storeLevelAndTotalScore(2, MainPage.TotalCoins);
                ScreenManager._instance.RewardCoin(10);
            }
            else
                GamePlay.Instance.RewardUserMoves();
        }

        /// <summary>
        /// In moves mode, GamePlay is told the video closed without a reward only if
        /// is_user_rewarded is still false. In coin mode, closing only resets free_coins, so the
        /// next video defaults to moves.
        /// </summary>
        public void CloseVideo()
        {
            if (!free_coins)
            {
                if (!GamePlay.is_user_rewarded)
                    GamePlay.Instance.UserClosedVideoWithoutReward();
            }
            else
                free_coins = false;
        }
        #endregion

        #region abstract_functions

        /// <summary>
        /// GetOrientation always returns Portrait, so the logical canvas is 480 by 800, and every
        /// screen lays out against that fixed size.
        /// </summary>
        protected override void LoadContent()
        {
            #region Abstract_Variables
            if (GetOrientation() == Orientation.Landscape)
            {
                device_width = 800;
                device_height = 480;
                screen_orientation = Orientation.Landscape;
            }
            else
            {
                device_width = 480;
                device_height = 800;
                screen_orientation = Orientation.Portrait;
            }

            //2d camera
            var viewportAdapter = new BoxingViewportAdapter(Game.Window, GraphicsDevice, device_width, device_height);
            // The boxing adapter scales the fixed logical size to the real window with
            // letterboxing. The camera's view matrix in Draw, and ScreenToWorld in checkPoints,
            // both go through it.
            _camera = new Camera2D(viewportAdapter);
            _camera.Zoom = 1f;
            skeletonRenderer = new SkeletonRenderer(GraphicsDevice);
            skeletonRenderer.PremultipliedAlpha = false;
            // Orthographic projection with y running from 0 at the top to device_height at the
            // bottom. Spine skeletons therefore share the sprite batch's top-left origin and
            // logical units.
            skeleton_projection = Matrix.CreateOrthographicOffCenter(0, device_width, device_height, 0, 1, 0);

            screenManagerContent = Game.Content;
            
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            GameFont = screenManagerContent.Load<SpriteFont>("game_font");
            _bitmapFont = screenManagerContent.Load<BitmapFont>("button_yellow");
            _newFont = screenManagerContent.Load<BitmapFont>("font3");
            blank = screenManagerContent.Load<Texture2D>("blank");
            coin_back = screenManagerContent.Load<Texture2D>("gamePage\\33");

            // Sized from the real viewport, not the logical canvas, because fade draws it without
            // the camera transform.
            fadedRect = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            #endregion abstract_variable

            #region Tween
            // Accessors and the waypoint limit are registered only when the tween manager is first
            // created, and exceptions from registering are discarded.
            if (tweenManager == null)
            {
                tweenManager = new TweenManager();
                try
                {
                    Tween.registerAccessor(typeof(TweenObject), new Vector2Accessor());
                    Tween.registerAccessor(typeof(TweenTexture2D), new SpriteAccessor());
                    Tween.setWaypointsLimit(10);
                }
                catch { }
            }
            #endregion

            base.LoadContent();
        }

        private Orientation GetOrientation()
        {
            return Orientation.Portrait;
        }
        /// <summary>
        /// Unlike LoadContent, this reads screen_orientation to choose the size. It rebuilds the
        /// camera, lets each listed screen adjust, reapplies the active screen's ad layout, and
        /// rebuilds the skeleton projection to match.
        /// </summary>
        public void UpdateConfiguration()
        {
            #region Abstract_Variables
            if (screen_orientation == Orientation.Landscape)
            {
                device_width = 800;
                device_height = 480;
            }
            else
            {
                device_width = 480;
                device_height = 800;
            }

            var viewportAdapter = new BoxingViewportAdapter(Game.Window, GraphicsDevice, device_width, device_height);
            _camera = new Camera2D(viewportAdapter);
            _camera.Zoom = 1f;
            #endregion

            for (int i = 0; i < gameScreens.Count; i++)
            {
                gameScreens[i].UpdateConfiguration();
            }
            
            if (updateableGameScreen != null)
            {
                UpdateAds(updateableGameScreen.isTopAddAvailable, updateableGameScreen.isBottomAddAvailable);
            }
            skeleton_projection = Matrix.CreateOrthographicOffCenter(0, device_width, device_height, 0, 1, 0);
        }

        public override void Draw(GameTime gameTime)
        {
            #region Abstract_Variables
            GraphicsDevice.Clear(Color.Black);

            #endregion
            // One Begin and End pair wraps all screen drawing, so screens draw into this open
            // batch with the camera's view matrix applied.
            var transformMatrix = _camera.GetViewMatrix(Vector2.Zero);
            spriteBatch.Begin(transformMatrix: transformMatrix);

            if (fadedGameScreen == null)
            {
                // drawableGameScreen must already be in gameScreens, which setCurrentScreen
                // ensures. If it is missing, IndexOf returns -1 and the indexer throws.
                gameScreens[gameScreens.IndexOf(drawableGameScreen)].Draw(gameTime);
                AddPageGameScreen = drawableGameScreen;
            }
            else
            {
                // The faded screen is drawn first, so the current screen, such as a popup, paints
                // over it.
                gameScreens[gameScreens.IndexOf(fadedGameScreen)].Draw(gameTime);
                AddPageGameScreen = drawableGameScreen;
                gameScreens[gameScreens.IndexOf(drawableGameScreen)].Draw(gameTime);
            }


            // The coin overlay is drawn last, above every screen, in the same batch.
            _coin_reward.Draw(spriteBatch, _bitmapFont, this);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime)
        {

            // MonoGame reports the Android back key as the Back button of player one's gamepad.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                onBackKey();
            }
            // Only the active screen is updated, so a faded backdrop stays drawn but frozen.
            gameScreens[gameScreens.IndexOf(updateableGameScreen)].Update(gameTime);
            // Tweens advance by elapsed seconds; at 60 frames per second that is about 0.0167 each
            // frame.
            tweenManager.update((float)gameTime.ElapsedGameTime.TotalSeconds);
            
            _coin_reward.Update(this);
            base.Update(gameTime);
        }

        public void RewardCoin(int coin_count)
        {
            _coin_reward.Initialize(coin_count, this);
        }
        
        #region Graphics_Methods
        public void UpdateTween(TweenObject _tweenObject, int _accessor, float duration, float relativeTargetPosition)
        {
            // targetRelative adds the value to the property's current value; for example, an X of
            // 100 with 50 ends at 150.
            Tween.to(_tweenObject, _accessor, duration).ease(_tweenObject.Equation).targetRelative(relativeTargetPosition).start(tweenManager);
        }

        public void UpdateTweenTarget(TweenObject _tweenObject, int _accessor, float duration, float relativeTargetPosition)
        {
            // Despite the parameter name, target sets an absolute end value.
            Tween.to(_tweenObject, _accessor, duration).ease(_tweenObject.Equation).target(relativeTargetPosition).start(tweenManager);
        }
        public void UpdateTween(TweenObject _tweenObject, int _accessor, float duration, Vector2 _target_position)
        {
            Tween.to(_tweenObject, _accessor, duration).ease(_tweenObject.Equation).target(_target_position.X, _target_position.Y).start(tweenManager);
        }
        
        public void UpdateComplete(TweenObject _tweenObject,bool isReward_load=false)
        {
            if (isReward_load)
            {
                // X is tweened to (0,0) over 1 second. The other path slides in over 0.5
                // s, waits 2 s, then slides out to -510.
                Tween.to(_tweenObject, Vector2Accessor.X, 1).target(0,0).ease(_tweenObject.Equation).start(tweenManager);
            }
            else
            {
                // The whole sequence lasts 0.5 + 2 + 0.5 = 3 seconds, and the object ends
                // off-screen at -510.
                Timeline.createSequence()
                    .push(Tween.to(_tweenObject, Vector2Accessor.X, 0.5f).target(0, 0).ease(_tweenObject.Equation))
                    .push(Tween.to(_tweenObject, Vector2Accessor.X, 0.5f).target(-510, -510).ease(_tweenObject.Equation).Delay(2))
                    .start(tweenManager);
            }
        }

        public void Update_Power(TweenTexture2D _tweenObject, Vector2 target, float scale)
        {
            // The object is reset to invisible, centred and zero scale first, so every call starts
            // from the same state.
            _tweenObject.setTransparency(0f);
            _tweenObject.setPosition(device_width / 2, device_height / 2);
            _tweenObject.setScale(0f, 0f);

            // Phase one grows to 1.5 with easeOutBack overshoot while fading in over 1.5 s. Phase
            // two moves to target and scales to the given size over 1 s, for 2.5 s in total.
            Timeline.createSequence()
                .beginParallel()
                    .push(Tween.to(_tweenObject, (int)Texture2DAccessor.SCALE_XY, 1.5f).target(1.5f, 1.5f).ease(TweenEquations.easeOutBack))
                    .push(Tween.to(_tweenObject, (int)Texture2DAccessor.OPACITY, 1.5f).target(1f).ease(TweenEquations.easeNone))
                .end()
                .beginParallel()
                    .push(Tween.to(_tweenObject, (int)Texture2DAccessor.POS_XY, 1f).target(target.X, target.Y).ease(TweenEquations.easeInSine))
                    .push(Tween.to(_tweenObject, (int)Texture2DAccessor.SCALE_XY, 1f).target(scale, scale).ease(TweenEquations.easeInSine))
                .end()
                .start(tweenManager);
        }

        public void Update_Point(TweenTexture2D _tweenObject, Vector2 target)
        {
            // Starts from the object's current state: it scales to 1 over 1 s, then flies to
            // target while fading to fully transparent over 0.75 s, for 1.75 s in total.
            Timeline.createSequence()
                .push(Tween.to(_tweenObject, (int)Texture2DAccessor.SCALE_XY, 1f).target(1f, 1f).ease(TweenEquations.easeOutBack))
                .beginParallel()
                    .push(Tween.to(_tweenObject, (int)Texture2DAccessor.POS_XY, 0.75f).target(target.X, target.Y).ease(TweenEquations.easeInSine))
                    .push(Tween.to(_tweenObject, (int)Texture2DAccessor.OPACITY, 0.75f).target(0f).ease(TweenEquations.easeInSine))
                .end()
                .start(tweenManager);
        }

        public void UpdateTween(TweenTexture2D _tweenObject, int _accessor, float duration, Vector2 _targetPosition, TweenEquation _equation)
        {
            Tween.to(_tweenObject, _accessor, duration).ease(_equation).target(_targetPosition.X, _targetPosition.Y).start(tweenManager);
        }

        public void UpdateHand(TweenTexture2D _tweenObject, Vector2 target, bool isRotateBolck = false)
        {
            // The scale is set to 0.5 before either branch, so the pulse variant swings between
            // 0.5 and 0.3.
            _tweenObject.setScale(0.5f, 0.5f);
            if (isRotateBolck)
            {
                Tween.to(_tweenObject, (int)Texture2DAccessor.SCALE_XY, 1f).target(0.3f, 0.3f).ease(TweenEquations.easeNone).Delay(0f).repeatYoyo(100, 0f).start(tweenManager);
            }
            else
            {
                // The two tweens run in parallel, so each cycle lasts 2 s, the longer opacity
                // tween. The group then repeats 100 times with no gap between cycles.
                Timeline.createParallel()
                    .beginParallel()
                        .push(Tween.to(_tweenObject, (int)Texture2DAccessor.POS_XY, 1f).target(target.X, target.Y).ease(TweenEquations.easeNone))
                        .push(Tween.to(_tweenObject, (int)Texture2DAccessor.OPACITY, 2f).target(0.1f, 0.1f).ease(TweenEquations.easeNone))
                    .end().Delay(0f).repeat(100, 0f).start(tweenManager);
            }
        }
        #endregion

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
        #endregion

        #region user_functions

        
        /// <summary>
        /// Tests the last recorded gesture, through checkPoints, not a position passed in.
        /// </summary>
        public bool IsClickBackKey(Rectangle _backButton)
        {
            if (checkPoints(_backButton))
            {
                return true;
            }
            return false;
        }

        public List<GameScreen> screenList
        {
            get { return gameScreens; }
        }

        /// <summary>
        /// With isPreviousScreenFaded, the screen now on show becomes the faded backdrop; without
        /// it, any backdrop is dropped. A new screen is added, loaded and initialised once. Every
        /// call then re-initialises it, sets its ad rectangle, flags the change, reapplies
        /// immersive mode and updates ads.
        /// </summary>
        public void setCurrentScreen(GameScreen ScreenInstance, Boolean isPreviousScreenFaded = false, Boolean isWordListAlwaysUpdates = false)
        {
            if (isPreviousScreenFaded)
            {
                fadedGameScreen = drawableGameScreen;
            }
            else
            {
                fadedGameScreen = null;
            }

            if (!gameScreens.Contains(ScreenInstance))
            {
                gameScreens.Add(ScreenInstance);
                // The manager is assigned before LoadContent because screens load assets through
                // it, as SplashScreen does with screenManagerContent.
                ScreenInstance.screenManager = this;
                ScreenInstance.LoadContent();
                updateableGameScreen = ScreenInstance;
                updateableGameScreen.Initialize();
            }

            updateableGameScreen = ScreenInstance;
            drawableGameScreen = updateableGameScreen;
            updateableGameScreen.myGestureType = drawableGameScreen.myGestureType;
            updateableGameScreen.ReInitialize();
            updateableGameScreen.SetAdRectangle();
            isScreenChange = true;
            Do_full_screen();
            
            UpdateAds(updateableGameScreen.isTopAddAvailable, updateableGameScreen.isBottomAddAvailable);
        }

        /// <summary>
        /// Restores the faded screen as both active and drawn, and does nothing when there is none.
        /// ReInitialize is not called, so the returning screen keeps its state.
        /// </summary>
        public void swapScreen()
        {
            if (fadedGameScreen != null)
            {
                updateableGameScreen = fadedGameScreen;
                updateableGameScreen.SetAdRectangle();
                updateableGameScreen.myGestureType = fadedGameScreen.myGestureType;
                drawableGameScreen = updateableGameScreen;
                fadedGameScreen = null;
                isScreenChange = true;
                UpdateAds(updateableGameScreen.isTopAddAvailable, updateableGameScreen.isBottomAddAvailable);
            Do_full_screen();
            }
        }

        public void UpdateAds(bool isTopadd,bool isBottomAd)
        {            
            _ads.UpdateAds(isTopadd, isBottomAd);
        }

        public bool checkPoints(Rectangle rectangleName)
        {
            // Gesture positions are in real screen pixels; the camera converts them to logical
            // canvas units to match drawn positions. Rectangle.Contains includes the left and top
            // edges and excludes the right and bottom.
            Vector2 position = _camera.ScreenToWorld(lastGesture.Position);

            return (rectangleName.Contains(Convert.ToInt32(position.X),Convert.ToInt32(position.Y)));
        }
        public bool checkPoints(Vector2 vectorName, int assets_Width,int assets_height)
        {
            Vector2 position = _camera.ScreenToWorld(lastGesture.Position);

            // The comparisons are strict, so a tap exactly on any edge counts as a miss.
            if (position.X > vectorName.X && position.X < (vectorName.X + assets_Width))
            {
                if (position.Y > vectorName.Y && position.Y < (vectorName.Y + assets_height))
                {
                    return true;
                }
            }
            return false;
        }
        public bool checkPoints(Rectangle rectangleName, Vector2 tappingPos)
        {
            Vector2 position = _camera.ScreenToWorld(tappingPos);
            return (rectangleName.Contains(position.X,position.Y));
        }

        /// <summary>
        /// One static rectangle is reused by every call. Rectangle is a struct, so each caller gets
        /// its own copy of the values.
        /// </summary>
        static Rectangle rect = new Rectangle(0, 0, 0, 0);

        public static Rectangle Rectangle(int x, int y, int width, int height)
        {
            rect.X = x;
            rect.Y = y;
            rect.Width = width;
            rect.Height = height;
            return rect;
        }
        
        public void fade(float fading_percentage)
        {
            // Opens its own batch without the camera matrix, so it must not be called between
            // another Begin and End on spriteBatch. A value of 50 draws black at 0.5 alpha over
            // the whole viewport.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(blank, fadedRect, Color.Black * ((float)(fading_percentage / 100.0)));
            spriteBatch.End();
        }

        public bool isClickOnAdd()
        {

            // Returns true once the last tap falls inside the ad rectangle of a screen with a
            // server ad, even when the click URL is empty. The link opens only if some activity
            // can handle it. Any exception leads to false.
            if (updateableGameScreen.isServerAddAvailable)
            {
                if (checkPoints(adProviderRectangle))
                {
                    try
                    {
                        if ((_bannerAd.CLickURL != null) && (_bannerAd.CLickURL != ""))
                        {
                            Android.Net.Uri uri = Android.Net.Uri.Parse(_bannerAd.CLickURL);
                            Intent intent = new Intent(Intent.ActionView, uri);
                            if (Activity1._instance.PackageManager.QueryIntentActivities(intent, 0).Count > 0)
                                Activity1._instance.StartActivity(intent);
                        }
                        return true;
                    }
                    catch { }
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// MainPage asks to exit. Other screens, except LevelPage, the splash screen and the
        /// summary, open MessageBox over themselves, or close the popup when one is already faded
        /// over a backdrop. LevelPage handles the key itself; the summary returns to LevelPage; the
        /// splash screen ignores it.
        /// </summary>
        public void onBackKey()
        {
            if (updateableGameScreen == MainPage.Instance)
            {
                ShowExitDialog();
                
            }
            else if ((updateableGameScreen != LevelPage.Instance) && (updateableGameScreen != SplashScreen.Instance) && !Toy_Blast.GamePlay.isGameSummaryPage)
            {
                if (fadedGameScreen == null)
                {
                    setCurrentScreen(MessageBox.Instance, true);
                }
                else
                {
                    // Closing the reward or buy popup goes through GamePlay's no-reward path
                    // rather than swapScreen.
                    if (updateableGameScreen == RewardVideoPopUp.Instance || updateableGameScreen == BuyScreen.Instance)
                        GamePlay.Instance.UserClosedVideoWithoutReward();
                    else
                        swapScreen();
                }
            }
            else
            {
                if (updateableGameScreen == LevelPage.Instance)
                {
                    LevelPage.Instance.onBackKey();
                }
                else
                {
                    if (GamePlay.isGameSummaryPage)
                    {
                        GamePlay.isGameSummaryPage = false;
                        setCurrentScreen(LevelPage.Instance, false);
                    }
                }
            }
        }

        void ShowExitDialog()
        {
            // Built on the game thread but shown through RunOnUiThread, because Android dialogs
            // must be shown on the UI thread.
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity1._instance);
            alert.SetTitle("Do you want to exit ?");
            alert.SetPositiveButton("Yes", (senderAlert, args) =>
            {
                // Moves the app to the background instead of finishing the activity.
                Game.Activity.MoveTaskToBack(true);                
            });

            alert.SetNegativeButton("No", (senderAlert, args) =>
            {
                // Reapplies immersive mode after the dialog is dismissed.
                Do_full_screen();
            });
            alert.SetCancelable(false);

            alert.SetOnCancelListener(_activiy);

            _activiy.RunOnUiThread(() =>
            {
                alert.Show();
            });
        }

        public void Do_full_screen()
        {
            // The flags are OR-ed into the current visibility, so flags already set are kept.
            // ImmersiveSticky lets the system bars show briefly on a swipe and then hide again.
            var uiOptions = (int)_activiy.Window.DecorView.SystemUiVisibility;
            uiOptions |= (int)Android.Views.SystemUiFlags.LowProfile;
            uiOptions |= (int)Android.Views.SystemUiFlags.Fullscreen;
            uiOptions |= (int)Android.Views.SystemUiFlags.HideNavigation;
            uiOptions |= (int)Android.Views.SystemUiFlags.ImmersiveSticky;
            _activiy.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)uiOptions;
        }

    }
}
