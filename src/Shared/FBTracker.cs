/*
 * Raises an event carrying the new Facebook profile whenever the tracked current profile changes.
 * FacebookIntegration subscribes to this event and reads the profile from the event arguments.
 */
using System;
using Xamarin.Facebook;
using Microsoft.Xna.Framework.Graphics;

namespace Shared
{
    public class MyProfileTracker : ProfileTracker
    {
        public event EventHandler<OnProfileChangedEventArgs> mOnProfileChanged;

        protected override void OnCurrentProfileChanged(Profile oldProfile, Profile newProfile)
        {
            // Nothing is raised when no handler is subscribed.
            if (mOnProfileChanged != null)
            {
                mOnProfileChanged(this, new OnProfileChangedEventArgs(newProfile));
            }
        }
    }


    public class OnProfileChangedEventArgs : EventArgs
    {
        public Profile mProfile;
        void GetImage()
        {
        }
        public OnProfileChangedEventArgs(Profile profile)
        {
            mProfile = profile;
        }
    }
}
