// Stand-in for MonoGame's Android parts (AndroidGameActivity, Game.Activity) and
// for the phone itself: its touch screen and its Back button.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        public static AndroidGameActivity Instance { get; private set; }
        public AndroidGameActivity() { Instance ??= this; }
    }

    public static class GameActivityExtension
    {
        extension(Game)
        {
            /// <summary>The activity that the game runs in.</summary>
            public static AndroidGameActivity Activity => AndroidGameActivity.Instance;
        }
    }

    /// <summary>
    /// The phone's touch screen and Back button. MonoGame's Android view feeds TouchPanel and
    /// reports Back as the GamePad's Back button; DesktopGL does neither. Here the mouse in the
    /// window is the finger and Escape is Back, which reaches GamePad through a virtual SDL
    /// controller and stays pressed for one update, as one press of the phone's key does.
    /// </summary>
    public class Device : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";
        const int GameControllerType = 1, BackButton = 4;
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern void SDL_JoystickUpdate();
        [DllImport(Sdl)] static extern uint SDL_GetMouseState(out int x, out int y);

        static readonly MethodInfo addTouch = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        IntPtr controller;
        bool backAsked, backDown, fingerDown;
        Vector2 fingerAt;

        Device(Game game) : base(game)
        {
            // Updated after every other component, so that a Back press lasts for one update of
            // the game's screens.
            UpdateOrder = int.MaxValue;
            controller = SDL_JoystickOpen(SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0));
            game.Window.KeyDown += (s, e) => { if (e.Key == Keys.Escape) backAsked = true; };
        }

        /// <summary>The phone's screen, in pixels.</summary>
        public const int ScreenWidth = 480, ScreenHeight = 800;

        /// <summary>Puts the phone's screen under the running game: a window of the phone's size,
        /// which is all the game sees of the display, as a phone's full screen is.</summary>
        public static void Attach()
        {
            var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (game == null)
                return;
            var graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.IsFullScreen = false;
            graphics.PreferredBackBufferWidth = ScreenWidth;
            graphics.PreferredBackBufferHeight = ScreenHeight;
            game.Components.Add(new Device(game));
        }

        public override void Update(GameTime gameTime)
        {
            if (backDown || backAsked)
            {
                backDown = !backDown;
                backAsked = false;
                SDL_JoystickSetVirtualButton(controller, BackButton, (byte)(backDown ? 1 : 0));
                SDL_JoystickUpdate();
            }

            bool pressed = (SDL_GetMouseState(out int x, out int y) & 1) != 0;
            var at = new Vector2(x, y);
            if (pressed && !fingerDown)
                Touch(TouchLocationState.Pressed, at);
            else if (pressed && at != fingerAt)
                Touch(TouchLocationState.Moved, at);
            else if (!pressed && fingerDown)
                Touch(TouchLocationState.Released, fingerAt);
            fingerDown = pressed;
            fingerAt = at;
        }

        static void Touch(TouchLocationState state, Vector2 position)
        {
            addTouch.Invoke(null, new object[] { 1, state, position, false });
        }
    }
}
