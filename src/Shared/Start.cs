/*
 * Sets up the MonoGame game with a full-screen portrait display, touch and mouse input, and a
 * ScreenManager component. When content loads, it loads sounds and music and shows the splash
 * screen first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;


namespace Shared 
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Start : Game
    {
        GraphicsDeviceManager graphicsDeviceManager;
        SpriteBatch spriteBatch;
        ScreenManager myScreenManager;
        public static Texture2D _backKey;
        public Start()
        {
            graphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphicsDeviceManager.SupportedOrientations = DisplayOrientation.Portrait;
            TouchPanel.EnableMouseGestures = true;
            TouchPanel.EnableMouseTouchPoint = true;
            // 333333 ticks of 100 ns is about 33.3 ms, so the game updates at about 30 frames per
            // second.
            this.TargetElapsedTime = TimeSpan.FromTicks(333333);
            graphicsDeviceManager.IsFullScreen = true;
            InactiveSleepTime = TimeSpan.FromSeconds(1);
            myScreenManager = new ScreenManager(this);
            // Registered as a component in the constructor, so it exists when LoadContent sets the
            // first screen.
            Components.Add(myScreenManager);
            this.IsMouseVisible = true;
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            spriteBatch = new SpriteBatch(GraphicsDevice);
            AudioManager.LoadSounds(Content);
            AudioManager.LoadMusic(Content);
            myScreenManager.setCurrentScreen(SplashScreen.Instance, false, false);
        }

       

     
    }
}
