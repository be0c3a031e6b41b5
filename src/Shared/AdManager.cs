/*
 * Manages ads from Google Mobile Ads and Unity Ads for Activity1. CreateAd must run before any
 * other method: it starts the SDK, adds a top banner over the game, creates the interstitial and
 * rewarded-video objects and starts Unity Ads with a UnityAdListener. AdMob loads and shows are
 * posted to the UI thread with RunOnUiThread. Both networks pass rewards to
 * ScreenManager._instance.Reward_User and report closed rewarded videos to CloseVideo.
 */
using System;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Com.Unity3d.Ads.Android;
using Java.Lang;


namespace Shared
{
	public class AdManager   {

		private string fullScreenID = "Full-Screen-Ad-Id";
		private string BannerID = "Banner-Ad-Id";
		public string rewarded_videoID = "Video-Ad-Id";
		private string appId = "App-Id";

		// Unity Ids
		private string unity_id =  "Unity-Ad-Id";


		/// <summary>
		/// Added to every AdMob request this class builds.
		/// </summary>
		private string test_device_id ="Admob-Test-Device-Id";


		public InterstitialAd mInterstitialAd;
		private Activity1 activity;
		public LinearLayout layoutBanner;
		public LinearLayout layoutFacebookBanner;
		public string userAgent;
		/// <summary>
		/// Set by ShowInterstitialAd and read later by ShowFullScreenAd on the UI thread.
		/// </summary>
		private int currentLevel;
		private UnityAdListener listener;
		public IRewardedVideoAd reward;
		private AdView adView;
		public enum AdPriority
		{
			Google,Unity
		}
		/// <summary>
		/// Static, so it is shared by all instances; its default is Google, the first member.
		/// </summary>
		public static AdPriority adPriority;
		public void CreateAd(Activity1 _activity)
		{
			activity = _activity;
			Android.Gms.Ads.MobileAds.Initialize (activity, appId);

			adView = new AdView (activity);
			adView.AdSize = AdSize.Banner;
			adView.AdUnitId = BannerID;
			AdRequest Request = new AdRequest.Builder ().AddTestDevice (test_device_id).Build ();
			adView.LoadAd (Request);

			layoutBanner = new LinearLayout (activity);
			layoutBanner.SetHorizontalGravity (GravityFlags.Center);
			layoutBanner.SetVerticalGravity (GravityFlags.Top);
			layoutBanner.AddView (adView);
			// A full-size layout with top and centre gravity puts the banner at the top centre,
			// over the game view.
			LinearLayout.LayoutParams layoutParam = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
			activity.AddContentView (layoutBanner, layoutParam);
			layoutBanner.Visibility = ViewStates.Visible;

			mInterstitialAd = new InterstitialAd (activity);
			mInterstitialAd.AdUnitId = fullScreenID;


			reward = MobileAds.GetRewardedVideoAdInstance (activity);
			reward.RewardedVideoAdListener = activity;

			listener = new UnityAdListener();
			UnityAds.Init (activity,unity_id,listener);



		}

		public void LoadInterstitial()
		{
			activity.RunOnUiThread(new Runnable(LoadFullScreenAd));
		}
		/// <summary>
		/// A new request is sent only when no ad is loaded.
		/// </summary>
		private void LoadFullScreenAd()
		{
			if (!mInterstitialAd.IsLoaded) {
				AdRequest request = new AdRequest.Builder ().AddTestDevice (test_device_id).Build ();
				mInterstitialAd.LoadAd (request);
			}
		}


		public bool Is_Interstitial_Loaded()
		{
			return mInterstitialAd.IsLoaded;
		}

		public void ShowInterstitialAd(int level)
		{
			currentLevel = level;
			activity.RunOnUiThread (new Runnable (ShowFullScreenAd));

		}
		/// <summary>
		/// With an interstitial loaded, level 18 (a multiple of 9) plays the Unity video if it can,
		/// or else shows the interstitial because 18 is also a multiple of 3. Level 6 shows the
		/// interstitial, and level 7 shows nothing. With no interstitial loaded, a multiple of 3
		/// can show only the Unity video.
		/// </summary>
		private void ShowFullScreenAd()
		{
			if (mInterstitialAd.IsLoaded) {
				if (currentLevel % 9 == 0 && UnityAds.CanShow ()) {
					UnityAds.SetZone ("video");
					UnityAds.Show ();
				}
				else if (currentLevel % 3 == 0 ) {
					mInterstitialAd.Show ();
				}
			} 
			else{
					if (currentLevel % 3 == 0 && UnityAds.CanShow ()) {
						UnityAds.SetZone ("video");
						UnityAds.Show ();
					}
				}
		}

		public void LoadRewardAd()
		{
			activity.RunOnUiThread (new Runnable (LoadVideoAd));
		}

		private void LoadVideoAd()
		{
			if (!reward.IsLoaded) {
				reward.LoadAd (rewarded_videoID, new AdRequest.Builder ().AddTestDevice (test_device_id).Build ());
			}
		}

		/// <summary>
		/// Tries the preferred network first and then the other one. If neither has a video, it
		/// clears ScreenManager.free_coins. The Unity show runs on the calling thread, and only the
		/// AdMob show is posted to the UI thread.
		/// </summary>
		public void ShowRewardedVideo()
		{
			if (adPriority == AdPriority.Google) {
				if (reward.IsLoaded) {
					activity.RunOnUiThread (new Runnable (ShowGoogleVideo));
				}
				else if (UnityAds.CanShow ()) {
					UnityAds.SetZone ("rewardedVideo");
					UnityAds.Show ();
				} else {
					ScreenManager.free_coins = false;
				}
			} else {
				if (UnityAds.CanShow ()) {
					UnityAds.SetZone ("rewardedVideo");
					UnityAds.Show ();
				} else if (reward.IsLoaded) {
					activity.RunOnUiThread (new Runnable (ShowGoogleVideo));
				} else {
					ScreenManager.free_coins = false;
				}
			}
		}
		private void ShowGoogleVideo()
		{
			reward.Show ();
		}

    
		public bool IsRewardLoaded()
		{
			return reward.IsLoaded;
		}

		public bool Is_Any_Video_Ad_Available()
		{
			return reward.IsLoaded  || UnityAds.CanShow () ;
		}

		/// <summary>
		/// Invisible hides the banner but keeps its layout space.
		/// </summary>
		public void UpdateAds(bool isTopadd,bool isBottomAd)
		{
			if (isTopadd) {
				layoutBanner.Visibility = ViewStates.Visible;
			} else {
				layoutBanner.Visibility = ViewStates.Invisible;
			}
		}
	}
	public class UnityAdListener : Java.Lang.Object,IUnityAdsListener
	{
		public void OnFetchCompleted ()
		{
			
		}

		public void OnFetchFailed ()
		{
			
		}

		public void OnHide ()
		{
			
			// Checking the zone tells a rewarded video apart from the "video" zone used for
			// interstitials, so closing an interstitial video does not call CloseVideo.
			if (UnityAds.Zone == "rewardedVideo") {

				ScreenManager._instance.CloseVideo ();
			}
		}

		public void OnShow ()
		{

		}

		public void OnVideoCompleted (string p0, bool p1)
		{
			// Videos played from the "video" zone give no reward.
			if(UnityAds.Zone=="rewardedVideo")
			{

				ScreenManager._instance.Reward_User();
			}
		}

		public void OnVideoStarted ()
		{

		}
	}
}
