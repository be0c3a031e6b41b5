using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A colour blast at (row, col): a beam goes to every cube of the colour ("1" to "6"; "0" is
    /// every cube), one a frame, and blasts it. With a change key the cubes turn into that piece
    /// instead, and once all have turned they fire together. A colour blast piece on its own cell
    /// is used up and counts toward the Collect_Color_Blast goal.
    /// </summary>
    class Color_Blast
    {
        int row, col;
        string change;
        List<Point> _targets = new List<Point>();
        List<int> _beam_time = new List<int>();
        int done;
        public bool is_finished;

        public Color_Blast(int row, int col, string color) : this(row, col, color, null)
        {
        }

        public Color_Blast(int row, int col, string color, string change)
        {
            this.row = row;
            this.col = col;
            this.change = change;
            if (GamePlay._matrix[row, col].Contains("Color_Blast"))
            {
                GamePlay.Instance.CollectItem("Collect_Color_Blast", row, col);
                GamePlay._matrix[row, col] = "Blank";
            }
            for (int i = 0; i < GamePlay.rows; i++)
            {
                for (int j = 0; j < GamePlay.cols; j++)
                {
                    string key = GamePlay._matrix[i, j];
                    if (key.StartsWith("Move_Block") && (color == "0" || key[key.Length - 1] + "" == color))
                        _targets.Add(new Point(i, j));
                }
            }
            AudioManager.PlaySound("special");
        }

        public void Update()
        {
            for (int i = 0; i < _beam_time.Count; i++)
                _beam_time[i]--;
            if (done < _targets.Count)
            {
                Point p = _targets[done];
                if (GamePlay._matrix[p.X, p.Y].StartsWith("Move_Block"))
                {
                    if (change == null)
                        new Block(p.X, p.Y, "").DeleteBlockFromList(p.X, p.Y, false);
                    else
                    {
                        GamePlay.Instance.PopBubble(p.X, p.Y);
                        GamePlay._matrix[p.X, p.Y] = change;
                        GamePlay.Instance._timer_matrix[p.X, p.Y] = -1;
                    }
                }
                _beam_time.Add(8);
                done++;
            }
            else if (!is_finished)
            {
                // The turned pieces fire only after the last one has turned.
                if (change != null)
                {
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        if (GamePlay._matrix[_targets[i].X, _targets[i].Y] == change)
                            GamePlay.Instance.FireHitPower(_targets[i].X, _targets[i].Y);
                    }
                }
                is_finished = true;
            }
        }

        /// <summary>Each beam shows for 8 frames, fading as it goes.</summary>
        public void Draw(SpriteBatch spriteBatch, Texture2D blank)
        {
            Vector2 from = GamePlay.CellCentre(row, col);
            for (int i = 0; i < _beam_time.Count; i++)
            {
                if (_beam_time[i] <= 0)
                    continue;
                Vector2 diff = GamePlay.CellCentre(_targets[i].X, _targets[i].Y) - from;
                spriteBatch.Draw(blank, from, null, Color.White * (_beam_time[i] / 8f), (float)Math.Atan2(diff.Y, diff.X), new Vector2(0, 0.5f),
                    new Vector2(diff.Length(), 4), SpriteEffects.None, 0);
            }
        }
    }
}
