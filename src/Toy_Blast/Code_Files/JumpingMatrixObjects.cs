using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// One end-of-level bonus: after timeToMove frames it takes a move from the counter, jumps in
    /// an arc from the counter to (row, col) for 20 frames, and turns that cell into image_name,
    /// one of the power pieces, which fires later with the others.
    /// </summary>
    class JumpingMatrixObjects
    {
        int row, col, timeToMove, frame;
        string image_name;
        Vector2 from, current;
        public bool is_finished;

        public JumpingMatrixObjects(int row, int col, string image_name, int timeToMove)
        {
            this.row = row;
            this.col = col;
            this.image_name = image_name;
            this.timeToMove = timeToMove;
        }

        public void Update()
        {
            if (timeToMove > 0)
            {
                timeToMove--;
                if (timeToMove == 0)
                {
                    GamePlay.moves--;
                    GamePlay.levelScore += 50;
                    from = GamePlay.Instance.MovesPosition;
                }
                return;
            }
            if (is_finished)
                return;
            frame++;
            float t = frame / 20f;
            current = Vector2.Lerp(from, GamePlay.CellCentre(row, col), t) - new Vector2(0, 120 * t * (1 - t));
            if (frame == 20)
            {
                GamePlay._matrix[row, col] = image_name;
                GamePlay.Instance._timer_matrix[row, col] = -1;
                is_finished = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (timeToMove > 0 || is_finished)
                return;
            ImageMapping map = GamePlay.Instance._image_mapping_data[image_name];
            spriteBatch.Draw(GamePlay.Instance._assets[map.texture_index], current, GamePlay._sprites[map.image_name]._source, Color.White,
                GamePlay._sprites[map.image_name].angle, GamePlay._sprites[map.image_name].center, map.scale * GamePlay.Instance.scale_for_orientation, SpriteEffects.None, 0);
        }
    }
}
