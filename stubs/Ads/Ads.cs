// Stand-in for the ad services, Google Mobile Ads and Unity Ads, which are not here. Every load
// succeeds; showing an ad prints that it plays and reports to the listener as the service does.
using System;
using Android.Content;
using Android.Gms.Ads.Reward;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize(Context context, string applicationCode) { }
        public static IRewardedVideoAd GetRewardedVideoAdInstance(Context context) { return new RewardedVideoAd(); }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdView : Android.Views.View
    {
        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public AdView(Context context) : base(context) { }
        public void LoadAd(AdRequest request) { }
    }

    public class InterstitialAd
    {
        public string AdUnitId { get; set; }
        public bool IsLoaded { get; private set; }
        public InterstitialAd(Context context) { }
        public void LoadAd(AdRequest request) { IsLoaded = true; }

        /// <summary>Plays the loaded ad, which is then used up.</summary>
        public void Show()
        {
            if (!IsLoaded)
                return;
            Console.WriteLine("Ad: interstitial " + AdUnitId + " plays");
            IsLoaded = false;
        }
    }
}

namespace Android.Gms.Ads.Reward
{
    public interface IRewardItem { }

    public interface IRewardedVideoAdListener
    {
        void OnRewarded(IRewardItem reward);
        void OnRewardedVideoAdClosed();
        void OnRewardedVideoAdFailedToLoad(int errorCode);
        void OnRewardedVideoAdLeftApplication();
        void OnRewardedVideoAdLoaded();
        void OnRewardedVideoAdOpened();
        void OnRewardedVideoStarted();
    }

    public interface IRewardedVideoAd
    {
        IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        bool IsLoaded { get; }
        void LoadAd(string adUnitId, AdRequest request);
        void Show();
    }

    class RewardedVideoAd : IRewardedVideoAd
    {
        class RewardItem : IRewardItem { }

        string unitId;
        public IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(string adUnitId, AdRequest request)
        {
            unitId = adUnitId;
            IsLoaded = true;
            RewardedVideoAdListener?.OnRewardedVideoAdLoaded();
        }

        /// <summary>Plays the loaded video to its end: the reward, then the close.</summary>
        public void Show()
        {
            if (!IsLoaded)
                return;
            IsLoaded = false;
            Console.WriteLine("Ad: rewarded video " + unitId + " plays");
            var listener = RewardedVideoAdListener;
            listener?.OnRewardedVideoAdOpened();
            listener?.OnRewardedVideoStarted();
            listener?.OnRewarded(new RewardItem());
            listener?.OnRewardedVideoAdClosed();
        }
    }
}

namespace Com.Unity3d.Ads.Android
{
    public interface IUnityAdsListener
    {
        void OnFetchCompleted();
        void OnFetchFailed();
        void OnHide();
        void OnShow();
        void OnVideoCompleted(string rewardItemKey, bool skipped);
        void OnVideoStarted();
    }

    public static class UnityAds
    {
        static IUnityAdsListener listener;
        public static string Zone { get; private set; }

        /// <summary>The videos are fetched at once.</summary>
        public static void Init(global::Android.App.Activity activity, string gameId, IUnityAdsListener adsListener)
        {
            listener = adsListener;
            listener.OnFetchCompleted();
        }

        public static bool CanShow() { return listener != null; }
        public static void SetZone(string zoneId) { Zone = zoneId; }

        /// <summary>Plays a video of the current zone to its end: completed, then hidden.</summary>
        public static bool Show()
        {
            if (!CanShow())
                return false;
            Console.WriteLine("Ad: Unity video in zone " + Zone + " plays");
            listener.OnShow();
            listener.OnVideoStarted();
            listener.OnVideoCompleted(Zone, false);
            listener.OnHide();
            return true;
        }
    }
}


namespace HouseAds
{
    /// <summary>The game's own ad server, which is not here: it has no house banner to give.</summary>
    public static class AdServer
    {
        /// <summary>The click URL of a house banner for the placement, or null when there is none.</summary>
        public static string RequestBanner(string placement) { return null; }
    }
}
