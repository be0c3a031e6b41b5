/*
 * Shows a pause panel with three round buttons and plays a short press animation before acting on
 * the chosen one. ReInitialize drops the panel in from y -600 toward 0 and resets the press state.
 * A tap stores the button index in clickedButton and sets isClick. UpdateScale then grows that
 * button to 4 pixels of padding, shrinks it back to 0 and starts an exit tween toward y 850. When
 * Update sees the panel at exactly 850, it stops the tween and passes the stored index to updtion,
 * which changes the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Toy_Blast;
using MonoGame.Extended.BitmapFonts;

namespace Shared
{
   internal sealed class MessageBox : GameScreen
   {
      const int massageBox_Width = 470;
      const int massageBox_Height = 532;
      int massageBoxBorderLine = 30;
      int Buttons_InnerGap = 30;
      int offsetForInnerText = 6;
      float innerTextsScaling = 0.8f;
      int Outer_gap;

      Texture2D[] Button = new Texture2D[2];
      int numberOfButton;
      public int[] _scale = new int[3];
      public bool[] isClick = new bool[3];
      int[] button = { 13, 12, 14 };
      /// <summary>
      /// Index of the tapped button, or -1 when none is pending; it starts at 0 here, and
      /// ReInitialize sets it to -1 before any tap can be accepted.
      /// </summary>
      int clickedButton = 0;
      public massageState drawMassageOn;
      public Texture2D massageBoxImage;
      bool isPauseScreen = false;
      public static int leftGap;
      /// <summary>
      /// Backing field for the lazily created single instance returned by Instance.
      /// </summary>
      private static MessageBox massageBox;
      bool canDetectTouch;

      TweenAccesors.TweenObject _tweenObject;

      public bool isButtonClicked;

      /// <summary>
      /// Private, so instances come only through Instance; the language switch picks layout
      /// numbers, and NonEnglish drops the text offset and lowers Text_Scaling from 0.75 to 0.6.
      /// </summary>
      private MessageBox()
      {
         isBottomAddAvailable = false;
         isTopAddAvailable = true;
         isServerAddAvailable = true;
         myGestureType = GestureType.Tap;

         switch (ScreenManager.language)
         {
            case ScreenManager.Language.English:
               massageBoxBorderLine = 30;
               Buttons_InnerGap = 25;
               offsetForInnerText = 6;
               innerTextsScaling = 0.8f;
               Text_Scaling = 0.75f;
               break;
            case ScreenManager.Language.NonEnglish:
               massageBoxBorderLine = 30;
               Buttons_InnerGap = 25;
               offsetForInnerText = 0;
               innerTextsScaling = 0.8f;
               Text_Scaling = 0.6f;
               break;
         }

      }



      public static MessageBox Instance
      {
         get
         {
            if (massageBox == null)
            {
               massageBox = new Shared.MessageBox();
            }
            return MessageBox.massageBox;
         }
      }



      public override void Initialize()
      {
         _tweenObject = new TweenAccesors.TweenObject();
         numberOfButton = 3;
         base.Initialize();
      }



      /// <summary>
      /// Clears every press flag and padding value, re-enables taps by setting clickedButton to -1,
      /// and starts the drop-in tween from y -600 with easeOutBack, so the panel overshoots
      /// slightly before settling.
      /// </summary>
      public override void ReInitialize()
      {

         for (int i = 0; i < isClick.Length; i++)
         {
            isClick[i] = false;
            _scale[i] = 0;
         }
         isButtonClicked = false;

         leftGap = Device_Width;
         clickedButton = -1;
         _tweenObject.Location = new Vector2(0, -600);
         _tweenObject.Equation = TweenEngine.TweenEquations.easeOutBack;
         screenManager.UpdateTweenTarget(_tweenObject, TweenAccesors.Vector2Accessor.Y, 1f, 0);

         base.ReInitialize();
      }

      public override void LoadContent()
      {
         base.LoadContent();
      }

      public override void SetAdRectangle()
      {
         // Reserves an 80-pixel-high strip across the full width, starting at y 720, for the ad
         // provider.
         screenManager.adProviderRectangle = new Rectangle(0, 720, Device_Width, 80);
         base.SetAdRectangle();
      }


      public override void Draw(GameTime gameTime)
      {

         spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
         // The origin is half the texture size, so the panel is centred on the screen and then
         // shifted by the tween offset.
         spriteBatch.Draw(GamePlay.Instance.SpriteArray[29], new Vector2(Device_Width / 2, (Device_Height / 2)) + _tweenObject.Location, null, Color.White, 0, new Vector2(GamePlay.Instance.SpriteArray[29].Width / 2, GamePlay.Instance.SpriteArray[29].Height / 2), 1f, SpriteEffects.None, 0);
         // Centres the text at 0.4 scale and then moves it 60 pixels right; on a 480-wide screen
         // with text 300 wide this gives 60 + (480 - 120) / 2 = 240.
         spriteBatch.DrawString(Bitmap_Font, "Game Paused", (new Vector2(60 + ((Device_Width - (0.4f * Bitmap_Font.MeasureString("Game Paused").Width)) / 2), 340)) + _tweenObject.Location, Color.Yellow, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);
         for (int i = 0; i < 3; i++)
         {
            // Each button grows outward around its centre: with _scale 4, button 0 is drawn at x
            // 186 and is 73 wide instead of x 190 and 65 wide.
            spriteBatch.Draw(GamePlay.Instance._assets[31 + i], new Rectangle(190 + (i * 85) - _scale[i], 383 + (int)_tweenObject.Location.Y - _scale[i], 65 + 2 * _scale[i], 65 + 2 * _scale[i]), Color.White);

         }

         base.Draw(gameTime);
      }


      public override void Update(GameTime gameTime)
      {
         // The exit tween from UpdateScale ends at 850; matching it exactly is the only signal
         // that the panel has left the screen and the chosen action can run.
         if (_tweenObject.Location.Y == 850)
         {
            screenManager.tweenManager.killTarget(_tweenObject);
            updtion(clickedButton);
            // After the reset, if this screen is updated again while Y is still 850, updtion gets
            // -1, which matches no case, so the action does not repeat.
            clickedButton = -1;
         }
         UpdateScale();
         while (TouchPanel.IsGestureAvailable)
         {

            gesture = TouchPanel.ReadGesture();

            if (gesture.GestureType == GestureType.Tap)
            {
               // A tap on the ad area ends the loop, so the rest of the queued gestures stay
               // unread until the next Update.
               if (screenManager.isClickOnAdd())
               {
                  break;
               }
               // Ignores taps while a press animation or exit is in progress, so only one button
               // can be chosen for each showing.
               if (!isButtonClicked && clickedButton == -1)
               {
                  for (int i = 0; i < 3; i++)
                  {
                     // The hit area uses the unscaled 65x65 rectangle and follows the panel's
                     // vertical tween offset, matching where Draw places the button.
                     if (screenManager.checkPoints(new Rectangle(190 + (i * 85), 383 + (int)_tweenObject.Location.Y, 65, 65)))
                     {
                        AudioManager.PlaySound("click");
                        isButtonClicked = true;
                        isClick[i] = true;
                        clickedButton = i;
                        break;
                     }
                  }
               }

            }
         }



         base.Update(gameTime);
      }



      /// <summary>
      /// A flagged button gains 1 per call: 0, 1, 2, 3, then 4, at which point its flag is cleared.
      /// It then loses 1 per call: 3, 2, 1, 0. That makes eight calls from tap to exit.
      /// </summary>
      public void UpdateScale(int screenNumber = 0)
      {
         if (isButtonClicked)
         {
            for (int i = 0; i < isClick.Length; i++)
            {
               if (isClick[i])
               {
                  if (_scale[i] + 1 < 4)
                  {
                     _scale[i] = _scale[i] + 1;
                  }
                  else
                  {
                     _scale[i] = 4;
                     isClick[i] = false;
                  }
               }
               else
               {

                  if (_scale[i] - 1 > 0)
                  {
                     _scale[i] = _scale[i] - 1;
                  }
                  else
                  {
                     _scale[i] = 0;
                     // Buttons that were never pressed already sit at 0 and reach this branch on
                     // every call, so only the stored clickedButton starts the exit, and only when
                     // screenNumber is 0.
                     if (screenNumber == 0 && i == clickedButton)
                     {
                        isButtonClicked = false;

                        screenManager.tweenManager.killTarget(_tweenObject);
                        _tweenObject.Equation = TweenEngine.TweenEquations.easeInOutElastic;
                        _tweenObject.Location = new Vector2(0, 0);
                        // Restarts from y 0 and tweens toward 850 with easeInOutElastic; Update
                        // watches for that end value.
                        screenManager.UpdateTweenTarget(_tweenObject, TweenAccesors.Vector2Accessor.Y, 1f, 850);
                     }
                  }
               }
            }
         }
      }





      /// <summary>
      /// Button 2 only swaps screens, button 1 swaps and then reinitialises GamePlay, and button 0
      /// makes MainPage the current screen; any other value, including -1, does nothing.
      /// </summary>
      public void updtion(int updationValue)
      {
         switch (updationValue)
         {
            case 2:
               screenManager.swapScreen();
               break;
            case 1:
               screenManager.swapScreen();

               GamePlay.Instance.ReInitialize();
               break;
            case 0:
               screenManager.setCurrentScreen(MainPage.Instance, false, false);
               break;

         }
      }

   }
}
