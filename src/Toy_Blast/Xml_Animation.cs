using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast
{
    /// <summary>
    /// Plays the sprite frames name1, name2, ... of the frame lists, as many as are listed. "logo"
    /// is on the logo texture (_animation_assets[0]), every other animation on the animation
    /// sheet (_animation_assets[1]). row and col are the board cell it plays on, if any. A slow
    /// animation shows each frame for three updates, a quick one for one; one that is not played
    /// keeps its first frame.
    /// </summary>
    class Xml_Animation
    {
        public int row, col;
        string name;
        int frame = 1, frame_count, delay;
        bool is_play, is_slow;
        /// <summary>Set once the last frame has been shown.</summary>
        public bool is_finished;

        public Xml_Animation(int row, int col, string name, bool is_play) : this(row, col, name, is_play, true)
        {
        }

        public Xml_Animation(int row, int col, string name, bool is_play, bool is_slow)
        {
            this.row = row;
            this.col = col;
            this.name = name;
            this.is_play = is_play;
            this.is_slow = is_slow;
            while (GamePlay._sprites.ContainsKey(name + (frame_count + 1)))
                frame_count++;
        }

        /// <summary>Steps the frame; after the last one it starts again from the first.</summary>
        public void Update()
        {
            if (Step())
            {
                if (frame < frame_count)
                    frame++;
                else
                {
                    frame = 1;
                    is_finished = true;
                }
            }
        }

        /// <summary>Steps the frame up to the last one, which then stays.</summary>
        public void UpdateTillEnd()
        {
            if (Step())
            {
                if (frame < frame_count)
                    frame++;
                else
                    is_finished = true;
            }
        }

        bool Step()
        {
            if (!is_play)
                return false;
            if (is_slow && delay < 2)
            {
                delay++;
                return false;
            }
            delay = 0;
            return true;
        }

        public void Draw(SpriteBatch spriteBatch, float rotation, Vector2 position, float scale)
        {
            Texture2D texture = name == "logo" ? GamePlay.Instance._animation_assets[0] : GamePlay.Instance._animation_assets[1];
            string key = name + frame;
            spriteBatch.Draw(texture, position, GamePlay._sprites[key]._source, Color.White, GamePlay._sprites[key].angle + rotation,
                GamePlay._sprites[key].center, scale, SpriteEffects.None, 0);
        }
    }
}
