/*
 * Board-level piece logic for the game screen: drawing pieces, background patches and border
 * corners, working out how pieces fall into cleared cells, starting tweens, and applying power-up
 * effects and the end-of-level bonus. The board is the string grid _matrix, where "None" marks a
 * cell outside the board and "Blank" an empty cell, and in the fall logic a leading "F" or "M"
 * separates fixed pieces from movable ones. Rocket blasts queue cells in _listOfMatchedBlock
 * tagged with the rocket's number. Bomb blasts delete their cells at once and set
 * canSetMoveindexMatrix only when no rocket is in flight. SetMoveIndexMatrix then lists falling
 * and refilling cells in _list_of_new_created_blocks, and it calls ReArrangeMatrix only when that
 * list stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using SpriteReader;
using Spine;
using TweenAccesors;
using TweenEngine;
using Toy_Blast.Code_Files;
using Shared;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.BitmapFonts;

namespace Toy_Blast
{
    sealed partial class GamePlay : GameScreen
    {
        /// <summary>
        /// Draws one piece centred on _position, using the sprite name, atlas and scale looked up
        /// by matrixIndex; the sprite's own centre is the draw origin. A bomb_count other than -1
        /// switches to the "Timer_" variant of the sprite and draws the count on top of it; -1
        /// draws the plain sprite.
        /// </summary>
        private void GemsTypeDrawForNoMoreMatch(string matrixIndex, int row, int col, Vector2 _position, int bomb_count)
        {
            string img_name = _image_mapping_data[matrixIndex].image_name;
            int index = _image_mapping_data[matrixIndex].texture_index;
            float scaling = _image_mapping_data[matrixIndex].scale * scale_for_orientation;

            if (bomb_count != -1)
            {
                // Timer sprites come from the game atlas at a fixed 0.52 scale, not the scale in
                // the mapping data.
                img_name = "Timer_" + _image_mapping_data[matrixIndex].image_name;
                index = (int)TextureAtlases.GameSpriteSheet;
                spriteBatch.Draw(LevelPage.Instance._textures[index], _position, _sprites[img_name]._source, Color.White, _sprites[img_name].angle, _sprites[img_name].center, 0.52f * scale_for_orientation, SpriteEffects.None, 0);
                string count = bomb_count + "";
                // The last character of matrixIndex must be a digit, and it picks the text colour
                // counting from 1, so a key ending in "3" uses _timer_bomb_moves_color_actual[2].
                // Any other last character makes Convert.ToInt32 throw.
                int moves_Blast_Index = Convert.ToInt32(matrixIndex[matrixIndex.Length - 1] + "");
                // The text is drawn at 0.45 scale, centred on _position, then moved 2 pixels left
                // and 10 × scale_for_orientation down. Example with imageWidth 80, scale 1 and a
                // measured width of 20: (80 − 9) / 2 − 2 − 40 = −6.5, which is half the scaled
                // width (4.5) plus 2.
                spriteBatch.DrawString(Bitmap_Font, count, (_position) + new Vector2(((imageWidth - (0.45f * scale_for_orientation) * Bitmap_Font.MeasureString(count).Width) / 2) - 2 - imageWidth / 2, ((imageHeight - (0.45f * scale_for_orientation) * Bitmap_Font.MeasureString(count).Height) / 2) + 10 * scale_for_orientation - imageHeight / 2), _timer_bomb_moves_color_actual[moves_Blast_Index - 1], 0, new Vector2(0, 0), 0.45f * scale_for_orientation, SpriteEffects.None, 0);
            }
            else
            {
                // Crystal pieces are drawn with the tint that ColorUpdate returns for full white;
                // every other piece is drawn plain white.
                if (matrixIndex.Contains("Crystal"))
                {
                    img_name = _image_mapping_data[matrixIndex].image_name;
                    index = _image_mapping_data[matrixIndex].texture_index;
                    spriteBatch.Draw(LevelPage.Instance._textures[index], _position, _sprites[img_name]._source, ColorUpdate(255, 255, 255, 255), _sprites[img_name].angle, _sprites[img_name].center, scaling, SpriteEffects.None, 0);
                }
                else
                    spriteBatch.Draw(LevelPage.Instance._textures[index], _position, _sprites[img_name]._source, Color.White, _sprites[img_name].angle, _sprites[img_name].center, scaling, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Blank cells have nothing to draw; every other cell, "None" included, is passed to
        /// GemsTypeDraw.
        /// </summary>
        private void DrawGems(int i, int j)
        {
            if (_matrix[i, j] != "Blank")
            {
                GemsTypeDraw(i, j);
            }

        }

        /// <summary>
        /// Works out on a scratch copy of the board where every piece falls and which cells must be
        /// refilled, and records each as a NewBlock. temp_calculation_matrix simulates the drops
        /// without touching _matrix. In temp_move_index_matrix, -2 means unvisited, 0 means a blank
        /// held up by a fixed piece above it, and 10 + gap means a piece that falls gap rows.
        /// </summary>
        private void SetMoveIndexMatrix(GameTime gametime)
        {
            for (int m = rows - 1; m >= 0; m--)
            {
                for (int l = 0; l < cols; l++)
                {
                    temp_calculation_matrix[m, l] = _matrix[m, l];
                    // Every blank and every piece starts here as not yet handled.
                    temp_move_index_matrix[m, l] = -2;
                }
            }


            // Each pass moves at most one piece per column, so running it rows times lets a column
            // settle even when each drop opens a new gap above.
            for (int k = 0; k < rows; k++)
            {

                Boolean j = false;

                for (int l = 0; l < cols; l++)
                {
                    // Resets the per-column flag, so that this pass handles only the lowest
                    // unhandled blank of the column.
                    j = false;
                    // Find first blank
                    for (int i = rows - 1; i >= 0; i--)
                    {
                        if (temp_calculation_matrix[i, l] == "Blank" && temp_move_index_matrix[i, l] == -2)
                        {
                            // countGap counts this blank plus every Blank or None cell above it up
                            // to the next piece, which is exactly how far that piece falls.
                            // Example: a blank at row 5, with rows 4 and 3 Blank and a piece at
                            // row 2, gives countGap 3, and 2 + 3 = 5.
                            countGap = 1;
                            for (int n = i - 1; n >= 0; n--)
                            {
                                if (temp_calculation_matrix[n, l] == "Blank" || temp_calculation_matrix[n, l] == "None")
                                    countGap++;
                                else
                                {
                                    // A fixed piece blocks everything above it, so the blank is
                                    // marked 0 and is never picked again in later passes.
                                    if (temp_calculation_matrix[n, l][0].ToString() == "F")
                                    {
                                        temp_move_index_matrix[i, l] = 0;
                                        break;
                                    }
                                    // IsInNewElements returns true when the cell is already
                                    // listed. A piece that is not listed yet is added as a new
                                    // block dropping countGap rows, and its board cell is blanked
                                    // so it is drawn only by the drop animation.
                                    if (!IsInNewElements(n, l))
                                    {
                                        _list_of_new_created_blocks.Add(new NewBlock(n, l, countGap, true));
                                        _matrix[n, l] = "Blank";
                                    }
                                    // Stores the drop as 10 + gap: the added 10 marks the cell as
                                    // scheduled, and gap % 10 recovers the distance, so a gap of 3
                                    // is stored as 13.
                                    temp_move_index_matrix[n, l] = countGap + 10 * 1;
                                    

                                    break;
                                }
                            }

                            // This is set whether or not a piece was found above, so a column with
                            // nothing but empty cells above its lowest blank also ends its search
                            // here.
                            j = true;
                            break;                  // find first blank from bottom;
                        }
                        if (j == true)
                            break;
                    }

                }

                // Applies the scheduled drops to the scratch board. The cell a piece leaves
                // becomes Blank with -2 again, so the next pass can find it as the new gap.
                for (int i = rows - 1; i >= 0; i--)
                {
                    for (int l = 0; l < cols; l++)
                    {
                        if (temp_move_index_matrix[i, l] != 0 && temp_move_index_matrix[i, l] != -2)
                        {
                            // Only pieces whose name starts with "M" move, and only if the target
                            // cell is still Blank in the scratch board; any other piece keeps its
                            // mark.
                            if (temp_calculation_matrix[i, l][0].ToString() == "M" && temp_calculation_matrix[i + temp_move_index_matrix[i, l] % 10, l] == "Blank")
                            {
                                temp_calculation_matrix[i + temp_move_index_matrix[i, l] % 10, l] = temp_calculation_matrix[i, l];
                                temp_calculation_matrix[i, l] = "Blank";
                                temp_move_index_matrix[i, l] = -2;
                            }
                        }

                    }
                }
            }

            // Any cell still Blank after all passes has no piece left to fall into it. It is
            // listed for refilling with a gap of 1 and the flag false, unless a fixed piece
            // anywhere above it in _matrix closes the column or the cell is already listed.
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int l = 0; l < cols; l++)
                {
                    if (temp_calculation_matrix[i, l] == "Blank")
                    {
                        countGap = 1;
                        if (!isFixedAvailable_In_Col(i, l) && !IsInNewElements(i, l))
                        {
                                _list_of_new_created_blocks.Add(new NewBlock(i, l, countGap, false));
                        }

                    }
                }
            }
            // When nothing falls and nothing refills, the gap counters are zeroed, the board is
            // rearranged at once and the tween update is switched off.
            if (_list_of_new_created_blocks.Count == 0)
            {
                for (int i = 0; i < NewBlock._gap.Length; i++)
                    NewBlock._gap[i] = 0;
               
                ReArrangeMatrix(gametime);
                
                isUpdateTween = false;
            }

        }

        /// <summary>
        /// Matches on the final row and column of each listed block, so the callers that check it
        /// list a cell at most once.
        /// </summary>
        private bool IsInNewElements(int row, int col)
        {
            for (int i = 0; i < _list_of_new_created_blocks.Count; i++)
            {
                if (row == _list_of_new_created_blocks[i].final_row && col == _list_of_new_created_blocks[i].final_col)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks only at the rows above _row in the live _matrix, not the scratch board, and
        /// returns at the first name starting with "F". For row 0 there is nothing above, so the
        /// result is false.
        /// </summary>
        private bool isFixedAvailable_In_Col(int _row, int _col)
        {
            for (int j = _row - 1; j >= 0; j--)
            {
                if (_matrix[j, _col][0].ToString() == "F")
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Starts one position tween for _tweenObject towards pos on the screen manager's tween
        /// manager, and type picks the motion. 0 arcs through a random waypoint near current with a
        /// scale pulse, 2 is a delayed 0.5 easeInBack move, 3 a quick 0.1 move, and 4 a 1.5 move
        /// with a scale pulse and two full turns. Any other value makes the same move as 2 after
        /// snapping the scale to 0.2.
        /// </summary>
        public void UpdateTween(TweenTexture2D _tweenObject, Vector2 pos, Vector2 current, float delay, int type = 0)
        {
            if (type == 0)
            {
                // The position tween (duration 1) runs in parallel with a scale pulse of +0.5 and
                // back to _final_scale (0.5 each), so both end together. The waypoint shifts
                // current by a random X in [-SimpleGem, SimpleGem) and a random Y in [80, 110),
                // since Random.Next excludes its upper bound. The timeline waits delay × 0.05, so
                // delay 4 starts it after 0.2.
                Timeline.createSequence().
                                beginParallel().
                                    push(
                                        Tween.to(_tweenObject, (int)TweenType.Position, 1f).target(pos.X, pos.Y).waypoint(current.X + MainPage.ran.Next(-SimpleGem, SimpleGem), current.Y + MainPage.ran.Next(80, 110)).ease(TweenEquations.easeNone)
                                    ).
                                    beginSequence().
                                    push(Tween.to(_tweenObject, (int)TweenType.Scale, 0.5f).target(_tweenObject.getScaleX() + 0.5f, _tweenObject.getScaleY() + 0.5f).ease(TweenEquations.easeNone)).
                                    push(Tween.to(_tweenObject, (int)TweenType.Scale, 0.5f).target(_tweenObject._final_scale, _tweenObject._final_scale).ease(TweenEquations.easeNone)).
                                        end().
                                    end().Delay(delay * 0.05f).
                start(screenManager.tweenManager);
            }
            else if (type == 3)
            {

                // This is the only branch without a delay, so the delay argument is ignored here.
                Tween.to(_tweenObject, (int)TweenType.Position, 0.1f).target(pos.X, pos.Y).

                ease(TweenEquations.easeInBack).
                start(screenManager.tweenManager);
            }
            else if (type == 2)
            {
                // Here delay is used as given, unlike the scaled delays of types 0 and 4.
                Tween.to(_tweenObject, (int)TweenType.Position, 0.5f).target(pos.X, pos.Y).Delay(delay).
                    ease(TweenEquations.easeInBack).
                    start(screenManager.tweenManager);
            }
            else if (type == 4)
            {
                // The rotation target is absolute: 720 degrees, which is 4π radians or two full
                // turns from zero. The scale pulse (0.75 + 0.75) and the move (1.5) last as long
                // as the spin, and the start waits delay × 0.1.
                Timeline.createParallel().
                    beginParallel().
                    beginSequence().
                    push(Tween.to(_tweenObject, (int)TweenType.Scale, 0.75f).target(_tweenObject.getScaleX() + 0.5f, _tweenObject.getScaleY() + 0.5f).ease(TweenEquations.easeNone)).
                    push(Tween.to(_tweenObject, (int)TweenType.Scale, 0.75f).target(_tweenObject._final_scale, _tweenObject._final_scale).ease(TweenEquations.easeNone)).
                    end().
                    push(Tween.to(_tweenObject, (int)Texture2DAccessor.ROTATION, 1.5f).target(MathHelper.ToRadians(720)).ease(TweenEquations.easeNone)).
                    push(Tween.to(_tweenObject, (int)TweenType.Position, 1.5f).target(pos.X, pos.Y).
                        ease(TweenEquations.easeInBack)).
                    end().Delay(delay * 0.1f).
                    start(screenManager.tweenManager);
            }
            else
            {
                // Tween.set applies the 0.2 scale right away, before the delayed move begins.
                Tween.set(_tweenObject, (int)TweenType.Scale).target(0.2f, 0.2f).start(screenManager.tweenManager);
                Tween.to(_tweenObject, (int)TweenType.Position, 0.5f).target(pos.X, pos.Y).Delay(delay).
                    ease(TweenEquations.easeInBack).
                start(screenManager.tweenManager);


            }
        }

        /// <summary>
        /// Repaints parts of the full background over the board: the strip above the board, every
        /// None cell and the strip to its left. Each source rectangle is the destination shifted by
        /// gameBackgroundSource, so each patch lines up with the background behind it.
        /// </summary>
        private void DrawImage()
        {
            spriteBatch.Draw(gameBackground, Rectangle(0, 0, Device_Width, upperGap), Rectangle(gameBackgroundSource.X, gameBackgroundSource.Y, Device_Width, upperGap), Color.White);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j] == "None")
                    {
                        spriteBatch.Draw(gameBackground, Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, imageHeight), Rectangle(gameBackgroundSource.X + (leftGap) + j * imageWidth, gameBackgroundSource.Y + upperGap + i * imageHeight, imageWidth, imageHeight), Color.White);
                    }
                }
            }
            // The left margin is leftGap wide and as tall as all the rows together.
            spriteBatch.Draw(gameBackground, Rectangle(0, upperGap, leftGap, imageHeight * rows), Rectangle(gameBackgroundSource.X, gameBackgroundSource.Y + upperGap, leftGap, imageHeight * rows), Color.White);
        }

        /// <summary>
        /// Three separate passes over the whole board, so every corner is drawn before any border
        /// and every border before any overlay from borderMatrix_above.
        /// </summary>
        private void DrawSides()
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    DrawCorner(i, j);
                }
            }

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    DrawBorder(i, j);
                }
            }

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    DrawAboveBorder(i, j);
                }
            }
        }

        private void DrawAboveBorder(int i, int j)
        {
            // Thickness used to place the corner sprites: inner corners sit width pixels inside
            // the cell's right or bottom edge, and "_Out" ones sit outside the cell. Example with
            // leftGap 20, imageWidth 80 and j 2: Right_Up is at x = 20 + 3·80 − 5 = 255 and ends
            // on the edge at 260, where Right_Up_Out starts.
            int width = 5;
            // Single names draw one corner, and the compound names below draw two or four at the
            // same spots. A value that matches none of them, such as "None", draws nothing.
            if (borderMatrix_above[i, j] == "Left_Up")
                spriteBatch.Draw(textCorner[(int)Corner_Name.Left_Up], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);
            else if (borderMatrix_above[i, j] == "Left_Down")
                spriteBatch.Draw(textCorner[(int)Corner_Name.Left_Down], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - width), _border_Color);
            else if (borderMatrix_above[i, j] == "Right_Up")
                spriteBatch.Draw(textCorner[(int)Corner_Name.Right_Up], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + i * imageHeight), _border_Color);
            else if (borderMatrix_above[i, j] == "Right_Down")
                spriteBatch.Draw(textCorner[(int)Corner_Name.Right_Down], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + (i + 1) * imageHeight - width), _border_Color);
            else if (borderMatrix_above[i, j] == "Left_Up_Out")
                spriteBatch.Draw(textCorner[0], Vector2(leftGap + j * imageWidth - width, upperGap + i * imageHeight - width), _border_Color);
            else if (borderMatrix_above[i, j] == "Left_Down_Out")
                spriteBatch.Draw(textCorner[3], Vector2(leftGap + j * imageWidth - width, upperGap + (i + 1) * imageHeight), _border_Color);
            else if (borderMatrix_above[i, j] == "Right_Up_Out")
                spriteBatch.Draw(textCorner[1], Vector2(leftGap + (j + 1) * imageWidth, upperGap + i * imageHeight - width), _border_Color);
            else if (borderMatrix_above[i, j] == "Right_Down_Out")
                spriteBatch.Draw(textCorner[2], Vector2(leftGap + (j + 1) * imageWidth, upperGap + (i + 1) * imageHeight), _border_Color);
            else if (borderMatrix_above[i, j] == "Left_Corner")
            {
                spriteBatch.Draw(textCorner[(int)Corner_Name.Left_Up], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[(int)Corner_Name.Left_Down], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - width), _border_Color);
            }
            else if (borderMatrix_above[i, j] == "Right_Corner")
            {
                spriteBatch.Draw(textCorner[(int)Corner_Name.Right_Up], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[(int)Corner_Name.Right_Down], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + (i + 1) * imageHeight - width), _border_Color);
            }
            else if (borderMatrix_above[i, j] == "Up_Corner")
            {
                spriteBatch.Draw(textCorner[8], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[9], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + i * imageHeight), _border_Color);
            }
            else if (borderMatrix_above[i, j] == "Up_Corner_Out")
            {
                spriteBatch.Draw(textCorner[0], Vector2(leftGap + j * imageWidth - width, upperGap + i * imageHeight - width), _border_Color);
                spriteBatch.Draw(textCorner[1], Vector2(leftGap + (j + 1) * imageWidth, upperGap + i * imageHeight - width), _border_Color);
            }
            else if (borderMatrix_above[i, j] == "Down_Corner_Out")
            {
                spriteBatch.Draw(textCorner[3], Vector2(leftGap + j * imageWidth - width, upperGap + (i + 1) * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[2], Vector2(leftGap + (j + 1) * imageWidth, upperGap + (i + 1) * imageHeight), _border_Color);
            }
            else if (borderMatrix_above[i, j] == "Down_Corner")
            {
                spriteBatch.Draw(textCorner[(int)Corner_Name.Left_Down], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - width), _border_Color);
                spriteBatch.Draw(textCorner[(int)Corner_Name.Right_Down], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + (i + 1) * imageHeight - width), _border_Color);
            }
            else if (borderMatrix_above[i, j] == "All_Corner")
            {
                spriteBatch.Draw(textCorner[(int)Corner_Name.Left_Up], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[(int)Corner_Name.Right_Up], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[(int)Corner_Name.Right_Down], Vector2(leftGap + (j + 1) * imageWidth - width, upperGap + (i + 1) * imageHeight - width), _border_Color);
                spriteBatch.Draw(textCorner[(int)Corner_Name.Left_Down], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - width), _border_Color);
            }
        }

        /// <summary>
        /// borderMatrix starts as a copy of the cell names and every overlay cell starts as "None",
        /// so DrawAboveBorder draws nothing until a value is written into borderMatrix_above.
        /// </summary>
        private void InitializeBorderMatrix()
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    borderMatrix[i, j] = _matrix[i, j];
                    borderMatrix_above[i, j] = "None";
                }
            }
        }

        /// <summary>
        /// Queues every real piece of the column, the blast's own row included, unless it is
        /// already queued. The tag joins "Vertical_Blast" and the current bullet_number, which the
        /// caller has just raised, so each block names the rocket that queued it, for example
        /// "Vertical_Blast5".
        /// </summary>
        private void VerticalGemColumnDeletion(int col)
        {
            for (int i = 0; i < rows; i++)
            {
                if (_matrix[i, col] != "None" && _matrix[i, col] != "Blank")
                    if (!IsInMatchedBlocks(i, col))
                        _listOfMatchedBlock.Add(new Block(i, col, "Vertical_Blast" + bullet_number));
            }
        }

        public void VerticalGemColumnBlast(int row, int col, bool withBomb = false, bool is_show_rocket = true, bool _isCreateFog = true, int _rocket = 8, bool can_blank = true, bool is_check_for_collect = true)
        {
            // bullet_number is raised before the rocket and the tags are made, so both carry the
            // same number.
            bullet_number++;
            line_Bullets.Add(new Pet_Blast_Rescue.Script.Code_Files.Rocket("V", row, col, bullet_number, is_show_rocket, _isCreateFog, _rocket, can_blank, is_check_for_collect));

            VerticalGemColumnDeletion(col);

            int id = -1;
            // A bubble on the source cell is popped once. It counts towards the goal when
            // ResourcesToCollect says so, its animation plays, and its flag is cleared so a later
            // blast on the cell finds none.
            if (_Bubble_matrix[row, col])
            {
                if (ResourcesToCollect("Bubble", out id))
                {
                    Instance._listOfCollect.Add(new Collect(row, col, id, (int)TextureAtlases.GameSpriteSheet, "Bubble", _image_mapping_data["Bubble"].scale, 0));
                }
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true));
                _Bubble_matrix[row, col] = false;
            }

        }

        /// <summary>
        /// Row version of VerticalGemColumnBlast, with the same numbering and bubble handling, an
        /// "H" rocket and the whole row queued.
        /// </summary>
        public void HorizontalGemRowBlast(int row, int col, bool withBomb = false, bool isShowRocket = true, bool _isCreateFog = true, int _rocket_number = 8, bool can_blank = true, bool is_check_for_collect = true)
        {
            bullet_number++;
            line_Bullets.Add(new Pet_Blast_Rescue.Script.Code_Files.Rocket("H", row, col, bullet_number, isShowRocket, _isCreateFog, _rocket_number, can_blank, is_check_for_collect));

            HorizontalGemRowDeletion(row);


            int id = -1;
            if (_Bubble_matrix[row, col])
            {
                if (ResourcesToCollect("Bubble", out id))
                {
                    Instance._listOfCollect.Add(new Collect(row, col, id, (int)TextureAtlases.GameSpriteSheet, "Bubble", _image_mapping_data["Bubble"].scale, 0));
                }
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true));
                _Bubble_matrix[row, col] = false;
            }
        }

        /// <summary>
        /// Same rules as the column deletion, with tags made of "Horizontal_Blast" plus the rocket
        /// number.
        /// </summary>
        private void HorizontalGemRowDeletion(int row)
        {
            for (int i = 0; i < cols; i++)
            {
                if (_matrix[row, i] != "None" && _matrix[row, i] != "Blank")
                    if (!IsInMatchedBlocks(row, i))
                        _listOfMatchedBlock.Add(new Block(row, i, "Horizontal_Blast" + bullet_number));
            }
        }

        /// <summary>
        /// Does not blast here; it only queues a "Bomb" merge-power action for the cell, and at
        /// most one per cell.
        /// </summary>
        public void BombGemDeletion(int row, int col, bool canCheckForCollect)
        {
            if (!IsInMergedAction(row, col))
                _list_Of_Merge_Power.Add(new Merge_Power_Action(row, col, "Bomb", "", -1, canCheckForCollect));
        }

        /// <summary>
        /// Clears the 3×3 area around the cell at once instead of queueing it, skipping cells
        /// outside the board, None, Blank and any name containing "Move_Toy". The sound is one of
        /// "TNT0" to "TNT2", since Random.Next excludes 3.
        /// </summary>
        private void BombBlast(int row, int col, bool canCheckforCollect)
        {
            AudioManager.PlaySound("TNT" + MainPage.ran.Next(0, 3));
            _xml_animations.Add(new Xml_Animation(row, col, "cross", true));

            List<Block> toRemove = new List<Block>();
            // Bounds are checked for each cell, so a bomb at row 0, col 0 only touches (0,0),
            // (0,1), (1,0) and (1,1).
            for (int i = row - 1; i <= row + 1; i++)
            {
                for (int j = col - 1; j <= col + 1; j++)
                {
                    if (i >= 0 && i < rows && j >= 0 && j < cols && _matrix[i, j] != "None" && _matrix[i, j] != "Blank" && !_matrix[i, j].Contains("Move_Toy"))
                    {
                        // The bomb's own cell is blanked directly. It counts towards the goal only
                        // when canCheckforCollect is set and ResourcesToCollect agrees.
                        if (i == row && j == col)
                        {
                            if (canCheckforCollect)
                            {
                                int id = -1;
                                if (Instance.ResourcesToCollect("Move_Bomb_Blast", out id))
                                {
                                    Instance._listOfCollect.Add(new Collect(row, col, id, (int)TextureAtlases.ToyBlast, false, false));
                                }
                            }
                            _matrix[row, col] = "Blank";
                        }
                        else
                        {
                            // Cells already queued, for example by a rocket, are left to that
                            // entry.
                            if (!IsInMatchedBlocks(i, j))
                                toRemove.Add(new Block(i, j, "Bomb_Blast"));
                        }
                    }
                }
            }
            // Every entry here carries "Bomb_Blast", so each one is deleted with
            // DeleteBlockFromList and removed; i-- keeps the index on the entry that slid into
            // place.
            for (int i = 0; i < toRemove.Count; i++)
            {
                if (toRemove[i].attaching_object == "Bomb_Blast")
                {
                    toRemove[i].DeleteBlockFromList(toRemove[i].Row, toRemove[i].Col, false);
                    toRemove.RemoveAt(i);
                    i--;
                }
            }
            
            // The fall may start only when no rocket is still in flight.
            if (line_Bullets.Count == 0)
                canSetMoveindexMatrix = true;

            int bubble_id = -1;
            if (_Bubble_matrix[row, col])
            {
                if (ResourcesToCollect("Bubble", out bubble_id))
                {
                    Instance._listOfCollect.Add(new Collect(row, col, bubble_id, (int)TextureAtlases.GameSpriteSheet, "Bubble", _image_mapping_data["Bubble"].scale, 0));
                }
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true));
                _Bubble_matrix[row, col] = false;
            }
        }

        
        /// <summary>
        /// Clears a 5×5 area around the cell with the same skips as the small bomb; first marks
        /// where this blast's entries start in _listOfMatchedBlock.
        /// </summary>
        public void BigBombGemDeletion(int row, int col)
        {
            AudioManager.PlayEffect("TNTBig");
            _xml_animations.Add(new Xml_Animation(row, col, "big_bomb", true));
            int first = _listOfMatchedBlock.Count;
            for (int i = row - 2; i <= row + 2; i++)
            {
                for (int j = col - 2; j <= col + 2; j++)
                {
                    if (i >= 0 && i < rows && j >= 0 && j < cols && _matrix[i, j] != "None" && _matrix[i, j] != "Blank" && !_matrix[i, j].Contains("Move_Toy"))
                    {
                        if (!IsInMatchedBlocks(i, j))
                        {
                            _listOfMatchedBlock.Add(new Block(i, j, ""));
                        }

                    }
                }
            }

            // Only the cells that this blast added are cleared; cells queued by rockets, also by
            // those that it fires, stay for them.
            for (int i = first; i < _listOfMatchedBlock.Count && _listOfMatchedBlock[i].attaching_object == ""; i++)
            {
                // RemoveAt plus i-- keeps i at first, so the loop keeps deleting the entry at that
                // index until the list shrinks back or a tagged entry reaches it. Example: with 3
                // entries before and 10 added, the loop works on index 3 each time.
                _listOfMatchedBlock[i].DeleteBlockFromList(_listOfMatchedBlock[i].Row, _listOfMatchedBlock[i].Col, false);
                _listOfMatchedBlock.RemoveAt(i);
                i--;
            }
            if (line_Bullets.Count == 0)
                canSetMoveindexMatrix = true;
        }

        /// <summary>
        /// Queues a color blast that carries a change value as well as the color. A bubble on the
        /// cell is popped as in the rocket blasts.
        /// </summary>
        private void Color_TO_Change_Code(int rowIndex, int colIndex,string change, string color)
        {
            Instance.Initialize_Achievement(26);
            _list_of_color_blast.Add(new Color_Blast(rowIndex, colIndex, color, change));
            int id = -1;
            if (_Bubble_matrix[rowIndex, colIndex])
            {
                if (ResourcesToCollect("Bubble", out id))
                {
                    Instance._listOfCollect.Add(new Collect(rowIndex, colIndex, id, (int)TextureAtlases.GameSpriteSheet, "Bubble", _image_mapping_data["Bubble"].scale, 0));
                }
                _xml_animations.Add(new Xml_Animation(rowIndex, colIndex, "bubble", true));
                _Bubble_matrix[rowIndex, colIndex] = false;
            }
        }

        /// <summary>
        /// Same as Color_TO_Change_Code, but without the change value and without the achievement
        /// call.
        /// </summary>
        public void ColorBlastCode(int rowIndex, int colIndex, string color, bool canTypeChange = false, bool isRingToolUse = false)
        {
            _list_of_color_blast.Add(new Color_Blast(rowIndex, colIndex, color));
            int id = -1;
            if (_Bubble_matrix[rowIndex, colIndex])
            {
                if (ResourcesToCollect("Bubble", out id))
                {
                    Instance._listOfCollect.Add(new Collect(rowIndex, colIndex, id, (int)TextureAtlases.GameSpriteSheet, "Bubble", _image_mapping_data["Bubble"].scale, 0));
                }
                _xml_animations.Add(new Xml_Animation(rowIndex, colIndex, "bubble", true));
                _Bubble_matrix[rowIndex, colIndex] = false;
            }
        }

        /// <summary>
        /// Decides from the cell's name whether the hammer acts on it, by exact matches and by
        /// substrings, so any name containing "Fly" or "Cage" counts. When it acts, touch input is
        /// switched off and the hammer sound and Spine animation start at the cell centre;
        /// otherwise nothing plays.
        /// </summary>
        public void CheckForUseHammer(int _row, int _col)
        {
            string matrixIndex = _matrix[_row, _col];

          
            bool isRing = false;

            if (matrixIndex == "Fixed_Brick" || matrixIndex == "Move_Soap")
            {
                isRing = true;
            }

            else if (matrixIndex == "Fixed_Brick_Layer_One")
            { isRing = true; }
            else if (matrixIndex == "Fixed_Brick_Layer_Two")
            { isRing = true; }
            else if (matrixIndex == "Fixed_Brick_Layer_Three")
            { isRing = true; }
            else if (matrixIndex == "Fixed_Brick_Layer_Four")
            { isRing = true; }
            else if (matrixIndex == "Move_Easter_Egg"
                ||matrixIndex == "Fixed_Easter_Egg" ||
                matrixIndex == "Move_Cat_Close" || matrixIndex == "Move_Cat_Open" ||
                matrixIndex == "Fixed_Beach" ||
                matrixIndex == "Move_Ufo_One" || matrixIndex == "Move_Ufo_Two"
                )
                isRing = true;
            else if (matrixIndex == "Move_Pumpkin_One" || 
                matrixIndex == "Move_Pumpkin_Two" || 
                matrixIndex == "Move_Pumpkin_Three" || 
                matrixIndex == "Fixed_Pumpkin_One")
                isRing = true;
            else if (matrixIndex == "Fixed_Ice" || matrixIndex == "Fixed_Metal")
                isRing = true;
            else if (matrixIndex == "Move_Beach")
                isRing = true;
            else if(matrixIndex.Contains("Cage") || 
                matrixIndex.Contains("Move_Block") ||
                matrixIndex.Contains("Color_Blast") ||
                matrixIndex.Contains("Fixed_Toy") ||
                matrixIndex.Contains("Move_Jar") ||
                matrixIndex.Contains("Fly"))
                isRing = true;
            else if (matrixIndex.Contains("Fixed_Brick_Block"))
            {
                isRing = true;
            }
            else if (matrixIndex.Contains("Move_Hat"))
            {
                isRing = true;
            }
            else if (matrixIndex == "Fixed_Toaster" ||
                matrixIndex == "Fixed_Toaster1" ||
                matrixIndex == "Fixed_Toaster2" ||
                matrixIndex == "Fixed_Toaster3" ||
                matrixIndex == "Fixed_Toaster4" ||
                matrixIndex == "Fixed_Toaster5" ||
                matrixIndex == "Fixed_Toaster6" ||
                matrixIndex == "Move_Crab" ||
                matrixIndex == "Fixed_Crab" ||
                matrixIndex == "Move_Vertical_Blast" ||
                matrixIndex == "Move_Horizontal_Blast" ||
                matrixIndex == "Move_Bomb_Blast")
            {
                isRing = true;
            }
            else if (
                matrixIndex == "Fixed_Horizontal_Blast" ||
                matrixIndex == "Fixed_Vertical_Blast" ||
                matrixIndex == "Fixed_Bomb_Blast" ||
                matrixIndex == "Move_Chocolate_Egg"
                ) isRing = true;
            else
            { isRing = false; }

            if (isRing)
            {
                canDetectTouch = false;
                AudioManager.PlaySound("hammer");

                // Cell centre: with leftGap 20, imageWidth 80 and _col 2, x = 20 + 160 + 40 = 220.
                _listOfSpineAnimations.Add(new SpineAnimation(Vector2(leftGap + _col * imageWidth + (imageWidth / 2), upperGap + _row * imageHeight + (imageHeight / 2)), "hammer", "Hammer"));


            }

            // The cell is remembered even when the hammer did not act on it.
            previousRow = _row;
            previousCol = _col;
        }

        /// <summary>
        /// Turns leftover moves into bonus power-ups on random cells. Eligible cells are those
        /// CheckSimpleBlock accepts or whose name contains "Cry".
        /// </summary>
        private void MovesOrTimeBonusCode()
        {
            int number_of_chest = 0;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (CheckSimpleBlock(i, j) || _matrix[i, j].Contains("Cry"))
                        number_of_chest++;
                }
            }
            // Picks moves cells when there are more eligible cells than moves, and otherwise two
            // fewer than the eligible count. So 20 eligible and 5 moves give 5, 8 eligible and 10
            // moves give 6, and 2 or fewer eligible give none.
            if (number_of_chest > moves)
                CreateList(moves);
            else CreateList(number_of_chest - 2);


            // Start times go 1, 11, 21 and so on in list order.
            int timeTOMove = 1;
            for (int i = 0; i < bonusGemsList.Count; i++)
            {
                // Each bonus cell gets one of three power-ups with equal chance, since
                // Random.Next(0, 3) returns 0, 1 or 2.
                int selection = ran.Next(0, 3);
                string image_name = "";
                switch (selection)
                {
                    case 0: image_name = "Move_Horizontal_Blast"; break;
                    case 1: image_name = "Move_Vertical_Blast"; break;
                    case 2: image_name = "Move_Bomb_Blast"; break;
                }
                // Only the exact name "Fixed" is skipped, and the start time still advances for
                // it.
                if (_matrix[bonusGemsList[i].X, bonusGemsList[i].Y] != "Fixed")
                    _listOfJumping.Add(new JumpingMatrixObjects(bonusGemsList[i].X, bonusGemsList[i].Y, image_name, timeTOMove));
                timeTOMove += 10;
            }
            // Cleared so the next call starts from an empty list.
            bonusGemsList.Clear();
        }

        /// <summary>
        /// Draws random cells until moves distinct eligible cells are in bonusGemsList, with each
        /// draw, rejected or not, being one more recursive call. The count asked for is below the
        /// eligible total counted just before, so enough distinct cells exist for the draws to
        /// finish.
        /// </summary>
        private void CreateList(int moves)
        {
            if (moves > 0)
            {
                int randomRows = ran.Next(0, rows);
                int randomCol = ran.Next(0, cols);

                if (CheckSimpleBlock(randomRows, randomCol)|| _matrix[randomRows, randomCol].Contains("Cry"))
                {
                    if (!AlreadyInBonusList(randomRows, randomCol))
                    {
                        bonusGemsList.Add(new Point(randomRows, randomCol));
                        moves--;
                        CreateList(moves);
                    }
                    else CreateList(moves);
                }
                else CreateList(moves);
            }
        }

        /// <summary>
        /// Here Point X holds the row and Y the column.
        /// </summary>
        private bool AlreadyInBonusList(int row, int col)
        {
            for (int i = 0; i < bonusGemsList.Count; i++)
            {
                if (row == bonusGemsList[i].X && col == bonusGemsList[i].Y)
                    return true;
            }
            return false;
        }
    }
}
