/*
 * Keeps a texture's drawing state (position, scale, rotation, colour, transparency and an optional
 * sprite frame key), and SpriteAccessor reads and writes four of those values as float arrays for
 * the tween engine. Draw reads the current values each time it runs, so a tweened change shows on
 * the next draw. With a key set, the frame from GamePlay._sprites supplies the source rectangle, a
 * base angle and the origin; without one, the whole texture is drawn about its centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpriteReader;
using Toy_Blast;

namespace TweenAccesors
{
    /// <summary>
    /// A texture, or one sprite frame of it, with the position, scale, rotation and colour that
    /// SpriteAccessor tweens.
    /// </summary>
    public class TweenTexture2D
    {
        public Texture2D _image;
        public float _final_scale;
        Vector2 position, scale;
        /// <summary>
        /// alpha starts at 1, so getColor gives the colour unchanged until an OPACITY tween or
        /// setTransparency lowers it.
        /// </summary>
        float rotation, alpha = 1f;
        Color color;
        string imageName;

        public TweenTexture2D(Texture2D image, Vector2 position, Vector2 scale, float rotation, Color color)
        {
            _image = image;
            this.position = position;
            this.scale = scale;
            this.rotation = rotation;
            this.color = color;
        }

        /// <summary>
        /// A sprite key makes Draw use that frame of the texture; the first constructor leaves the
        /// key null, so the whole texture is drawn.
        /// </summary>
        public TweenTexture2D(Texture2D image, Vector2 position, Vector2 scale, float rotation, Color color, string imageName)
            : this(image, position, scale, rotation, color)
        {
            this.imageName = imageName;
        }

        public Vector2 getPosition() { return position; }
        public void setPosition(float x, float y) { position = new Vector2(x, y); }
        public Vector2 getScale() { return scale; }
        public float getScaleX() { return scale.X; }
        public float getScaleY() { return scale.Y; }
        public void setScale(float x, float y) { scale = new Vector2(x, y); }
        public float getRotation() { return rotation; }
        public void setRotation(float radians) { rotation = radians; }
        /// <summary>The colour with the transparency applied, as SpriteBatch's alpha blending takes it.</summary>
        public Color getColor() { return color * alpha; }
        public void setTransparency(float alpha) { this.alpha = alpha; }
        public float getTransparency() { return alpha; }

        /// <summary>Picks the sprite frame of the game's sprite lists that is drawn.</summary>
        public void SetImagename(string spriteKey) { imageName = spriteKey; }

        /// <summary>
        /// The frame is looked up again on each use, so one Draw does three lookups, and a key set
        /// by SetImagename takes effect on the next draw.
        /// </summary>
        SpriteFrame Frame { get { return imageName == null ? null : GamePlay._sprites[imageName]; } }
        public Rectangle? getSource() { return Frame == null ? (Rectangle?)null : Frame._source; }
        public float getAngle() { return Frame == null ? 0f : Frame.angle; }
        /// <summary>
        /// Without a frame, the origin is the texture's centre by integer division: a 33 by 20
        /// texture gives (16, 10).
        /// </summary>
        public Vector2 getCenter() { return Frame == null ? new Vector2(_image.Width / 2, _image.Height / 2) : Frame.center; }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The frame's own angle is added to the tweened rotation, and position and scale apply
            // around the origin from getCenter.
            spriteBatch.Draw(_image, position, getSource(), getColor(), getAngle() + rotation, getCenter(), scale, SpriteEffects.None, 0f);
        }
    }

    /// <summary>The tween types of a TweenTexture2D.</summary>
    public enum Texture2DAccessor
    {
        /// <summary>
        /// SpriteAccessor casts the engine's int tween type to this enum, so these numbers are the
        /// ones a tween must be given.
        /// </summary>
        POS_XY = 1,
        SCALE_XY = 3,
        ROTATION = 4,
        OPACITY = 5
    }

    public class SpriteAccessor : TweenEngine.TweenAccessor
    {
        public int getValues(object target, int tweenType, float[] returnValues)
        {
            TweenTexture2D sprite = (TweenTexture2D)target;
            switch ((Texture2DAccessor)tweenType)
            {
                case Texture2DAccessor.POS_XY:
                    returnValues[0] = sprite.getPosition().X;
                    returnValues[1] = sprite.getPosition().Y;
                    // The return value is how many entries were filled: two for the paired axes,
                    // one for rotation and one for opacity.
                    return 2;
                case Texture2DAccessor.SCALE_XY:
                    returnValues[0] = sprite.getScaleX();
                    returnValues[1] = sprite.getScaleY();
                    return 2;
                case Texture2DAccessor.ROTATION:
                    returnValues[0] = sprite.getRotation();
                    return 1;
                case Texture2DAccessor.OPACITY:
                    returnValues[0] = sprite.getTransparency();
                    return 1;
                default:
                    // A type not listed fills nothing and returns -1.
                    return -1;
            }
        }

        public void setValues(object target, int tweenType, float[] newValues)
        {
            TweenTexture2D sprite = (TweenTexture2D)target;
            // A type not listed falls through the switch and leaves the sprite unchanged.
            switch ((Texture2DAccessor)tweenType)
            {
                case Texture2DAccessor.POS_XY: sprite.setPosition(newValues[0], newValues[1]); break;
                case Texture2DAccessor.SCALE_XY: sprite.setScale(newValues[0], newValues[1]); break;
                case Texture2DAccessor.ROTATION: sprite.setRotation(newValues[0]); break;
                // The value becomes alpha, which getColor multiplies into every channel, so 0.5
                // halves the drawn colour.
                case Texture2DAccessor.OPACITY: sprite.setTransparency(newValues[0]); break;
            }
        }
    }
}
