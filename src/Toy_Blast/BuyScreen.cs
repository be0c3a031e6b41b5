/*
 * Shows a modal offer over the game that slides in from above and lets the player buy five extra
 * moves for 50 coins, ask for a rewarded video ad, or close the offer. It is a lazily created
 * singleton, and ReInitialize must run before Update or Draw because it creates the tween they
 * read. Update advances an icon animation counter and reads taps, which act only once the panel
 * has settled. Buying or closing sets flags on GamePlay and hands control back through
 * screenManager.swapScreen, while the video choice only asks the activity to show an ad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;
using Shared;

namespace Toy_Blast
{
    class BuyScreen : GameScreen
    {
        #region Variables
        static BuyScreen _instance;
        TweenAccesors.TweenObject _tween;
        int video_frame;
        int delay;
        #endregion

        #region Properties
        /// <summary>
        /// Created on first access and then reused, so state from an earlier showing persists until
        /// ReInitialize resets it.
        /// </summary>
        public static BuyScreen Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BuyScreen();
                }
                return _instance;
            }
        }
        #endregion

        #region Constructor
        public BuyScreen()
        {
            myGestureType = GestureType.Tap;

        }
        #endregion

        #region Inherited Functions
        /// <summary>
        /// Picks the text scale for the current language before the base initialisation runs.
        /// </summary>
        public override void Initialize()
        {
            switch (ScreenManager.language)
            {
                case ScreenManager.Language.English:
                    Text_Scaling = 0.7f;
                    break;
                case ScreenManager.Language.NonEnglish:
                    Text_Scaling = 0.5f;
                    break;
            }
            base.Initialize();
        }
        /// <summary>
        /// Starts the panel 300 px above its rest position and eases it down to zero over one
        /// second; easeOutBack overshoots slightly before settling. It also restarts the icon
        /// animation from frame 1.
        /// </summary>
        public override void ReInitialize()
        {
            _tween = new TweenAccesors.TweenObject();
            _tween.Location = new Vector2(0f, -300f);
            _tween.Equation = TweenEngine.TweenEquations.easeOutBack;
             video_frame =1;
             delay = 0;
            TweenEngine.Tween.to(_tween, TweenAccesors.Vector2Accessor.Y, 1f).target(
               0f).ease(_tween.Equation).start(screenManager.tweenManager);
          
            base.ReInitialize();
        }
        public override void LoadContent()
        {
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            // delay counts 0, 1, 2, so video_frame advances every third update. The frame cycles
            // from 1 to 16, matching the videonex1 to videonex16 sprite names used in Draw.
            if(delay < 2)
            {
                delay++;
            }
            else
            {
                delay = 0;
                if(video_frame <16 )
                {
                    video_frame++;
                }
                else
                {
                    video_frame = 1;
                }
            }

            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();

                if (gesture.GestureType == GestureType.Tap)
                {
                    

                    // Taps are ignored until the slide-in tween has brought Y exactly back to 0,
                    // so no button can be hit while the panel is moving.
                    if (_tween.Location.Y == 0)
                    {
                        // Close button, tested at the spot where Draw places texture 10; the tween
                        // is zero here, so the two line up. break leaves any further queued
                        // gestures unread this frame.
                        if (screenManager.checkPoints(new Vector2(Device_Width/2 + 130, Device_Height /2- 95), LevelPage.Instance._textures[10].Width, LevelPage.Instance._textures[10].Height))
                        {
                            GamePlay.Instance.canGoFurther = true;
                            screenManager.swapScreen();
                            break;

                        }

                        // Buy button: the hit box is SpriteArray[16] at 0.7 scale, centred
                        // horizontally, with its centre 180 px below the centred position. A hit
                        // grants 5 moves, deducts 50 coins, saves, resets the board game and
                        // returns to it.
                        if (screenManager.checkPoints( new Rectangle((int)((Device_Width - GamePlay.Instance.SpriteArray[16].Width*0.7f) / 2f),
                            (Device_Height -  GamePlay.Instance.SpriteArray[16].Height) / 2 + 180 - (int)(GamePlay.Instance.SpriteArray[16].Height*0.7f/2f),
                             (int)(GamePlay.Instance.SpriteArray[16].Width*0.7f),
                             (int)(GamePlay.Instance.SpriteArray[16].Height * 0.7f))))
                        {
                            GamePlay.moves = 5;
                            // Coins are deducted in memory before saving, so a failed save still
                            // leaves the in-memory total reduced.
                            MainPage.TotalCoins -= 50;

                            UpdateDatabaseInfo(5, MainPage.TotalCoins);

                            GamePlay.is_user_rewarded = true;
                            GamePlay.Instance.canDetectTouch = true;
                            GamePlay.Instance.panda_game.Initialize();
                            screenManager.swapScreen();
                        }
                        else if (screenManager.checkPoints(new Rectangle((Device_Width -  MainPage.Instance. button.Width) / 2, 
                            ( Device_Height - MainPage.Instance.button.Height) / 2 +250 - MainPage.Instance.button.Height/2,  MainPage.Instance.button.Width, MainPage.Instance.button.Height)))
                        {

                            // Video button, tested 250 px lower. The ad request is marshalled to
                            // the activity's UI thread, and this screen stays open.
                            screenManager._activiy.RunOnUiThread(screenManager.ShowRewardedVideo);
                          
                        }
                     


                    }

                }

            }

            base.Update(gameTime);
        }
        /// <summary>
        /// Saves the purchase through the database helper and swallows any exception, so a storage
        /// failure does not interrupt play. Here updatedValue and MainPage.TotalCoins are the same
        /// number, each passed as a string.
        /// </summary>
        void UpdateDatabaseInfo(int power, int updatedValue)
        {
            try
            {
                DBHelper.DatabaseHelperClass db = new DBHelper.DatabaseHelperClass();

                db.UpdatePowerInfo(power, 2, updatedValue + "", MainPage.TotalCoins + "");
            }
            catch
            {

            }
        }
        public override void Draw(GameTime gameTime)
        {

            // A full-screen black layer at 70% opacity dims the game behind the panel.
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);

            spriteBatch.Draw(GamePlay.Instance._assets[28], new Vector2(Device_Width / 2, Device_Height / 2)
             + _tween.Location, null, Color.White, 0, new Vector2(GamePlay.Instance._assets[28].Width / 2, GamePlay.Instance._assets[28].Height / 2), 1f, SpriteEffects.None, 0f);

            spriteBatch.DrawString(gameFont, "Spend 50 Apples To Get", new Vector2((Device_Width - gameFont.MeasureString("Spend 50 Apples To Get").X * 0.45f) / 2,
              Device_Height / 2 - 7
                ) + _tween.Location, Microsoft.Xna.Framework.Color.Brown, 0f,
                        new Vector2(0f, 0f), 0.45f, SpriteEffects.None, 0.0f);


            spriteBatch.DrawString(gameFont, "5 Extra Moves", new Vector2((Device_Width - gameFont.MeasureString("5 Extra Moves").X * 0.45f) / 2,
              Device_Height / 2 + 27
                ) + _tween.Location, Microsoft.Xna.Framework.Color.Brown, 0f,
                        new Vector2(0f, 0f), 0.45f, SpriteEffects.None, 0.0f);


            spriteBatch.Draw(MainPage.Instance.button, new Vector2(Device_Width / 2, (Device_Height - MainPage.Instance.button.Height) / 2 + 180) + _tween.Location, null,
                Color.White, 0, new Vector2(MainPage.Instance.button.Width / 2, MainPage.Instance.button.Height / 2), 0.7f, SpriteEffects.None, 0f);

            // Continue is drawn twice: first green at 0.41 scale, nudged 1 px left and down, then
            // white at 0.4 scale on top, which gives the label a shadow.
            spriteBatch.DrawString(gameFont, "Continue", new Vector2((Device_Width - gameFont.MeasureString("Continue").X * 0.41f) / 2 - 1f,
              (Device_Height - MainPage.Instance.button.Height) / 2 + 166 + 1) + _tween.Location, Microsoft.Xna.Framework.Color.Green, 0f,
                        new Vector2(0f, 0f), 0.41f, SpriteEffects.None, 0.0f);


            spriteBatch.DrawString(gameFont, "Continue", new Vector2((Device_Width - gameFont.MeasureString("Continue").X * 0.4f) / 2,
              (Device_Height - MainPage.Instance.button.Height) / 2 + 166) + _tween.Location, Microsoft.Xna.Framework.Color.White, 0f,
                        new Vector2(0f, 0f), 0.4f, SpriteEffects.None, 0.0f);

            spriteBatch.Draw(LevelPage.Instance._textures[10], new Vector2(Device_Width / 2 + 130, Device_Height / 2 -95) + _tween.Location, Color.White);

            spriteBatch.Draw(GamePlay.Instance._assets[2], new Vector2(10f, 10f), Color.White);

            LevelPage.Instance.DrawCoins(MainPage.TotalCoins + "", "score_", new Vector2(90f, 40f), 0.6f);

            // The free-moves text and its animated icon appear only while an ad is available. The
            // icon follows only the tween's Y, since only Y is tweened.
            if (screenManager.Is_Any_Vidoe_Ad_Available())
            {
                spriteBatch.DrawString(Bitmap_Font, "Get 5 Moves", new Vector2(130f, 590f) + _tween.Location, Color.White, 0f,
                          new Vector2(0f, 0f), 0.34f, SpriteEffects.None, 0.0f);

                spriteBatch.DrawString(Bitmap_Font, "For Free", new Vector2(145f, 615f) + _tween.Location, Color.White, 0f,
                        new Vector2(0f, 0f), 0.34f, SpriteEffects.None, 0.0f);


                spriteBatch.Draw(GamePlay.Instance.SpriteArray[22], new Vector2(Device_Width/2 + 58, 610f + _tween.Location.Y), GamePlay._sprites["videonex" + video_frame]._source,
                 Color.White, GamePlay._sprites["videonex" + video_frame].angle, GamePlay._sprites["videonex" + video_frame].center, 0.6f, SpriteEffects.None, 0f);
            }

            base.Draw(gameTime);
        }
        #endregion
    }
}
