/*
 * Builds and draws one level-goal icon. The constructor turns a board resource code into a lookup
 * key, a sprite name, a texture slot and a base scale, and places the icon in one slot of a
 * two-by-two grid whose coordinates depend on screen orientation. Most resource codes get their
 * sprite from GamePlay.Instance._image_mapping_data, so that table and the GamePlay singleton must
 * exist before a Target is built. Scale arms a short grow-and-shrink pulse that Update advances
 * one step per call, and only the first Draw overload adds that pulse to the base scale. The other
 * two Draw overloads draw the same sprite at a point the caller gives, at a fixed multiple of the
 * base scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using System;

namespace Toy_Blast
{
    class Target : StaticThing
    {
        /// <summary>
        /// Key chosen by the constructor from the resource code and exposed read-only through
        /// Index; it is also the lookup key into the mapping table, except for the cases that set
        /// the sprite name directly.
        /// </summary>
        string _index;
        /// <summary>
        /// Starts equal to _target_count, but the two are separate fields with their own public
        /// setters, so changing one leaves the other as it was.
        /// </summary>
        public int _level_display_count;
        int _target_count;
        /// <summary>
        /// Screen point where the first Draw overload centres the icon; set from the slot number in
        /// the constructor and left at (0, 0) for an unknown slot.
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// Extra scale added on top of _default_scale by the first Draw overload; it starts at 0,
        /// stays between 0 and 0.09, and returns to 0 when a pulse ends.
        /// </summary>
        float _scale;
        /// <summary>
        /// True while a pulse started by Scale is running; Update does nothing while it is false.
        /// </summary>
        bool isScale;
        /// <summary>
        /// Selects the growing phase (true) or the shrinking phase (false) of the pulse.
        /// </summary>
        bool isUp;
        /// <summary>
        /// Resource code passed to the constructor; it picks the switch case below.
        /// </summary>
        int matrix_value;
        /// <summary>
        /// Key into GamePlay._sprites, from which every Draw overload reads the source rectangle,
        /// the rotation and the origin.
        /// </summary>
        string _image_name;
        /// <summary>
        /// Index into GamePlay.Instance._assets that picks the texture the sprite's source
        /// rectangle is cut from.
        /// </summary>
        public int _texture_index;
        /// <summary>
        /// Base draw scale; 0.45 unless the resource's case sets its own value.
        /// </summary>
        public float _default_scale;

        /// <summary>
        /// The setter replaces only the stored code: the key, sprite, texture slot and scale chosen
        /// from it in the constructor stay as they were.
        /// </summary>
        public int Matrix_value
        {
            get { return matrix_value; }
            set { matrix_value = value; }
        }

        /// <summary>
        /// No setter, so the key can change only through the constructor.
        /// </summary>
        public string Index
        {
            get
            {
                return _index;
            }
        }

        public int Target_count
        {
            get { return _target_count; }
            set { _target_count = value; }
        }

        public int Level_display_count
        {
            get { return _level_display_count; }
            set { _level_display_count = value; }
        }

        /// <summary>
        /// _positionNo selects the grid slot from 0 to 3, and _rotor_leaf is read only for the
        /// Rotor code. A code that matches no case leaves _index and _image_name null and
        /// _texture_index 0, while the counts and the position are still set.
        /// </summary>
        public Target(int _matrix_value, int count, int _positionNo,int _rotor_leaf)
        {
            matrix_value = _matrix_value;
            // Fallback kept by Bubble, Colored_Bowling_Pin, Move_Ginger and Move_Duck, whose cases
            // do not set a scale of their own.
            _default_scale = 0.45f;

            // Most cases set the key and then read the sprite name and the texture slot from the
            // mapping table under that key, so each key used this way needs an entry in that
            // table.
            switch (matrix_value)
            {
                case (int)GamePlay.ResourcesType.Move_Block_One:
                case (int)GamePlay.ResourcesType.Move_Block_Two:
                case (int)GamePlay.ResourcesType.Move_Block_Three:
                case (int)GamePlay.ResourcesType.Move_Block_Four:
                case (int)GamePlay.ResourcesType.Move_Block_Five:
                case (int)GamePlay.ResourcesType.Move_Block_Six:
                    // The whole resource code is appended to the prefix, so a code of 5 would give
                    // the key Move_Block5.
                    _index = "Move_Block" + matrix_value;
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.4f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Block_Crystal_One:
                case (int)GamePlay.ResourcesType.Move_Block_Crystal_Two:
                case (int)GamePlay.ResourcesType.Move_Block_Crystal_Three:
                case (int)GamePlay.ResourcesType.Move_Block_Crystal_Four:
                case (int)GamePlay.ResourcesType.Move_Block_Crystal_Five:
                case (int)GamePlay.ResourcesType.Move_Block_Crystal_Six:

                    // Only the last decimal digit of the code is appended, so codes 13 and 23
                    // would both give Move_Block_Crystal3; the six crystal codes reach separate
                    // entries only if their last digits differ.
                    _index = "Move_Block_Crystal" + (matrix_value % 10);
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.4f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Toy_One:
                    _index = "Move_Toy_One";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.6f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Toy_Two:
                    _index = "Move_Toy_Two";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.6f;
                    break;
                // This case is matched by the literal code 300 rather than by an enum member, and
                // it maps to the Move_Bomb_Blast entry.
                case 300:
                    _index = "Move_Bomb_Blast";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.56f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Toy_Three:
                    _index = "Move_Toy_Three";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.6f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Toy_Four:
                    _index = "Move_Toy_Four";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.6f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Beach:
                    _index = "Move_Beach";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.55f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Piggy_Bank:
                    // The key is spelled Move_Pig_Bank, which differs from the enum member's name,
                    // so the table entry must use this spelling.
                    _index = "Move_Pig_Bank";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.57f;
                    break;
                case (int)GamePlay.ResourcesType.H_V_Blast:
                    _index = "H_V_Blast";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.5f;
                    break;
                case (int)GamePlay.ResourcesType.Collect_Color_Blast:
                    _index = "Collect_Color_Blast";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.33f;
                    break;
                case (int)GamePlay.ResourcesType.Bubble:
                    _index = "Bubble";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    break;
                case (int)GamePlay.ResourcesType.Cage:
                    _index = "Cage";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.48f;
                    break;
                case (int)GamePlay.ResourcesType.Fixed_Brick:
                    _index = "Fixed_Brick";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.5f;
                    break;
                case (int)GamePlay.ResourcesType.Fixed_Metal:
                    _index = "Fixed_Metal";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.65f;
                    break;
                case (int)GamePlay.ResourcesType.Colored_Brick:
                    _index = "Colored_Brick";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.5f;
                    break;
                case (int)GamePlay.ResourcesType.Fixed_Ice:
                    _index = "Fixed_Ice";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.5f;
                    break;
                case (int)GamePlay.ResourcesType.Toast:
                    _index = "Toast";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.53f;
                    break;
                // The rotor sprite depends on its leaf count. Only 4, 5 and 6 have sprites; any
                // other count leaves the key, the sprite name and the texture slot unset, though
                // the scale still becomes 0.32.
                case (int)GamePlay.ResourcesType.Rotor:
                    if (_rotor_leaf == 4)
                    {
                        _index = "Four_Colored_Rotor";
                        _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                        _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    }
                    else if (_rotor_leaf == 5)
                    {
                        _index = "Five_Colored_Rotor";
                        _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                        _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    }
                    else if (_rotor_leaf == 6)
                    {
                        _index = "Six_Colored_Rotor";
                        _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                        _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    }
                    _default_scale = 0.32f;
                    break;
                case (int)GamePlay.ResourcesType.Hat:
                    _index = "Hat";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.72f;
                    break;
                case (int)GamePlay.ResourcesType.Jar:
                    _index = "Jar";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.6f;
                    break;
                case (int)GamePlay.ResourcesType.Chicken:
                    // Chicken, Pearl, Tube, Shell and Bird set their sprite name and the sprite
                    // sheet's slot directly and do not go through _image_mapping_data, so those
                    // lookup keys need no entry there.
                    _index = "Chicken";
                    _image_name = "Chicken";
                    _texture_index = (int)Code_Files.TextureAtlases.GameSpriteSheet;
                    _default_scale = 0.65f;
                    break;
                case (int)GamePlay.ResourcesType.Pearl:
                    _index = "Pearl";
                    _image_name = "Pearl";
                    _texture_index = (int)Code_Files.TextureAtlases.GameSpriteSheet;
                    _default_scale = 0.55f;
                    break;
                case (int)GamePlay.ResourcesType.Bowling_Pin:
                    _index = "Bowling_Pin";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.6f;
                    break;
                case (int)GamePlay.ResourcesType.Colored_Bowling_Pin:
                    _index = "Colored_Bowling_Pin";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    break;
                case (int)GamePlay.ResourcesType.Tube:
                    _index = "Tube";
                    _image_name = "Tube";
                    _texture_index = (int)Code_Files.TextureAtlases.GameSpriteSheet;
                    _default_scale = 0.55f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Cat:
                    _index = "Move_Cat";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.5f;
                    break;
                case (int)GamePlay.ResourcesType.ButterFly:
                    _index = "ButterFly";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.5f;
                    break;
                case (int)GamePlay.ResourcesType.Fixed_Coin_Four:
                    _index = "Fixed_Coin_Four";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.35f;
                    break;
                case (int)GamePlay.ResourcesType.Fixed_Gum:
                    _index = "Fixed_Gum";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.3f;
                    break;
                case (int)GamePlay.ResourcesType.Ring:
                    _index = "Ring";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    // Ring is drawn at full sprite size, the largest base scale of any case here.
                    _default_scale = 1f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Ginger:
                    _index = "Move_Ginger";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    break;
                case (int)GamePlay.ResourcesType.Move_Ufo_Two:
                    _index = "Move_Ufo_Two";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.9f;
                    break;
                case (int)GamePlay.ResourcesType.Shell:
                    _index = "Shell";
                    // Shell uses the generic_bomb_breaker sprite, so its key and its sprite name
                    // differ.
                    _image_name = "generic_bomb_breaker";
                    _texture_index = (int)Code_Files.TextureAtlases.GameSpriteSheet;
                    _default_scale = 0.55f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Duck:
                    _index = "Move_Duck";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    break;
                case (int)GamePlay.ResourcesType.Move_Crab:
                    _index = "Move_Crab";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.55f;
                    break;
                // The key drops the trailing underscore that the enum member's name has.
                case (int)GamePlay.ResourcesType.Box_Teddy_:
                    _index = "Box_Teddy";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.55f;
                    break;
                case (int)GamePlay.ResourcesType.Move_Toy_Five:
                    _index = "Move_Toy_Five";
                    _image_name = GamePlay.Instance._image_mapping_data[_index].image_name;
                    _texture_index = GamePlay.Instance._image_mapping_data[_index].texture_index;
                    _default_scale = 0.6f;
                    break;
                case (int)GamePlay.ResourcesType.Bird_Blast:
                    _index = "Bird";
                    // The sprite name is lowercase bird while the key is Bird; only the sprite
                    // name is used when drawing.
                    _image_name = "bird";
                    _texture_index = (int)Code_Files.TextureAtlases.GameSpriteSheet;
                    _default_scale = 0.8f;
                    break;
            }
            // No pulse runs until Scale is called, and _scale is not set here, so it starts at 0.
            isScale = false;
            // Both counts start from the same count.
            _level_display_count = count;
            _target_count = count;
            // The four slots form a two-by-two grid: 0 top-left, 1 top-right, 2 bottom-left and 3
            // bottom-right. In landscape the columns are at x 48 and 107 and the rows at y 220 and
            // 265; in portrait they are at x 55 and 120 and y 70 and 122.
            if (GamePlay.Instance.screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
            {
                switch (_positionNo)
                {
                    case 0:
                        position = new Vector2(48, 220);
                        break;
                    case 1:
                        position = new Vector2(107, 220);
                        break;
                    case 2:
                        position = new Vector2(48, 265);
                        break;
                    case 3:
                        position = new Vector2(107, 265);
                        break;
                    // Any slot number outside 0 to 3 leaves position at its default (0, 0).
                    default:
                        break;
                }
            }
            else
            {
                switch (_positionNo)
                {
                    case 0:
                        position = new Vector2(55, 70);
                        break;
                    case 1:
                        position = new Vector2(120, 70);
                        break;
                    case 2:
                        position = new Vector2(55, 122);
                        break;
                    case 3:
                        position = new Vector2(120, 122);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Starts or restarts the pulse in the growing phase from the current _scale, so a call
        /// during the shrinking phase turns it back upward without resetting it to 0.
        /// </summary>
        public void Scale()
        {
            isScale = true;
            isUp = true;
        }

        /// <summary>
        /// Advances the pulse by one step and is meant to be called once per frame. Growing adds
        /// 0.03 per call until the next step would reach 0.09, then clamps to 0.09 and switches to
        /// shrinking. Shrinking subtracts 0.04 per call, for example 0.09 to 0.05 to 0.01, then
        /// clamps to 0 and ends the pulse.
        /// </summary>
        public void Update()
        {
            if (isScale)
            {
                if (isUp)
                {
                    // The test looks one step ahead, so _scale stops exactly at the cap instead of
                    // passing it.
                    if (_scale + 0.03f < 0.09f)
                    {
                        _scale += 0.03f;
                    }
                    else
                    {
                        _scale = 0.09f;
                        isUp = false;
                    }
                }
                else
                {
                    // Same look-ahead on the way down, so _scale never goes negative and ends at
                    // exactly 0.
                    if (_scale - 0.04f > 0)
                    {
                        _scale -= 0.04f;
                    }
                    else
                    {
                        _scale = 0;
                        isScale = false;
                    }
                }
            }
        }

        /// <summary>
        /// Draws at the stored slot position with the base scale plus the pulse, so a running pulse
        /// briefly enlarges the icon by up to 0.09.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(GamePlay.Instance._assets[_texture_index], position, GamePlay._sprites[_image_name]._source, Color.White, GamePlay._sprites[_image_name].angle, GamePlay._sprites[_image_name].center, _default_scale + _scale, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Ignores both the pulse and the position field, which this parameter hides. It draws at
        /// the given point shifted by (25, 25) at 1.2 times the base scale; for example, a base of
        /// 0.6 gives 0.72.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            spriteBatch.Draw(GamePlay.Instance._assets[_texture_index], position + new Vector2(25, 25), GamePlay._sprites[_image_name]._source, Color.White, GamePlay._sprites[_image_name].angle, GamePlay._sprites[_image_name].center, _default_scale * 1.2f, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Uses the same (25, 25) shift, but the caller supplies the multiplier; a scaleOffSet of
        /// 1.2 matches the two-argument overload.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, float scaleOffSet)
        {
            spriteBatch.Draw(GamePlay.Instance._assets[_texture_index], position + new Vector2(25, 25), GamePlay._sprites[_image_name]._source, Color.White, GamePlay._sprites[_image_name].angle, GamePlay._sprites[_image_name].center, _default_scale * scaleOffSet, SpriteEffects.None, 0);
        }
    }
}
