using Microsoft.Xna.Framework;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A piece falling into the cell (final_row, final_col). A piece from the board takes its key
    /// and timer with it and drops gap rows; a new piece gets a random cube and starts above the
    /// board, stacked over the new pieces already queued in its column.
    /// </summary>
    class NewBlock
    {
        /// <summary>New pieces queued per column since the board last settled.</summary>
        public static int[] _gap = new int[9];

        public int final_row, final_col;
        public string key;
        public int timer;
        public bool is_landed;
        float y, final_y, speed;

        public NewBlock(int row, int col, int gap, bool fromBoard)
        {
            final_col = col;
            if (fromBoard)
            {
                key = GamePlay._matrix[row, col];
                timer = GamePlay.Instance._timer_matrix[row, col];
                GamePlay.Instance._timer_matrix[row, col] = -1;
                final_row = row + gap;
                y = GamePlay.upperGap + row * GamePlay.imageHeight;
            }
            else
            {
                key = GamePlay.Instance.RandomBlock();
                timer = -1;
                final_row = row;
                _gap[col]++;
                y = GamePlay.upperGap - _gap[col] * GamePlay.imageHeight;
            }
            final_y = GamePlay.upperGap + final_row * GamePlay.imageHeight;
            speed = 4;
        }

        /// <summary>
        /// Falls a little faster each frame, up to 24 px a frame. On landing the piece is written
        /// into its cell.
        /// </summary>
        public void Update()
        {
            if (is_landed)
                return;
            speed = MathHelper.Min(speed + 1.5f, 24);
            y += speed;
            if (y >= final_y)
            {
                y = final_y;
                is_landed = true;
                GamePlay._matrix[final_row, final_col] = key;
                GamePlay.Instance._timer_matrix[final_row, final_col] = timer;
            }
        }

        /// <summary>The centre of the piece on screen.</summary>
        public Vector2 Position
        {
            get { return new Vector2(GamePlay.leftGap + final_col * GamePlay.imageWidth + GamePlay.imageWidth / 2, y + GamePlay.imageHeight / 2); }
        }
    }
}
