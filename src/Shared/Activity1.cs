/*
 * Starts the Android game: it hosts the XNA game in a full-screen portrait activity and receives
 * the rewarded-video and Facebook login callbacks. OnCreate creates the database, builds the Start
 * game, shows its View, sets up the Facebook integration, runs the game and keeps the screen on.
 * Rewarded-video events go to ScreenManager._instance, and Facebook results update myfacebookvar
 * and MainPage.Instance. Immersive full-screen flags are set again on start and resume, and when a
 * dialog is cancelled or dismissed.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Shared
{
	[Activity (Label = "Pet Blast 2", MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/Theme.Splash", AlwaysRetainTaskState = true, LaunchMode = Android.Content.PM.LaunchMode.Standard, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.FontScale)]

	public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity , Xamarin.Facebook.IFacebookCallback,Android.Gms.Ads.Reward.IRewardedVideoAdListener,Android.Content.IDialogInterfaceOnCancelListener,Android.Content.IDialogInterfaceOnDismissListener

	{

		/// <summary>
		/// Static handle to the activity; only the first OnCreate sets it, so later instances leave
		/// it pointing at the first one.
		/// </summary>
		public static Activity1 _instance;
		public string userAgent;
		public FacebookIntegration myfacebookvar;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			userAgent = "";

			if (_instance == null) {
				_instance = this;
			}

			DBHelper.DatabaseHelperClass dbobj = new DBHelper.DatabaseHelperClass ();
			dbobj.CreateDatabase ();

			// Entry point of game

			var game = new Start();
			// The game offers its rendering View through its service container, and making that
			// the content view puts the game on screen.
			SetContentView((View)game.Services.GetService(typeof(View)));
			Do_full_screen ();
			// The Facebook callbacks below use myfacebookvar without a null check, so they rely on
			// this having run first.
			if (myfacebookvar == null) {
				myfacebookvar = new FacebookIntegration (this);
				myfacebookvar.FaceBookInitialization ();
			}
				
			game.Run();
			// KeepScreenOn is passed as both value and mask, so only that window flag changes.
			Window.SetFlags(Android.Views.WindowManagerFlags.KeepScreenOn, Android.Views.WindowManagerFlags.KeepScreenOn);


		}

		/// <summary>
		/// ConfigurationChanges lists Orientation and ScreenSize, so Android calls this instead of
		/// recreating the activity. The new orientation is copied into ScreenManager before
		/// UpdateConfiguration, and nothing happens there if ScreenManager has no instance yet.
		/// </summary>
		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			if (ScreenManager._instance != null)
			{
				if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
				{
					ScreenManager._instance.screen_orientation = ScreenManager.Orientation.Landscape;

				}
				else
				{
					ScreenManager._instance.screen_orientation = ScreenManager.Orientation.Portrait;
				}
				ScreenManager._instance.UpdateConfiguration ();
			}
			base.OnConfigurationChanged (newConfig);
		}

		/// <summary>
		/// Called by AdMob because AdManager.CreateAd registers this activity as the rewarded-video
		/// listener.
		/// </summary>
		public void OnRewarded (Android.Gms.Ads.Reward.IRewardItem reward)
		{
			ScreenManager._instance.Reward_User ();

		}

		public void OnRewardedVideoAdClosed ()
		{
			ScreenManager._instance.CloseVideo ();
		}

		/// <summary>
		/// Failures are not retried here.
		/// </summary>
		public void OnRewardedVideoAdFailedToLoad (int errorCode)
		{
		}

		public void OnRewardedVideoAdLeftApplication ()
		{
		}

		public void OnRewardedVideoAdLoaded ()
		{
		}

		public void OnRewardedVideoAdOpened ()
		{
		}

		public void OnRewardedVideoStarted ()
		{
		}

		/// <summary>
		/// Applying the flags on start and resume hides the bars again each time the user comes
		/// back to the activity.
		/// </summary>
		protected override void OnResume()
		{
			Do_full_screen ();
			base.OnResume();
		}
		protected override void OnPause()
		{
			base.OnPause();
		}
		protected override void OnStart()
		{
			Do_full_screen ();
			base.OnStart();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy ();
		}

		public void OnCancel (IDialogInterface dialog)
		{
			Do_full_screen ();

		}

		/// <summary>
		/// Reads the current visibility bits and ORs in four flags, so bits that are already set
		/// stay set. With ImmersiveSticky, a swipe shows the bars only for a short time.
		/// </summary>
		public void Do_full_screen()
		{
			int uiOptions = (int) Window.DecorView.SystemUiVisibility;

			uiOptions |= (int) SystemUiFlags.LowProfile;
			uiOptions |= (int) SystemUiFlags.Fullscreen;
			uiOptions |= (int) SystemUiFlags.HideNavigation;
			uiOptions |= (int) SystemUiFlags.ImmersiveSticky;

			Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;

		}
			
		public void OnDismiss (IDialogInterface dialog)
		{
			Do_full_screen ();
		}


		public void OnInitialized(){

		}

		/// <summary>
		/// This parameterless overload is the Facebook login-cancel callback, not the dialog
		/// OnCancel above; it resets the login flag and status text.
		/// </summary>
		public void OnCancel ()
		{
			myfacebookvar.fb_login_start = false;
			myfacebookvar.connecting_status = "";

		}

		/// <summary>
		/// Besides the error text, MainPage gets a scale, a vertical gap and the button label used
		/// for this message.
		/// </summary>
		public void OnError (Xamarin.Facebook.FacebookException error)
		{
			myfacebookvar.connecting_status =  "\n  Error Occured.Please check\n   your network connection \n               and try again.";
			MainPage.Instance.fb_scale=0.45f;
			MainPage.Instance.y_gap_fb=300;
			MainPage.Instance.button_text = "Okay";
			myfacebookvar.is_successful_connected= true;
		
		}

		public void OnSuccess (Java.Lang.Object result)
		{
			myfacebookvar.connecting_status = "Successfully Login to facebook.\n\nFetching Game data if available\n            in your account.\n\n\n\n              Please wait......";
			MainPage.Instance.fb_scale=0.4f;
			MainPage.Instance.y_gap_fb=320;

		}


		/// <summary>
		/// Passes the result to the Facebook callback manager, which then calls OnSuccess, OnError
		/// or OnCancel on this activity.
		/// </summary>
		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Android.App.Result resultCode, Android.Content.Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			myfacebookvar.mFBCallManager.OnActivityResult(requestCode, (int)resultCode, data);
		}
	}


}
