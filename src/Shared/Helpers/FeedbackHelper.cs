/*
 * Decides when to ask the player to rate the game and shows the rating popup. The constructor is
 * private, so the shared Default instance is the only one. Initialise rebuilds the text list, then
 * either counts this launch through LoadState or, when isGame is true, forces the first prompt. In
 * any prompt state it fills the title, message and button texts and switches the screen manager to
 * RatePopUp. The launch count and reviewed flag are read from MainPage.settingArray and written
 * back through MainPage.Instance.UpdateInfo, and Review marks the game reviewed before opening its
 * store page.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Net;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;


namespace Shared.Helpers
{
    public class FeedbackHelper
    {
    	public static readonly FeedbackHelper Default = new FeedbackHelper();
    	private const string LAUNCH_COUNT = "LAUNCH_COUNT";
    	private const string REVIEWED = "REVIEWED";
    	/// <summary>
    	/// Prompts fire only on exact launch counts of 10, 20, 30, 40 and 50; any other count
    	/// leaves _state as it was.
    	/// </summary>
    	private const int FIRST_COUNT = 10;
    	private const int SECOND_COUNT = 20;
    	private const int THIRD_COUNT = 30;
    	private const int FOURTH_COUNT = 40;
    	private const int FIFTH_COUNT = 50;
    
    	private int _launchCount;
    	private bool _reviewed;
    	private FeedbackState _state;
    	
        /// <summary>
        /// Static and rebuilt by every Initialise call, so its indexes stay fixed: 0 the title, 1
        /// and 2 the two messages, 3 the accept text and 4 the decline text.
        /// </summary>
        public static List<string> wordsList = new List<string>(); 


    	/// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
    	/// The state.
    	/// </value>
    	public FeedbackState State
    	{
    		get { return this._state; }
    		set { this._state = value; }
    	}
    
    	/// <summary>
    	/// Gets or sets the message.
    	/// </summary>
    	/// <value>
    	/// The message.
    	/// </value>
    	public String Message { get; set; }
    
    	/// <summary>
    	/// Gets or sets the title.
    	/// </summary>
    	/// <value>
    	/// The title.
    	/// </value>
    	private String Title { get; set; }
    
    	/// <summary>
    	/// Gets or sets the yes text.
    	/// </summary>
    	/// <value>
    	/// The yes text.
    	/// </value>
    	private String YesText { get; set; }
    
    	/// <summary>
    	/// Gets or sets the no text.
    	/// </summary>
    	/// <value>
    	/// The no text.
    	/// </value>
    	private String NoText { get; set; }
    
    	/// <summary>
    	/// Prevents a default instance of the <see cref="Shared.Helpers.FeedbackHelper"/> class from being created.
    	/// </summary>
    	private FeedbackHelper()
    	{
    
    	}
    
    
    	/// <summary>
    	/// Loads the state.
    	/// </summary>
    	private void LoadState()
    	{
    		try
            {
                // The count comes from settingArray[3], and the reviewed flag from
                // settingArray[2], where 0 means not reviewed.
                _launchCount = MainPage.settingArray[3];
                if (MainPage.settingArray[2] == 0)
                {
                    _reviewed = false;
                }
                else 
                {
                    _reviewed = true;
                }
                // Once the game is reviewed, the count is neither increased nor stored, so no
                // prompt state is set.
                if (!_reviewed)
                {
                    // A stored count of 9 becomes 10 here and selects FirstReview; a stored 10
                    // becomes 11 and selects nothing.
                    _launchCount++;
                    if (_launchCount == FIRST_COUNT) 
                    {
                        _state = FeedbackState.FirstReview;                        
                    }
                    else if (_launchCount == SECOND_COUNT)
                    {
                        _state = FeedbackState.SecondReview;
                    }
                    else if (_launchCount == THIRD_COUNT)
                    {
                        _state = FeedbackState.ThirdReview;
                    }
                    else if (_launchCount == FOURTH_COUNT)
                    {
                        _state = FeedbackState.FourthReview;
                    }
                    else if (_launchCount == FIFTH_COUNT)
                    {
                        _state = FeedbackState.FIFTHReview;
                    }
                    // Stored on every unreviewed launch, not only on prompt counts, so the count
                    // keeps advancing across launches.
                    StoreState();
                }
            }
            catch (Exception e)
            {
            }
    	}
    
    	/// <summary>
    	/// Stores the state.
    	/// </summary>
    	private void StoreState()
    	{
            try
            {                
                // A failure to persist is ignored, and the in-memory count still holds.
                MainPage.Instance.UpdateInfo(4, _launchCount + "");
            }
            catch (Exception e)
            {
            }
    	}

		/// <summary>
		/// Reviewed this instance.
		/// </summary>
		public void Reviewed()
		{
            _reviewed = true;
			try
            { 
                // _reviewed is set before this write, so it holds for this instance even if
                // persisting fails.
                MainPage.Instance.UpdateInfo(3, "1");
            }
            catch
            {            
            }
		}
    
    	/// <summary>
    	/// Initialises the specified screen manager.
    	/// </summary>
    	/// <param name='screenManager'>
    	/// Screen manager.
    	/// </param>
    	public void Initialise(ScreenManager screenManager,bool isGame = false)
    	{
            wordsList.Clear();
            wordsList.Add("Enjoying Pet Blast?");
            wordsList.Add("We'd love you to rate our game.#Showing us some love on the store#helps us to continue to work on the#game and make things even better!");
            wordsList.Add("You look to be getting a lot of#use out of our game!#Please give us 5 rating to#show your appreciation.");
            wordsList.Add("rate now");
            wordsList.Add("may be later");
    		// With isGame true, the launch count is skipped and the first prompt is forced.
    		if (!isGame)
    		{
    			LoadState();
    		}else
    		{
    			this._state = FeedbackState.FirstReview;
    		}
    		// The first, third and fifth prompts use message 1, the second and fourth use message
    		// 2, and any other state shows nothing.
    		if (this.State == FeedbackState.FirstReview) 
            {
                this.Title = wordsList[0]; //"Enjoying Pet Blast?";
                this.Message = wordsList[1];           
                this.YesText = wordsList[3];//"rate now";
                this.NoText = wordsList[4];//"may be later";
                this.ShowMessage(screenManager);
    		}
    		else if (this.State == FeedbackState.SecondReview) 
            {
                this.Title = wordsList[0];
                this.Message = wordsList[2];
                this.YesText = wordsList[3];
                this.NoText = wordsList[4];
                this.ShowMessage(screenManager);
    		}
    		else if (this.State == FeedbackState.ThirdReview) 
            {
                this.Title = wordsList[0];
                this.Message = wordsList[1];
                this.YesText = wordsList[3];
                this.NoText = wordsList[4];
                this.ShowMessage(screenManager);
    		}
    		else if (this.State == FeedbackState.FourthReview) 
            {
                this.Title = wordsList[0];
                this.Message = wordsList[2];
                this.YesText = wordsList[3];
                this.NoText = wordsList[4];
                this.ShowMessage(screenManager);
    		}
    		else if (this.State == FeedbackState.FIFTHReview) 
            {
                this.Title = wordsList[0];
                this.Message = wordsList[1];
                this.YesText = wordsList[3];
                this.NoText = wordsList[4];
                this.ShowMessage(screenManager);
    		}
    	}
    
    	/// <summary>
    	/// Shows the message.
    	/// </summary>
    	/// <param name='screenManager'>
    	/// Screen manager.
    	/// </param>
    	private void ShowMessage(ScreenManager screenManager)
    	{
    		screenManager.setCurrentScreen(RatePopUp.Instance, true, false);		
    	}
    
    	/// <summary>
    	/// Marks the game as reviewed and opens its store page.
    	/// </summary>
    	public void Review()
    	{
    		this.Reviewed();
    		var uri = Android.Net.Uri.Parse("market://details?id=" + Activity1._instance.ApplicationContext.PackageName);
    		var intent = new Intent(Intent.ActionView, uri);
    		// The activity starts only if some app can handle the intent; otherwise nothing opens,
    		// though the game is already marked reviewed.
    		if (Activity1._instance.PackageManager.QueryIntentActivities(intent, 0).Count > 0)
    			Activity1._instance.StartActivity(intent);
    	}
    }
}
