using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Toy_Blast.Code_Files;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// The board's rules: taps, groups and power pieces, the blasts in flight, the refill, and
    /// the end of the level.
    /// </summary>
    sealed partial class GamePlay
    {
        #region Update
        /// <summary>
        /// One frame: the answer of a closed buy screen, the animations and blasts in flight, the
        /// falling pieces, the refill once the board is quiet, the end of the level, then the taps.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            _frame_count++;
            // The buy screen was closed without buying.
            if (canGoFurther)
            {
                canGoFurther = false;
                ShowFailedSummary();
                return;
            }
            if (level_state == LevelState.OutOfMoves && moves > 0)
                level_state = LevelState.Playing;

            panda_game.Update(dt);
            panda_game.UpdateForPets();
            _video_ad.UpdatePosition(gameTime);
            for (int i = 0; i < _list_of_target.Count; i++)
                _list_of_target[i].Update();
            for (int i = 0; i < _list_of_tick.Count; i++)
                _list_of_tick[i].Update(i);
            for (int i = _listOfCollect.Count - 1; i >= 0; i--)
                _listOfCollect[i].Update(i);

            UpdateBlasts(gameTime);
            UpdateEffects(gameTime, dt);
            UpdateFalling(gameTime);
            if (canSetMoveindexMatrix && IsBoardQuiet())
            {
                canSetMoveindexMatrix = false;
                isUpdateTween = true;
                SetMoveIndexMatrix(gameTime);
            }
            UpdateShuffle();
            UpdateLevelEnd();
            HandleInput();
            base.Update(gameTime);
        }

        /// <summary>
        /// Rockets, queued bombs and combinations, colour blasts, the end-of-level bonus and the
        /// hammer. Each lets the board refill once it is done.
        /// </summary>
        void UpdateBlasts(GameTime gameTime)
        {
            for (int i = 0; i < line_Bullets.Count; i++)
            {
                line_Bullets[i].Update(gameTime);
                if (line_Bullets[i].is_finished)
                {
                    line_Bullets.RemoveAt(i);
                    i--;
                    if (line_Bullets.Count == 0)
                        canSetMoveindexMatrix = true;
                }
            }
            // An action is taken off the list before it runs, so a bomb it sets off can queue itself.
            for (int i = 0; i < _list_Of_Merge_Power.Count; i++)
            {
                Merge_Power_Action action = _list_Of_Merge_Power[i];
                if (!action.Update())
                    continue;
                _list_Of_Merge_Power.RemoveAt(i);
                i--;
                RunMergeAction(action);
                canSetMoveindexMatrix = true;
            }
            for (int i = 0; i < _list_of_color_blast.Count; i++)
            {
                _list_of_color_blast[i].Update();
                if (_list_of_color_blast[i].is_finished)
                {
                    _list_of_color_blast.RemoveAt(i);
                    i--;
                    canSetMoveindexMatrix = true;
                }
            }
            for (int i = 0; i < _listOfJumping.Count; i++)
            {
                _listOfJumping[i].Update();
                if (_listOfJumping[i].is_finished)
                {
                    _listOfJumping.RemoveAt(i);
                    i--;
                    if (_listOfJumping.Count == 0)
                        canSetMoveindexMatrix = true;
                }
            }
            // The hammer's hit lands on the cell it was aimed at once its animation has played.
            if (_hammer_animation != null && _hammer_animation.is_finished)
            {
                _hammer_animation = null;
                new Block(previousRow, previousCol, "").DeleteBlockFromList(previousRow, previousCol, false);
                canDetectTouch = true;
                canSetMoveindexMatrix = true;
            }
        }

        void UpdateEffects(GameTime gameTime, float dt)
        {
            for (int i = 0; i < _xml_animations.Count; i++)
            {
                _xml_animations[i].Update();
                if (_xml_animations[i].is_finished)
                {
                    _xml_animations.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < _listOfSpineAnimations.Count; i++)
            {
                _listOfSpineAnimations[i].UpdatePosition(gameTime);
                if (_listOfSpineAnimations[i].is_finished)
                {
                    _listOfSpineAnimations.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < _supernova_particle_effects.Count; i++)
            {
                _supernova_particle_effects[i].Update();
                if (_supernova_particle_effects[i].is_finished)
                {
                    _supernova_particle_effects.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < listOfProjectileStone.Count; i++)
            {
                listOfProjectileStone[i].Update();
                if (listOfProjectileStone[i].is_finished)
                {
                    listOfProjectileStone.RemoveAt(i);
                    i--;
                }
            }
            // A pet parks off-screen once it has run away and stays there until the level ends.
            for (int i = 0; i < _list_of_pets.Count; i++)
                _list_of_pets[i].Update(dt, i);
        }

        /// <summary>
        /// Moves the falling pieces. Once all have landed the refill step runs again, since pieces
        /// that stopped on a moving piece may fall further.
        /// </summary>
        void UpdateFalling(GameTime gameTime)
        {
            if (!isUpdateTween)
                return;
            bool landed = true;
            for (int i = 0; i < _list_of_new_created_blocks.Count; i++)
            {
                _list_of_new_created_blocks[i].Update();
                landed &= _list_of_new_created_blocks[i].is_landed;
            }
            if (landed)
            {
                _list_of_new_created_blocks.Clear();
                SetMoveIndexMatrix(gameTime);
            }
        }

        /// <summary>True when nothing on the board is moving, blasting or waiting to.</summary>
        bool IsBoardQuiet()
        {
            return line_Bullets.Count == 0 && _list_Of_Merge_Power.Count == 0 && _list_of_color_blast.Count == 0 && _listOfJumping.Count == 0
                && _list_of_new_created_blocks.Count == 0 && _shuffle_frame == 0 && _hammer_animation == null && !isUpdateTween;
        }
        #endregion

        #region Input
        void HandleInput()
        {
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType != GestureType.Tap)
                    continue;
                Vector2 position = screenManager._camera.ScreenToWorld(gesture.Position);
                if (level_state != LevelState.Playing || !canDetectTouch)
                    continue;
                if (screenManager.Is_Any_Vidoe_Ad_Available() && Microsoft.Xna.Framework.Vector2.Distance(position, _video_position) < 35)
                {
                    ScreenManager.free_coins = true;
                    screenManager.ShowRewardedVideo();
                    continue;
                }
                if (TapBooster(position))
                    continue;
                int row = (int)Math.Floor((position.Y - upperGap) / imageHeight);
                int col = (int)Math.Floor((position.X - leftGap) / imageWidth);
                if (row < 0 || row >= rows || col < 0 || col >= cols || !IsBoardQuiet() || canSetMoveindexMatrix)
                    continue;
                TapCell(row, col);
            }
        }

        /// <summary>
        /// A tap on the booster bar: a locked booster does nothing, an empty one opens the booster
        /// shop, the moves booster gives its moves at once, and the others are picked up (or put
        /// back) for the next tap on the board.
        /// </summary>
        bool TapBooster(Vector2 position)
        {
            for (int i = 0; i < _booster_position.Length; i++)
            {
                if (Microsoft.Xna.Framework.Vector2.Distance(position, _booster_position[i]) > 38)
                    continue;
                if (!is_power_active[i])
                    return true;
                AudioManager.PlaySound("click");
                if (MainPage._power_count[i] == 0)
                {
                    _selected_booster = -1;
                    PowerAddScreen.Instance._selected_power = i;
                    screenManager.setCurrentScreen(PowerAddScreen.Instance, true);
                }
                else if (i == 4)
                {
                    moves += 5;
                    UseBoosterCharge(4);
                }
                else
                    _selected_booster = _selected_booster == i ? -1 : i;
                return true;
            }
            return false;
        }

        void UseBoosterCharge(int index)
        {
            MainPage._power_count[index]--;
            MainPage.UpdateDatabaseInfo(index, MainPage._power_count[index], 2, MainPage.TotalCoins);
            _selected_booster = -1;
        }

        void TapCell(int row, int col)
        {
            string key = _matrix[row, col];
            if (_selected_booster != -1)
                UseBooster(row, col);
            else if (key.StartsWith("Move_Block"))
                BlastGroup(row, col);
            else if (IsPowerPiece(key))
            {
                SpendMove();
                FirePowerFromTap(row, col);
            }
        }

        /// <summary>
        /// The picked booster acts on the tapped cell without spending a move: the hammer breaks
        /// one piece once its animation has played, the rocket clears the row, the bomb the 3x3
        /// square, and the colour blast every cube of the tapped colour. A cell the booster cannot
        /// act on keeps the booster picked.
        /// </summary>
        void UseBooster(int row, int col)
        {
            string key = _matrix[row, col];
            switch (_selected_booster)
            {
                case 0:
                    CheckForUseHammer(row, col);
                    if (canDetectTouch)
                        return;
                    _hammer_animation = _listOfSpineAnimations[_listOfSpineAnimations.Count - 1];
                    break;
                case 1:
                    if (key == "None" || key == "Blank")
                        return;
                    HorizontalGemRowBlast(row, col, false, true, true, 8, false, false);
                    break;
                case 2:
                    if (key == "None" || key == "Blank")
                        return;
                    new Block(row, col, "").DeleteBlockFromList(row, col, false);
                    BombGemDeletion(row, col, false);
                    break;
                case 3:
                    if (!key.StartsWith("Move_Block"))
                        return;
                    ColorBlastCode(row, col, BlockColor(key) + "", false, true);
                    break;
            }
            UseBoosterCharge(_selected_booster);
        }
        #endregion

        #region Groups and power pieces
        /// <summary>
        /// A move: timer cubes count down with it.
        /// </summary>
        void SpendMove()
        {
            moves--;
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    if (_timer_matrix[i, j] > 0)
                        _timer_matrix[i, j]--;
        }

        /// <summary>The colour digit of a cube or crystal cube, or 0 for any other key.</summary>
        static int BlockColor(string key)
        {
            return key.StartsWith("Move_Block") ? key[key.Length - 1] - '0' : 0;
        }

        /// <summary>The colour digit of a colour blast piece.</summary>
        static int BlastColor(string key)
        {
            return key[key.Length - 1] - '0';
        }

        public static bool IsPowerPiece(string key)
        {
            return key == "Move_Vertical_Blast" || key == "Move_Horizontal_Blast" || key == "Move_Bomb_Blast" || key.StartsWith("Move_Color_Blast");
        }

        /// <summary>1 for a rocket, 2 for a bomb, 3 for a colour blast.</summary>
        static int PowerKind(string key)
        {
            return key == "Move_Bomb_Blast" ? 2 : key.StartsWith("Move_Color_Blast") ? 3 : 1;
        }

        /// <summary>The cubes of one colour joined to (row, col) through their sides.</summary>
        List<Point> FindGroup(int row, int col)
        {
            int color = BlockColor(_matrix[row, col]);
            List<Point> group = new List<Point> { new Point(row, col) };
            bool[,] seen = new bool[rows, cols];
            seen[row, col] = true;
            for (int k = 0; k < group.Count; k++)
            {
                foreach (Point p in Neighbours(group[k].X, group[k].Y))
                {
                    if (!seen[p.X, p.Y] && BlockColor(_matrix[p.X, p.Y]) == color)
                    {
                        seen[p.X, p.Y] = true;
                        group.Add(p);
                    }
                }
            }
            return group;
        }

        IEnumerable<Point> Neighbours(int row, int col)
        {
            if (row > 0) yield return new Point(row - 1, col);
            if (row < rows - 1) yield return new Point(row + 1, col);
            if (col > 0) yield return new Point(row, col - 1);
            if (col < cols - 1) yield return new Point(row, col + 1);
        }

        /// <summary>
        /// A group of two or more cubes blasts and spends a move. It breaks the bricks beside it and
        /// knocks one piece off each bowling board beside it (pins only of its colour). A group of
        /// 5 or 6 leaves a rocket on the tapped cell, 7 or 8 a bomb, 9 or more a colour blast of
        /// its colour.
        /// </summary>
        void BlastGroup(int row, int col)
        {
            List<Point> group = FindGroup(row, col);
            if (group.Count < 2)
                return;
            SpendMove();
            int color = BlockColor(_matrix[row, col]);
            List<Bowling_Board> boards = new List<Bowling_Board>();
            foreach (Point cell in group)
            {
                foreach (Point p in Neighbours(cell.X, cell.Y))
                {
                    if (_matrix[p.X, p.Y] == "Fixed_Brick")
                        new Block(p.X, p.Y, "").DeleteBlockFromList(p.X, p.Y, false);
                    else if (_matrix[p.X, p.Y] == "Fixed_Board" && !boards.Contains(_board_matrix[p.X, p.Y]))
                    {
                        boards.Add(_board_matrix[p.X, p.Y]);
                        HitBoard(p.X, p.Y, color + "");
                    }
                }
            }
            foreach (Point cell in group)
                new Block(cell.X, cell.Y, "").DeleteBlockFromList(cell.X, cell.Y, false);
            levelScore += group.Count * group.Count;

            string power = null;
            if (group.Count >= 9)
                power = "Move_Color_Blast" + color;
            else if (group.Count >= 7)
                power = "Move_Bomb_Blast";
            else if (group.Count >= 5)
                power = ran.Next(2) == 0 ? "Move_Vertical_Blast" : "Move_Horizontal_Blast";
            if (power != null)
                _matrix[row, col] = power;
            canSetMoveindexMatrix = true;
        }

        /// <summary>
        /// A tapped power piece fires alone, or merges with the power pieces beside it: two colour
        /// blasts clear every cube, a colour blast turns the cubes of its colour into the other
        /// piece, two bombs make a 5x5 blast, a bomb and a rocket three rows and three columns,
        /// and two rockets a row and a column. Merged pieces count toward their goals.
        /// </summary>
        void FirePowerFromTap(int row, int col)
        {
            string key = _matrix[row, col];
            List<Point> mates = new List<Point>();
            foreach (Point p in Neighbours(row, col))
                if (IsPowerPiece(_matrix[p.X, p.Y]))
                    mates.Add(p);
            if (mates.Count == 0)
            {
                if (key == "Move_Vertical_Blast")
                    VerticalGemColumnBlast(row, col);
                else if (key == "Move_Horizontal_Blast")
                    HorizontalGemRowBlast(row, col);
                else if (key == "Move_Bomb_Blast")
                    BombGemDeletion(row, col, true);
                else
                    ColorBlastCode(row, col, BlastColor(key) + "");
                return;
            }

            mates.Insert(0, new Point(row, col));
            int first = 0, second = 0, color = -1;
            foreach (Point p in mates)
            {
                string mate = _matrix[p.X, p.Y];
                int kind = PowerKind(mate);
                if (kind == 3 && color == -1)
                    color = BlastColor(mate);
                if (kind > first)
                {
                    second = first;
                    first = kind;
                }
                else if (kind > second)
                    second = kind;
                CollectItem(kind == 1 ? "H_V_Blast" : kind == 2 ? "Move_Bomb_Blast" : "Collect_Color_Blast", p.X, p.Y);
                PopBubble(p.X, p.Y);
                _matrix[p.X, p.Y] = "Blank";
            }
            string type, change = "";
            if (first == 3 && second == 3)
                type = "Color_All";
            else if (first == 3)
            {
                type = "Color_Change";
                change = second == 2 ? "Move_Bomb_Blast" : ran.Next(2) == 0 ? "Move_Vertical_Blast" : "Move_Horizontal_Blast";
            }
            else if (first == 2 && second == 2)
                type = "Big_Bomb";
            else if (first == 2)
                type = "Big_Rocket";
            else
                type = "Cross";
            _list_Of_Merge_Power.Add(new Merge_Power_Action(row, col, type, change, color, true));
        }

        void RunMergeAction(Merge_Power_Action action)
        {
            int row = action.row, col = action.col;
            switch (action.type)
            {
                case "Bomb":
                    BombBlast(row, col, action.canCheckForCollect);
                    break;
                case "Big_Bomb":
                    BigBombGemDeletion(row, col);
                    break;
                case "Cross":
                    VerticalGemColumnBlast(row, col);
                    HorizontalGemRowBlast(row, col);
                    break;
                case "Big_Rocket":
                    // The middle lines fly the large rocket; the lines either side are sweeps that
                    // show only as smoke.
                    for (int d = -1; d <= 1; d++)
                    {
                        if (col + d >= 0 && col + d < cols)
                            VerticalGemColumnBlast(row, col + d, true, d == 0, true, 15);
                        if (row + d >= 0 && row + d < rows)
                            HorizontalGemRowBlast(row + d, col, true, d == 0, true, 15);
                    }
                    break;
                case "Color_Change":
                    Color_TO_Change_Code(row, col, action.change, action.color + "");
                    break;
                case "Color_All":
                    ColorBlastCode(row, col, "0");
                    break;
            }
        }

        /// <summary>
        /// A power piece hit by a blast, or fired at the end of the level, goes off. A rocket is
        /// counted and cleared first, so no later blast can fire it again.
        /// </summary>
        public void FireHitPower(int row, int col)
        {
            string key = _matrix[row, col];
            if (key == "Move_Vertical_Blast" || key == "Move_Horizontal_Blast")
            {
                CollectItem("H_V_Blast", row, col);
                _matrix[row, col] = "Blank";
                if (key == "Move_Vertical_Blast")
                    VerticalGemColumnBlast(row, col);
                else
                    HorizontalGemRowBlast(row, col);
            }
            else if (key == "Move_Bomb_Blast")
                BombGemDeletion(row, col, true);
            else
                ColorBlastCode(row, col, BlastColor(key) + "");
        }

        /// <summary>
        /// The item flies to its goal when the level has one for it; otherwise it bursts where it
        /// was.
        /// </summary>
        public void CollectItem(string index, int row, int col)
        {
            int id;
            if (ResourcesToCollect(index, out id))
                _listOfCollect.Add(new Collect(row, col, id, 0f, false, false));
            else if (_image_mapping_data.ContainsKey(index))
                _supernova_particle_effects.Add(new SuperNova_Particle_Effect(index, row, col));
        }

        /// <summary>A bubble over the cell pops once and counts toward the bubble goal.</summary>
        public void PopBubble(int row, int col)
        {
            if (!_Bubble_matrix[row, col])
                return;
            int id;
            if (ResourcesToCollect("Bubble", out id))
                _listOfCollect.Add(new Collect(row, col, id, (int)TextureAtlases.GameSpriteSheet, "Bubble", _image_mapping_data["Bubble"].scale, 0));
            _xml_animations.Add(new Xml_Animation(row, col, "bubble", true));
            _Bubble_matrix[row, col] = false;
            levelScore += 10;
        }

        /// <summary>
        /// Knocks one piece off the bowling board on the cell; a pin board loses a pin only to its
        /// own colour or to a power ("" ). An emptied board leaves the board.
        /// </summary>
        public void HitBoard(int row, int col, string color)
        {
            Bowling_Board board = _board_matrix[row, col];
            if (board.CheckForAdjacent(row, col, color))
            {
                _list_of_boards.Remove(board);
                for (int i = 0; i < rows; i++)
                    for (int j = 0; j < cols; j++)
                        if (_board_matrix[i, j] == board)
                            _board_matrix[i, j] = null;
            }
            levelScore += 10;
        }

        /// <summary>
        /// True when the level has a goal with this key, with its place in the goal list. The
        /// goal counts the item only while it still needs one; Collect sees to that.
        /// </summary>
        public bool ResourcesToCollect(string key, out int targetIndex)
        {
            for (int i = 0; i < _list_of_target.Count; i++)
            {
                if (_list_of_target[i].Index == key)
                {
                    targetIndex = i;
                    return true;
                }
            }
            targetIndex = -1;
            return false;
        }

        /// <summary>True when the cell is already marked in _listOfMatchedBlock.</summary>
        bool IsInMatchedBlocks(int row, int col)
        {
            for (int i = 0; i < _listOfMatchedBlock.Count; i++)
            {
                if (_listOfMatchedBlock[i].Row == row && _listOfMatchedBlock[i].Col == col)
                    return true;
            }
            return false;
        }

        /// <summary>True when a blast is already queued on the cell.</summary>
        bool IsInMergedAction(int row, int col)
        {
            for (int i = 0; i < _list_Of_Merge_Power.Count; i++)
            {
                if (_list_Of_Merge_Power[i].row == row && _list_Of_Merge_Power[i].col == col)
                    return true;
            }
            return false;
        }

        /// <summary>Plain cubes, the pieces the end-of-level bonus may turn into power pieces.</summary>
        bool CheckSimpleBlock(int row, int col)
        {
            return _matrix[row, col].StartsWith("Move_Block") && !_matrix[row, col].Contains("Cry") && _timer_matrix[row, col] == -1;
        }

        /// <summary>
        /// Achievements belong to the phone's game service, which this game does not reach; the
        /// id is noted nowhere.
        /// </summary>
        void Initialize_Achievement(int id)
        {
        }
        #endregion

        #region Settling and the end of the level
        /// <summary>
        /// Runs when the board has settled. Toys on the bottom row are rescued (and the board
        /// refills). While playing, met goals start the end-of-level bonus, a run-out timer loses
        /// the level, no moves offer more, and a board with no group left is rearranged. During
        /// the bonus every power piece left fires, until none is left and the level is won.
        /// </summary>
        void ReArrangeMatrix(GameTime gameTime)
        {
            if (RescueToys())
            {
                canSetMoveindexMatrix = true;
                return;
            }
            if (level_state == LevelState.Playing)
            {
                if (_list_of_target.TrueForAll(t => t.Target_count == 0))
                {
                    level_state = LevelState.Bonus;
                    _selected_booster = -1;
                    panda_game.SetAnimation("shengli", 1, false);
                    if (moves > 0)
                        MovesOrTimeBonusCode();
                    canSetMoveindexMatrix = true;
                }
                else if (TimerRunOut())
                {
                    level_state = LevelState.Failed;
                    _end_delay = 30;
                }
                else if (moves <= 0)
                    OutOfMoves();
                else if (!HasMatch())
                    StartShuffle();
            }
            else if (level_state == LevelState.Bonus)
            {
                if (!FireAllPowers())
                {
                    level_state = LevelState.Won;
                    _end_delay = 30;
                }
            }
        }

        /// <summary>A toy with nothing but holes below it runs off as a pet and counts toward its goal.</summary>
        bool RescueToys()
        {
            bool rescued = false;
            for (int j = 0; j < cols; j++)
            {
                int i = rows - 1;
                while (i > 0 && _matrix[i, j] == "None")
                    i--;
                string key = _matrix[i, j];
                if (key.StartsWith("Move_Toy"))
                {
                    CollectItem(key, i, j);
                    Vector2 centre = CellCentre(i, j);
                    _list_of_pets.Add(new PetRun(_toy_pets[Array.IndexOf(_toy_names, key.Substring("Move_Toy_".Length))], centre.X, centre.Y + imageHeight / 2));
                    _matrix[i, j] = "Blank";
                    levelScore += 100;
                    rescued = true;
                }
            }
            return rescued;
        }

        bool TimerRunOut()
        {
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    if (_timer_matrix[i, j] == 0)
                        return true;
            return false;
        }

        /// <summary>True while a power piece or two touching cubes of one colour are on the board.</summary>
        bool HasMatch()
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    int color = BlockColor(_matrix[i, j]);
                    if (IsPowerPiece(_matrix[i, j]))
                        return true;
                    if (color != 0 && ((i + 1 < rows && BlockColor(_matrix[i + 1, j]) == color) || (j + 1 < cols && BlockColor(_matrix[i, j + 1]) == color)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>Fires every power piece on the board; false when there was none.</summary>
        bool FireAllPowers()
        {
            bool fired = false;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (IsPowerPiece(_matrix[i, j]))
                    {
                        FireHitPower(i, j);
                        fired = true;
                    }
                }
            }
            return fired;
        }

        /// <summary>
        /// The cubes swap places, trying up to 20 orders for one that leaves a group, and glide to
        /// their new cells over 20 frames, drawn by GemsTypeDrawForNoMoreMatch.
        /// </summary>
        void StartShuffle()
        {
            List<Point> cells = new List<Point>();
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    if (_matrix[i, j].StartsWith("Move_Block"))
                        cells.Add(new Point(i, j));
            if (cells.Count < 2)
                return;
            string[] keys = new string[cells.Count];
            int[] timers = new int[cells.Count];
            int[] order = new int[cells.Count];
            for (int k = 0; k < cells.Count; k++)
            {
                keys[k] = _matrix[cells[k].X, cells[k].Y];
                timers[k] = _timer_matrix[cells[k].X, cells[k].Y];
                order[k] = k;
            }
            for (int attempt = 0; attempt < 20; attempt++)
            {
                for (int k = order.Length - 1; k > 0; k--)
                {
                    int swap = ran.Next(k + 1);
                    int t = order[k];
                    order[k] = order[swap];
                    order[swap] = t;
                }
                for (int k = 0; k < cells.Count; k++)
                    _matrix[cells[k].X, cells[k].Y] = keys[order[k]];
                if (HasMatch())
                    break;
            }
            _shuffle_from.Clear();
            _shuffle_to.Clear();
            _shuffle_keys.Clear();
            _shuffle_timers.Clear();
            for (int k = 0; k < cells.Count; k++)
            {
                _shuffle_from.Add(cells[order[k]]);
                _shuffle_to.Add(cells[k]);
                _shuffle_keys.Add(keys[order[k]]);
                _shuffle_timers.Add(timers[order[k]]);
                _matrix[cells[k].X, cells[k].Y] = "Blank";
            }
            _shuffle_frame = 1;
        }

        void UpdateShuffle()
        {
            if (_shuffle_frame == 0)
                return;
            if (++_shuffle_frame > 20)
            {
                for (int k = 0; k < _shuffle_to.Count; k++)
                {
                    _matrix[_shuffle_to[k].X, _shuffle_to[k].Y] = _shuffle_keys[k];
                    _timer_matrix[_shuffle_to[k].X, _shuffle_to[k].Y] = _shuffle_timers[k];
                }
                _shuffle_frame = 0;
            }
        }

        /// <summary>
        /// Moves have run out: the buy screen is offered, and the second time in a level, when a
        /// video can be shown, the rewarded-video offer instead. Touch stays off until moves come.
        /// </summary>
        void OutOfMoves()
        {
            level_state = LevelState.OutOfMoves;
            is_user_rewarded = false;
            canDetectTouch = false;
            _selected_booster = -1;
            _moves_outs++;
            if (_moves_outs > 1 && screenManager.Is_Any_Vidoe_Ad_Available())
                screenManager.setCurrentScreen(RewardVideoPopUp.Instance, true);
            else
                screenManager.setCurrentScreen(BuyScreen.Instance, true);
        }

        /// <summary>The video was watched: five moves, as bought on the buy screen, and back to the board.</summary>
        public void RewardUserMoves()
        {
            is_user_rewarded = true;
            moves = 5;
            canDetectTouch = true;
            panda_game.Initialize();
            screenManager.swapScreen();
        }

        /// <summary>The offer of more moves was declined: back to the board and the failed summary.</summary>
        public void UserClosedVideoWithoutReward()
        {
            screenManager.swapScreen();
            ShowFailedSummary();
        }

        /// <summary>A won or lost level shows its summary once the last goal items have landed.</summary>
        void UpdateLevelEnd()
        {
            if ((level_state != LevelState.Won && level_state != LevelState.Failed) || _listOfCollect.Count > 0)
                return;
            if (--_end_delay > 0)
                return;
            if (level_state == LevelState.Won)
                ShowWinSummary();
            else
                ShowFailedSummary();
        }

        void ShowFailedSummary()
        {
            level_state = LevelState.Failed;
            _end_delay = int.MaxValue;
            GameSummary.isLevelComplete = false;
            isGameSummaryPage = true;
            screenManager.setCurrentScreen(GameSummary.Instance, true);
        }

        /// <summary>
        /// The stars come from the level's scores, and five coins per star are added. The summary
        /// is shown before this run is stored, since it reads the best score so far from the
        /// database; then the run is stored, the next level opens when this was the newest one,
        /// and the progress goes to the cloud save.
        /// </summary>
        void ShowWinSummary()
        {
            _end_delay = int.MaxValue;
            starCount = 1;
            if (levelScore >= _star_scores[0])
                starCount++;
            if (levelScore >= _star_scores[1])
                starCount++;
            levelStar = starCount;
            GameSummary.isLevelComplete = true;
            GameSummary.coin_given = 5 * starCount;
            MainPage.TotalCoins += GameSummary.coin_given;
            isGameSummaryPage = true;
            screenManager.setCurrentScreen(GameSummary.Instance, true);

            MainPage.storeCoinForLevel();
            if (levelNumber == MainPage.LevelNumber)
            {
                MainPage.LevelNumber++;
                MainPage.storeLevelAndTotalScore(1);
            }
            Activity1._instance.myfacebookvar.UpdateUserData();
        }
        #endregion
    }
}
