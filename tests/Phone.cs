using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.OS;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Shared;
using Xunit;

/// <summary>
/// The game as the launcher starts it, once for all tests, on a save and a cloud folder of the
/// tests' own. Tests run their steps on the game thread between frames.
/// </summary>
public sealed class Phone : IDisposable
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public readonly Activity1 Activity;
    readonly BlockingCollection<Action> steps = new BlockingCollection<Action>();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter printer;
    readonly DialogAnswers answers = new DialogAnswers();
    bool stepping;

    /// <summary>Lines that a dialog reads, as a person would type them.</summary>
    class DialogAnswers : TextReader
    {
        public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
        public override string ReadLine() { return Lines.Take(); }
    }

    class Stepper : GameComponent
    {
        readonly Phone phone;
        public Stepper(Game game, Phone phone) : base(game) { this.phone = phone; UpdateOrder = int.MaxValue; }
        public override void Update(GameTime gameTime)
        {
            while (phone.steps.TryTake(out Action step))
                step();
        }
    }

    public Phone()
    {
        Directory.CreateDirectory(Folder);
        DBHelper.DatabaseHelperClass.DataFolder = Path.Combine(Folder, "data");
        Environment.SetEnvironmentVariable("PLAYFAB_DATA", Path.Combine(Folder, "cloud"));
        Console.SetOut(printer = TextWriter.Synchronized(output));
        Console.SetIn(answers);
        Activity = new Activity1();
        var phone = new Instrumentation();
        phone.CallActivityOnCreate(Activity, new Bundle());
        phone.CallActivityOnStart(Activity);
        phone.CallActivityOnResume(Activity);
        new Thread(Looper.Loop) { IsBackground = true }.Start();
        Until(() => ScreenManager.updateableGameScreen == MainPage.Instance, 60);
        // The game's components take additions between frames, so the stepper can join the
        // running game.
        ScreenManager._instance.Game.Components.Add(new Stepper(ScreenManager._instance.Game, this));
        stepping = true;
    }

    /// <summary>Runs the step on the game thread and waits for it.</summary>
    public T Run<T>(Func<T> step)
    {
        T result = default;
        Exception error = null;
        var done = new ManualResetEventSlim();
        steps.Add(() => { try { result = step(); } catch (Exception e) { error = e; } done.Set(); });
        Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the game thread did not take the step");
        if (error != null)
            throw new TargetInvocationException(error);
        return result;
    }

    public void Run(Action step) { Run(() => { step(); return 0; }); }

    /// <summary>Waits until the condition, read on the game thread, holds.</summary>
    public void Until(Func<bool> condition, int seconds = 20)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!(stepping ? Run(condition) : condition()))
        {
            Assert.True(DateTime.Now < end, "timed out waiting");
            Thread.Sleep(30);
        }
    }

    /// <summary>Lets the game run for this many seconds of game time.</summary>
    public void Wait(float seconds)
    {
        Run(() =>
        {
            var step = TimeSpan.FromSeconds(1 / 30.0);
            for (float t = 0; t < seconds; t += (float)step.TotalSeconds)
                ScreenManager._instance.Update(new GameTime(TimeSpan.Zero, step));
        });
    }

    static readonly MethodInfo addTouch = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static, null,
        new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

    /// <summary>A finger touching down at the point (x,y) of the 480x800 screen, moving through
    /// the given steps and lifting, then a frame to take it.</summary>
    public void Touch(float x, float y, params Vector2[] moves)
    {
        Run(() =>
        {
            var camera = ScreenManager._instance._camera;
            var viewport = ScreenManager._instance.GraphicsDevice.Viewport;
            Vector2 at = Vector2.Transform(new Vector2(x, y), camera.GetViewMatrix(Vector2.Zero)) + new Vector2(viewport.X, viewport.Y);
            addTouch.Invoke(null, new object[] { 1, TouchLocationState.Pressed, at, false });
            foreach (var move in moves)
                addTouch.Invoke(null, new object[] { 1, TouchLocationState.Moved, at += move, false });
            addTouch.Invoke(null, new object[] { 1, TouchLocationState.Released, at, false });
        });
        Wait(0.05f);
    }

    public void Tap(float x, float y) { Touch(x, y); }

    /// <summary>Waits until the UI thread has done what was posted to it.</summary>
    public void UiIdle()
    {
        var done = new ManualResetEventSlim();
        Activity.RunOnUiThread(done.Set);
        Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
    }

    /// <summary>The phone's Back key, as ScreenManager takes it from the GamePad.</summary>
    public void Back() { Run(() => ScreenManager._instance.onBackKey()); }

    /// <summary>Answers the next dialog with the text of one of its buttons.</summary>
    public void Answer(string button) { answers.Lines.Add(button); }

    /// <summary>What the game printed since the last call.</summary>
    public string Printed()
    {
        lock (printer)
        {
            string text = output.ToString();
            output.GetStringBuilder().Clear();
            return text;
        }
    }

    public void Dispose()
    {
        Run(() => ScreenManager._instance.Game.Exit());
    }
}

[CollectionDefinition("phone")]
public class PhoneCollection : ICollectionFixture<Phone> { }
