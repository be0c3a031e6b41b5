// Stand-in for Xamarin.Android, the phone's operating system: only the members that the game
// calls. An intent that would open another app is printed, a dialog is printed with its buttons
// and answered on standard input, and the assets folder is the game's folder on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.OS
{
    public class Bundle { }

    /// <summary>The UI thread's message queue. The thread that calls Loop becomes the UI thread.</summary>
    public static class Looper
    {
        static readonly System.Collections.Concurrent.BlockingCollection<Action> queue = new System.Collections.Concurrent.BlockingCollection<Action>();
        static Thread uiThread;

        /// <summary>Makes the calling thread the UI thread.</summary>
        public static void Prepare()
        {
            uiThread = Thread.CurrentThread;
        }

        internal static void Post(Action action)
        {
            // With no UI thread running, or on the UI thread itself, the action runs at once, as
            // RunOnUiThread does on the UI thread.
            if (uiThread == null || uiThread == Thread.CurrentThread)
                action();
            else
                queue.Add(action);
        }

        /// <summary>Runs the posted actions until Quit is called.</summary>
        public static void Loop()
        {
            Prepare();
            foreach (var action in queue.GetConsumingEnumerable())
                action();
            uiThread = null;
        }

        public static void Quit()
        {
            queue.CompleteAdding();
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public override string ToString() { return text; }
    }
}

namespace Android.Content
{
    public class Context
    {
        public virtual string PackageName { get { return "com.game.blast"; } }
        public virtual Context ApplicationContext { get { return this; } }
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual AssetManager Assets { get; } = new AssetManager();

        /// <summary>No other app runs here, so the intent is printed, the way a run shows what
        /// the phone would open.</summary>
        public virtual void StartActivity(Intent intent)
        {
            Console.WriteLine("StartActivity: " + intent);
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public override string ToString() { return Action + " " + Data; }
    }

    public interface IDialogInterface { void Cancel(); void Dismiss(); }
    public interface IDialogInterfaceOnCancelListener { void OnCancel(IDialogInterface dialog); }
    public interface IDialogInterfaceOnDismissListener { void OnDismiss(IDialogInterface dialog); }

    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Standard, SingleTop, SingleTask, SingleInstance }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags]
    public enum ConfigChanges { Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024, FontScale = 1073741824 }
    public enum PackageInfoFlags { None = 0 }
    public class ResolveInfo { }

    public class PackageManager
    {
        /// <summary>Every view intent has a stand-in app that takes it (StartActivity prints it).</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var list = new List<ResolveInfo>();
            if (intent.Action == Intent.ActionView && intent.Data != null)
                list.Add(new ResolveInfo());
            return list;
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

    public class Configuration
    {
        public Orientation Orientation { get; set; }
    }

    /// <summary>The APK's assets folder: the folder the game runs from.</summary>
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, fileName));
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, ImmersiveSticky = 4096 }
    [Flags]
    public enum StatusBarVisibility { Visible = 0 }
    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128 }
    [Flags]
    public enum GravityFlags { Top = 48, Center = 17, Bottom = 80 }
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View
    {
        public View() { }
        public View(Context context) { }
        public virtual ViewStates Visibility { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }

        public bool CallOnClick()
        {
            OnClick();
            return true;
        }

        protected virtual void OnClick() { }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public void AddView(View child) { }

        public class LayoutParams
        {
            public const int MatchParent = -1, WrapContent = -2;
            public int Width, Height;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
        }
    }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }
        public View DecorView { get; } = new View();
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Flags = (Flags & ~mask) | (flags & mask); }
    }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public void SetHorizontalGravity(GravityFlags gravity) { }
        public void SetVerticalGravity(GravityFlags gravity) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();
        /// <summary>Set once the activity has set its content view, that is once it shows.</summary>
        public readonly ManualResetEventSlim Shown = new ManualResetEventSlim();
        public bool IsInBackground { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { IsInBackground = false; }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }

        /// <summary>The view is the game's own. The phone's touch screen and Back button reach the
        /// running game from here.</summary>
        public void SetContentView(View view)
        {
            Microsoft.Xna.Framework.Device.Attach();
            Shown.Set();
        }

        public void AddContentView(View view, ViewGroup.LayoutParams layoutParams) { }

        public void RunOnUiThread(Action action) { Looper.Post(action); }
        public void RunOnUiThread(Java.Lang.IRunnable runnable) { Looper.Post(runnable.Run); }

        public bool MoveTaskToBack(bool nonRoot)
        {
            Console.WriteLine("MoveTaskToBack: the game goes to the background");
            IsInBackground = true;
            return true;
        }
    }

    /// <summary>What the phone does to an activity: these call its lifecycle methods.</summary>
    public class Instrumentation
    {
        /// <summary>On a phone Game.Run returns at once and the game loop runs beside the UI
        /// thread. DesktopGL's Run blocks, so OnCreate runs on a thread of its own, the game's,
        /// and this returns once the activity shows.</summary>
        public void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            Looper.Prepare();
            var game = new Thread(() => { activity.OnCreate(icicle); Looper.Quit(); });
            game.Start();
            activity.Shown.Wait();
        }

        public void CallActivityOnStart(Activity activity) { Looper.Post(activity.OnStart); }
        public void CallActivityOnResume(Activity activity) { Looper.Post(activity.OnResume); }
    }

    public class AlertDialog : IDialogInterface
    {
        readonly Builder builder;
        AlertDialog(Builder builder) { this.builder = builder; }
        public void Cancel() { builder.cancelListener?.OnCancel(this); }
        public void Dismiss() { }

        public class Builder
        {
            string title, message, positive, negative;
            EventHandler<DialogClickEventArgs> onPositive, onNegative;
            bool cancelable = true;
            internal IDialogInterfaceOnCancelListener cancelListener;

            public Builder(Context context) { }
            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { positive = text; onPositive = handler; return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { negative = text; onNegative = handler; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancelListener = listener; return this; }

            /// <summary>Prints the dialog and waits for its answer on standard input: the text of a
            /// button, or an empty line to cancel it where it is cancelable.</summary>
            public AlertDialog Show()
            {
                var dialog = new AlertDialog(this);
                Console.WriteLine("Dialog: " + title + (message != null ? " " + message : "") + " [" + positive + "/" + negative + "]");
                while (true)
                {
                    string answer = Console.ReadLine();
                    if (answer == null)
                        return dialog;
                    answer = answer.Trim();
                    if (answer.Equals(positive, StringComparison.OrdinalIgnoreCase)) { onPositive?.Invoke(dialog, new DialogClickEventArgs()); return dialog; }
                    if (answer.Equals(negative, StringComparison.OrdinalIgnoreCase)) { onNegative?.Invoke(dialog, new DialogClickEventArgs()); return dialog; }
                    if (answer == "" && cancelable) { dialog.Cancel(); return dialog; }
                }
            }
        }
    }
}

namespace Java.Lang
{
    public class Object { }
    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }
    public interface IRunnable { void Run(); }
    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public void Run() { action(); }
    }
}
