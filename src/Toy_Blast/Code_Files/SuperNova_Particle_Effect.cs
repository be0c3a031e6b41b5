using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A burst of pieces flying out of a point and falling while they fade, for 24 frames. The
    /// pieces are a sprite (a sprite name on the game sheet, or the image of a mapping key), or
    /// the numbered frames "Particle_" + id, handed out in turn. kind sets the burst: 0 a wide
    /// ring of 12, 1 a small puff of 8, 2 a tall shower of 16.
    /// </summary>
    class SuperNova_Particle_Effect
    {
        const int LIFE = 24;
        Texture2D texture;
        string[] frames;
        Vector2[] positions, speeds;
        float scale;
        int life = LIFE;
        public bool is_finished;

        public SuperNova_Particle_Effect(string image, Vector2 pos)
        {
            Start(GamePlay.Instance._assets[(int)TextureAtlases.GameSpriteSheet], new string[] { image }, pos, 1, 0.4f);
        }

        public SuperNova_Particle_Effect(int kind, int row, int col, int[] frames) : this(kind, GamePlay.CellCentre(row, col), frames)
        {
        }

        public SuperNova_Particle_Effect(string targetIndex, int row, int col)
        {
            ImageMapping map = GamePlay.Instance._image_mapping_data[targetIndex];
            Start(GamePlay.Instance._assets[map.texture_index], new string[] { map.image_name }, GamePlay.CellCentre(row, col), 1, map.scale * 0.4f);
        }

        public SuperNova_Particle_Effect(int kind, Vector2 pos, int[] frames)
        {
            string[] names = new string[frames.Length];
            for (int i = 0; i < frames.Length; i++)
                names[i] = "Particle_" + frames[i];
            Start(GamePlay.Instance._assets[(int)TextureAtlases.GameSpriteSheet], names, pos, kind, 0.8f);
        }

        void Start(Texture2D texture, string[] frames, Vector2 pos, int kind, float scale)
        {
            this.texture = texture;
            this.frames = frames;
            this.scale = scale * GamePlay.Instance.scale_for_orientation;
            int count = kind == 0 ? 12 : kind == 1 ? 8 : 16;
            float power = kind == 0 ? 7 : kind == 1 ? 4 : 5;
            positions = new Vector2[count];
            speeds = new Vector2[count];
            for (int i = 0; i < count; i++)
            {
                double angle = MathHelper.TwoPi * i / count + MainPage.ran.NextDouble() * 0.4;
                float speed = power * (0.6f + (float)MainPage.ran.NextDouble() * 0.6f);
                positions[i] = pos;
                speeds[i] = new Vector2((float)Math.Cos(angle) * speed, (float)Math.Sin(angle) * speed - (kind == 2 ? 4 : 0));
            }
        }

        public void Update()
        {
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] += speeds[i];
                speeds[i].Y += 0.5f;
            }
            life--;
            if (life <= 0)
                is_finished = true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            float alpha = life / (float)LIFE;
            for (int i = 0; i < positions.Length; i++)
            {
                string name = frames[i % frames.Length];
                spriteBatch.Draw(texture, positions[i], GamePlay._sprites[name]._source, Color.White * alpha, GamePlay._sprites[name].angle,
                    GamePlay._sprites[name].center, scale, SpriteEffects.None, 0);
            }
        }
    }
}
