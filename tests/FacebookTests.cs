/*
 * Tests the Facebook login and how it merges the cloud save with the local one. Each test puts
 * progress in the cloud through PlayFab and into the local save, taps the login button, and checks
 * which side won. The constructor snapshots the save rows, level and coins before anything runs,
 * and Dispose writes them back, so tests do not pass progress on to each other. Launch must run
 * before each login that stands for a new start of the game, because it replaces the activity's
 * Facebook object.
 */
using System.Linq;
using System.Reflection;
using DBHelper;
using PlayFab;
using PlayFab.ClientModels;
using Shared;
using Xamarin.Facebook;
using Xunit;

/// <summary>The Facebook login and the cloud save's merge on the first login of a launch.</summary>
[Collection("phone")]
public class FacebookTests : System.IDisposable
{
    readonly Phone phone;
    /// <summary>
    /// The snapshot is taken at field initialisation, before the constructor's Launch, so Dispose
    /// restores the save as it was before this test.
    /// </summary>
    readonly tblScore[] saved = new DatabaseHelperClass().ReadModeInformation().ToArray();
    readonly int level = MainPage.LevelNumber, coins = MainPage.TotalCoins;
    /// <summary>
    /// This is a property, not a field, so it always reads the activity's current object, including
    /// the one a later Launch puts in place.
    /// </summary>
    FacebookIntegration facebook { get { return phone.Activity.myfacebookvar; } }

    public FacebookTests(Phone phone)
    {
        this.phone = phone;
        phone.Run(() => ScreenManager._instance.setCurrentScreen(MainPage.Instance));
        Launch();
    }

    /// <summary>A new launch: the activity makes its Facebook part afresh, and the last one's
    /// profile tracker is gone with the last process.</summary>
    void Launch()
    {
        phone.Run(() =>
        {
            if (AccessToken.CurrentAccessToken != null)
                Xamarin.Facebook.Login.LoginManager.Instance.LogOut();
            ((ProfileTracker)typeof(FacebookIntegration).GetField("mprofileTracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(facebook)).StopTracking();
            FacebookIntegration.IsClientLoggedIn = false;
            phone.Activity.myfacebookvar = new FacebookIntegration(phone.Activity);
            phone.Activity.myfacebookvar.FaceBookInitialization();
        });
    }

    /// <summary>The player closes the login's message; the save is put back.</summary>
    public void Dispose()
    {
        // The tap at (250,500) closes the login message if one is still showing, as the first test
        // does by hand.
        if (phone.Run(() => facebook.fb_login_start))
            phone.Tap(250, 500);
        Launch();
        phone.Run(() =>
        {
            var db = new DatabaseHelperClass();
            // The first saved row holds the level and settings. Each later row goes back through
            // the per-row update with all its columns.
            db.UpdateInfoFromServer(saved[0].Level, saved[0].Sound, saved[0].Music, saved[0].Review);
            foreach (var row in saved.Skip(1))
                db.UpdatePowerInfoFromServer(row.Id, row.Language, row.Launch, row.Music, row.Review, row.Sound, row.TotalCoin);
            MainPage.LevelNumber = level;
            MainPage.TotalCoins = coins;
        });
    }

    /// <summary>What an earlier run uploaded for the stand-in user.</summary>
    static void Cloud(string globalData)
    {
        // CreateAccount lets the first login make the cloud account. The two Wait calls block
        // until PlayFab has answered.
        PlayFabClientAPI.LoginWithFacebookAsync(new LoginWithFacebookRequest { AccessToken = "token-" + Xamarin.Facebook.Login.LoginManager.UserId, CreateAccount = true }).Wait();
        // The seventh entries here (star "1", score "70") are what the first test reads back for
        // level 7.
        PlayFabClientAPI.UpdateUserDataAsync(new UpdateUserDataRequest { Data = new() { { "Global_Data", globalData }, { "Star_Data", "3#2#1#3#3#2#1#0" }, { "Score_Data", "10#20#30#40#50#60#70#0" } } }).Wait();
    }

    /// <summary>
    /// Level is the first field and coins the fifth. Global(12, 40) begins "12#0#0#0#40#", the
    /// twelve characters checked after an upload.
    /// </summary>
    static string Global(int level, int coins) { return level + "#0#0#0#" + coins + "#1#2#3#4#5#0#1#0#1#0#6#7#8#1#0#1"; }

    void Local(int level, int coins)
    {
        phone.Run(() =>
        {
            MainPage.LevelNumber = level;
            MainPage.TotalCoins = coins;
            MainPage.storeLevelAndTotalScore(1);
            MainPage.storeLevelAndTotalScore(2, coins);
        });
    }

    void LogIn()
    {
        phone.Tap(435, 60);
        // The login finishes asynchronously, so this polls on the game thread for up to the
        // default 20 seconds.
        phone.Until(() => facebook.is_successful_connected);
    }

    static string CloudGlobal()
    {
        // The first Result waits for the task, and the second is PlayFab's response inside it.
        var data = PlayFabClientAPI.GetUserDataAsync(new GetUserDataRequest()).Result.Result.Data;
        return data["Global_Data"].Value;
    }

    [Fact]
    public void LoginBringsBackTheServersHigherProgressIntoTheSaveThenLogsOut()
    {
        // Cloud level 8 beats local level 5, so the server's level, coins and star and score data
        // are written into the local rows.
        Cloud(Global(8, 300));
        Local(5, 20);
        LogIn();
        Assert.Contains("Successfully Fetched", facebook.connecting_status);
        var rows = new DatabaseHelperClass().ReadModeInformation();
        Assert.Equal(("8", "300", "1"), (rows[0].Level, rows[1].TotalCoin, rows[1].Language));
        var level7 = new DatabaseHelperClass().ReadLevelInfo(7);
        Assert.Equal(("1", "70"), (level7.Star, level7.Score));

        // Closing the message and tapping the same button again logs out: the token is cleared and
        // the button state returns to 0.
        phone.Tap(250, 500);
        Assert.False(phone.Run(() => facebook.fb_login_start));
        phone.Tap(435, 60);
        Assert.Null(AccessToken.CurrentAccessToken);
        Assert.Equal(0, facebook.login_status_button);
    }

    [Fact]
    public void AHigherLocalLevelIsUploadedAndAnEqualOneChangesNothing()
    {
        Cloud(Global(8, 300));
        Local(12, 40);
        LogIn();
        // The upload follows the login on its own schedule, so the test waits for the cloud to
        // show level 12.
        phone.Until(() => CloudGlobal().StartsWith("12#"));
        Assert.Equal("12#0#0#0#40#", CloudGlobal().Substring(0, 12));

        Launch();
        // Equal levels with different coins: the local 40 stays and the cloud's 999 stays, so
        // neither side was copied.
        Cloud(Global(12, 999));
        LogIn();
        Assert.Equal((12, 40), (MainPage.LevelNumber, MainPage.TotalCoins));
        Assert.Equal(Global(12, 999), CloudGlobal());
    }

    [Fact]
    public void MalformedCloudDataEndsInTheErrorMessageAndALogout()
    {
        // A non-numeric level in a three-field string makes the merge fail. The player is logged
        // out and local level 5 is untouched.
        Cloud("eight#0#0");
        Local(5, 20);
        LogIn();
        Assert.Contains("Error Occured", facebook.connecting_status);
        Assert.Null(AccessToken.CurrentAccessToken);
        Assert.Equal("5", new DatabaseHelperClass().ReadModeInformation()[0].Level);
    }
}
