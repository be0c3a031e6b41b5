/*
 * Shows a pop-up offering a rewarded video, with an animated icon and a close button. The icon
 * cycles through the 16 "videonex" sprite frames, advancing one frame every third Update. A tap on
 * the icon asks the ScreenManager to show the rewarded video on the activity's UI thread. A tap on
 * the close texture tells GamePlay that the user closed it without a reward. The panel slides in
 * from y -500 toward 0 each time ReInitialize runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Toy_Blast;
namespace Shared
{
  class RewardVideoPopUp : GameScreen
  {

    static RewardVideoPopUp  _instance;

    TweenAccesors.TweenObject _tween;

    int delay;
    int video_frame;

    public static RewardVideoPopUp Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new RewardVideoPopUp();
        }
        return RewardVideoPopUp._instance;
      }
    }


    public RewardVideoPopUp()
        : base()
    {
      // Both top and bottom ads are allowed on this screen, but the server ad is not.
      isBottomAddAvailable = true;
      isTopAddAvailable = true;
      isServerAddAvailable = false;
      myGestureType = GestureType.Tap;

    }
    public override void Initialize()
    {

      _tween = new TweenAccesors.TweenObject();

      base.Initialize();
    }




    public override void ReInitialize()
    {
      // Frame numbers run from 1 to 16 and form the suffix of the "videonex" sprite keys.
      video_frame = 1;
      _tween.Location = new Vector2(0, -500);
      _tween.Equation = TweenEngine.TweenEquations.easeOutBack;
      screenManager.UpdateTweenTarget(_tween, TweenAccesors.Vector2Accessor.Y, 1f, 0);
      base.ReInitialize();
    }


    public override void Draw(GameTime gameTime)
    {
      spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
      spriteBatch.Draw(GamePlay.Instance.SpriteArray[34], new Vector2(Device_Width / 2, (Device_Height / 2)) + _tween.Location, null, Color.White, 0, new Vector2(GamePlay.Instance.SpriteArray[34].Width / 2, GamePlay.Instance.SpriteArray[34].Height / 2), 1f, SpriteEffects.None, 0);
      // The icon is drawn at 0.7 scale around the frame's own centre and angle, 530 pixels down
      // plus the tween offset.
      spriteBatch.Draw(GamePlay.Instance.SpriteArray[22], new Vector2(Device_Width / 2, 530 + _tween.Location.Y), GamePlay._sprites["videonex" + video_frame]._source, Color.White, GamePlay._sprites["videonex"+video_frame].angle, GamePlay._sprites["videonex" + video_frame].center, 0.7f, SpriteEffects.None, 0);
      spriteBatch.Draw(LevelPage.Instance._textures[10], new Vector2(370, 310 + _tween.Location.Y), Color.White);
      base.Draw(gameTime);
    }


    

    public override void Update(GameTime gameTime)
    {
      // delay counts 0, 1, 2; on the third call it resets and the frame advances, wrapping from 16
      // back to 1.
      if (delay < 2)
      {
        delay++;
 
     }
      else
      {
        delay = 0;
        if (video_frame < 16)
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
          // The hit size is the current frame's source size scaled by 0.7, the same scale Draw
          // uses, so it can change from frame to frame.
          int width = (int)(GamePlay._sprites["videonex" + video_frame]._source.Width*0.7f);
          int height = (int)(GamePlay._sprites["videonex" + video_frame]._source.Height * 0.7f);
          // Both hit rectangles use fixed screen positions without the tween offset that Draw
          // adds, so taps are accepted during the slide-in at the panel's final position.
          if (screenManager.checkPoints(new Rectangle((Device_Width-width)/2 ,480,width,height)))
          {
            // The rewarded video is shown through RunOnUiThread on the activity instead of being
            // started from the game loop.
            screenManager._activiy.RunOnUiThread(screenManager.ShowRewardedVideo);
            break;
          }
          else if (screenManager.checkPoints(new Rectangle(370, 310, LevelPage.Instance._textures[10].Width, LevelPage.Instance._textures[10].Height)))
          {
            GamePlay.Instance.UserClosedVideoWithoutReward();
            break;
          }

        }
      }
      base.Update(gameTime);
    }

  }
}
