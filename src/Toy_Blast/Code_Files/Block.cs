namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A board cell marked by a blast. attaching_object names the blast that marked it, for
    /// example "Vertical_Blast3" for the cells of rocket 3, "Bomb_Blast" or "" for a plain hit.
    /// </summary>
    class Block
    {
        public int Row, Col;
        public string attaching_object;

        public Block(int row, int col, string attaching_object)
        {
            Row = row;
            Col = col;
            this.attaching_object = attaching_object;
        }

        /// <summary>
        /// Clears or damages the piece at (row, col). A bubble over the cell pops first. Toys are
        /// never blasted, a bowling board loses one piece, and a power piece fires. Everything
        /// else counts toward its goal, scores 10 and leaves the cell blank.
        /// </summary>
        public void DeleteBlockFromList(int row, int col, bool is_own_cell)
        {
            GamePlay game = GamePlay.Instance;
            string key = GamePlay._matrix[row, col];
            if (key == "None" || key == "Blank")
                return;
            game.PopBubble(row, col);
            if (key.Contains("Move_Toy"))
                return;
            if (key == "Fixed_Board")
            {
                game.HitBoard(row, col, "");
                return;
            }
            if (GamePlay.IsPowerPiece(key))
            {
                game.FireHitPower(row, col);
                return;
            }
            game.CollectItem(key, row, col);
            GamePlay._matrix[row, col] = "Blank";
            game._timer_matrix[row, col] = -1;
            GamePlay.levelScore += 10;
        }
    }
}
