/*
 * Represents one item flying from the board to its slot in the level's target panel. Each
 * constructor resolves a start point, the slot position and a TweenTexture2D, then calls
 * AddLevelTarget, which reserves one unit of Target_count at spawn time. If the goal was already
 * met, the object is flagged for deletion and is usually replaced by a particle effect instead of
 * flying. The owner calls Update each frame with the object's index in GamePlay._listOfCollect. A
 * flagged object removes itself at once; a flying one, on reaching the slot, pulses the slot,
 * plays the shared sound, lowers the displayed count and adds a tick when that count reaches zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using System;
using System.Linq;
using Toy_Blast.Code_Files;
using TweenAccesors;

namespace Toy_Blast
{
    class Collect : StaticThing
    {

        #region Variables
        public Vector2 current;
        Vector2 final;
        float speed;
        public int scale, score;
        public bool canMove;
        TweenTexture2D tweenObject;

        /// <summary>
        /// Index into GamePlay._list_of_target, also matched against tick positions. Every
        /// constructor indexes the target list with it, so it must be valid there.
        /// </summary>
        int position_in_list;
        /// <summary>
        /// Set by AddLevelTarget when the goal is already met; Update then removes the object
        /// without running any arrival steps.
        /// </summary>
        bool deleteObject;

        /// <summary>
        /// Shared by every Collect, so all arrivals play through one audio effect.
        /// </summary>
        static AudioEffect _sound = new AudioEffect("collect", 4);
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the item from a screen position, taking its sprite and start scale from the
        /// target slot's mapping entry. Bowling_Board uses this constructor for coloured pins.
        /// </summary>
        public Collect(Vector2 current_pos, int position, float delay = 0f)
        {
            position_in_list = position;

            current = new Vector2(current_pos.X, current_pos.Y);
            final = GamePlay.Instance._list_of_target[position].position;
            speed = Microsoft.Xna.Framework.Vector2.Distance(current, final) / 50;
            scale = 0;
            score = 1;

            string image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
            int texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
            int matrix_value = GamePlay.Instance._list_of_target[position].Matrix_value;

            switch (matrix_value)
            {
                case 1:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 2:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 3:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 4:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 5:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
            }

            Vector2 first_scale = new Vector2(GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].scale,
                GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].scale);

            // Pin items start at scale 0 and use tween mode 3 instead of 0; the final scale is 0
            // for every item built here.
            if (image_name == "Bowling_Pin" || image_name == "Colored_Bowling_Pin")
            {
                first_scale = new Vector2(0, 0);
            }
            tweenObject = new TweenTexture2D(LevelPage.Instance._textures[texture_index],
                current, first_scale, 0, Color.White, image_name);
            tweenObject._final_scale = 0;
            canMove = true;

            // When the goal is already met no tween starts, so the object simply waits to be
            // removed on the next Update.
            if (!AddLevelTarget())
            {
                //To Update Tween
                if (image_name == "Bowling_Pin" || image_name == "Colored_Bowling_Pin")
                {
                    GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 3);
                  
                }
                else
                    GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 0);
             
            }
           
        }
        /// <summary>
        /// Stops a second tick from being added for the same target slot when several items bring
        /// the displayed count to zero.
        /// </summary>
        bool  CheckForTickAdded()
        {
            for(int i = 0; i < GamePlay.Instance._list_of_tick.Count; i++)
            {
                if(position_in_list == GamePlay.Instance._list_of_tick[i].position)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Builds the item with an explicit sprite sheet index, sprite name and start scale, and
        /// ends it at the slot's default scale. Bowling_Board uses this for cake pieces, passing
        /// brownie_plate_N at scale 0.5.
        /// </summary>
        public Collect(Vector2 current_pos, int position, int _texture_index, string _image_name, float scale = 1.0f, float delay = 0f)
        {
            position_in_list = position;

            current = new Vector2(current_pos.X, current_pos.Y);
            final = GamePlay.Instance._list_of_target[position].position;
            speed = Microsoft.Xna.Framework.Vector2.Distance(current, final) / 50;
            this.scale = 0;
            score = 1;

            Vector2 first_scale = new Vector2(scale, scale);

            if(_image_name == "Bowling_Pin")
            {
                first_scale = new Vector2(0.53f, 0.53f);
            }
            tweenObject = new TweenTexture2D(GamePlay.Instance._assets[_texture_index],
                current, first_scale, 0, Color.White, _image_name);
            tweenObject._final_scale = GamePlay.Instance._list_of_target[position]._default_scale;
            canMove = true;

            if (!AddLevelTarget())
            {
                //To Update Tween
                GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 0);
            }
            else
            {
                // Past the goal, Toast still flies to the panel because deleteObject is cleared
                // again, and its arrival then runs the usual steps. Any other sprite only bursts
                // into an effect at its start point.
                if (_image_name == "Toast")
                {
                    deleteObject = false;
                    GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 0);
                }
                else
                {
                    GamePlay.Instance._supernova_particle_effects.Add(new SuperNova_Particle_Effect(_image_name, current_pos));
                }

            }

        }
        /// <summary>
        /// Starts at the centre of grid cell (row, col); for col 2 the x is leftGap + 2*imageWidth
        /// + imageWidth/2. The sprite comes from LevelPage textures, and when the goal is already
        /// met nothing is shown.
        /// </summary>
        public Collect(int row, int col, int position, int _texture_index, string _image_name, float scale = 1.0f, float delay = 0f)
        {
            position_in_list = position;

            current = new Vector2(GamePlay.leftGap + col * GamePlay.imageWidth, GamePlay.upperGap + row * GamePlay.imageHeight) +
                new Vector2(GamePlay.imageWidth / 2, GamePlay.imageHeight / 2);
            final = GamePlay.Instance._list_of_target[position].position;
            speed = Microsoft.Xna.Framework.Vector2.Distance(current, final) / 50;
            this.scale = 0;
            score = 1;

            Vector2 first_scale = new Vector2(scale, scale);
            if (_image_name == "Bowling_Pin")
            {
                first_scale = new Vector2(0.53f, 0.53f);
            }
            tweenObject = new TweenTexture2D(LevelPage.Instance._textures[_texture_index],
                current, first_scale, 0, Color.White, _image_name);
            tweenObject._final_scale = GamePlay.Instance._list_of_target[position]._default_scale;
            canMove = true;

            if (!AddLevelTarget())
            {
                //To Update Tween
                GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 0);
            }

        }
        /// <summary>
        /// Cell-based item whose sprite comes from the target slot's mapping entry. not_visible
        /// keeps it at scale 0 throughout with tween mode 3, so it only updates the counters on
        /// arrival. is_in_merge suppresses the effect otherwise shown when the goal is already met.
        /// </summary>
        public Collect(int row, int col, int position, float delay = 0f, bool not_visible = false, bool is_in_merge = false)
        {
            position_in_list = position;

            current = new Vector2(GamePlay.leftGap + col * GamePlay.imageWidth, GamePlay.upperGap + row * GamePlay.imageHeight) +
                new Vector2(GamePlay.imageWidth / 2, GamePlay.imageHeight / 2);
            final = GamePlay.Instance._list_of_target[position].position;
            speed = Microsoft.Xna.Framework.Vector2.Distance(current, final) / 50;
            scale = 0;
            score = 1;

            string image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
            int texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
            int matrix_value = GamePlay.Instance._list_of_target[position].Matrix_value;

            switch (matrix_value)
            {
                case 1:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 2:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 3:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 4:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
                case 5:
                    image_name = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].image_name;
                    texture_index = GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].texture_index;
                    break;
            }


            Vector2 first_scale = new Vector2(GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].scale,
                GamePlay.Instance._image_mapping_data[GamePlay.Instance._list_of_target[position].Index].scale);
            float final_scale = GamePlay.Instance._list_of_target[position]._default_scale;

            if (not_visible)
            {
                first_scale = new Vector2(0.0f, 0.0f);
                final_scale = 0.0f;
            }

            tweenObject = new TweenTexture2D(GamePlay.Instance._assets[texture_index],
                current, first_scale, 0, Color.White, image_name);
            tweenObject._final_scale = final_scale;
            canMove = true;

            if (!AddLevelTarget())
            {
                if (not_visible)
                {
                    GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 3);
                }
                else
                {
                    //To Update Tween
                    GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 0);
                }

            }
            else if (!is_in_merge)
            {
                // Past the goal, Beach_Ball gets a fixed effect and LaunchPad_2 still flies, as
                // Toast does above. Anything else gets the effect for its target index.
                if (image_name == "Beach_Ball")
                {
                    GamePlay.Instance._supernova_particle_effects.Add(new SuperNova_Particle_Effect(1, row, col, new int[5] { 90, 91, 92, 93, 90 }));
                }
                else if (image_name == "LaunchPad_2")
                {
                    deleteObject = false;
                    GamePlay.Instance.UpdateTween(tweenObject, final, current, delay, 0);
                }
                else
                    GamePlay.Instance._supernova_particle_effects.Add(new SuperNova_Particle_Effect(GamePlay.Instance._list_of_target[position].Index, row, col));

            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// remove must be this object's current index in _listOfCollect, because that entry is the
        /// one removed. Arrival is detected by exact equality with final, so the tween has to end
        /// exactly on the slot position.
        /// </summary>
        public void Update(int remove)
        {
            if (deleteObject)
            {
                GamePlay.Instance._listOfCollect.RemoveAt(remove);
            }
            else
            {
                if (tweenObject.getPosition() == final)
                {
                    GamePlay.Instance._list_of_target[position_in_list].Scale();
                    _sound.PlaySound();
                    AddTarget();
                    GamePlay.Instance._listOfCollect.RemoveAt(remove);

                }

            }
        }
        /// <summary>
        /// Reserves one unit of the goal at spawn time, so items still in flight already count.
        /// With Target_count 1 and score 1 the count drops to 0 and the method returns false, so
        /// the item flies. With Target_count 0 the result would be -1, so the count is pinned at 0,
        /// the object is flagged and the method returns true.
        /// </summary>
        bool AddLevelTarget()
        {
            if (GamePlay.Instance._list_of_target[position_in_list].Target_count - score >= 0)
            {
                GamePlay.Instance._list_of_target[position_in_list].Target_count -= score;
            }
            else
            {
                GamePlay.Instance._list_of_target[position_in_list].Target_count = 0;
                //To Delete in Update
                deleteObject = true;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Lowers the on-screen count on arrival. The test is &gt; 0, so a result of zero takes the
        /// else path: with Level_display_count 1 and score 1 the count is set to 0 and a tick is
        /// added, while with 3 it simply drops to 2.
        /// </summary>
        void AddTarget()
        {

            if(GamePlay.Instance._list_of_target[position_in_list].Level_display_count -score > 0)
            {
                GamePlay.Instance._list_of_target[position_in_list].Level_display_count -= score;
            }
            else
            {
                GamePlay.Instance._list_of_target[position_in_list].Level_display_count = 0;
                if (!CheckForTickAdded())
                {
                    GamePlay.Instance._list_of_tick.Add(new Tick(position_in_list));
                }
            }
               
        }
        /// <summary>
        /// Position and scale come entirely from the tween object.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            tweenObject.Draw(spriteBatch);
        }
        #endregion
    }
}
