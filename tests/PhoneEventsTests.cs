/*
 * Tests what the phone tells the game. A configuration change swaps the screen size and the play
 * layout, and a new launch can bring up the rate prompt. Launch writes the launch count and the
 * reviewed flag into the save, resets the feedback state, reloads the save and runs Initialise,
 * which decides whether RatePopUp becomes the current screen.
 */
using Android.Content.Res;
using DBHelper;
using Shared;
using Shared.Helpers;
using Toy_Blast;
using Xunit;

/// <summary>What the phone tells the game: a rotation, and a new launch for the rate prompt.</summary>
[Collection("phone")]
public class PhoneEventsTests
{
    readonly Phone phone;

    public PhoneEventsTests(Phone phone)
    {
        this.phone = phone;
        phone.Run(() => ScreenManager._instance.setCurrentScreen(MainPage.Instance));
    }

    [Fact]
    public void RotationSwitchesTheScreensToTheLandscapeLayoutAndBack()
    {
        // The level is saved here and put back with the main page at the end, so later tests are
        // not left on the play screen.
        int level = MainPage.LevelNumber;
        phone.Play(1);
        var portrait = phone.Run(() => (GamePlay.leftGap, GamePlay.upperGap));
        // Landscape swaps the device size to 800x480 and moves the play area's gaps. Going back to
        // portrait must restore the exact gaps.
        phone.Run(() => phone.Activity.OnConfigurationChanged(new Configuration { Orientation = Orientation.Landscape }));
        Assert.Equal((800, 480), phone.Run(() => (ScreenManager._instance.device_width, ScreenManager._instance.device_height)));
        Assert.NotEqual(portrait, phone.Run(() => (GamePlay.leftGap, GamePlay.upperGap)));
        phone.Run(() => phone.Activity.OnConfigurationChanged(new Configuration { Orientation = Orientation.Portrait }));
        Assert.Equal(portrait, phone.Run(() => (GamePlay.leftGap, GamePlay.upperGap)));
        phone.Run(() => { MainPage.LevelNumber = level; ScreenManager._instance.setCurrentScreen(MainPage.Instance); });
    }

    /// <summary>A start of the game as far as the rate prompt goes: the save is read, then the
    /// splash hands over to the main page.</summary>
    void Launch(string launchCount, string reviewed)
    {
        var db = new DatabaseHelperClass();
        db.UpdateInfo(4, launchCount);
        db.UpdateInfo(3, reviewed);
        phone.Run(() =>
        {
            // Resetting the state to None lets Initialise decide about the prompt again.
            FeedbackHelper.Default.State = FeedbackState.None;
            MainPage.GetCScoreList();
            FeedbackHelper.Default.Initialise(ScreenManager._instance, false);
        });
    }

    [Fact]
    public void TheTenthLaunchAsksForARatingAndMayBeLaterClosesIt()
    {
        // A stored count of 9 becomes 10 on this launch, as the check at the end shows, and the
        // prompt appears.
        Launch("9", "0");
        Assert.Same(RatePopUp.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
        // A tap before 1.2 seconds of game time have passed leaves the prompt open. The same tap
        // after the wait closes it, with Review still "0".
        phone.Tap(140, 530);
        Assert.Same(RatePopUp.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
        phone.Wait(1.2f);
        phone.Tap(140, 530);
        Assert.Same(MainPage.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
        Assert.Equal(("10", "0"), (new DatabaseHelperClass().ReadModeInformation()[0].Launch, new DatabaseHelperClass().ReadModeInformation()[0].Review));
    }

    [Fact]
    public void RateNowReviewsAndAReviewedGameIsNotAskedAgain()
    {
        // Launch 20 shows the prompt. Rate now sets Review to "1".
        Launch("19", "0");
        phone.Wait(1.2f);
        phone.Tap(345, 530);
        Assert.Same(MainPage.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
        Assert.Equal("1", new DatabaseHelperClass().ReadModeInformation()[0].Review);

        // With Review "1", launch 30 stays on the main page.
        Launch("29", "1");
        Assert.Same(MainPage.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
    }
}
