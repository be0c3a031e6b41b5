using Microsoft.Xna.Framework;
using TweenEngine;

namespace TweenAccesors
{
    /// <summary>A position that a screen slides by tweening it, with the easing to use.</summary>
    public class TweenObject
    {
        public Vector2 Location { get; set; }
        public TweenEquation Equation { get; set; }
    }

    /// <summary>
    /// The tween types of a TweenObject: 0 moves Location.X, 1 moves Location.Y and 2 moves both.
    /// </summary>
    public class Vector2Accessor : TweenAccessor
    {
        public const int X = 0, Y = 1, XY = 2;

        public int getValues(object target, int tweenType, float[] returnValues)
        {
            Vector2 location = ((TweenObject)target).Location;
            switch (tweenType)
            {
                case X: returnValues[0] = location.X; return 1;
                case Y: returnValues[0] = location.Y; return 1;
                default: returnValues[0] = location.X; returnValues[1] = location.Y; return 2;
            }
        }

        public void setValues(object target, int tweenType, float[] newValues)
        {
            TweenObject tweenObject = (TweenObject)target;
            Vector2 location = tweenObject.Location;
            switch (tweenType)
            {
                case X: location.X = newValues[0]; break;
                case Y: location.Y = newValues[0]; break;
                default: location.X = newValues[0]; location.Y = newValues[1]; break;
            }
            tweenObject.Location = location;
        }
    }
}
