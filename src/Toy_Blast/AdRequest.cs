using HouseAds;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// The game's request for a house banner from its own ad server. CLickURL is where a tap on
    /// the banner leads; it stays empty while the server has no banner.
    /// </summary>
    public class AdRequest
    {
        readonly string placement;
        public string CLickURL = "";

        public AdRequest(ScreenManager owner, string placement)
        {
            this.placement = placement;
        }

        /// <summary>Asks again; the timer thread calls this to refresh the banner.</summary>
        public void RequestAd()
        {
            CLickURL = AdServer.RequestBanner(placement) ?? "";
        }
    }
}
