/*
 * Models a two-by-two obstacle on the match grid that is either a cake plate or a coloured pin
 * board, chosen by whether the constructor receives an empty colour string. The constructor
 * records the four covered cells and fills _listOfPins with piece positions in screen space. Draw
 * renders the board and one sprite per remaining entry, both offset by shake tweens.
 * CheckForAdjacent is the hit path: it removes the last entry when the plate is hit or the pin
 * colour matches, spawns a Collect or an effect on GamePlay, and restarts the shakes. Once the
 * list is empty it writes "Blank" into GamePlay._matrix for all four cells and returns true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Toy_Blast.Code_Files;


namespace Toy_Blast
{
    class Bowling_Board : StaticThing
    {
        #region Variables
        /// <summary>
        /// Centre of the 2x2 block, which is the shared corner of the four cells, one cell width
        /// and height past the top-left cell's origin. For row 2, col 3 it is (leftGap +
        /// 4*imageWidth, upperGap + 3*imageHeight).
        /// </summary>
        Vector2 position;
        /// <summary>
        /// Empty for the cake plate, otherwise a 1-based colour number as text. In pin mode
        /// Convert.ToInt32 parses it to index _blocks_color and the final effect, so it must be
        /// numeric there.
        /// </summary>
        string _pin_color;
        string image_pin,  _board_image;
        int cake_layer_count;
        float board_scale;
        /// <summary>
        /// The four covered cells, top-left first; X holds the row and Y the column, not screen x
        /// and y. CheckForAdjacent matches hits against these and blanks them when the board is
        /// cleared.
        /// </summary>
        Point[] _listOfPoint = new Point[4];
        /// <summary>
        /// Screen positions of the remaining pieces: 8 cake pieces or 10 pins. Removal always takes
        /// the last entry, so pieces disappear in reverse order of addition.
        /// </summary>
        List<Vector2> _listOfPins = new List<Vector2>();
        /// <summary>
        /// _tween shakes the board and _tween_pin shakes the pieces; each Location is added to the
        /// draw positions and tweened back to zero after a hit.
        /// </summary>
        TweenAccesors.TweenObject _tween = new TweenAccesors.TweenObject();
        TweenAccesors.TweenObject _tween_pin = new TweenAccesors.TweenObject();


        #endregion

        #region Constructor
        public Bowling_Board( int _row, int _col, string _color = "")
        {
            _pin_color = _color;
            _listOfPoint[0] = new Point(_row, _col);
            _listOfPoint[1] = new Point(_row, _col + 1);
            _listOfPoint[2] = new Point(_row + 1, _col);
            _listOfPoint[3] = new Point(_row + 1, _col + 1);

            // An empty colour selects the cake plate, whose board sprite is brownie_plate_0.
            // Position is set here because only AddPins sets it for the pin board.
            if (_color == "")
            {
                position = new Vector2(GamePlay.leftGap + (_col + 1) * GamePlay.imageWidth,
                    GamePlay.upperGap + (_row + 1) * GamePlay.imageHeight);
                cake_layer_count = 0;
                _board_image = "brownie_plate_" + cake_layer_count;
                Add_Cake( _row, _col);
                board_scale = 0.5f;
            }
            else
            {
                board_scale = 0.67f;
                // Colour text "3" gives index 2 into _blocks_color; the pin sprite comes from the
                // mapping entry keyed by "Bowling_Pin" plus the same text.
                _board_image = "Board_" +GamePlay.Instance._blocks_color[Convert.ToInt32(_color) - 1];
                AddPins(_row, _col);
                image_pin = GamePlay.Instance._image_mapping_data["Bowling_Pin" + _color].image_name;
            }
        }
        /// <summary>
        /// Places the eight cake pieces at fixed pixel offsets from the top-left cell's origin.
        /// List order fixes both the sprite number each piece is drawn with and the order in which
        /// pieces are removed.
        /// </summary>
        void Add_Cake( int _row, int _col)
        {
            Vector2 plate_position = new Vector2(GamePlay.leftGap + _col * GamePlay.imageWidth,
                   GamePlay.upperGap + _row * GamePlay.imageHeight);


            _listOfPins.Add(plate_position + new Vector2(18.5f, 50f));
            _listOfPins.Add(plate_position + new Vector2(42.5f, 67.5f));
            _listOfPins.Add(plate_position + new Vector2(70f, 51.5f));
            _listOfPins.Add(plate_position + new Vector2(62f, 21f));
            _listOfPins.Add(plate_position + new Vector2(31.5f, 22.5f));
            _listOfPins.Add(plate_position + new Vector2(62.5f, 40f));
            _listOfPins.Add(plate_position + new Vector2(26f, 35f));
            _listOfPins.Add(plate_position + new Vector2(41.5f, 53f));
        }
        #endregion

        #region Functions
        /// <summary>
        /// Lays out ten pins as a triangle of rows of 4, 3, 2 and 1, with pins 20 px apart
        /// horizontally. Each row starts 10 px further right and 5 px lower than the one before, so
        /// the rows stay centred on each other. The first pin sits 6 px left of the top-left cell's
        /// horizontal centre and 3 px above its bottom edge.
        /// </summary>
        void AddPins(int row, int col)
        {
            // Clearing first keeps repeated calls from appending a second set of pins.
            _listOfPins.Clear();

            position = new Vector2(GamePlay.leftGap + (col + 1) * GamePlay.imageWidth,
                GamePlay.upperGap + (row + 1) * GamePlay.imageHeight);

            float horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 - 6;
            float verticalLoc = GamePlay.upperGap + row * GamePlay.imageHeight + GamePlay.imageHeight - 3;

            for (int i = 0; i < 4; i++)
            {
                _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                horizontalLoc = horizontalLoc + 20;
            }

            horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 + 4;
            verticalLoc += 5;
            for (int i = 0; i < 3; i++)
            {
                _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                horizontalLoc = horizontalLoc + 20;
            }

            horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 + 14;
            verticalLoc += 5;
            for (int i = 0; i < 2; i++)
            {
                _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                horizontalLoc = horizontalLoc + 20;
            }

            horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 + 24;
            verticalLoc += 5;
            for (int i = 0; i < 1; i++)
            {
                _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                horizontalLoc = horizontalLoc + 20;
            }
        }
        /// <summary>
        /// Rebuilds the same triangular layout but stops once it has placed as many pins as the
        /// list held before clearing, filling the 4-pin row first. With 6 pins left it yields the
        /// full first row and the first two slots of the second. With 0 left the list stays empty,
        /// but position is still recomputed.
        /// </summary>
        void AddPinsAfterRotate(int row, int col)
        {
            // Count must be read before Clear, because it is the only record of how many pins
            // remain.
            int count = _listOfPins.Count;
            _listOfPins.Clear();

            position = new Vector2(GamePlay.leftGap + (col + 1) * GamePlay.imageWidth,
                GamePlay.upperGap + (row + 1) * GamePlay.imageHeight);

            float horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 - 6;
            float verticalLoc = GamePlay.upperGap + row * GamePlay.imageHeight + GamePlay.imageHeight - 3;

            for (int i = 0; i < 4; i++)
            {
                if (_listOfPins.Count < count)
                {
                    _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                    horizontalLoc = horizontalLoc + 20;
                }
                else
                {
                    return;
                }
            }

            horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 + 4;
            verticalLoc += 5;
            for (int i = 0; i < 3; i++)
            {
                if (_listOfPins.Count < count)
                {
                    _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                    horizontalLoc = horizontalLoc + 20;
                }
                else
                {
                    return;
                }
            }

            horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 + 14;
            verticalLoc += 5;
            for (int i = 0; i < 2; i++)
            {
                if (_listOfPins.Count < count)
                {
                    _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                    horizontalLoc = horizontalLoc + 20;
                }
                else
                {
                    return;
                }
            }

            horizontalLoc = GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2 + 24;
            verticalLoc += 5;
            for (int i = 0; i < 1; i++)
            {
                if (_listOfPins.Count < count)
                {
                    _listOfPins.Add(new Vector2(horizontalLoc, verticalLoc));
                    horizontalLoc = horizontalLoc + 20;
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Re-lays the pins from the first covered cell. It reads _listOfPoint[0] but never changes
        /// _listOfPoint, so the layout follows whatever cells that array already holds.
        /// </summary>
        public void  UpdateConfiguration()
        {
            AddPinsAfterRotate(_listOfPoint[0].X, _listOfPoint[0].Y);
        }
        /// <summary>
        /// Draws the board first, then each remaining piece. Pins share one sprite at scale 0.4,
        /// while cake pieces use brownie_plate_(i+1) at scale 0.5, so each slot keeps its own
        /// image.
        /// </summary>
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            String name = _board_image;

            // board_scale is 0.5 for the plate and 0.67 for the pin board. Both sit in the game's
            // sprite sheet.
            spriteBatch.Draw(GamePlay.Instance._assets[(int)TextureAtlases.GameSpriteSheet], position + _tween.Location, GamePlay._sprites[name]._source, Color.White, GamePlay._sprites[name].angle,
                GamePlay._sprites[name].center, board_scale, SpriteEffects.None, 0f);

            if (_pin_color != "")
            {
                for (int i = 0; i < _listOfPins.Count; i++)
                {
                    name = image_pin;
                    spriteBatch.Draw(GamePlay.Instance._assets[(int)TextureAtlases.GameSpriteSheet], _listOfPins[i] + _tween_pin.Location, GamePlay._sprites[name]._source, Color.White, GamePlay._sprites[name].angle,
                        GamePlay._sprites[name].center, 0.4f, SpriteEffects.None, 0f);
                }
            }
            else
            {
                for (int i = 0; i < _listOfPins.Count; i++)
                {
                    // Index i draws sprite i+1. With eight pieces the last entry, index 7, is
                    // brownie_plate_8, the same name CheckForAdjacent passes to Collect when that
                    // piece is removed.
                    name = "brownie_plate_" + (i + 1);

                    spriteBatch.Draw(GamePlay.Instance._assets[(int)TextureAtlases.GameSpriteSheet], _listOfPins[i] + _tween_pin.Location, GamePlay._sprites[name]._source, Color.White, GamePlay._sprites[name].angle,
                        GamePlay._sprites[name].center, 0.5f, SpriteEffects.None, 0f);
                }
            }

          
        }
        /// <summary>
        /// _color is the colour of the hit, and empty means a colourless hit. The method returns
        /// true only on the hit that empties the board. It returns false if the cell is not covered
        /// or pieces remain; because the cells are distinct, at most one of the four can match.
        /// </summary>
        public bool CheckForAdjacent(int _row, int _col, string _color = "")
        {
            for (int i = 0; i < _listOfPoint.Length; i++)
            {
                if (_row == _listOfPoint[i].X && _col == _listOfPoint[i].Y)
                {
                    // Cake plate: every hit on a covered cell removes one piece, whatever its
                    // colour.
                    if (_pin_color == "")
                    {
                        int position = -1;
                        // When the level still targets this resource, the piece flies to the
                        // target slot returned in position; otherwise it only bursts into an
                        // effect at its spot.
                        if (GamePlay.Instance.ResourcesToCollect("Bowling_Pin", out position))
                        {
                            // The sprite name uses Count before removal, so it matches the sprite
                            // Draw used for the last piece.
                            GamePlay.Instance._listOfCollect.Add(new Collect(_listOfPins[_listOfPins.Count - 1], position, (int)TextureAtlases.GameSpriteSheet,
                                "brownie_plate_" + _listOfPins.Count, 0.5f));
                        }
                        else
                        {
                            GamePlay.Instance._supernova_particle_effects.Add(new SuperNova_Particle_Effect("Chocolate", _listOfPins[_listOfPins.Count - 1]));

                        }
                        _listOfPins.RemoveAt(_listOfPins.Count - 1);
                    }
                    else
                    {
                        int position = -1;
                        // Pin board: a colourless hit or a same-colour hit knocks off one pin,
                        // launching a projectile with random arguments drawn from 80–99 and 3–14.
                        // Any other colour removes nothing but still runs the shake below.
                        if (_color == "")
                        {

                            if (GamePlay.Instance.ResourcesToCollect("Colored_Bowling_Pin", out position))
                            {
                                GamePlay.Instance._listOfCollect.Add(new Collect(_listOfPins[_listOfPins.Count - 1], position));
                            }

                            GamePlay.Instance.listOfProjectileStone.Add(new ProjectileMotion(image_pin, _listOfPins[_listOfPins.Count - 1].X,
                                 _listOfPins[_listOfPins.Count - 1].Y, 1, MainPage.ran.Next(80, 100), MainPage.ran.Next(3, 15), 0));

                            _listOfPins.RemoveAt(_listOfPins.Count - 1);
                        }
                        else if (_color == _pin_color)
                        {
                            if (GamePlay.Instance.ResourcesToCollect("Colored_Bowling_Pin", out position))
                            {
                                GamePlay.Instance._listOfCollect.Add(new Collect(_listOfPins[_listOfPins.Count - 1], position));
                            }

                            GamePlay.Instance.listOfProjectileStone.Add(new ProjectileMotion(image_pin, _listOfPins[_listOfPins.Count - 1].X,
                                 _listOfPins[_listOfPins.Count - 1].Y, 1, MainPage.ran.Next(80, 100), MainPage.ran.Next(3, 15), 0));
                            _listOfPins.RemoveAt(_listOfPins.Count - 1);
                        }
                    }

                    // Killing the running tweens first lets rapid hits restart the shake from its
                    // 10 px offset, instead of two tweens driving the same object.
                    GamePlay.Instance.screenManager.tweenManager.killTarget(_tween);
                    _tween.Location = new Vector2(10f, 0);
                    TweenEngine.Tween.to(_tween, TweenAccesors.Vector2Accessor.XY, 0.3f).ease(TweenEngine.TweenEquations.easeOutBack).target(
                        0f, 0f).start(GamePlay.Instance.screenManager.tweenManager);


                    GamePlay.Instance.screenManager.tweenManager.killTarget(_tween_pin);
                    _tween_pin.Location = new Vector2(15f, 0);
                    TweenEngine.Tween.to(_tween_pin, TweenAccesors.Vector2Accessor.XY, 0.4f).ease(TweenEngine.TweenEquations.easeOutBack).target(
                        0f, 0f).start(GamePlay.Instance.screenManager.tweenManager);

                    // When the board is cleared, a final effect plays at the block centre. All
                    // four cells then become "Blank" in the grid matrix, so the board no longer
                    // occupies them.
                    if (_listOfPins.Count == 0)
                    {
                        if(_pin_color == "")
                        GamePlay.Instance._supernova_particle_effects.Add(new SuperNova_Particle_Effect(2, position, new int[8] { 55, 59, 57, 58, 59,59,56,59 }));
                        else
                        {
                            // Colour 1 selects the first three effect values, colour 2 the next
                            // three, and so on.
                            int index = Convert.ToInt32(_pin_color)- 1;
                            GamePlay.Instance._supernova_particle_effects.Add(new SuperNova_Particle_Effect(0, position, new int[8] {122+ index *3, 122 + index * 3+1, 
                                122 + index * 3+2, 141, 140, 141, 141,140 }));
                        }
                        for (int j = 0; j < _listOfPoint.Length; j++)
                        {
                            GamePlay._matrix[_listOfPoint[j].X, _listOfPoint[j].Y] = "Blank";
                        }

                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
