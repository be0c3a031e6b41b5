/*
 * Shows a rating prompt that slides in from above and offers two buttons. Taps are ignored until
 * the panel settles at offset (0, 0); at that point the tween is stopped and touch is enabled. The
 * left button, "may be later", only swaps screens. The right button, "rate now", swaps screens and
 * then asks FeedbackHelper for a review. Draw uses the same two rectangles that Update tests, with
 * each label centred inside its button and drawn over a green shadow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Shared.Helpers;
using Toy_Blast;

namespace Shared
{
    class RatePopUp : GameScreen
    {
        /// <summary>
        /// Backing field for the lazily created single instance returned by Instance.
        /// </summary>
        static RatePopUp _instance;

        TweenAccesors.TweenObject _tween;
        bool can_touch_detect;
        public static RatePopUp Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RatePopUp();
                }
                return RatePopUp._instance;
            }
        }

        public override void Initialize()
        {
            _tween = new TweenAccesors.TweenObject();
            base.Initialize();
        }
        public RatePopUp()
            : base()
        {

            myGestureType = GestureType.Tap;
        }

        public override void ReInitialize()
        {
            // Touch starts disabled, and the panel tweens from y -500 toward 0 with easeOutBack.
            can_touch_detect = false;
            _tween.Location = new Vector2(0, -500);
            _tween.Equation = TweenEngine.TweenEquations.easeOutBack;
            screenManager.UpdateTweenTarget(_tween, TweenAccesors.Vector2Accessor.Y, 1f, 0);
            base.ReInitialize();
        }

        public override void Update(GameTime gameTime)
        {
            // Exact equality with (0, 0) marks the end of the slide-in; the tween is stopped so it
            // cannot move the panel off that position once buttons are live.
            if (!can_touch_detect && _tween.Location == new Vector2(0, 0))
            {
                can_touch_detect = true;
                screenManager.tweenManager.killTarget(_tween);
            }
            while (TouchPanel.IsGestureAvailable)
            {

                gesture = TouchPanel.ReadGesture();
                // Taps that arrive before touch is enabled are still read from the queue, so they
                // are discarded rather than handled later.
                if (gesture.GestureType == GestureType.Tap && can_touch_detect)
                {
                    // The rectangle matches the "may be later" button that Draw places at x 60,
                    // 160 by 60, including the tween offset.
                    if (screenManager.checkPoints(new Rectangle(60, 500 + (int)_tween.Location.Y, 160, 60)))
                    {
                        screenManager.swapScreen();
                        break;
                    }
                    else if (screenManager.checkPoints(new Rectangle(265, 500 + (int)_tween.Location.Y, 160, 60)))
                    {
                        screenManager.swapScreen();
                        // The review request follows the screen swap, so the prompt is already
                        // dismissed when it runs.
                        FeedbackHelper.Default.Review();
                        break;
                    }
                    
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.8f);

            // gap is subtracted from every vertical position in Draw; at 0 it has no effect.
            int gap = 0;

            // Centres the panel texture on the screen, then shifts it by the tween offset.
            spriteBatch.Draw(GamePlay.Instance.SpriteArray[6], new Vector2((Device_Width - GamePlay.Instance.SpriteArray[6].Width) / 2, (Device_Height - GamePlay.Instance.SpriteArray[6].Height) / 2 - gap) + _tween.Location, Color.White);

            string[] buttonString = new string[] { "may be later", "rate now" };

            spriteBatch.Draw(MainPage.Instance.button, new Rectangle(60, 500 + (int)_tween.Location.Y - gap, 160, 60), Color.White);

            // Green shadow pass: slightly larger scale (0.38 against 0.37), moved 1 pixel left and
            // 1 pixel down, so the white text drawn next sits on top of it.
            spriteBatch.DrawString(GameScreen.gameFont, buttonString[0], new Vector2(60 + (((160 - (0.38f * GameScreen.gameFont.MeasureString(buttonString[0]).X)) / 2) - 1), 514 - gap + 1) + _tween.Location, Color.Green, 0f, new Vector2(0, 0), 0.38f, SpriteEffects.None, 0);
            // Centres the label in the 160-wide button: with text measuring 200 at scale 0.37, x =
            // 60 + (160 - 74) / 2 = 103.
            spriteBatch.DrawString(GameScreen.gameFont, buttonString[0], new Vector2(60 + ((160 - (0.37f * GameScreen.gameFont.MeasureString(buttonString[0]).X)) / 2f), 514 - gap) + _tween.Location, Color.White, 0f, new Vector2(0, 0), 0.37f, SpriteEffects.None, 0);
            spriteBatch.Draw(MainPage.Instance.button, new Rectangle(265, 500 + (int)_tween.Location.Y - gap, 160, 60), Color.White);
            spriteBatch.DrawString(GameScreen.gameFont, buttonString[1], new Vector2(265 + (((160 - (0.46f * GameScreen.gameFont.MeasureString(buttonString[1]).X)) / 2) - 1), 512 - gap + 1) + _tween.Location, Color.Green, 0f, new Vector2(0, 0), 0.46f, SpriteEffects.None, 0);
            spriteBatch.DrawString(GameScreen.gameFont, buttonString[1], new Vector2(265 + ((160 - (0.45f * GameScreen.gameFont.MeasureString(buttonString[1]).X)) / 2), 512 - gap) + _tween.Location, Color.White, 0f, new Vector2(0, 0), 0.45f, SpriteEffects.None, 0);



            base.Draw(gameTime);

        }
    }
}
