/*
 * Shows a logo, an animation and a loading percentage while game assets load, then hands over to
 * the main menu. The screen is a lazily created singleton with a private constructor. LoadContent
 * loads audio, the logo and the level-page textures on the calling thread, then starts a separate
 * thread for GamePlay's assets. Update plays the logo animation and, when the shared progress
 * value reaches 100, starts music, switches to MainPage, sets up feedback and resets the progress
 * value.
 */
using System.Threading;
using Shared;
using Toy_Blast;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.BitmapFonts;
using Shared.Helpers;

namespace Shared
{
    sealed class SplashScreen : GameScreen
    {
        SplashScreen()
        {
        }
        /// <summary>
        /// A percentage, public and static, that Draw shows and Update tests; the shown code only
        /// sets it back to 0.
        /// </summary>
        public static int progressvalue = 0;
        Texture2D Logo,loading;
        private static SplashScreen splashScreen;

        /// <summary>
        /// Built on first access and reused after that.
        /// </summary>
        public static SplashScreen Instance
        {
            get
            {
                if (splashScreen == null)
                {
                    splashScreen = new SplashScreen();
                }
                return splashScreen;
            }
        }
        public static bool isSplash;
        Toy_Blast.Xml_Animation _logo_anim;
#region inherited_abstract_functions
        public override void Initialize()
        {
            _logo_anim = new Toy_Blast.Xml_Animation(0, 0, "logo",true,false);
            base.Initialize();
        }

        public override void LoadContent()
        {
            AudioManager.LoadSounds(screenManager.screenManagerContent);
            AudioManager.LoadMusic(screenManager.screenManagerContent);

            // Slot 0 of GamePlay's animation assets is filled here, so Draw can show the logo
            // before background loading finishes.
            Toy_Blast.GamePlay.Instance._animation_assets[0] = LoadAsset<Texture2D>("logo");
            loading = LoadAsset<Texture2D>("loading");
            Logo = LoadAsset<Texture2D>("Splash");
            for (int i = 0; i < LevelPage.Instance._textures.Length; i++)
            {
                LevelPage.Instance._textures[i] = LoadAsset<Texture2D>("LevelPage\\" + i);
            }
            LevelPage.Instance.Load_Files_Per_Mode();
            LoadAssetOnBackgroundThread();
            
            base.LoadContent();
        }

        void LoadAssetOnBackgroundThread()
        {
            // GamePlay's screenManager is assigned on the new thread just before its loading call.
            new Thread(() =>
                {
                    GamePlay.Instance.screenManager = screenManager;
                    GamePlay.Instance.LoadAssetOnThread();
                }).Start();
        }

        public override void Draw(GameTime gameTime)
        {
            screenManager.spriteBatch.Draw(Logo, Rectangle(0, 0, Device_Width, Device_Height), Color.White);
            screenManager.spriteBatch.Draw(GamePlay.Instance._animation_assets[0], Vector2(Device_Width / 2, Device_Height/2- 3), Toy_Blast.GamePlay._sprites["logo12"]._source, Color.White, Toy_Blast.GamePlay._sprites["logo12"].angle, Toy_Blast.GamePlay._sprites["logo12"].center, 1f, SpriteEffects.None, 0.0f);

            _logo_anim.Draw(screenManager.spriteBatch, 0, Vector2(Device_Width / 2, Device_Height / 2 - 3), 1f);
            // The text is drawn at scale 0.5, so half its measured width is used to centre it. For
            // example, text 200 wide on a 480 wide screen draws 100 wide at x = 190, with y fixed
            // at 600.
            screenManager.spriteBatch.DrawString(gameFont, "Loading.." + progressvalue + "%", Vector2((Device_Width - 0.5f * gameFont.MeasureString("Loading.." + progressvalue + "%").X) / 2, 600), Color.Gray, 0, Vector2(0, 0), 0.5f, SpriteEffects.None, 0f);
            base.Draw(gameTime);
        }
        public override void Update(GameTime gameTime)
        {
            _logo_anim.UpdateTillEnd();
            // Resetting progressvalue to 0 after the switch keeps this branch from running again
            // on later updates.
            if (progressvalue >= 100)
            {
                AudioManager.PlayMusic("bg", true);
                screenManager.setCurrentScreen(MainPage.Instance);
                FeedbackHelper.Default.Initialise(screenManager, false);
                progressvalue = 0;
            }
            base.Update(gameTime);
        }
#endregion

    }
}
