/*
 * Checks where ads appear in the running game: the banner as screens change, which finished levels
 * bring an interstitial or a Unity video, and which network plays a rewarded video. Each step runs
 * on the game thread through phone.Run. The constructor takes the AdManager that ScreenManager
 * holds and starts every test on the main page with the log read once, so later phone.Printed
 * calls return only what that test logged.
 */
using System.Reflection;
using Android.Views;
using DBHelper;
using Shared;
using Xunit;

/// <summary>The banner per screen, the interstitial rules by level and the order of the video
/// networks, through ScreenManager and AdManager.</summary>
[Collection("phone")]
public class AdsTests
{
    readonly Phone phone;
    readonly AdManager ads;

    public AdsTests(Phone phone)
    {
        this.phone = phone;
        // The AdManager sits in a private instance field of ScreenManager, so it is read by
        // reflection; if the field is missing, GetField returns null and the constructor throws.
        ads = (AdManager)typeof(ScreenManager).GetField("_ads", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ScreenManager._instance);
        phone.Run(() => ScreenManager._instance.setCurrentScreen(MainPage.Instance));
        phone.Printed();
    }

    [Fact]
    public void TheBannerShowsOnScreensThatHaveItAndHidesOnOthers()
    {
        // The main page, set in the constructor, shows no banner.
        Assert.Equal(ViewStates.Invisible, ads.layoutBanner.Visibility);
        // The message box shows the banner, and swapScreen goes back to a screen that hides it.
        phone.Run(() => ScreenManager._instance.setCurrentScreen(MessageBox.Instance, true));
        Assert.Equal(ViewStates.Visible, ads.layoutBanner.Visibility);
        phone.Run(() => ScreenManager._instance.swapScreen());
        Assert.Equal(ViewStates.Invisible, ads.layoutBanner.Visibility);
    }

    /// <summary>
    /// Runs the interstitial rule for a finished level and waits for the UI thread to go idle so
    /// its output is logged, then returns and consumes the log.
    /// </summary>
    string AfterLevel(int level)
    {
        phone.Run(() => ScreenManager._instance.ShowInterstitialAd(level));
        phone.UiIdle();
        return phone.Printed();
    }

    [Fact]
    public void InterstitialsFollowTheLevelRules()
    {
        // With an interstitial loaded, level 4 shows nothing, level 9 plays a Unity video, and
        // level 6 shows the interstitial and uses it up; after that, level 3 gets a Unity video
        // and level 5 nothing.
        phone.Run(() => ads.LoadInterstitial());
        Assert.Equal("", AfterLevel(4));
        Assert.Contains("Unity video in zone video", AfterLevel(9));
        Assert.Contains("interstitial", AfterLevel(6));
        Assert.False(ads.mInterstitialAd.IsLoaded);
        Assert.Contains("Unity video in zone video", AfterLevel(3));
        Assert.Equal("", AfterLevel(5));
    }

    [Fact]
    public void TheMapsFreeCoinsButtonPlaysAVideoAndGivesTenCoinsThatAreKept()
    {
        phone.Run(() => ScreenManager._instance.setCurrentScreen(LevelPage.Instance));
        // The map gets 1.5 s to come to rest before the free coins button at (413, 55) is tapped.
        phone.Wait(1.5f);
        int coins = MainPage.TotalCoins;
        phone.Tap(413, 55);
        phone.UiIdle();
        Assert.Contains("video", phone.Printed());
        Assert.Equal(coins + 10, MainPage.TotalCoins);
        // The ten coins reach both memory and the coin total in the save's second mode row.
        Assert.Equal((coins + 10).ToString(), new DatabaseHelperClass().ReadModeInformation()[1].TotalCoin);
        Assert.False(ScreenManager.free_coins);
        phone.Wait(3f);
    }

    [Fact]
    public void VideosPlayOnTheFirstNetworkInPriorityThatHasOne()
    {
        phone.Run(() => ScreenManager._instance.setCurrentScreen(LevelPage.Instance));
        int coins = MainPage.TotalCoins;
        phone.Run(() => ads.LoadRewardAd());
        phone.UiIdle();
        // With a rewarded ad loaded and Google first in priority, the first request plays it.
        phone.Run(() => { ScreenManager.free_coins = true; ScreenManager._instance.ShowRewardedVideo(); });
        phone.UiIdle();
        Assert.Contains("rewarded video", phone.Printed());

        // Nothing is loaded now, so the request falls to a Unity video.
        phone.Run(() => { ScreenManager.free_coins = true; ScreenManager._instance.ShowRewardedVideo(); });
        Assert.Contains("Unity video in zone rewardedVideo", phone.Printed());

        phone.Run(() => ads.LoadRewardAd());
        phone.UiIdle();
        // Unity is put first even though Google has an ad loaded, so Unity plays and the Google ad
        // stays loaded; priority is set back to Google right after for later tests.
        phone.Run(() => { AdManager.adPriority = AdManager.AdPriority.Unity; ScreenManager.free_coins = true; ScreenManager._instance.ShowRewardedVideo(); });
        AdManager.adPriority = AdManager.AdPriority.Google;
        Assert.Contains("Unity video in zone rewardedVideo", phone.Printed());
        Assert.True(ads.IsRewardLoaded());
        // Each of the three videos gave ten coins, 30 in all.
        Assert.Equal(coins + 30, MainPage.TotalCoins);
        phone.Wait(3f);
    }
}
