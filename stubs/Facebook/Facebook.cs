// Stand-in for Xamarin.Facebook, a sign-in service that is not here. The login button signs in
// one stand-in user at once, with no network; the share dialog prints the link it would share.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Xamarin.Facebook.Login;

namespace Xamarin.Facebook
{
    public static class FacebookSdk
    {
        /// <summary>
        /// Does nothing here; the SDK sets itself up with the context.
        /// </summary>
        public static void SdkInitialize(Context context) { }
    }

    public class FacebookException : Java.Lang.Exception
    {
        public FacebookException(string message) : base(message) { }
    }

    public class AccessToken : Java.Lang.Object
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string Token { get; }
        public string UserId { get; }
        /// <summary>
        /// The token is built from the user id, so user 1000 gets token-1000, where the SDK holds a
        /// token issued by the service.
        /// </summary>
        internal AccessToken(string userId) { UserId = userId; Token = "token-" + userId; }
    }

    public class Profile : Java.Lang.Object
    {
        public static Profile CurrentProfile { get; private set; }
        public string Id { get; }
        internal Profile(string id) { Id = id; }

        /// <summary>The picture is a local placeholder image.</summary>
        public Android.Net.Uri GetProfilePictureUri(int width, int height)
        {
            // Width and height are ignored here, while the SDK's URI asks for a picture of that
            // size.
            return Android.Net.Uri.Parse(new Uri(Path.Combine(AppContext.BaseDirectory, "profile_picture.png")).AbsoluteUri);
        }

        internal static void SetCurrent(Profile profile)
        {
            var old = CurrentProfile;
            CurrentProfile = profile;
            foreach (var tracker in ProfileTracker.tracking)
                tracker.OnCurrentProfileChanged(old, profile);
        }
    }

    public abstract class ProfileTracker
    {
        internal static readonly List<ProfileTracker> tracking = new List<ProfileTracker>();
        public void StartTracking() { if (!tracking.Contains(this)) tracking.Add(this); }
        public void StopTracking() { tracking.Remove(this); }
        protected internal abstract void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile);
    }

    public interface IFacebookCallback
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        class CallbackManager : ICallbackManager
        {
            /// <summary>
            /// Nothing is handled here: it returns false and no callback runs, whereas the SDK
            /// passes the login activity's result on to the registered callback.
            /// </summary>
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) { return false; }
        }

        public static ICallbackManager Create() { return new CallbackManager(); }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginManager
    {
        public static LoginManager Instance { get; } = new LoginManager();

        /// <summary>The stand-in user that every login signs in.</summary>
        public static string UserId = "1000";

        internal void LogIn(IFacebookCallback callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken(UserId);
            callback?.OnSuccess(AccessToken.CurrentAccessToken);
            // As with the real SDK, the profile arrives after the login's result.
            Profile.SetCurrent(new Profile(UserId));
        }

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Profile.SetCurrent(null);
        }
    }
}

namespace Xamarin.Facebook.Login.Widget
{
    public class LoginButton : Android.Views.View
    {
        IFacebookCallback callback;
        public LoginButton(Context context) : base(context) { }
        public void SetReadPermissions(IList<string> permissions) { }
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) { this.callback = callback; }

        /// <summary>Logged out, a click logs in; logged in, it logs out.</summary>
        protected override void OnClick()
        {
            if (AccessToken.CurrentAccessToken == null)
                LoginManager.Instance.LogIn(callback);
            else
                LoginManager.Instance.LogOut();
        }
    }

    public class ProfilePictureView : Android.Views.View
    {
        public string ProfileId { get; set; }
        public ProfilePictureView(Context context) : base(context) { }
    }
}


namespace Xamarin.Facebook.Share.Model
{
    public abstract class ShareContent : Java.Lang.Object
    {
        public Android.Net.Uri ContentUrl { get; protected set; }
    }

    public class ShareLinkContent : ShareContent
    {
        public class Builder
        {
            Android.Net.Uri url;
            public Builder SetContentUrl(Android.Net.Uri contentUrl) { url = contentUrl; return this; }
            public ShareLinkContent Build() { return new ShareLinkContent { ContentUrl = url }; }
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    public class ShareDialog
    {
        public ShareDialog(Android.App.Activity activity) { }

        /// <summary>Prints the link that the dialog would share.</summary>
        public void Show(Model.ShareContent content)
        {
            Console.WriteLine("ShareDialog: " + content.ContentUrl);
        }
    }
}
