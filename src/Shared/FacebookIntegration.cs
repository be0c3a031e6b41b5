/*
 * Connects a Facebook login to a PlayFab account and keeps game progress in sync between the
 * device and PlayFab user data. FaceBookInitialization sets up the SDK, a MyProfileTracker and the
 * login button. If a Facebook token already exists it logs into PlayFab at once; otherwise a later
 * profile change triggers the login. OnLoginComplete then chooses the next step, and when
 * reconciling it either uploads local progress or overwrites local state and the database,
 * whichever side has the higher level number. Outcomes reach the UI through connecting_status,
 * is_successful_connected and layout fields on MainPage.Instance, and every PlayFab call continues
 * through a ContinueWith handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PlayFab;
using PlayFab.ClientModels;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using Android.Content;
using System.Net;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using DBHelper;

namespace Shared
{
    public class FacebookIntegration
    {        
        Activity1 activity;      
        MyProfileTracker mprofileTracker;             
        ProfilePictureView mprofile;
        public LoginButton BtnFBLogin;
        public ICallbackManager mFBCallManager;
        public string profilePictureUri = "";
        /// <summary>
        /// True only when initialization found no Facebook token; OnLoginComplete consumes it once
        /// to run the server-data reconciliation.
        /// </summary>
        bool isFirstTimeLogin = false;
        /// <summary>
        /// 1 while a Facebook token or profile is present, 0 otherwise; set during initialization
        /// and on profile changes.
        /// </summary>
        public int login_status_button = 0;
        public Texture2D profilePicture;
        /// <summary>
        /// When set, OnLoginComplete reports a returning login's success, and any login error,
        /// through connecting_status; when it is false, a failed login is not reported.
        /// </summary>
        public bool fb_login_start = false;
        public string connecting_status;
        /// <summary>
        /// Static, so every instance shares it; it is set once a PlayFab login returns a result and
        /// is read by UpdateUserData to choose between uploading and logging in.
        /// </summary>
        public static bool IsClientLoggedIn = false;
        /// <summary>
        /// Local level number captured before server values overwrite MainPage.LevelNumber; it is
        /// where the star and score loops and SaveDataToLocalDevice start.
        /// </summary>
        int MaxLevelFromLocalDevice;
        public bool is_successful_connected = false;
        /// <summary>
        /// Level number read from field 0 of the server's Global_Data, or 0 when that key is
        /// absent.
        /// </summary>
        int MaxLevelNumberFromServer;
        string play_fab_id = "YOUR_PLAYFAB_TITLE_ID";
        /// <summary>
        /// Initializes a new instance of the <see cref="Shared.FacebookIntegration"/> class.
        /// </summary>
        /// <param name="_activity">Activity.</param>
        public FacebookIntegration(Activity1 _activity)
        {
            activity = _activity;
        }

        /// <summary>
        /// Initializes the Facebook SDK, profile tracking and the login button.
        /// </summary>
        public void FaceBookInitialization()
        {
            // The SDK is initialized before any other Facebook object here is created.
            FacebookSdk.SdkInitialize(activity);
            mprofileTracker = new MyProfileTracker();
            // The handler is attached before StartTracking so the first tracked change already
            // reaches it.
            mprofileTracker.mOnProfileChanged += mProfileTracker_mOnProfileChanged;
            mprofileTracker.StartTracking();           
            mprofile = new ProfilePictureView(activity);
            BtnFBLogin = new LoginButton(activity);
            BtnFBLogin.SetReadPermissions(new List<string>() { "user_friends", "public_profile" });
            mFBCallManager = CallbackManagerFactory.Create();
            BtnFBLogin.RegisterCallback(mFBCallManager, activity);            
            isFirstTimeLogin = false;
            // An existing token goes straight to a PlayFab login without the first-time
            // reconciliation.
            if (AccessToken.CurrentAccessToken != null)
            {
                login_status_button = 1;
                LogIntoPlayFab();
            }
            else
            {
                // With no token yet, the next successful PlayFab login reads the server data and
                // reconciles progress.
                isFirstTimeLogin = true;                
                login_status_button = 0;
            } 
        }
        /// <summary>
        /// Handles a change of the current Facebook profile.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void mProfileTracker_mOnProfileChanged(object sender, OnProfileChangedEventArgs e)
        {
            if (e.mProfile != null)
            {
                // Only Java exceptions are caught and ignored here; other exceptions propagate out
                // of the handler.
                try
                {
                    mprofile.ProfileId = e.mProfile.Id;
                    login_status_button = 1;
                    // Requests a 100 by 100 picture URI; new accounts later store this same URI
                    // under profile_picture.
                    profilePictureUri = e.mProfile.GetProfilePictureUri(100,100).ToString();
                    // LogIntoPlayFab reads AccessToken.CurrentAccessToken, so this path needs a
                    // token to be present when the profile changes.
                    LogIntoPlayFab(true);
                    GetProfilePic();
                }
                catch (Java.Lang.Exception m)
                {                    
                }             
            }
            else
            {
                // A null profile resets the button state and clears the picture view.
                login_status_button = 0;
                mprofile.ProfileId = null;
            }
        }
        /// <summary>
        /// Gets the profile pic.
        /// </summary>
        private void GetProfilePic()
        {            
            // An empty URI means no picture is known yet, so nothing is downloaded.
            if (profilePictureUri != "")
            {
                WebClient webClient = new WebClient();
                webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(WebClient_DownloadDataCompleted);
                // The download runs asynchronously; WebClient_DownloadDataCompleted builds the
                // texture and disposes the client.
                webClient.DownloadDataAsync(new Uri(profilePictureUri));
            }
        }

        /// <summary>
        /// Logs the into play fab.
        /// </summary>
        /// <param name="isCreateAccount">If set to <c>true</c> is create account.</param>
        public void LogIntoPlayFab(bool isCreateAccount = true)
        {
            // The title ID is set globally before each request so that the request and
            // PlayFabSettings carry the same value.
            PlayFabSettings.TitleId = play_fab_id;
            // CreateAccount lets PlayFab create an account for a Facebook user it has not seen
            // before; every call in this class passes true.
            var request = new LoginWithFacebookRequest
            {
                AccessToken = AccessToken.CurrentAccessToken.Token,
                CreateAccount = isCreateAccount,
                TitleId = PlayFabSettings.TitleId
            };
            // OnLoginComplete runs as the continuation once the login task finishes.
            PlayFabClientAPI.LoginWithFacebookAsync(request).ContinueWith(OnLoginComplete);
        }

        /// <summary>
        /// Handles the completed login.
        /// </summary>
        /// <param name="task">Task.</param>
        private void OnLoginComplete(Task<PlayFabResult<LoginResult>> task)
        {            
            // Result and Error are checked separately; a returned result takes one of the three
            // success paths below.
            if (task.Result.Result != null)
            {
                FacebookIntegration.IsClientLoggedIn = true;
                // This is checked first, so a first-time login always goes to reconciliation even
                // when fb_login_start is set.
                if (isFirstTimeLogin)
                {
                    // Cleared before the read so that a later login does not reconcile again.
                    isFirstTimeLogin = false;
                    ReadUserDataAfterLogin();
                }
                else if (fb_login_start)
                {
                    connecting_status = "   Successfully synchronised with\n           Facebook.Now your game\n   progress will be saved on cloud.\n\n\n Please keep connected to internet\n         for game data synchronise.";
                    MainPage.Instance.fb_scale = 0.35f;
                    MainPage.Instance.y_gap_fb = 310;
                    MainPage.Instance.button_text = "Continue";
                    // is_successful_connected is set on success and on error alike; it signals
                    // that connecting_status now holds a finished message.
                    is_successful_connected = true;
                }
                else
                {
                    // Returning logins that were not started from the login flow fetch the stored
                    // profile_picture URI instead of reconciling.
                    ReadProfilePictureUri();
                }            
            }
            // An error is shown only when fb_login_start is set, and the Facebook session is then
            // logged out.
            if (task.Result.Error != null && fb_login_start)
            {
                connecting_status = "\n  Error Occured.Please check\n   your network connection \n               and try again.";
                MainPage.Instance.fb_scale = 0.45f;
                MainPage.Instance.y_gap_fb = 300;
                MainPage.Instance.button_text = "Okay";
                is_successful_connected = true;
                LoginManager.Instance.LogOut();
            } 
        }


        public void ReadProfilePictureUri()
        {
            // Exceptions thrown while starting the request are ignored; the continuation handles
            // the outcome of the request itself.
            try
            {
                // Keys = null fetches every stored key; OnProfilePictureDataComplete picks out
                // profile_picture.
                var request = new GetUserDataRequest() { Keys = null };
                PlayFabClientAPI.GetUserDataAsync(request).ContinueWith(OnProfilePictureDataComplete);
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Handles the fetched user data for the profile picture.
        /// </summary>
        /// <param name="task">Task.</param>

        private void OnProfilePictureDataComplete(Task<PlayFabResult<GetUserDataResult>> task)
        {
            if (task.Result.Result != null)
            {
                foreach (var eachkeyValue in task.Result.Result.Data)
                {
                    // Only the profile_picture key is used; when present, its value replaces
                    // profilePictureUri and starts a download.
                    if (eachkeyValue.Key == "profile_picture")
                    {
                        profilePictureUri = eachkeyValue.Value.Value;
                        GetProfilePic();
                    }
                }
            }
        }
        

        /// <summary>
        /// Handles the downloaded profile picture.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs args)
        {
            ((WebClient)sender).Dispose();
            try
            {
                // A cancelled or failed download leaves profilePicture unchanged, and decoding
                // errors are swallowed the same way.
                if (!args.Cancelled && args.Error == null)
                {                    
                    // The bytes are wrapped in a MemoryStream and decoded on the GraphicsDevice of
                    // ScreenManager._instance.
                    profilePicture = Texture2D.FromStream(ScreenManager._instance.GraphicsDevice, new MemoryStream(args.Result));
                }  
            }catch
            { 
            }
        }

        /// <summary>
        /// Updates the user data.
        /// </summary>
        /// <param name="Key">Key.</param>
        /// <param name="Value">Value.</param>
     
        private void UpdateUserData(string Key,string Value)
        {
            try
            {
                // Writes a single key; this is used to store profile_picture when the server held
                // no data for the user.
                var request = new UpdateUserDataRequest()
                {
                    Data = new Dictionary<string, string>()
                    {
                        { Key, Value }
                    }
                };
                PlayFabClientAPI.UpdateUserDataAsync(request).ContinueWith(OnUpdateComplete);
            }
            catch
            { 
            }
        }
        /// <summary>
        /// Updates the user data.
        /// </summary>
        public void UpdateUserData()
        {
            // Uploads only after a PlayFab login. Otherwise, if a Facebook token exists, it only
            // logs in, and a later call does the upload once IsClientLoggedIn is set.
            if (IsClientLoggedIn)
            {
                Dictionary<string, string> userData = new Dictionary<string, string>();                
                string star = "", score = "";
                // Joins one entry per level up to MainPage.LevelNumber with '#' and no trailing
                // separator; for example, LevelNumber 3 with stars 3, 2, 1 gives "3#2#1".
                for (int i = 0; i < MainPage.LevelNumber; i++)
                {
                    if (i == MainPage.LevelNumber - 1)
                    {
                        star = star + MainPage.Instance.adventure_starList_[i] ;
                        score = score+ MainPage.Instance.score_list[i] ;  
                    }                    
                    else 
                    {
                        star = star + MainPage.Instance.adventure_starList_[i] +"#";
                        score = score + MainPage.Instance.score_list[i] +"#";                        
                    }
                }
                userData.Add("Star_Data", star);
                userData.Add("Score_Data", score);
                // Global_Data holds 21 '#'-separated fields: 0 LevelNumber, 1 to 3 settingArray, 4
                // TotalCoins, 5 to 9 MainPage power counts, 10 to 14 GamePlay active flags, 15 to
                // 17 LevelPage power counts, 18 to 20 LevelPage active flags. AssignRecordValue
                // reads the same positions, and ReturnMaxLevelFromServer reads field 0.
                userData.Add("Global_Data", MainPage.LevelNumber + "#" + 
                                            MainPage.settingArray[0] + "#" + 
                                            MainPage.settingArray[1] + "#" + 
                                            MainPage.settingArray[2] + "#" +
                                            MainPage.TotalCoins + "#" +
                                            MainPage._power_count[0] + "#" +
                                            MainPage._power_count[1] + "#" +
                                            MainPage._power_count[2] + "#" +
                                            MainPage._power_count[3] + "#" +
                                            MainPage._power_count[4] + "#" +
                                            ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[0])+ "#" +
                                            ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[1])+ "#" +
                                            ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[2])+ "#" +
                                            ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[3])+ "#" +
                                            ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[4]) + "#" + 
                                            LevelPage.Instance._power_count[0] + "#" +
                                            LevelPage.Instance._power_count[1] + "#" +
                                            LevelPage.Instance._power_count[2] + "#" +
                                            ReturnPowerActiveStatus(LevelPage.Instance.is_active_power[0]) + "#" +
                                            ReturnPowerActiveStatus(LevelPage.Instance.is_active_power[1]) + "#" +
                                            ReturnPowerActiveStatus(LevelPage.Instance.is_active_power[2]));
                var request = new UpdateUserDataRequest()
                {
                    Data = userData
                };
                PlayFabClientAPI.UpdateUserDataAsync(request).ContinueWith(OnUpdateComplete);
            }
            else if (AccessToken.CurrentAccessToken != null)
            {
                LogIntoPlayFab(true);
            }
        }

        private string ReturnPowerActiveStatus(bool value)
        {
            // Encodes a flag as "1" or "0"; AssignRecordValue decodes any value other than "0" as
            // true.
            if (value == false)
                return "0";
            else
                return "1";
        }
        /// <summary>
        /// Handles the completed update.
        /// </summary>
        /// <param name="task">Task.</param>
        private void OnUpdateComplete(Task<PlayFabResult<UpdateUserDataResult>> task)
        {                        
            var updateResult = task.Result.Result;
        }

        public void ReadUserDataAfterLogin()
        {
            try
            {
                // Fetching every key brings Global_Data and the star and score lists back in one
                // reply.
                var request = new GetUserDataRequest() { Keys = null };
                PlayFabClientAPI.GetUserDataAsync(request).ContinueWith(OnGetDataComplete);
            }
            catch
            {
                                                                                                                                              
                // A failure to start the request is reported the same way as a failed read and
                // also logs out of Facebook.
                connecting_status = "\n  Error Occured.Please check\n   your network connection \n               and try again.";
                MainPage.Instance.fb_scale = 0.45f;
                MainPage.Instance.y_gap_fb = 300;
                MainPage.Instance.button_text = "Okay";
                is_successful_connected = true;
                LoginManager.Instance.LogOut();
            }
        }

        /// <summary>
        /// Handles the fetched user data after login.
        /// </summary>
        /// <param name="task">Task.</param>
        
        private void OnGetDataComplete(Task<PlayFabResult<GetUserDataResult>> task)
        {
            try
            {
                if (task.Result.Result != null)
                {
                    // An empty key set means nothing has been saved for this account yet; the else
                    // branch then only reports success and stores the picture URI.
                    if (task.Result.Result.Data.Count > 0)
                    {
                        // Captured before AssignRecordValue can overwrite MainPage.LevelNumber, so
                        // the loops start from the pre-sync level whatever order the keys arrive
                        // in.
                        MaxLevelFromLocalDevice = MainPage.LevelNumber;                
                        // Stays 0 when Global_Data is missing, so any local level of 0 or more is
                        // treated as at least as new.
                        MaxLevelNumberFromServer = 0;
                        foreach (var eachkeyValue in task.Result.Result.Data)
                        {
                            if (eachkeyValue.Key == "Global_Data")
                            {
                                MaxLevelNumberFromServer = ReturnMaxLevelFromServer(eachkeyValue.Value.Value);
                            }
                        }
                        // The higher level wins. Local 8 against server 5 uploads the local data,
                        // and equal levels change nothing. Local 5 against server 8 overwrites
                        // local state from every server key and then saves it.
                        if (MainPage.LevelNumber >= MaxLevelNumberFromServer)
                        {
                            if (MainPage.LevelNumber != MaxLevelNumberFromServer)
                            {
                                UpdateUserData();
                            }
                        }
                        else
                        {
                            foreach (var eachkeyValue in task.Result.Result.Data)
                            {
                                AssignRecordValue(eachkeyValue.Key, eachkeyValue.Value.Value);
                            }
                            // Runs after every key is assigned, because it reads the already
                            // updated MainPage, LevelPage and GamePlay fields.
                            SaveDataToLocalDevice();

                        }
                        connecting_status = " Successfully Fetched data From\n                    your account.\n\n        Please keep connected to \n          internet for game-data\n                   synchronise.";
                        MainPage.Instance.fb_scale = 0.4f;
                        MainPage.Instance.y_gap_fb = 305;
                        is_successful_connected = true;
                        MainPage.Instance.button_text = "Continue";
                        if (MainPage.settingArray[1] == 1)
                        {
                            AudioManager.StopMusic();
                        }
                    }
                    else
                    {                            
                        connecting_status = "   Successfully synchronised with\n           Facebook.Now your game\n   progress will be saved on cloud.\n\n\n Please keep connected to internet\n         for game data synchronise.";
                        MainPage.Instance.fb_scale = 0.35f;
                        MainPage.Instance.y_gap_fb = 310;
                        MainPage.Instance.button_text = "Continue";
                        is_successful_connected = true;
                        if (MainPage.settingArray[1] == 1)
                        {
                            AudioManager.StopMusic();
                        }
                        if (profilePictureUri != "")
                        {
                            // Stores the Facebook picture URI so that later logins can restore it
                            // through ReadProfilePictureUri.
                            UpdateUserData("profile_picture", profilePictureUri);
                        }
                    }
                }
                // Checked even when a result was handled above, so an error reply always ends with
                // the error message and a Facebook logout.
                if (task.Result.Error != null)
                {
                    connecting_status = "\n  Error Occured.Please check\n   your network connection \n               and try again.";
                    MainPage.Instance.fb_scale = 0.45f;
                    MainPage.Instance.y_gap_fb = 300;
                    MainPage.Instance.button_text = "Okay";
                    is_successful_connected = true;
                    LoginManager.Instance.LogOut();
                }
                
            }
            catch
            {
                                                                                                                                              
                // Any exception here, including a parse failure in AssignRecordValue or a faulted
                // task rethrown by Result, produces the same error message and logout.
                connecting_status = "\n  Error Occured.Please check\n   your network connection \n               and try again.";
                MainPage.Instance.fb_scale = 0.45f;
                MainPage.Instance.y_gap_fb = 300;
                is_successful_connected = true;
                MainPage.Instance.button_text = "Okay";
                LoginManager.Instance.LogOut();
            }
        }

        /// <summary>
        /// Saves the data to local device.
        /// </summary>

        private void SaveDataToLocalDevice()
        {
            List<tblStar> userList = new List<tblStar>();
            // Writes one row per level between the old local level and the server level; local 5
            // and server 8 give rows "5", "6" and "7" from list entries 4, 5 and 6.
            for (int i = MaxLevelFromLocalDevice; i < MaxLevelNumberFromServer; i++)
            {
                userList.Add(new tblStar(i + "", Convert.ToString(MainPage.Instance.adventure_starList_[i - 1]),
                                                        Convert.ToString(MainPage.Instance.score_list[i - 1])));
            }
            DatabaseHelperClass dbh = new DatabaseHelperClass();
            dbh.InsertMultipleRows(userList);
            // Level number and settings come from MainPage after AssignRecordValue has already
            // replaced them with server values.
            dbh.UpdateInfoFromServer(MainPage.LevelNumber + "", MainPage.settingArray[0] + "",
                                      MainPage.settingArray[1] + "", MainPage.settingArray[2] + "");
            // The groups are written with first arguments 2, 3 and 4: MainPage counts plus coins,
            // then LevelPage counts and flags, then GamePlay flags with a trailing "0".
            dbh.UpdatePowerInfoFromServer(2, MainPage._power_count[0] + "", MainPage._power_count[1] + "",
                                           MainPage._power_count[2] + "", MainPage._power_count[3] + "",
                                           MainPage._power_count[4] + "", MainPage.TotalCoins + "");
            dbh.UpdatePowerInfoFromServer(3, LevelPage.Instance._power_count[0] + "", 
                                             LevelPage.Instance._power_count[1] + "",
                                             LevelPage.Instance._power_count[2] + "",
                                             ReturnPowerActiveStatus(LevelPage.Instance.is_active_power[0]) + "",
                                             ReturnPowerActiveStatus(LevelPage.Instance.is_active_power[1]) + "",
                                             ReturnPowerActiveStatus(LevelPage.Instance.is_active_power[2]) + "");
            dbh.UpdatePowerInfoFromServer(4, ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[0])+"" ,
                                             ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[1])+"" ,
                                             ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[2]) + "" ,
                                             ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[3]) + "" ,
                                             ReturnPowerActiveStatus(Toy_Blast.GamePlay.Instance.is_power_active[4]) + "" ,
                                             "0");
        }

        /// <summary>
        /// Returns the max level stored on the server.
        /// </summary>
        /// <returns>The max level from server.</returns>
        /// <param name="value">Value.</param>
        private int ReturnMaxLevelFromServer(string value)
        {
            // Only field 0 is parsed, so "12#1#0" gives 12; a non-numeric first field makes
            // Convert.ToInt32 throw, and OnGetDataComplete's catch reports it as an error.
            string[] splitValue = value.Split('#');
            if (splitValue.Length > 0)
            {
                return Convert.ToInt32(splitValue[0]);
            }
            else 
            {
                return 0;
            }
        }

        /// <summary>
        /// Assigns the record value.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        private void AssignRecordValue(string key, string value)
        {
            string[] splitValue;
            // Each known key is split on '#'; other keys such as profile_picture are ignored.
            if (key == "Global_Data")
            {
                splitValue = value.Split('#');
                if (splitValue.Length > 0)
                {
                    // Positions mirror the Global_Data string built in UpdateUserData; a value
                    // with fewer than 21 fields throws IndexOutOfRangeException after the earlier
                    // fields are already assigned.
                    MainPage.LevelNumber = Convert.ToInt32(splitValue[0]);
                    MainPage.settingArray[0] = Convert.ToInt32(splitValue[1]);
                    MainPage.settingArray[1] = Convert.ToInt32(splitValue[2]);
                    MainPage.settingArray[2] = Convert.ToInt32(splitValue[3]);
                    MainPage.TotalCoins = Convert.ToInt32(splitValue[4]);
                    MainPage._power_count[0] = Convert.ToInt32(splitValue[5]);
                    MainPage._power_count[1] = Convert.ToInt32(splitValue[6]);
                    MainPage._power_count[2] = Convert.ToInt32(splitValue[7]);
                    MainPage._power_count[3] = Convert.ToInt32(splitValue[8]);
                    MainPage._power_count[4] = Convert.ToInt32(splitValue[9]);
                    // Any text other than "0" becomes true.
                    Toy_Blast.GamePlay.Instance.is_power_active[0] = splitValue[10] == "0" ? false : true;
                    Toy_Blast.GamePlay.Instance.is_power_active[1] = splitValue[11] == "0" ? false : true;
                    Toy_Blast.GamePlay.Instance.is_power_active[2] = splitValue[12] == "0" ? false : true;
                    Toy_Blast.GamePlay.Instance.is_power_active[3] = splitValue[13] == "0" ? false : true;
                    Toy_Blast.GamePlay.Instance.is_power_active[4] = splitValue[14] == "0" ? false : true;
                    LevelPage.Instance._power_count[0] = Convert.ToInt32(splitValue[15]);
                    LevelPage.Instance._power_count[1] = Convert.ToInt32(splitValue[16]);
                    LevelPage.Instance._power_count[2] = Convert.ToInt32(splitValue[17]);
                    LevelPage.Instance.is_active_power[0] = splitValue[18] == "0" ? false : true;
                    LevelPage.Instance.is_active_power[1] = splitValue[19] == "0" ? false : true;
                    LevelPage.Instance.is_active_power[2] = splitValue[20] == "0" ? false : true;
                }
            }
            else if (key == "Star_Data")
            {
                splitValue = value.Split('#');
                if (splitValue.Length > 0)
                {
                    // Starts at the pre-sync level and reads entry i-1. With local level 5 and
                    // eight server entries, indices 4 to 6 are replaced and earlier entries keep
                    // their local values.
                    for (int i = MaxLevelFromLocalDevice; i < splitValue.Length; i++)
                    {
                        MainPage.Instance.adventure_starList_[i - 1] = Convert.ToInt32(splitValue[i - 1]);
                    }
                }
            }
            else if (key == "Score_Data")
            {
                splitValue = value.Split('#');
                if (splitValue.Length > 0)
                {
                    // Uses the same index range as the star loop, applied to score_list.
                    for (int i = MaxLevelFromLocalDevice; i < splitValue.Length; i++)
                    {
                        MainPage.Instance.score_list[i - 1] = Convert.ToInt32(splitValue[i - 1]);
                    }
                }
            }
        }

	}
}
