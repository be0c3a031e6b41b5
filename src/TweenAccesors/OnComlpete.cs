using TweenEngine;

namespace TweenAccesors
{
    /// <summary>Marks a timeline as finished once it completes.</summary>
    public class OnComlpete : TweenCallback
    {
        public bool is_finished { get; set; }

        public void onEvent(int type, BaseTween source)
        {
            if (type == TweenCallbackType.COMPLETE)
                is_finished = true;
        }
    }
}
