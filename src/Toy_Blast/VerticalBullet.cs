/*
 * Moves one rocket or blast line in a straight line along a board row or column toward an end
 * point, leaving a trail of fading smoke, and clears matched blocks it passes over. Shooting is
 * the per-frame entry: it calls NewMovement to advance the position and age the smoke, then, while
 * the line is still moving, tests it against GamePlay.Instance._listOfMatchedBlock and deletes
 * each hit from the board and from that list. After arrival it waits until all smoke has faded
 * before raising remove_line_now. Draw renders the smoke and, if enabled, the rocket sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Toy_Blast
{
    class VerticalBullet : StaticThing
    {
        /// <summary>
        /// A GamePlay.ROW_COL value that fixes both the axis of movement and the rotation of the
        /// drawn rocket.
        /// </summary>
        public int direction;
        Vector2 fixedX;
        int bulletNumber;
        float rotation;
        /// <summary>
        /// Offset added to the drawn rocket position; only Left sets a non-zero value.
        /// </summary>
        float extra_x;
        float extra_y;
        float scale;
        public bool remove_line_now;

        /// <summary>
        /// When true, the rocket sprite is drawn, smoke is smaller and tighter, and a hit on the
        /// line's own cell triggers collection.
        /// </summary>
        bool _show_rocket;
        /// <summary>
        /// Each smoke puff stores its X and Y position, with its opacity in Z, starting at 1.
        /// </summary>
        List<Vector3> _smoke_positions = new List<Vector3>();
        float _smoke_scale;
        bool isCreateFog;
        int fogRange;
        int texture_index;
        public Vector2 current;
        public Vector2 final;
        public Vector2 diff;
        /// <summary>
        /// The cell used both to match blocks in the same row or column and as the cell
        /// CheckForCollect works on.
        /// </summary>
        public int rowIndex;
        public int colIndex;
        protected float speed;
        /// <summary>
        /// Set once current reaches final; from then on the line stops moving and stops testing for
        /// hits.
        /// </summary>
        public bool canDelete;
        /// <summary>
        /// When true, CheckForCollect writes Blank into the line's own cell of the board.
        /// </summary>
        bool can_blank;
        bool isCheckForCollect;

        public VerticalBullet(Vector2 inCurrent, Vector2 inFinal, int row, int col, float speed, int direction, int bullet_number,bool is_show_rocket,bool _create_fog,int rocket_index,bool _can_blank,bool _checkforcollect)
		{
			current = inCurrent;
            fixedX = inCurrent;
			final = inFinal;
			rowIndex = row;
			colIndex= col;
			// Each movement step covers 25 pixels.
			this.speed = 25;
			this.direction = direction;
            bulletNumber = bullet_number;
            scale = 0.45f;
            remove_line_now = false;
            _show_rocket = is_show_rocket;
            isCreateFog = _create_fog;
            can_blank = _can_blank;
            isCheckForCollect = _checkforcollect;
            // Up and Down rotate the sprite by 90 and -90 degrees, Right leaves it unrotated and
            // Left turns it by 180 degrees.
            if(direction == (int)GamePlay.ROW_COL.Up)
            {
                rotation = MathHelper.ToRadians(90);
                extra_x = 0;
                extra_y = 0;
            }
            else if (direction == (int)GamePlay.ROW_COL.Down)
            {
                rotation = MathHelper.ToRadians(-90);
                extra_x = 0;
                extra_y = 0;
            }
            else if (direction == (int)GamePlay.ROW_COL.Right)
            {
                rotation = MathHelper.ToRadians(0);
                extra_x = 0;
                extra_y = 0;
            }else if (direction == (int)GamePlay.ROW_COL.Left)
            {
                rotation = MathHelper.ToRadians(180);
                // The Left sprite is also drawn half a cell width to the right of current.
                extra_x = GamePlay.imageWidth / 2;
                extra_y = 0;
            }
            // With the rocket shown, puffs are drawn at 0.75 scale and spread 10 pixels across the
            // path; without it, at scale 2 with a spread of 25.
            if (is_show_rocket)
            {
                _smoke_scale = 0.75f;
                fogRange = 10;
            }
            else
            {
                _smoke_scale = 2;
                fogRange = 25;
            }
            texture_index = rocket_index;
            // Texture slot 15 is drawn at 0.75 instead of 0.45.
            if(rocket_index == 15)
            {
                scale = 0.75f;
            }

        }
        /// <summary>
        /// Advances current by one step along the line's axis and ages every smoke puff; it is
        /// called once per frame from Shooting.
        /// </summary>
        public void NewMovement()
        {
            Vector3 temp_v;
            if (!canDelete)
            {
                // diff is the unit vector toward final times speed, recomputed every step.
                diff = final - current;
                diff.Normalize();
                diff *= speed;

                if (direction == (int)GamePlay.ROW_COL.Right || direction == (int)GamePlay.ROW_COL.Left)
                {

                    // The line steps until the remaining distance is no more than one step, then
                    // snaps to final. For Right, from x 100 toward 160 with diff.X 25, x goes 100,
                    // 125, 150, then snaps to 160 and canDelete is set.
                    if (Math.Abs(final.X - current.X) > diff.X)
                    {
                        current.X += diff.X;
                    }
                    else
                    {
                        current.X = final.X;
                        canDelete = true;
                    }
                    if (isCreateFog)
                    {
                        // Every step that moves adds 10 puffs at full opacity. Each is offset -5
                        // to 24 pixels along the path and -fogRange to fogRange - 1 pixels across
                        // it.
                        for (int i = 0; i < 10; i++)
                        {
                            Vector3 temp = new Vector3(current.X, current.Y, 1);
                            temp.X += MainPage.ran.Next(30) - 5;
                            temp.Y += MainPage.ran.Next(-fogRange, fogRange);
                            _smoke_positions.Add(temp);
                        }
                    }
                }
                    

                else if (direction==(int)GamePlay.ROW_COL.Up || direction==(int)GamePlay.ROW_COL.Down)
                {
                   
                    if (Math.Abs(final.Y - current.Y) > diff.Y)
                    {
                        current.Y += diff.Y;
                    }
                    else
                    {
                        current.Y = final.Y;
                        canDelete = true;
                    }
                    if (isCreateFog)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            Vector3 temp = new Vector3(current.X, current.Y, 1);
                            temp.X += MainPage.ran.Next(-fogRange, fogRange);
                            temp.Y += MainPage.ran.Next(30) - 5;
                            _smoke_positions.Add(temp);
                        }
                    }
                }
            }
            // Fading runs even after arrival, and each puff loses 0.05 opacity per call, so a
            // trail lasts about 20 calls before the list empties.
            for (int i = 0; i < _smoke_positions.Count; i++)
            {
                if (_smoke_positions[i].Z - 0.05f > 0)
                {
                    temp_v = _smoke_positions[i];
                    temp_v.Z -= 0.05f;
                    _smoke_positions[i] = temp_v;
                }
                else
                {
                    _smoke_positions.RemoveAt(i);
                }
            }
        }


        /// <summary>
        /// Smoke is drawn first, so the rocket appears on top of it; each puff's opacity is its Z,
        /// centred on the texture's middle.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < _smoke_positions.Count; i++)
			{
                spriteBatch.Draw(GamePlay.Instance._assets[6], new Vector2(_smoke_positions[i].X, _smoke_positions[i].Y), null, Color.White * _smoke_positions[i].Z, 0f, new Vector2(GamePlay.Instance._assets[6].Width / 2, GamePlay.Instance._assets[6].Height / 2), _smoke_scale, SpriteEffects.None, 0);
			}
            if (_show_rocket)
            {
                spriteBatch.Draw(GamePlay.Instance._assets[texture_index], current + new Vector2(extra_x, extra_y), null, Color.White, rotation, new Vector2(GamePlay.Instance._assets[texture_index].Width / 2, GamePlay.Instance._assets[texture_index].Height / 2), scale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Per-frame update of the line: it moves it, then either waits for the smoke to clear
        /// after arrival or removes the matched blocks it touches.
        /// </summary>
        public void Shooting(GameTime gametime)
        {
        
            NewMovement();
            if (canDelete)
            {
                if (!remove_line_now)
                {
                    // remove_line_now becomes true only after arrival and once the last puff has
                    // faded, so the trail can finish even after the rocket stops.
                    if (_smoke_positions.Count ==0)
                    {
                        remove_line_now = true;
                    }
                }
            }
            else
            {
                // Each matched block's hit box is a 15-by-15 square whose top-left corner is the
                // centre of its cell, for example x = leftGap + 2 * imageWidth + imageWidth / 2
                // for column 2. The line's box is 15 by 15 from current.
                for (int i = 0; i < GamePlay.Instance._listOfMatchedBlock.Count; i++)
                {
                    Rectangle r2 = new Rectangle(GamePlay.leftGap + GamePlay.Instance._listOfMatchedBlock[i].Col * GamePlay.imageWidth + GamePlay.imageWidth / 2, GamePlay.upperGap + GamePlay.Instance._listOfMatchedBlock[i].Row * GamePlay.imageHeight + GamePlay.imageHeight / 2, 15, 15);
                    if (new Rectangle((int)current.X, (int)current.Y, 15, 15).Intersects(r2))
                    {
                        // Only blocks in the line's row or column are removed; a block that
                        // overlaps but lies in neither is left in the list.
                        if (rowIndex == GamePlay.Instance._listOfMatchedBlock[i].Row)
                        {
                            if (_show_rocket)
                            {
                                // Only a block at the line's own cell, with the rocket shown,
                                // triggers CheckForCollect and is deleted with true; every other
                                // hit is deleted with false.
                                if(colIndex == GamePlay.Instance._listOfMatchedBlock[i].Col)
                                {
                                    CheckForCollect();
                                    GamePlay.Instance._listOfMatchedBlock[i].DeleteBlockFromList(GamePlay.Instance._listOfMatchedBlock[i].Row, GamePlay.Instance._listOfMatchedBlock[i].Col,true);
                                    GamePlay.Instance._listOfMatchedBlock.RemoveAt(i);
                                    // Stepping back keeps the block that slid into slot i from
                                    // being skipped.
                                    i--;
                                }
                                else
                                {
                                    GamePlay.Instance._listOfMatchedBlock[i].DeleteBlockFromList(GamePlay.Instance._listOfMatchedBlock[i].Row, GamePlay.Instance._listOfMatchedBlock[i].Col, false);
                                    GamePlay.Instance._listOfMatchedBlock.RemoveAt(i);
                                    i--;
                                }
                            }
                            else
                            {
                                GamePlay.Instance._listOfMatchedBlock[i].DeleteBlockFromList(GamePlay.Instance._listOfMatchedBlock[i].Row, GamePlay.Instance._listOfMatchedBlock[i].Col, false);
                                GamePlay.Instance._listOfMatchedBlock.RemoveAt(i);
                                i--;
                            }
                        }
                        else if (colIndex == GamePlay.Instance._listOfMatchedBlock[i].Col)
                        {
                            if (_show_rocket)
                            {
                                if(rowIndex == GamePlay.Instance._listOfMatchedBlock[i].Row)
                                {
                                    CheckForCollect();
                                    GamePlay.Instance._listOfMatchedBlock[i].DeleteBlockFromList(GamePlay.Instance._listOfMatchedBlock[i].Row, GamePlay.Instance._listOfMatchedBlock[i].Col, true);
                                    GamePlay.Instance._listOfMatchedBlock.RemoveAt(i);
                                    i--;
                                }
                                else
                                {
                                    GamePlay.Instance._listOfMatchedBlock[i].DeleteBlockFromList(GamePlay.Instance._listOfMatchedBlock[i].Row, GamePlay.Instance._listOfMatchedBlock[i].Col, false);
                                    GamePlay.Instance._listOfMatchedBlock.RemoveAt(i);
                                    i--;
                                }
                            }
                            else
                            {
                                GamePlay.Instance._listOfMatchedBlock[i].DeleteBlockFromList(GamePlay.Instance._listOfMatchedBlock[i].Row, GamePlay.Instance._listOfMatchedBlock[i].Col, false);
                                GamePlay.Instance._listOfMatchedBlock.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles goal collection for the line's own cell. It counts an H_V_Blast goal when
        /// enabled, pops a bubble over a move block in that cell, and optionally blanks the cell.
        /// </summary>
        private void CheckForCollect()
        {
            int collect;
            // A Collect is queued only if the H_V_Blast check is enabled for this line and
            // ResourcesToCollect reports that resource as a goal.
            if (isCheckForCollect && GamePlay.Instance.ResourcesToCollect("H_V_Blast", out collect))
            {
                GamePlay.Instance._listOfCollect.Add(new Collect(rowIndex, colIndex, collect, 0f, false, false));
            }
            // Contains also matches Move_Block_Crystal keys, so crystal blocks under a bubble
            // count too.
            if (GamePlay.Instance._Bubble_matrix[rowIndex, colIndex] && GamePlay._matrix[rowIndex, colIndex].Contains("Move_Block"))
            {
                if(GamePlay.Instance.ResourcesToCollect("Bubble", out collect))
                {
                    GamePlay.Instance._listOfCollect.Add(new Collect(rowIndex, colIndex, collect, 0f, false, false));
                }
                GamePlay.Instance._xml_animations.Add(new Xml_Animation(rowIndex, colIndex, "bubble", true, false));
                // Clearing the flag keeps the same bubble from being collected or animated again.
                GamePlay.Instance._Bubble_matrix[rowIndex, colIndex] = false;
            }
            // Blanking comes last because the bubble test above reads this cell's string; blanked
            // first, it would no longer contain Move_Block.
            if (can_blank)
            {
                GamePlay._matrix[rowIndex, colIndex] = "Blank";
            }
        }
    }
}
