/*
 * Runs the game's main menu screen as a single shared instance. It loads textures, pulses the play
 * button with a repeating scale tween, and draws the logo, the settings icons and the Facebook
 * buttons. Taps in Update are only recorded as a button number, which UpdteButtons acts on in a
 * later Update. Facebook login state lives on the activity's facebook object and drives a modal
 * overlay, and a share tap opens a link share dialog. Static helpers fill static arrays and other
 * screens' singletons from SQLite rows, and the write helpers discard any exception.
 */
using System;
using System.Collections.Generic;
using DBHelper;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Shared.Helpers;
using Toy_Blast;
using TweenEngine;
using TweenAccesors;
using Toy_Blast.Code_Files;




namespace Shared
{
    sealed class MainPage : GameScreen
    {
        /// <summary>
        /// Sound and music flags in settingArray use On = 0 and Off = 1, and the same values are
        /// saved to the database as the strings "0" and "1".
        /// </summary>
        enum Sound { On, Off }
        /// <summary>
        /// Count of tween-driven buttons tested in the tap loop; with 1, that loop checks only the
        /// play button.
        /// </summary>
        private const int numberOfButton = 1;
        /// <summary>
        /// Only Y_gap gets the initializer 225, and X_gap stays 0 until ReInitialize.
        /// UpdateConfiguration later sets Y_gap to 400, which puts the play button at y 520.
        /// </summary>
        int X_gap, Y_gap = 225;
        const int Buttons_gap = 17;
        int buttonGap;
        int buttonNumber;
        int About_HelpImageButton_Width;
        /// <summary>
        /// Holds MainPage\\0 to MainPage\\4. Draw uses index settingArray[0] (0 or 1) for the sound
        /// icon and 2 + settingArray[1] (2 or 3) for the music icon. Index 4 is the play button
        /// image.
        /// </summary>
        public Texture2D[] _texture = new Texture2D[5];
        /// <summary>
        /// Index 0 is the login/logout button drawn at (400, 20), and index 1 is the share button
        /// near the bottom icon row.
        /// </summary>
        public Texture2D[] _fb_buttons = new Texture2D[2];
        public Texture2D button, textBackground;
        /// <summary>
        /// Process-wide progress values: GetCScoreList loads LevelNumber and TotalCoins, and the
        /// storeLevelAndTotalScore overloads save them.
        /// </summary>
        public static int LevelNumber, TotalScoreUpdate, TotalCoins;
        /// <summary>
        /// Slots are 0 sound, 1 music, 2 review, 3 launch and 4 language (-1 when none is chosen),
        /// all filled from the first database row.
        /// </summary>
        public static int[] settingArray = new int[5];
        /// <summary>
        /// Five power counts read from the second database row by AssignToyBlastValues.
        /// </summary>
        public static int[] _power_count = new int[5];
        public static Random ran = new Random();
        /// <summary>
        /// Per-level best stars and scores, indexed by level number minus one, so levels 1 to 1100
        /// fit.
        /// </summary>
        public int[] adventure_starList_ = new int[1100];
        public int[] score_list = new int[1100];
        //Store the scores
        Color AllColor;

        /// <summary>
        /// Used as the pulse sequence's callback. Update checks its is_finished flag, clears it and
        /// starts the next sequence.
        /// </summary>
        OnComlpete onComlpete;
        TweenAccesors.TweenTexture2D _play_button;
        public static bool isSettingButton;
        static MainPage mainPage;
        /// <summary>
        /// Private, so other code reaches the screen only through Instance. It sets the text scale
        /// by language (0.9 for English, 0.7 otherwise), listens only for taps and sets
        /// isBottomAddAvailable to false.
        /// </summary>
        MainPage()
        {
            switch (ScreenManager.language)
            {
                case ScreenManager.Language.English:
                    Text_Scaling = 0.9f;
                    break;
                case ScreenManager.Language.NonEnglish:
                    Text_Scaling = 0.7f;
                    break;
            }

            myGestureType = GestureType.Tap;
            isBottomAddAvailable = false;

        }
        /// <summary>
        /// Creates the screen on first access and returns the same object afterwards. Static
        /// helpers such as GetCScoreList go through it, so calling them also creates the screen.
        /// </summary>
        public static MainPage Instance
        {
            get
            {
                if (mainPage == null)
                {
                    mainPage = new MainPage();
                }
                return mainPage;
            }
        }

        #region Initialize,ReInitialize and LoadContent Methods

        /// <summary>
        /// Resets TotalScoreUpdate and wraps _texture[4] in a tweenable sprite at the screen centre
        /// with scale 1; ReInitialize later moves it and restarts its tween.
        /// </summary>
        public override void Initialize()
        {
            AllColor = new Color(255, 243, 0);
            TotalScoreUpdate = 0;
            _play_button = new TweenAccesors.TweenTexture2D(_texture[4], Vector2(Device_Width / 2, Device_Height / 2), Vector2(1, 1), 0, Color.White);
            base.Initialize();
        }

        public override void ReInitialize()
        {
            isSettingButton = true;
            // Centres a Button_Width wide button; for example, a device width of 480 and a button
            // width of 200 give 140.
            X_gap = (Device_Width - Button_Width) / 2;
            About_HelpImageButton_Width = 80;
            buttonGap = 20;
            GamePlay.isGameSummaryPage = false;
            GetTotalScore();
            buttonNumber = 0;

            // A new logo animation is built on each entry. Clearing initialize_spine makes the
            // next Update start animation track 0 exactly once.
            logo = new SpineAnimation("logo", false);
            logo.Initialize(false, true);
            initialize_spine = false;



            // Runs before the play button is placed because it sets Y_gap to 400, and the button
            // goes to Y_gap + 120.
            UpdateConfiguration();
            // LevelPage's place in the screen list is found here but removed only after the tween
            // is set up; -1 means it is not in the list.
            int index = ScreenManager.gameScreens.IndexOf(LevelPage.Instance);
            // Kills any pulse left from an earlier visit so that two sequences never drive the
            // same sprite's scale.
            screenManager.tweenManager.killTarget(_play_button);
            _play_button.setPosition(Device_Width / 2, Y_gap + 120);
            _play_button.setScale(1,1);
            onComlpete = new OnComlpete();
            // One pulse scales to (0.93, 1.07) over 1 second, then to (1.07, 0.93) over 1 second,
            // both linear. The callback lets Update chain the next pulse.
            Timeline.createSequence()
                .beginSequence().push(Tween.to(_play_button, (int)TweenAccesors.Texture2DAccessor.SCALE_XY, 1f)
            .target(.93f,1.07f).ease(TweenEquations.easeNone))
                .push(Tween.to(_play_button, (int)TweenAccesors.Texture2DAccessor.SCALE_XY, 1f)
                .target(1.07f, .93f).ease(TweenEquations.easeNone)).end()
                            .start(screenManager.tweenManager)
                            .setCallback(onComlpete);

            if (index != -1)
            {
                ScreenManager.gameScreens.RemoveAt(index);
            }
            base.ReInitialize();
        }


        /// <summary>
        /// Paths with MainPage\\ are read from that content subfolder, and the loop loads
        /// MainPage\\0 to MainPage\\4 in index order.
        /// </summary>
        public override void LoadContent()
        {


            textBackground = LoadAsset<Texture2D>("mainPageBackGround");
            button = LoadAsset<Texture2D>("MainPage\\play1");

            _fb_buttons[0] = LoadAsset<Texture2D>("fb_signin");
            _fb_buttons[1] = LoadAsset<Texture2D>("fb_share");

            for (int i = 0; i < _texture.Length; i++)
            {
                _texture[i] = LoadAsset<Texture2D>("MainPage\\" + i);
            }

            base.LoadContent();

        }
        #endregion

        #region Draw Methods
        /// <summary>
        /// Draws in layers: background, logo, a GamePlay asset over it, the three bottom icons, the
        /// pulsing play button and the Facebook buttons. The login overlay comes last so it covers
        /// everything.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(textBackground, Rectangle(0, 0, Device_Width, Device_Height), Color.White);
            logo.Draw(spriteBatch, screenManager, Vector2(Device_Width / 2, 230));
            spriteBatch.Draw(GamePlay.Instance._assets[26], Vector2(Device_Width / 2, 200), null, Color.White, 0, Vector2(GamePlay.Instance._assets[26].Width / 2, GamePlay.Instance._assets[26].Height / 2), 1, SpriteEffects.None, 0);
            // The bottom icons are 70x70 at x 230, 310 and 390 minus x_for_other_button (210),
            // which gives 20, 100 and 180 at y 700. Update hit-tests the same rectangles.
            spriteBatch.Draw(LevelPage.Instance._textures[1], Rectangle(230 - x_for_other_button, y_for_other_button, 70, 70), Color.White);
            spriteBatch.Draw(Instance._texture[settingArray[0]], Rectangle(310 - x_for_other_button, y_for_other_button, 70, 70), null, Color.White);
            spriteBatch.Draw(Instance._texture[2 + settingArray[1]], Rectangle(390 - x_for_other_button, y_for_other_button, 70, 70), null, Color.White);
            // The origin is the image centre, so the pulse scales around the button's middle.
            spriteBatch.Draw(_play_button._image, _play_button.getPosition(), null, _play_button.getColor(), _play_button.getRotation(), Vector2(_play_button._image.Width / 2, _play_button._image.Height / 2), _play_button.getScale(), SpriteEffects.None, 0);

            spriteBatch.Draw(_fb_buttons[1], Vector2(355, y_for_other_button - 20), Color.White);
            // Each label is centred in the button: x is 400 plus (button width − scale × text
            // width) / 2. The logout text uses the smaller scale 0.3 against 0.35 for login.
            if (Activity1._instance.myfacebookvar.login_status_button == 0)
            {
                spriteBatch.Draw(_fb_buttons[0], Vector2(400, 20), Color.White);
                spriteBatch.DrawString(gameFont, "LOGIN", Vector2(400 + (_fb_buttons[0].Width - .35f * gameFont.MeasureString("LOGIN").X) / 2, 83), Color.White, 0, Vector2(0, 0), .35f, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(_fb_buttons[0], Vector2(400, 20), Color.White);
                spriteBatch.DrawString(gameFont, "LOG OUT", Vector2(400 + (_fb_buttons[0].Width - .3f * gameFont.MeasureString("LOG OUT").X) / 2, 83), Color.White, 0, Vector2(0, 0), .3f, SpriteEffects.None, 0);
            }

            // While a login runs, an 85% black veil and a panel cover the screen. Each text is
            // drawn twice, one pixel apart, so the first copy acts as a shadow under the second.
            if (screenManager._activiy.myfacebookvar.fb_login_start)
            {
                spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * .85f);
                spriteBatch.Draw(GamePlay.Instance._assets[10], Vector2((Device_Width - GamePlay.Instance._assets[10].Width) / 2, (Device_Height - GamePlay.Instance._assets[10].Height) / 2), Color.White);
                spriteBatch.DrawString(gameFont, "Facebook Login", Vector2((Device_Width - 0.45f * gameFont.MeasureString("Facebook Login").X) / 2 - 1f, 239), Color.WhiteSmoke, 0, Vector2(0, 0), .45f, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, "Facebook Login", Vector2((Device_Width - 0.45f * gameFont.MeasureString("Facebook Login").X) / 2, 238), Color.White, 0, Vector2(0, 0), .45f, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, screenManager._activiy.myfacebookvar.connecting_status, Vector2((Device_Width - fb_scale * gameFont.MeasureString(screenManager._activiy.myfacebookvar.connecting_status).X) / 2 - 1f, y_gap_fb + 1f), Color.MonoGameOrange, 0, Vector2(0, 0), fb_scale, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, screenManager._activiy.myfacebookvar.connecting_status, Vector2((Device_Width - fb_scale * gameFont.MeasureString(screenManager._activiy.myfacebookvar.connecting_status).X) / 2, y_gap_fb), Color.Orange, 0, Vector2(0, 0), fb_scale, SpriteEffects.None, 0);
                // The 160x60 button at y 490 labelled with button_text appears only after a
                // successful connection, and Update closes the overlay when this button is tapped.
                if (screenManager._activiy.myfacebookvar.is_successful_connected)
                {
                    spriteBatch.Draw(Instance.button, Rectangle((Device_Width - 160) / 2, 490, 160, 60), Color.White);
                    spriteBatch.DrawString(gameFont, button_text, Vector2((Device_Width - 0.56f * gameFont.MeasureString(button_text).X) / 2 - 1f, 501), Color.Green, 0, Vector2(0, 0), .56f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(gameFont, button_text, Vector2((Device_Width - 0.55f * gameFont.MeasureString(button_text).X) / 2, 500), Color.White, 0, Vector2(0, 0), .55f, SpriteEffects.None, 0);
                }
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Replaced on every ReInitialize, so Draw and Update need ReInitialize to have run first.
        /// </summary>
        SpineAnimation logo;
        #endregion

        #region UpdateConfiguration and Update Methods

        /// <summary>
        /// Position of the bottom icon row, set in UpdateConfiguration to y 700 with x offset 210.
        /// </summary>
        int y_for_other_button , x_for_other_button;
        bool initialize_spine;

        /// <summary>
        /// Size and height of the connecting status text; a login tap sets them to 0.4 and 370.
        /// </summary>
        public float fb_scale = .4f, y_gap_fb = 310;
        public string button_text = "";
        public override void UpdateConfiguration()
        {
            Y_gap = 400;
            y_for_other_button = 700;
            x_for_other_button = 210;
         

            base.UpdateConfiguration();
        }
        /// <summary>
        /// Each frame shows a pending update prompt once, starts the logo once and re-chains the
        /// pulse. It then acts on a tap recorded in an earlier pass and reads the queued gestures.
        /// The click sound therefore plays when the tap is read, before UpdteButtons performs the
        /// action.
        /// </summary>
        public override void Update(GameTime gameTime)
        {

            // The flag is cleared before the dialog opens, so each flag raise shows the prompt
            // only once.
            if (ScreenManager.isNewVersionAvailable)
            {
                ScreenManager.isNewVersionAvailable = false;
                NewVersionPopUp();
            }



            if (!initialize_spine)
            {
                initialize_spine = true;
                logo.SetAnimation(0, false);
            }
            // Starts another two-second pulse each time the previous sequence has completed, so
            // the play button keeps pulsing while this screen is shown.
            if (onComlpete.is_finished)
            {
                onComlpete.is_finished = false;
                Timeline.createSequence()
                .beginSequence().push(Tween.to(_play_button, (int)TweenAccesors.Texture2DAccessor.SCALE_XY, 1f)
                .target(.93f, 1.07f).ease(TweenEquations.easeNone))
                    .push(Tween.to(_play_button, (int)TweenAccesors.Texture2DAccessor.SCALE_XY, 1f)
                    .target(1.07f, .93f).ease(TweenEquations.easeNone)).end()
                                .start(screenManager.tweenManager)
                                .setCallback(onComlpete);

            }
            logo.UpdateSlow(gameTime);
            if (IsButtonClicked)
            {
                IsButtonClicked = false;
                UpdteButtons(ButtonNumber);

            }
            // A hit on the Facebook button, the overlay, a bottom icon or the share button ends
            // the loop and leaves later gestures queued. Taps that hit nothing are consumed, and
            // the loop reads the next one.
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();

                // When isClickOnAdd reports true, the loop ends and the tap is not passed to any
                // menu button.
                if (screenManager.isClickOnAdd())
                    break;

                // This button is tested before the overlay check, so it can still be tapped while
                // the overlay is shown.
                if (screenManager.checkPoints(Vector2(400,20),_fb_buttons[0].Width,_fb_buttons[0].Height))
                {
                    // Status 0 opens the overlay with a connecting message and clicks the SDK
                    // login button. Status 1 only clicks the button and shows no overlay.
                    switch (Activity1._instance.myfacebookvar.login_status_button)
                    {
                        case 0:
                            screenManager._activiy.myfacebookvar.fb_login_start = true;
                            screenManager._activiy.myfacebookvar.connecting_status = "Connecting to facebook....";
                            fb_scale = .4f;y_gap_fb = 370;
                            Activity1._instance.myfacebookvar.BtnFBLogin.CallOnClick();
                            break;
                        case 1:
                             Activity1._instance.myfacebookvar.BtnFBLogin.CallOnClick();
                            break;
                    }
                    break;
                }
               
                else if (screenManager._activiy.myfacebookvar.fb_login_start)
                {
                    // While the overlay is up, every tap ends the loop, so the menu buttons
                    // underneath cannot be hit. The overlay closes only through its button after a
                    // successful connection, and clearing the three fields returns Draw and Update
                    // to the menu.
                    if (screenManager._activiy.myfacebookvar.is_successful_connected && screenManager.checkPoints(Rectangle((Device_Width - 160) / 2, 490, 160, 60)))
                    {
                        screenManager._activiy.myfacebookvar.fb_login_start = false;
                        screenManager._activiy.myfacebookvar.connecting_status = "";
                        screenManager._activiy.myfacebookvar.is_successful_connected = false;
                    }
                    break;
                }
                else if (!IsButtonClicked)
                {
                    for (int i = 0; i < numberOfButton; i++)
                    {
                        // The hit box is the unscaled image centred on the sprite's position, so
                        // it does not grow or shrink with the pulse.
                        if (screenManager.checkPoints(Rectangle((int)(_play_button.getPosition().X-_play_button._image.Width/2), (int)(_play_button.getPosition().Y - _play_button._image.Height / 2), _play_button._image.Width, _play_button._image.Height)))
                        {
                            switch (i)
                            {
                                case 0:
                                    IsButtonClicked = true;
                                    ButtonNumber = 0;
                                    AudioManager.PlaySound("click");
                                    break;
                                case 1:
                                    IsButtonClicked = true;
                                    ButtonNumber = 2;
                                    AudioManager.PlaySound("click");
                                    break;
                            }
                            break;
                        }
                    }
                    // Bottom icons map to button numbers 1 (review), 5 (sound) and 6 (music),
                    // matching the cases in UpdteButtons.
                    if (screenManager.checkPoints(Vector2(230 - x_for_other_button, y_for_other_button ), 70, 70))
                    {
                        IsButtonClicked = true;
                        ButtonNumber = 1;
                  
                        AudioManager.PlaySound("click");
                        break;
                    }
                    else if (screenManager.checkPoints(Vector2(310 - x_for_other_button, y_for_other_button), 70, 70))
                    {
                        IsButtonClicked = true;
                        ButtonNumber = 5;
                 
                        AudioManager.PlaySound("click");
                        break;
                    }
                    else if (screenManager.checkPoints(Vector2(390 - x_for_other_button, y_for_other_button), 70, 70))
                    {
                        IsButtonClicked = true;
                        ButtonNumber = 6;
                       
                        AudioManager.PlaySound("click");
                        break;
                    }
                    else if (screenManager.checkPoints(Rectangle(355, y_for_other_button - 20, _fb_buttons[1].Width, _fb_buttons[1].Height)))
                    {
                        Xamarin.Facebook.Share.Widget.ShareDialog shareDialog = new Xamarin.Facebook.Share.Widget.ShareDialog(Activity1._instance);
                        Xamarin.Facebook.Share.Model.ShareLinkContent.Builder builder = new Xamarin.Facebook.Share.Model.ShareLinkContent.Builder();
                        builder.SetContentUrl(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + Activity1._instance.ApplicationContext.PackageName));
                        Xamarin.Facebook.Share.Model.ShareContent content = builder.Build();
                        shareDialog.Show(content);
                        break;
                    }
                }
            }

            base.Update(gameTime);
        }

        public void drawButtonsAndTexts()
        {
            Texture2D image = _texture[4];

            for (int i = 0; i < numberOfButton; i++)
            {
            }


        }
        #endregion

        #region Button Touch Methods
        /// <summary>
        /// Acts on the number recorded by Update. 0 and 2 stop the pulse and switch to LevelPage, 1
        /// asks for a review, and 5 and 6 toggle sound and music. 3, 4 and any other number do
        /// nothing.
        /// </summary>
        public void UpdteButtons(int buttonNumber)
        {
            switch (buttonNumber)
            {

                case 0://Play button
                    {
                        // The pulse is killed before leaving; ReInitialize starts a fresh one when
                        // the menu is shown again.
                        screenManager.tweenManager.killTarget(_play_button);
                        screenManager.setCurrentScreen(LevelPage.Instance, false, false);
                        break;
                    }
                case 2:
                    {
                        screenManager.tweenManager.killTarget(_play_button);
                        screenManager.setCurrentScreen(LevelPage.Instance, false, false);
                        break;
                    }
                case 1://Review
                    {
                        FeedbackHelper.Default.Review();
            
                    }
                    break;


                case 5://Sound
                    // Each toggle first saves the new value (field 0 for sound, 1 for music) and
                    // then flips settingArray. For example, On (0) writes "1" and becomes Off (1).
                    switch (settingArray[0])
                    {
                        case (int)Sound.On:

                            UpdateInfo(0, "1");
                            settingArray[0] = (int)Sound.Off;
                            break;
                        case (int)Sound.Off:
                            UpdateInfo(0, "0");
                            settingArray[0] = (int)Sound.On;
                            break;
                    }
                    break;
                case 6://Music
                    switch (settingArray[1])
                    {
                        case (int)Sound.On:
                            UpdateInfo(1, "1");
                            settingArray[1] = (int)Sound.Off;
                            // The music toggle also stops the music, or restarts the looping "bg"
                            // track, at once.
                            AudioManager.StopMusic();
                            break;
                        case (int)Sound.Off:
                            UpdateInfo(1, "0");
                            settingArray[1] = (int)Sound.On;
                            AudioManager.PlayMusic("bg", true);
                            break;
                    }
                    break;
                case 3:
                    break;
                case 4:
                    {
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// method to update the database if new value is inserted for the game.
        /// </summary>
        public static void UpdateDatabaseInfo(int power, int updatedValue,int id,int coins)
        {
            // Values reach UpdatePowerInfo as strings. Any exception is discarded, so callers get
            // no sign that a write failed.
            try
            {
                DatabaseHelperClass objDatabaseHelper = new DatabaseHelperClass();
                objDatabaseHelper.UpdatePowerInfo(power, id, updatedValue.ToString(), coins.ToString());
            }
            catch
            {
            }
        }



        /// <summary>
        /// method to update the database if new value is inserted for the game.
        /// </summary>
        /// <param name="infoToUpdate">denotes the field to update</param>
        public void UpdateInfo(int infoToUpdate, string updatedValue)
        {
            // infoToUpdate selects the stored field; this class passes 0 for sound and 1 for
            // music. Failures are discarded as in UpdateDatabaseInfo.
            try
            {
                DatabaseHelperClass objDatabaseHelper = new DatabaseHelperClass();
                objDatabaseHelper.UpdateInfo(infoToUpdate, updatedValue);
            }
            catch { }

        }


        #endregion

        #region Read Score

        /// <summary>
        /// Get the current score on SQLLite Database.
        /// </summary>
        public static void GetCScoreList()
        {
            // Clears both 1100-slot lists first, so levels with no stored row read as 0 stars and
            // score 0.
            for (int i = 0; i < Instance.adventure_starList_.Length; i++)
            {
                Instance.adventure_starList_[i] = 0;
                Instance.score_list[i] = 0;
            }

            IList<tblScore> levelInfo = null;
            IList<tblStar> starInfo = null;
            DatabaseHelperClass objDatabaseHelper = new DatabaseHelperClass();
            // ReadModeInformation returns tblScore rows for settings and powers, and
            // ReadLevelInformation returns one tblStar row per stored level. Exceptions here are
            // not caught in this method.
            levelInfo = objDatabaseHelper.ReadModeInformation();
            starInfo = objDatabaseHelper.ReadLevelInformation();

            // Row 0 holds the level and the settings. An empty column falls back to a default:
            // sound and music On, review and launch 0, language -1.
            if (levelInfo.Count > 0)
            {

                LevelNumber = Convert.ToInt32(levelInfo[0].Level);

                if (levelInfo[0].Sound != "")
                    settingArray[0] = Convert.ToInt32(levelInfo[0].Sound);
                else settingArray[0] = (int)Sound.On;

                if (levelInfo[0].Music != "")
                    settingArray[1] = Convert.ToInt32(levelInfo[0].Music);
                else settingArray[1] = (int)Sound.On;

                if (levelInfo[0].Review != "")
                    settingArray[2] = Convert.ToInt32(levelInfo[0].Review);
                else settingArray[2] = 0;

                if (levelInfo[0].Launch != "")
                    settingArray[3] = Convert.ToInt32(levelInfo[0].Launch);
                else settingArray[3] = 0;

                if (levelInfo[0].Language != "")
                    settingArray[4] = Convert.ToInt32(levelInfo[0].Language);
                else settingArray[4] = -1;
                // The other rows are read only when exactly four exist: row 1 holds coins and
                // power counts, row 2 LevelPage powers, and row 3 GamePlay power flags. Any other
                // count leaves those values as they were.
                if (levelInfo.Count == 4)
                {
                    AssignToyBlastValues(levelInfo[1]);
                    AssignLevelPagePower(levelInfo[2]);
                    AssignGamePowerStatus(levelInfo[3]);

                }
            }
            else
            {

                // With no stored rows, play starts at level 1 with no coins, sound and music on,
                // and every power count zero.
                LevelNumber = 1;
                TotalCoins = 0;
                settingArray[0] = (int)Sound.On;
                settingArray[1] = (int)Sound.On;
                settingArray[2] = 0;
                settingArray[3] = 0;
                settingArray[4] = -1;   //no language has been choose yet
                _power_count[0] =
               _power_count[1] =
               _power_count[2] =
               _power_count[3] =
               _power_count[4] = 0;

            }

            // Each non-empty row is stored at index Level − 1; for example, level 12 with 3 stars
            // and score 900 fills slot 11 of both lists.
            if (starInfo.Count > 0)
            {
                for (int i = 0; i < starInfo.Count; i++)
                {
                    if (starInfo[i].Star == "") Instance.adventure_starList_[i] = 0;
                    else
                        Instance.adventure_starList_[Convert.ToInt32(starInfo[i].Level) - 1] = Convert.ToInt32(starInfo[i].Star);

                    if (starInfo[i].Score == "") Instance.score_list[i] = 0;
                    else
                        Instance.score_list[Convert.ToInt32(starInfo[i].Level) - 1] = Convert.ToInt32(starInfo[i].Score);
                }
            }


        }
        /// <summary>
        /// Builds an alert that cannot be cancelled by tapping outside. "Update Now" opens this
        /// package's market details page, and "May be later" calls Do_full_screen. Show is posted
        /// with RunOnUiThread so the dialog is created on the Android UI thread.
        /// </summary>
        private void NewVersionPopUp()
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity1._instance);
            alert.SetTitle("Update Available");
            alert.SetMessage("We recommend you to update the game to the latest version for getting new levels and features.");
            alert.SetPositiveButton("Update Now", (senderAlert, args) =>
             {
                 Android.Net.Uri uri = Android.Net.Uri.Parse("market://details?id=" + Activity1._instance.ApplicationContext.PackageName);
                 Android.Content.Intent goToMarket = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                 // A count of 0 means no installed app can open market links, and in that case
                 // nothing is started.
                 if (Activity1._instance.PackageManager.QueryIntentActivities(goToMarket, 0).Count > 0)
                 {
                     Activity1._instance.StartActivity(goToMarket);
                 }
             });

            alert.SetCancelable(false);
            alert.SetNegativeButton("May be later", (senderAlert, args) =>
                {
                    screenManager.Do_full_screen();
                });
            screenManager._activiy.RunOnUiThread(() =>
            {
                alert.Show();
            });
        }

        /// <summary>
        /// Uses the tblScore columns of row 3 as five flags: Language, Launch, Music, Review and
        /// Sound map to is_power_active 0 to 4. "0" or an empty column means false, and any other
        /// text means true.
        /// </summary>
        private static void AssignGamePowerStatus(tblScore tblScore)
        {

            if (tblScore.Language != "")
            {
                if (tblScore.Language == "0")
                {
                    GamePlay.Instance.is_power_active[0] = false;
                }
                else 
                {
                    GamePlay.Instance.is_power_active[0] = true;
                }
            }
            else GamePlay.Instance.is_power_active[0] =false;
            if (tblScore.Launch != "")
            {
                if (tblScore.Launch == "0")
                {
                    GamePlay.Instance.is_power_active[1] = false;
                }
                else 
                {
                    GamePlay.Instance.is_power_active[1] =true;
                }
            }
            else GamePlay.Instance.is_power_active[1] =false;
            if (tblScore.Music != "")
            {
                if (tblScore.Music == "0")
                {
                    GamePlay.Instance.is_power_active[2] = false;
                }
                else 
                {
                    GamePlay.Instance.is_power_active[2] = true; 
                }
            }
            else GamePlay.Instance.is_power_active[2] =false;
            if (tblScore.Review != "")
            {
                if (tblScore.Review == "0")
                {
                    GamePlay.Instance.is_power_active[3] = false;
                }
                else 
                {
                    GamePlay.Instance.is_power_active[3] =true; 
                }
            }
            else GamePlay.Instance.is_power_active[3] =false;
            if (tblScore.Sound != "")
            {
                if (tblScore.Sound == "0")
                {
                    GamePlay.Instance.is_power_active[4] = false;
                }
                else
                    GamePlay.Instance.is_power_active[4] = true;
            }
            else GamePlay.Instance.is_power_active[4] = false;

           


        }


        /// <summary>
        /// Row 1 keeps TotalCoin as the coin total and Language, Launch, Music, Review and Sound as
        /// power counts 0 to 4, with empty meaning 0. TotalCoin has no empty check, and
        /// Convert.ToInt32 throws FormatException on an empty string.
        /// </summary>
        private static void AssignToyBlastValues(tblScore tblScore)
        {
            TotalCoins = Convert.ToInt32(tblScore.TotalCoin);
            if (tblScore.Language != "")
                _power_count[0] = Convert.ToInt32(tblScore.Language);
            else _power_count[0] = 0;
            if (tblScore.Launch != "")
                _power_count[1] = Convert.ToInt32(tblScore.Launch);
            else _power_count[1] = 0;
            if (tblScore.Music != "")
                _power_count[2] = Convert.ToInt32(tblScore.Music);
            else _power_count[2] = 0;
            if (tblScore.Review != "")
                _power_count[3] = Convert.ToInt32(tblScore.Review);
            else _power_count[3] = 0;
            if (tblScore.Sound != "")
                _power_count[4] = Convert.ToInt32(tblScore.Sound);
            else _power_count[4] = 0;


            


        }


        /// <summary>
        /// Language, Launch and Music become LevelPage power counts 0 to 2, while Review, Sound and
        /// TotalCoin become is_active_power flags 0 to 2. TotalCoin sets its flag only for "0" or
        /// "1"; any other non-empty text leaves the flag unchanged.
        /// </summary>
        private static void AssignLevelPagePower(tblScore tblScore)
        {
            if (tblScore.Language != "")
                LevelPage.Instance._power_count[0] = Convert.ToInt32(tblScore.Language);
            else LevelPage.Instance._power_count[0] = 0;
            if (tblScore.Launch != "")
                LevelPage.Instance._power_count[1] = Convert.ToInt32(tblScore.Launch);
            else LevelPage.Instance._power_count[1] = 0;
            if (tblScore.Music != "")
                LevelPage.Instance._power_count[2] = Convert.ToInt32(tblScore.Music);
            else LevelPage.Instance._power_count[2] = 0;
            if (tblScore.Review != "")
            { if (tblScore.Review == "0")
                    LevelPage.Instance.is_active_power[0] = false;
                else
                    LevelPage.Instance.is_active_power[0] = true;
            }
            else LevelPage.Instance.is_active_power[0] = false;
            if (tblScore.Sound != "")
            {
                if (tblScore.Sound == "0")
                    LevelPage.Instance.is_active_power[1] = false;
                else
                    LevelPage.Instance.is_active_power[1] = true;
            }
            else LevelPage.Instance.is_active_power[1] = false;
            if (tblScore.TotalCoin != "")
            {
                if (tblScore.TotalCoin == "0")
                    LevelPage.Instance.is_active_power[2] = false;
                else if (tblScore.TotalCoin == "1")
                    LevelPage.Instance.is_active_power[2] = true;
            }
            else
                LevelPage.Instance.is_active_power[2] = false;

        }
        private void GetTotalScore()
        {
        }
        #endregion

        #region

        /// <summary>
        /// Store Level in SQLite DataBase.
        /// </summary>
        public static void storeLevelAndTotalScore(int ID)
        {
            // Saves the static LevelNumber as text under record ID. The overload below also saves
            // a coin total, and both discard any exception.
            try
            {
                DatabaseHelperClass objDatabaseHelper = new DatabaseHelperClass();
                objDatabaseHelper.UpdateMainLevel(LevelNumber.ToString(), ID);
            }
            catch
            {

            }

        }

        /// <summary>
        /// Store Level and total coins in SQLite DataBase.
        /// </summary>
        public static void storeLevelAndTotalScore(int ID,int totalCoins)
        {

            try
            {
                DatabaseHelperClass objDatabaseHelper = new DatabaseHelperClass();
                objDatabaseHelper.UpdateMainLevel(LevelNumber.ToString(), ID, totalCoins.ToString());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Keeps the best result for GamePlay.levelNumber. A slot with 0 stars counts as never
        /// played and inserts a new tblStar row. Otherwise stars and score each rise only when
        /// beaten: stored 2 stars and 500 with a new 3 stars and 400 become 3 and 500. A level
        /// number outside 1 to 1100 throws IndexOutOfRangeException, which the catch discards.
        /// </summary>
        public static void storeCoinForLevel()
        {

            try
            {
                if (Instance.adventure_starList_[GamePlay.levelNumber - 1] == 0)
                {
                    Instance.adventure_starList_[GamePlay.levelNumber - 1] = (GamePlay.levelStar);
                    Instance.score_list[GamePlay.levelNumber - 1] = (GamePlay.levelScore);
                    DatabaseHelperClass objDatabaseHelper = new DatabaseHelperClass();
                    tblStar dbRecord = new tblStar(GamePlay.levelNumber.ToString(), Convert.ToString(GamePlay.levelStar), Convert.ToString(GamePlay.levelScore));
                    objDatabaseHelper.Insert(dbRecord);
                }
                else
                {
                    if (Instance.adventure_starList_[GamePlay.levelNumber - 1] < GamePlay.levelStar)
                    {
                        Instance.adventure_starList_[GamePlay.levelNumber - 1] = (GamePlay.levelStar);
                    }
                    if (Instance.score_list[GamePlay.levelNumber - 1] < GamePlay.levelScore)
                    {
                        Instance.score_list[GamePlay.levelNumber - 1] = (GamePlay.levelScore);
                    }

                    DatabaseHelperClass objDatabaseHelper = new DatabaseHelperClass();
                    // The database keeps the same best star and score as the in-memory lists.
                    objDatabaseHelper.UpdateLevelInfo(GamePlay.levelNumber.ToString(), Instance.adventure_starList_[GamePlay.levelNumber - 1].ToString(), Instance.score_list[GamePlay.levelNumber - 1].ToString());
                }



            }
            catch
            {
            }
        }
        public void drawSetting()
        {
        }
        #endregion

        #region ResetGame Methods
        public static void ResetGame()
        {
        }
        #endregion
    }
}
