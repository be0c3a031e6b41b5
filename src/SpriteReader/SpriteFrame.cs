using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace SpriteReader
{
    /// <summary>
    /// One frame of a sprite sheet, from its plist rectangle "{{x,y},{w,h}}". A rotated frame is
    /// stored turned a quarter clockwise, so its source swaps width and height and it is drawn
    /// turned back by -90 degrees. Drawn around its centre.
    /// </summary>
    public class SpriteFrame
    {
        public Rectangle _source;
        public float angle;
        public Vector2 center;

        public SpriteFrame(string frameRect, bool rotated, bool trimmed, bool isAnimation)
        {
            string[] parts = frameRect.Replace("{", "").Replace("}", "").Split(',');
            int x = int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), y = int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
            int w = int.Parse(parts[2].Trim(), CultureInfo.InvariantCulture), h = int.Parse(parts[3].Trim(), CultureInfo.InvariantCulture);
            _source = rotated ? new Rectangle(x, y, h, w) : new Rectangle(x, y, w, h);
            angle = rotated ? MathHelper.ToRadians(-90) : 0f;
            center = new Vector2(_source.Width / 2f, _source.Height / 2f);
        }
    }
}
