/*
 * Taps the main page's buttons and checks the results in the save, the media player and the
 * console text the fixture captures. The constructor returns to the main page and calls Printed to
 * empty the captured text, so each test's Contains sees only its own output.
 */
using Android.Views;
using DBHelper;
using Microsoft.Xna.Framework.Media;
using Shared;
using Xunit;

/// <summary>The main page's buttons, as a player taps them.</summary>
[Collection("phone")]
public class MainPageTests
{
    readonly Phone phone;

    public MainPageTests(Phone phone)
    {
        this.phone = phone;
        phone.Run(() => ScreenManager._instance.setCurrentScreen(MainPage.Instance));
        phone.Printed();
    }

    /// <summary>
    /// Reads a fresh row each time, so the checks see what the game last wrote.
    /// </summary>
    static tblScore Settings() { return new DatabaseHelperClass().ReadModeInformation()[0]; }

    [Fact]
    public void SoundAndMusicSwitchAndAreKeptAcrossARestart()
    {
        phone.Tap(135, 735);
        phone.Tap(215, 735);
        Assert.Equal(MediaState.Stopped, phone.Run(() => MediaPlayer.State));
        // Switched off, both settings are stored as "1".
        Assert.Equal(("1", "1"), (Settings().Sound, Settings().Music));
        // Zeroes the in-memory settings and reloads them from the save. Getting 1 back shows the
        // choice survives a restart.
        phone.Run(() => { MainPage.settingArray[0] = MainPage.settingArray[1] = 0; MainPage.GetCScoreList(); });
        Assert.Equal(new[] { 1, 1 }, new[] { MainPage.settingArray[0], MainPage.settingArray[1] });

        phone.Tap(135, 735);
        phone.Tap(215, 735);
        Assert.Equal(MediaState.Playing, phone.Run(() => MediaPlayer.State));
        Assert.Equal(("0", "0"), (Settings().Sound, Settings().Music));
    }

    [Fact]
    public void ReviewMarksTheGameReviewedAndOpensTheStore()
    {
        phone.Tap(55, 735);
        Assert.Equal("1", Settings().Review);
        // The review button sends a VIEW intent that the fixture prints.
        Assert.Contains("StartActivity: android.intent.action.VIEW market://details?id=", phone.Printed());
    }

    [Fact]
    public void ShareHandsTheStoreLinkToTheShareDialog()
    {
        phone.Tap(400, 700);
        Assert.Contains("ShareDialog: https://play.google.com/store/apps/details?id=", phone.Printed());
    }

    [Fact]
    public void BackAsksToExitAndNoKeepsTheGameInFullScreen()
    {
        // Setting the bar visible first lets the wait below notice when the game hides it again
        // after "No".
        phone.Run(() => phone.Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible);
        // The dialog reads its answer from console input, so the answer is queued before Back
        // opens it.
        phone.Answer("No");
        phone.Back();
        phone.Until(() => phone.Activity.Window.DecorView.SystemUiVisibility != StatusBarVisibility.Visible);
        Assert.Contains("Dialog: Do you want to exit ? [Yes/No]", phone.Printed());
        Assert.False(phone.Activity.IsInBackground);

        phone.Answer("Yes");
        phone.Back();
        phone.Until(() => phone.Activity.IsInBackground);
        Assert.Contains("MoveTaskToBack", phone.Printed());
    }
}
