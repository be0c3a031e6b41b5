/*
 * Animates a batch of coins flying from screen centre to a counter in the top-left corner, and
 * counts them up as they arrive. Initialize creates the coin sprites and starts staggered tweens
 * on the screen manager's tween manager. Update is called each frame. It detects each arrival by
 * exact position, plays the coin sound, increments the counter and removes the sprite. Draw shows
 * a dimmed overlay, a rotating backdrop, the counter and the remaining coins, and draws nothing
 * once every coin has landed.
 */
using System.Timers;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.BitmapFonts;
using TweenAccesors;

namespace Shared
{
    public class Coin : StaticThing
    {
        int coinCount;
        int y_gap;
        List<TweenTexture2D> _coins = new List<TweenTexture2D>();

        public Coin()
        {

        }
        public void Initialize(int number_of_coins, ScreenManager screenManager)
        {
            // The landing point's vertical offset depends on the active screen: 0 on the level
            // page and 705 otherwise, which moves both the counter and the landing point down.
            if(ScreenManager.updateableGameScreen == LevelPage.Instance)
            {
                y_gap = 0;
            }
            else
            {
                y_gap = 705;
            }
            // The counter starts below the total by the number of animated coins, so it reaches
            // MainPage.TotalCoins when all have landed; with a total of 120 and 5 coins it starts
            // at 115.
            coinCount = MainPage.TotalCoins - number_of_coins;
            // Clearing discards any sprites left over from an earlier batch.
            _coins.Clear();
            for (int i = 0; i < number_of_coins; i++)
            {
                _coins.Add(new TweenTexture2D(Toy_Blast.GamePlay.Instance._assets[3], new Vector2(screenManager.device_width / 2,screenManager.device_height/2), new Vector2(0.85f, 0.85f), 0, Color.White));


            }
            // Each coin starts 0.2 s after the previous one, so the fifth coin starts at 0.8 s.
            float delay = 0;
            for (int i = 0; i < _coins.Count; i++)
            {
                // Per coin, a scale pulse runs in parallel with a 1.5 s move to (55, 44 + y_gap).
                // The pulse goes up to 1.2 over 0.5 s, then down to 0.8 over 1 s, so the pulse and
                // the move end together.
                TweenEngine.Timeline
                  .createParallel()
                  .beginParallel()
                  .beginSequence()
                  .push(
               TweenEngine.Tween.to(_coins[i], (int)Texture2DAccessor.SCALE_XY, 0.5f)
               .target(1.2f, 1.2f)
               .ease(TweenEngine.TweenEquations.easeNone)
               )
               .push(
                TweenEngine.Tween.to(_coins[i], (int)Texture2DAccessor.SCALE_XY, 1)
               .target(0.8f, 0.8f)

               .ease(TweenEngine.TweenEquations.easeNone)
               )
               .end()
               .push(
               TweenEngine.Tween.to(_coins[i], (int)Texture2DAccessor.POS_XY, 1.5f)
               .target(55, 44 + y_gap)
               .ease(TweenEngine.TweenEquations.easeInBack)

               )
               .end()

               .Delay(delay)
               .start(screenManager.tweenManager);

                delay = delay + 0.2f;
            }
        }
        float rotate = 0;
        public void Update(ScreenManager screenManager)
        {
            if (_coins.Count > 0)
            {
                for (int i = 0; i < _coins.Count; i++)
                {
                  
                    // Arrival is detected by exact equality with the move tween's target. The
                    // coin's tweens are killed and it is removed, and i is decremented so the coin
                    // that shifts into this index is not skipped.
                    if (_coins[i].getPosition() == new Vector2(55, 44 + y_gap))
                    {
                        GameSummary.Instance._coin_sound.PlaySound();
                        coinCount++;
                        screenManager.tweenManager.killTarget(_coins[i]);
                        _coins.RemoveAt(i);
                        i--;

                    }
                }
                // The backdrop turns one degree per Update while coins remain, wrapping at 360.
                rotate++;
                rotate = rotate % 360f;
            }
        }
        public void Draw(SpriteBatch spriteBatch, BitmapFont Bitmap_Font, ScreenManager screenManager)
        {
            if (_coins.Count > 0)
            {
                // A full-screen black fill at 70% opacity dims everything behind the animation.
                spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, screenManager.device_width, screenManager.device_height), Color.Black * 0.7f);
                // The backdrop is drawn at triple scale, rotated about its own centre, which sits
                // at the screen centre.
                spriteBatch.Draw(screenManager.coin_back, new Vector2(screenManager.device_width / 2, screenManager.device_height / 2), null, Color.White,
                  MathHelper.ToRadians(rotate), new Vector2(screenManager.coin_back.Width / 2, screenManager.coin_back.Height / 2), 3, SpriteEffects.None, 0);
                spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[2], new Vector2(10, 10 + y_gap), Color.White);
                // The counter text sits beside the coin icon at the landing corner, and both are
                // shifted by y_gap.
                LevelPage.Instance.DrawCoins(coinCount + "", "score_", new Vector2(90, 40 + y_gap), 0.6f);
                for (int i = 0; i < _coins.Count; i++)
                {

                    // Coins are drawn about their image centre, so the scale pulse grows from the
                    // middle.
                    spriteBatch.Draw(_coins[i]._image, _coins[i].getPosition(), null, _coins[i].getColor(), 0f,
                      new Vector2(_coins[i]._image.Width / 2, _coins[i]._image.Height / 2),
                      _coins[i].getScale(), SpriteEffects.None, 0);

                }
            }
        }

    }
}
