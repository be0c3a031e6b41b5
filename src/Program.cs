using Android.App;
using Android.OS;

namespace Shared
{
    /// <summary>
    /// The phone's part: it creates the game's activity and takes it through its start as Android
    /// does, then runs the UI thread until the game ends.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            var activity = new Activity1();
            var phone = new Instrumentation();
            phone.CallActivityOnCreate(activity, new Bundle());
            phone.CallActivityOnStart(activity);
            phone.CallActivityOnResume(activity);
            Looper.Loop();
        }
    }
}
