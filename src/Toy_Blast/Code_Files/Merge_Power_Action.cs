namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A power blast waiting to go off at (row, col). type is "Bomb", "Big_Bomb", "Cross",
    /// "Big_Rocket", "Color_Change" (change is the piece the cubes of colour turn into) or
    /// "Color_All". The short wait lets bombs in a chain go off one after another.
    /// </summary>
    class Merge_Power_Action
    {
        public int row, col;
        public string type, change;
        public int color;
        public bool canCheckForCollect;
        int delay = 6;

        public Merge_Power_Action(int row, int col, string type, string change, int color, bool canCheckForCollect)
        {
            this.row = row;
            this.col = col;
            this.type = type;
            this.change = change;
            this.color = color;
            this.canCheckForCollect = canCheckForCollect;
        }

        /// <summary>Counts the wait down; true on the frame the blast is due.</summary>
        public bool Update()
        {
            delay--;
            return delay <= 0;
        }
    }
}
