using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Toy_Blast;

namespace Pet_Blast_Rescue.Script.Code_Files
{
    /// <summary>
    /// A rocket fired from (row, col): two bullets leave the cell in opposite directions, up and
    /// down for "V", left and right for "H", and fly past the board edge. A bullet tests for hits
    /// only after its step, so each one starts a step (25 px) behind the cell centre and hits its
    /// own cell first.
    /// </summary>
    class Rocket
    {
        List<VerticalBullet> _bullets = new List<VerticalBullet>();

        public Rocket(string dir, int row, int col, int bulletNumber, bool showRocket, bool createFog, int rocketTexture, bool canBlank, bool checkForCollect)
        {
            Vector2 centre = GamePlay.CellCentre(row, col);
            float step = 25;
            if (dir == "V")
            {
                _bullets.Add(new VerticalBullet(centre + new Vector2(0, step), new Vector2(centre.X, GamePlay.upperGap - GamePlay.imageHeight), row, col, 0,
                    (int)GamePlay.ROW_COL.Up, bulletNumber, showRocket, createFog, rocketTexture, canBlank, checkForCollect));
                _bullets.Add(new VerticalBullet(centre - new Vector2(0, step), new Vector2(centre.X, GamePlay.upperGap + (GamePlay.rows + 1) * GamePlay.imageHeight), row, col, 0,
                    (int)GamePlay.ROW_COL.Down, bulletNumber, showRocket, createFog, rocketTexture, canBlank, checkForCollect));
            }
            else
            {
                _bullets.Add(new VerticalBullet(centre + new Vector2(step, 0), new Vector2(GamePlay.leftGap - GamePlay.imageWidth, centre.Y), row, col, 0,
                    (int)GamePlay.ROW_COL.Left, bulletNumber, showRocket, createFog, rocketTexture, canBlank, checkForCollect));
                _bullets.Add(new VerticalBullet(centre - new Vector2(step, 0), new Vector2(GamePlay.leftGap + (GamePlay.cols + 1) * GamePlay.imageWidth, centre.Y), row, col, 0,
                    (int)GamePlay.ROW_COL.Right, bulletNumber, showRocket, createFog, rocketTexture, canBlank, checkForCollect));
            }
        }

        /// <summary>True once both bullets have arrived and their smoke has gone.</summary>
        public bool is_finished
        {
            get { return _bullets[0].remove_line_now && _bullets[1].remove_line_now; }
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < _bullets.Count; i++)
            {
                if (!_bullets[i].remove_line_now)
                    _bullets[i].Shooting(gameTime);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < _bullets.Count; i++)
                _bullets[i].Draw(spriteBatch);
        }
    }
}
