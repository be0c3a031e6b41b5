// Stand-in for MonoGame.Extended's bitmap fonts, which are not served here.
// (declarations only, to be filled)
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace MonoGame.Extended.BitmapFonts
{
    public struct Size2 { public float Width, Height; public Size2(float w, float h) { Width = w; Height = h; } }
    public class BitmapFont
    {
        public Size2 MeasureString(string text) => new Size2(0, 0);
    }
    public static class BitmapFontExtensions
    {
        public static void DrawString(this SpriteBatch spriteBatch, BitmapFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effect, float layerDepth) { }
    }
}
