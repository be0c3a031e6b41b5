// Stand-in for MonoGame.Extended's bitmap fonts, which are not served here. A BitmapFont draws
// with a SpriteFont of the game's content: its .xnb names that font, and the reader below loads
// it through the same ContentManager.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended
{
    public struct Size2
    {
        public float Width, Height;
        public Size2(float width, float height) { Width = width; Height = height; }
    }
}

namespace MonoGame.Extended.BitmapFonts
{
    public class BitmapFont
    {
        internal readonly SpriteFont font;
        internal readonly float scale;

        public BitmapFont(SpriteFont font, float scale)
        {
            this.font = font;
            this.scale = scale;
        }

        public Size2 MeasureString(string text)
        {
            Vector2 size = font.MeasureString(text) * scale;
            return new Size2(size.X, size.Y);
        }
    }

    /// <summary>Reads a BitmapFont .xnb: the name of its SpriteFont and its scale.</summary>
    public class BitmapFontReader : ContentTypeReader<BitmapFont>
    {
        protected override BitmapFont Read(ContentReader input, BitmapFont existingInstance)
        {
            string fontName = input.ReadString();
            float scale = input.ReadSingle();
            return new BitmapFont(input.ContentManager.Load<SpriteFont>(fontName), scale);
        }
    }

    public static class BitmapFontExtensions
    {
        public static void DrawString(this SpriteBatch spriteBatch, BitmapFont bitmapFont, string text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effect, float layerDepth)
        {
            spriteBatch.DrawString(bitmapFont.font, text, position, color, rotation, origin, scale * bitmapFont.scale, effect, layerDepth);
        }
    }
}
