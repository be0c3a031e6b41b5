using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A piece knocked off the board: the sprite image leaves (x, y) at angle degrees above the
    /// horizontal, towards the right for direction 1 and the left for -1, with speed px a frame,
    /// then falls and spins from rotation degrees until it leaves the bottom of the screen.
    /// </summary>
    class ProjectileMotion
    {
        string image;
        Vector2 position, speed;
        float rotation;
        public bool is_finished;

        public ProjectileMotion(string image, float x, float y, int direction, int angle, int speed, int rotation)
        {
            this.image = image;
            position = new Vector2(x, y);
            this.speed = new Vector2(direction * speed * (float)Math.Cos(MathHelper.ToRadians(angle)), -speed * (float)Math.Sin(MathHelper.ToRadians(angle)));
            this.rotation = MathHelper.ToRadians(rotation);
        }

        public void Update()
        {
            position += speed;
            speed.Y += 0.8f;
            rotation += 0.2f;
            if (position.Y > GamePlay.Instance.screenManager.device_height + 50)
                is_finished = true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(GamePlay.Instance._assets[(int)TextureAtlases.GameSpriteSheet], position, GamePlay._sprites[image]._source, Color.White,
                GamePlay._sprites[image].angle + rotation, GamePlay._sprites[image].center, 0.4f * GamePlay.Instance.scale_for_orientation, SpriteEffects.None, 0);
        }
    }
}
