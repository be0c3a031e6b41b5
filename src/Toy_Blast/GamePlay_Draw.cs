/*
 * Draws one frame of the play screen in back-to-front layers through Draw, and the border shapes
 * around the board. Draw starts with cell tiles and pieces, then the layers that move: shuffled
 * pieces, falling blocks and bubbles. Board effects, the HUD and the collected goal items follow,
 * and the Spine animations, pets and panda come last. Cell positions come from CellCentre and the
 * gaps and cell sizes the class holds, so every layer lines up with the grid. The border helpers
 * read borderMatrix through IsBoardCell, and SetAboveBorders turns the board's shape into corner
 * keys stored in borderMatrix_above.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Toy_Blast.Code_Files;
using Shared;
using MonoGame.Extended.BitmapFonts;

namespace Toy_Blast
{
    /// <summary>
    /// Drawing the board and what is around it: cells, pieces, borders, blasts, goals, moves,
    /// score and boosters.
    /// </summary>
    sealed partial class GamePlay
    {
        /// <summary>
        /// Back to front: backdrop and cells, pieces and the pieces on the move, the backdrop
        /// again over the top strip and the holes (so falling pieces appear from the board's
        /// edge), the borders, the blasts and effects, the goals and counters, the flying goal
        /// items, and last the Spine animations and pets, which restart the batch.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The source rectangle is a device-sized window at gameBackgroundSource, so the
            // backdrop is cropped from the texture, not stretched to fit.
            spriteBatch.Draw(gameBackground, Rectangle(0, 0, Device_Width, Device_Height), Rectangle(gameBackgroundSource.X, gameBackgroundSource.Y, Device_Width, Device_Height), Color.White);
            // Only cells whose key is not "None" get the tile from _assets[0], so holes show the
            // backdrop.
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    if (_matrix[i, j] != "None")
                        spriteBatch.Draw(_assets[0], Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, imageHeight), Color.White);
            // Pieces are drawn after every tile so a neighbouring tile never covers them.
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    DrawGems(i, j);
            for (int i = 0; i < _list_of_boards.Count; i++)
                _list_of_boards[i].Draw(spriteBatch);
            // The loop runs only while _shuffle_frame is above zero. _shuffle_from, _shuffle_to,
            // _shuffle_keys and _shuffle_timers are read with the same k, so each needs at least
            // _shuffle_to.Count entries.
            for (int k = 0; _shuffle_frame > 0 && k < _shuffle_to.Count; k++)
            {
                // The piece moves linearly over 20 frames, so at frame 10 it sits halfway between
                // the old and new cell centres and at frame 20 on its new cell.
                Vector2 position = Microsoft.Xna.Framework.Vector2.Lerp(CellCentre(_shuffle_from[k].X, _shuffle_from[k].Y), CellCentre(_shuffle_to[k].X, _shuffle_to[k].Y), _shuffle_frame / 20f);
                GemsTypeDrawForNoMoreMatch(_shuffle_keys[k], _shuffle_to[k].X, _shuffle_to[k].Y, position, _shuffle_timers[k]);
            }
            for (int i = 0; i < _list_of_new_created_blocks.Count; i++)
            {
                NewBlock block = _list_of_new_created_blocks[i];
                // Blocks that have landed are skipped here, so this loop only covers the fall.
                if (!block.is_landed)
                    GemsTypeDrawForNoMoreMatch(block.key, block.final_row, block.final_col, block.Position, block.timer);
            }
            // Bubbles go over the pieces in each cell flagged in _Bubble_matrix, with timer -1.
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    if (_Bubble_matrix[i, j])
                        GemsTypeDrawForNoMoreMatch("Bubble", i, j, CellCentre(i, j), -1);
            DrawImage();
            DrawSides();

            // Each XML animation is centred on its own cell and scaled for the current
            // orientation.
            for (int i = 0; i < _xml_animations.Count; i++)
                _xml_animations[i].Draw(spriteBatch, 0, CellCentre(_xml_animations[i].row, _xml_animations[i].col), scale_for_orientation);
            for (int i = 0; i < _list_of_color_blast.Count; i++)
                _list_of_color_blast[i].Draw(spriteBatch, screenManager.blank);
            for (int i = 0; i < line_Bullets.Count; i++)
                line_Bullets[i].Draw(spriteBatch);
            for (int i = 0; i < _listOfJumping.Count; i++)
                _listOfJumping[i].Draw(spriteBatch);
            for (int i = 0; i < _supernova_particle_effects.Count; i++)
                _supernova_particle_effects[i].Draw(spriteBatch);
            for (int i = 0; i < listOfProjectileStone.Count; i++)
                listOfProjectileStone[i].Draw(spriteBatch);

            // The HUD comes after all board effects, and the ticks and collected items after it,
            // so items flying to the goals pass over the panel.
            DrawHud(gameTime);
            for (int i = 0; i < _list_of_tick.Count; i++)
                _list_of_tick[i].Draw(spriteBatch);
            for (int i = 0; i < _listOfCollect.Count; i++)
                _listOfCollect[i].Draw(spriteBatch);

            for (int i = 0; i < _listOfSpineAnimations.Count; i++)
                _listOfSpineAnimations[i].Draw(gameTime, spriteBatch, screenManager, new Vector2(0, 0));
            for (int i = 0; i < _list_of_pets.Count; i++)
                _list_of_pets[i].Draw(spriteBatch, screenManager);
            panda_game.Draw(spriteBatch, _panda_position.X, _panda_position.Y);
            // The base screen draws last, on top of everything above.
            base.Draw(gameTime);
        }

        /// <summary>
        /// The goal panel with each goal's count (a met goal shows its tick instead), the moves
        /// and level, the score with its stars, the booster bar and, when a video can be shown,
        /// the free-coins video badge.
        /// </summary>
        void DrawHud(GameTime gameTime)
        {
            spriteBatch.Draw(_assets[1], _goal_panel, Color.White);
            spriteBatch.Draw(_assets[5], _moves_panel, Color.White);
            for (int i = 0; i < _list_of_target.Count; i++)
            {
                Target target = _list_of_target[i];
                target.Draw(spriteBatch);
                // A goal's count is shown only while it is above zero, offset (13, 2) from the
                // goal icon and scaled for orientation.
                if (target.Level_display_count > 0)
                    spriteBatch.DrawString(Bitmap_Font, target.Level_display_count + "", target.position + new Vector2(13, 2), Color.White, 0, new Vector2(0, 0), 0.32f * scale_for_orientation, SpriteEffects.None, 0);
            }
            // The title sits 10 px below the panel's top, the move count 38 px down at double the
            // title's size, and the level 30 px above the bottom.
            DrawCentred("Moves", _moves_panel.Center.X, _moves_panel.Y + 10, 0.3f);
            DrawCentred(moves + "", _moves_panel.Center.X, _moves_panel.Y + 38, 0.6f);
            DrawCentred("Level " + levelNumber, _moves_panel.Center.X, _moves_panel.Bottom - 30, 0.28f);
            spriteBatch.DrawString(Bitmap_Font, "Score " + levelScore, _score_position, Color.White, 0, new Vector2(0, 0), 0.32f, SpriteEffects.None, 0);
            for (int i = 0; i < 3; i++)
            {
                // The first star is earned only once the level is won or in its bonus phase. Stars
                // two and three compare the score with _star_scores[0] and [1]. With thresholds
                // 5000 and 9000 and a score of 6000, the second star is lit and the third is not.
                bool earned = i == 0 ? level_state == LevelState.Bonus || level_state == LevelState.Won : levelScore >= _star_scores[i - 1];
                Texture2D star = LevelPage.star[earned ? 0 : 1];
                // The stars are 26 px apart, each drawn about its centre at 0.4 scale.
                spriteBatch.Draw(star, _stars_position + new Vector2(i * 26, 0), null, Color.White, 0, new Vector2(star.Width / 2, star.Height / 2), 0.4f, SpriteEffects.None, 0);
            }

            for (int i = 0; i < _booster_position.Length; i++)
            {
                Vector2 position = _booster_position[i];
                // An active booster gets slot texture 2 and an inactive one texture 14. An
                // inactive slot shows nothing more, because of the continue below.
                Texture2D slot = LevelPage.Instance._textures[is_power_active[i] ? 2 : 14];
                spriteBatch.Draw(slot, position, null, Color.White, 0, new Vector2(slot.Width / 2, slot.Height / 2), 0.8f, SpriteEffects.None, 0);
                if (!is_power_active[i])
                    continue;
                // The icon's frame is looked up by "Power_" plus the slot index and drawn from the
                // game sprite sheet with the frame's own source, angle and centre.
                SpriteReader.SpriteFrame icon = _sprites["Power_" + i];
                spriteBatch.Draw(_assets[(int)TextureAtlases.GameSpriteSheet], position, icon._source, Color.White, icon.angle, icon.center, 0.75f, SpriteEffects.None, 0);
                // The badge at (22, 22) has three cases: the selected booster shows _assets[9], a
                // booster with stock shows its count, and one with none left shows _assets[7].
                if (_selected_booster == i)
                    spriteBatch.Draw(_assets[9], position + new Vector2(22, 22), null, Color.White, 0, new Vector2(_assets[9].Width / 2, _assets[9].Height / 2), 0.6f, SpriteEffects.None, 0);
                else if (MainPage._power_count[i] > 0)
                    spriteBatch.DrawString(Bitmap_Font, MainPage._power_count[i] + "", position + new Vector2(14, 10), Color.White, 0, new Vector2(0, 0), 0.32f, SpriteEffects.None, 0);
                else
                    spriteBatch.Draw(_assets[7], position + new Vector2(22, 22), null, Color.White, 0, new Vector2(_assets[7].Width / 2, _assets[7].Height / 2), 0.8f, SpriteEffects.None, 0);
            }
            // The free-coins badge appears only while a video ad is available.
            if (screenManager.Is_Any_Vidoe_Ad_Available())
                _video_ad.Draw(gameTime, spriteBatch, screenManager, _video_position);
        }

        void DrawCentred(string text, float x, float y, float scale)
        {
            // MeasureString gives the width at scale 1, so it is scaled before halving. A 200 px
            // string at scale 0.3 is 60 px wide, so it starts 30 px left of x.
            spriteBatch.DrawString(Bitmap_Font, text, new Vector2(x - scale * Bitmap_Font.MeasureString(text).Width / 2, y), Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
        }

        /// <summary>The centre of cell (row, col) on screen.</summary>
        public static Vector2 CellCentre(int row, int col)
        {
            // Example: with leftGap 20, imageWidth 60 and col 2, x is 20 + 120 + 30 = 170.
            return new Vector2(leftGap + col * imageWidth + imageWidth / 2, upperGap + row * imageHeight + imageHeight / 2);
        }

        /// <summary>
        /// The piece in the cell, at the cell's centre; a timer cube with its count. Holes and the
        /// cells under a bowling board (which draws itself) show nothing.
        /// </summary>
        void GemsTypeDraw(int row, int col)
        {
            string key = _matrix[row, col];
            // The skip is an exact string match, so any other key, even one spelled differently,
            // is drawn.
            if (key == "None" || key == "Fixed_Board")
                return;
            GemsTypeDrawForNoMoreMatch(key, row, col, CellCentre(row, col), _timer_matrix[row, col]);
        }

        /// <summary>The given colour, brightening and dimming a little in turn, so crystal cubes glint.</summary>
        Color ColorUpdate(int r, int g, int b, int a)
        {
            // The glow runs between 0.7 and 1.0 and repeats about every 42 frames. Red 200 swings
            // between 140 and 200, and the int cast truncates.
            float glow = 0.85f + 0.15f * (float)Math.Sin(_frame_count * 0.15f);
            return new Color((int)(r * glow), (int)(g * glow), (int)(b * glow), a);
        }

        bool IsBoardCell(int row, int col)
        {
            // The bounds are checked first, so a neighbour off the grid counts as no board and
            // borderMatrix is never indexed out of range.
            return row >= 0 && row < rows && col >= 0 && col < cols && borderMatrix[row, col] != "None";
        }

        /// <summary>The outer corners: a square outside each corner of a cell with no board on either side of it.</summary>
        void DrawCorner(int row, int col)
        {
            if (!IsBoardCell(row, col))
                return;
            // The 5 px width matches DrawBorder's lines. Each square sits diagonally outside the
            // cell, where two open sides' lines would leave a gap. textCorner runs clockwise from
            // the top-left.
            int width = 5, x = leftGap + col * imageWidth, y = upperGap + row * imageHeight;
            bool up = IsBoardCell(row - 1, col), down = IsBoardCell(row + 1, col), left = IsBoardCell(row, col - 1), right = IsBoardCell(row, col + 1);
            if (!up && !left)
                spriteBatch.Draw(textCorner[0], Vector2(x - width, y - width), _border_Color);
            if (!up && !right)
                spriteBatch.Draw(textCorner[1], Vector2(x + imageWidth, y - width), _border_Color);
            if (!down && !right)
                spriteBatch.Draw(textCorner[2], Vector2(x + imageWidth, y + imageHeight), _border_Color);
            if (!down && !left)
                spriteBatch.Draw(textCorner[3], Vector2(x - width, y + imageHeight), _border_Color);
        }

        /// <summary>A 5 px line outside each side of a cell that has no board beyond it.</summary>
        void DrawBorder(int row, int col)
        {
            if (!IsBoardCell(row, col))
                return;
            int width = 5, x = leftGap + col * imageWidth, y = upperGap + row * imageHeight;
            // Each side is tested alone. An isolated cell gets all four lines here and all four
            // squares from DrawCorner.
            if (!IsBoardCell(row - 1, col))
                spriteBatch.Draw(screenManager.blank, Rectangle(x, y - width, imageWidth, width), _border_Color);
            if (!IsBoardCell(row + 1, col))
                spriteBatch.Draw(screenManager.blank, Rectangle(x, y + imageHeight, imageWidth, width), _border_Color);
            if (!IsBoardCell(row, col - 1))
                spriteBatch.Draw(screenManager.blank, Rectangle(x - width, y, width, imageHeight), _border_Color);
            if (!IsBoardCell(row, col + 1))
                spriteBatch.Draw(screenManager.blank, Rectangle(x + imageWidth, y, width, imageHeight), _border_Color);
        }

        /// <summary>
        /// Fills borderMatrix_above from the board's shape: a cell with outer corners gets the
        /// inner corners that round them (two on one side make a side corner, four All_Corner),
        /// and a cell with none gets the "_Out" corners where the board turns inward at its
        /// diagonals.
        /// </summary>
        void SetAboveBorders()
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (!IsBoardCell(i, j))
                        continue;
                    bool up = IsBoardCell(i - 1, j), down = IsBoardCell(i + 1, j), left = IsBoardCell(i, j - 1), right = IsBoardCell(i, j + 1);
                    // Each flag marks an outer corner, where both sides meeting there are open.
                    // Two diagonal corners, or any three, need all four sides open, so only 0, 1,
                    // 2 on one side, or 4 corners can occur, and the checks below go from 4 down
                    // to 1.
                    bool lu = !up && !left, ru = !up && !right, rd = !down && !right, ld = !down && !left;
                    if (lu && ru && rd && ld)
                        borderMatrix_above[i, j] = "All_Corner";
                    else if (lu && ld)
                        borderMatrix_above[i, j] = "Left_Corner";
                    else if (ru && rd)
                        borderMatrix_above[i, j] = "Right_Corner";
                    else if (lu && ru)
                        borderMatrix_above[i, j] = "Up_Corner";
                    else if (ld && rd)
                        borderMatrix_above[i, j] = "Down_Corner";
                    else if (lu)
                        borderMatrix_above[i, j] = "Left_Up";
                    else if (ru)
                        borderMatrix_above[i, j] = "Right_Up";
                    else if (rd)
                        borderMatrix_above[i, j] = "Right_Down";
                    else if (ld)
                        borderMatrix_above[i, j] = "Left_Down";
                    else
                    {
                        // This is reached only when the cell has no outer corner. A flag means
                        // both neighbours at that corner are board but the diagonal cell is not,
                        // so the board turns inward there. Top and bottom pairs are checked first.
                        // A left pair such as clu and cld falls to the single clu case, and a cell
                        // matching nothing keeps its earlier value.
                        bool clu = up && left && !IsBoardCell(i - 1, j - 1), cru = up && right && !IsBoardCell(i - 1, j + 1);
                        bool crd = down && right && !IsBoardCell(i + 1, j + 1), cld = down && left && !IsBoardCell(i + 1, j - 1);
                        if (clu && cru)
                            borderMatrix_above[i, j] = "Up_Corner_Out";
                        else if (cld && crd)
                            borderMatrix_above[i, j] = "Down_Corner_Out";
                        else if (clu)
                            borderMatrix_above[i, j] = "Left_Up_Out";
                        else if (cru)
                            borderMatrix_above[i, j] = "Right_Up_Out";
                        else if (crd)
                            borderMatrix_above[i, j] = "Right_Down_Out";
                        else if (cld)
                            borderMatrix_above[i, j] = "Left_Down_Out";
                    }
                }
            }
        }
    }
}
