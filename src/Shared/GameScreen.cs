using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;

namespace Shared
{
    /// <summary>
    /// Base of every screen. ScreenManager sets screenManager before the first LoadContent and
    /// calls the virtual methods; the screens draw into ScreenManager's batch, which is already
    /// begun with the camera, in the 480x800 virtual coordinates.
    /// </summary>
    public class GameScreen
    {
        public ScreenManager screenManager;
        public bool isTopAddAvailable, isBottomAddAvailable, isServerAddAvailable;
        public List<string> wordsList = new List<string>();
        protected bool IsButtonClicked;
        protected int ButtonNumber;
        protected float Text_Scaling = 1f;
        protected int Button_Width;
        GestureType _gestureType;

        public static SpriteFont gameFont { get { return ScreenManager.GameFont; } }

        /// <summary>The gestures this screen takes; setting it enables them on the touch panel.</summary>
        public GestureType myGestureType
        {
            get { return _gestureType; }
            set
            {
                _gestureType = value;
                TouchPanel.EnabledGestures = value;
            }
        }

        /// <summary>The last gesture read, which every hit test of ScreenManager looks at.</summary>
        protected GestureSample gesture
        {
            get { return ScreenManager.lastGesture; }
            set { ScreenManager.lastGesture = value; }
        }

        protected SpriteBatch spriteBatch { get { return screenManager.spriteBatch; } }
        protected BitmapFont Bitmap_Font { get { return screenManager._bitmapFont; } }
        protected int Device_Width { get { return screenManager.device_width; } }
        protected int Device_Height { get { return screenManager.device_height; } }

        public T LoadAsset<T>(string assetName)
        {
            return screenManager.screenManagerContent.Load<T>(assetName);
        }

        protected Rectangle Rectangle(int x, int y, int width, int height)
        {
            return new Rectangle(x, y, width, height);
        }

        protected Vector2 Vector2(float x, float y)
        {
            return new Vector2(x, y);
        }

        public virtual void Initialize() { }
        public virtual void ReInitialize() { }
        public virtual void LoadContent() { }
        public virtual void Update(GameTime gameTime) { }
        public virtual void Draw(GameTime gameTime) { }
        public virtual void UpdateConfiguration() { }
        public virtual void SetAdRectangle() { }
    }
}
