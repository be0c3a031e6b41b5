using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// Overlay that sells booster charges for apples when a booster has none left. _selected_power
    /// 0 to 4 is an in-game booster (MainPage._power_count, database row 2), 5 to 7 is level-start
    /// booster 0 to 2 (LevelPage._power_count, database row 3). A purchase needs at least PRICE
    /// apples, since the apple counter has no minus sign; with fewer the Buy button does nothing.
    /// Tapping the close box swaps the screen back.
    /// </summary>
    sealed class PowerAddScreen : GameScreen
    {
        #region Variables
        static PowerAddScreen _instance;
        TweenAccesors.TweenObject _tween;
        public int _selected_power;
        const int PRICE = 100, PACK = 3;
        /// <summary>
        /// Frame of each booster in LevelPage's game atlas, indexed by _selected_power.
        /// </summary>
        static readonly string[] _frames = { "Power_0", "Power_1", "Power_2", "Power_3", "Power_4", "Rotor", "Bomb", "Collect_Color_Blast" };
        #endregion

        #region Properties
        /// <summary>
        /// One shared instance, created on first access.
        /// </summary>
        public static PowerAddScreen Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PowerAddScreen();
                }
                return _instance;
            }
        }
        #endregion

        #region Constructor
        public PowerAddScreen()
        {
            myGestureType = GestureType.Tap;
        }
        #endregion

        #region Inherited Functions
        public override void ReInitialize()
        {
            // The panel drops in from 300 px above its resting place, as BuyScreen's does.
            _tween = new TweenAccesors.TweenObject();
            _tween.Location = new Vector2(0f, -300f);
            _tween.Equation = TweenEngine.TweenEquations.easeOutBack;
            screenManager.UpdateTweenTarget(_tween, TweenAccesors.Vector2Accessor.Y, 1f, 0f);
            base.ReInitialize();
        }
        public override void Update(GameTime gameTime)
        {
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();

                // Taps count only once the panel has come to rest at 0.
                if (gesture.GestureType == GestureType.Tap && _tween.Location.Y == 0)
                {
                    if (screenManager.checkPoints(new Vector2(Device_Width / 2 + 130, Device_Height / 2 - 95), LevelPage.Instance._textures[10].Width, LevelPage.Instance._textures[10].Height))
                    {
                        screenManager.swapScreen();
                        break;
                    }
                    // The buy box is the button at 0.7 scale, centred where Buy is drawn.
                    if (screenManager.checkPoints(new Rectangle((int)((Device_Width - MainPage.Instance.button.Width * 0.7f) / 2f),
                        (Device_Height - MainPage.Instance.button.Height) / 2 + 180 - (int)(MainPage.Instance.button.Height * 0.7f / 2f),
                        (int)(MainPage.Instance.button.Width * 0.7f), (int)(MainPage.Instance.button.Height * 0.7f))) && MainPage.TotalCoins >= PRICE)
                    {
                        // Apples are taken first, so the reduced balance is what gets stored.
                        MainPage.TotalCoins -= PRICE;
                        if (_selected_power < 5)
                        {
                            MainPage._power_count[_selected_power] += PACK;
                            MainPage.UpdateDatabaseInfo(_selected_power, MainPage._power_count[_selected_power], 2, MainPage.TotalCoins);
                        }
                        else
                        {
                            LevelPage.Instance._power_count[_selected_power - 5] += PACK;
                            MainPage.UpdateDatabaseInfo(_selected_power - 5, LevelPage.Instance._power_count[_selected_power - 5], 3, 0);
                        }
                        MainPage.UpdateDatabaseInfo(5, MainPage.TotalCoins, 2, MainPage.TotalCoins);
                        screenManager.swapScreen();
                        break;
                    }
                }
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);

            spriteBatch.Draw(GamePlay.Instance._assets[28], new Vector2(Device_Width / 2, Device_Height / 2) + _tween.Location, null, Color.White, 0,
                new Vector2(GamePlay.Instance._assets[28].Width / 2, GamePlay.Instance._assets[28].Height / 2), 1f, SpriteEffects.None, 0f);

            SpriteReader.SpriteFrame frame = GamePlay._sprites[_frames[_selected_power]];
            spriteBatch.Draw(LevelPage.Instance._textures[(int)Code_Files.TextureAtlases.GameSpriteSheet], new Vector2(Device_Width / 2, Device_Height / 2 - 55) + _tween.Location, frame._source, Color.White,
                frame.angle, frame.center, 1f, SpriteEffects.None, 0f);

            string price = "Spend " + PRICE + " Apples To Get", pack = PACK + " More Of This Booster";
            spriteBatch.DrawString(gameFont, price, new Vector2((Device_Width - gameFont.MeasureString(price).X * 0.45f) / 2, Device_Height / 2 - 7) + _tween.Location,
                Color.Brown, 0f, new Vector2(0f, 0f), 0.45f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(gameFont, pack, new Vector2((Device_Width - gameFont.MeasureString(pack).X * 0.45f) / 2, Device_Height / 2 + 27) + _tween.Location,
                Color.Brown, 0f, new Vector2(0f, 0f), 0.45f, SpriteEffects.None, 0f);

            spriteBatch.Draw(MainPage.Instance.button, new Vector2(Device_Width / 2, (Device_Height - MainPage.Instance.button.Height) / 2 + 180) + _tween.Location, null,
                Color.White, 0, new Vector2(MainPage.Instance.button.Width / 2, MainPage.Instance.button.Height / 2), 0.7f, SpriteEffects.None, 0f);
            // Green shadow first, then the white label, as on BuyScreen's button.
            spriteBatch.DrawString(gameFont, "Buy", new Vector2((Device_Width - gameFont.MeasureString("Buy").X * 0.41f) / 2 - 1f,
                (Device_Height - MainPage.Instance.button.Height) / 2 + 166 + 1) + _tween.Location, Color.Green, 0f, new Vector2(0f, 0f), 0.41f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(gameFont, "Buy", new Vector2((Device_Width - gameFont.MeasureString("Buy").X * 0.4f) / 2,
                (Device_Height - MainPage.Instance.button.Height) / 2 + 166) + _tween.Location, Color.White, 0f, new Vector2(0f, 0f), 0.4f, SpriteEffects.None, 0f);

            spriteBatch.Draw(LevelPage.Instance._textures[10], new Vector2(Device_Width / 2 + 130, Device_Height / 2 - 95) + _tween.Location, Color.White);

            // The apple counter stays fixed while the panel slides.
            spriteBatch.Draw(GamePlay.Instance._assets[2], new Vector2(10f, 10f), Color.White);
            LevelPage.Instance.DrawCoins(MainPage.TotalCoins + "", "score_", new Vector2(90f, 40f), 0.6f);

            base.Draw(gameTime);
        }
        #endregion
    }
}
