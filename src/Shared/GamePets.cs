/*
 * Wraps a Spine skeleton and animation state for one named character, loaded from GamePlay's
 * skeleton data by that name. The constructor gives panda, rabbit, squiral and Elephant an idle
 * loop plus a set of one-shot fidget animations, then loads the skeleton and hooks a completion
 * handler. For these toys, each completion of the idle loop on track 0 is counted. After
 * random_loop_count loops, a random fidget plays on track 1, and its completion brings back the
 * idle loop. UpdateForPets rolls a new loop count whenever the handler raises
 * is_change_loop_count.
 */
using System;
using Toy_Blast;
using Spine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Android.App;

namespace Shared
{
    class GamePets:StaticThing
    {
        Skeleton skeleton;
        AnimationState state;
        String Toy_Name;
        bool isChangeAnimation = false;
        String target_name;
        float target_scale;
        public GamePets(String _toy_name)
        {
            Toy_Name = _toy_name;
            isToy = false;
            // Only these names get a fidget set; for any other name isToy stays false, _animation
            // and target_name stay null, and idle_animation stays empty.
            if (Toy_Name == "panda" || Toy_Name == "rabbit" || Toy_Name == "squiral")
            {
                isToy = true;
                _animation = new String[] { "daiji_dianjiao", "gaoxing", "daiji_yaoweiba" ,"shengli"};
                target_name = Toy_Name;
                target_scale = 0.7f;
                idle_animation = "daiji";
            }else if (Toy_Name == "Elephant")
            {
                isToy = true;
                _animation = new String[] { "Elephant2"};
                target_name = Toy_Name;
                target_scale = 0.7f;
                idle_animation = "Elephant1";
            }

            LoadSpine();
        }
        public String Current_animation_name()
        {
            return current_animation;
        }
        public String TargetName()
        {
            return target_name;
        }
        public String ToyName()
        {
            return Toy_Name;
        }
        public float TargetScale()
        {
            return target_scale;
        }
        void LoadSpine()
        {
            // Each instance builds its own Skeleton and AnimationState from the shared skeleton
            // data, so position and playback are per pet.
            skeleton = new Skeleton(GamePlay.Instance._skeletonData[Toy_Name]);
            AnimationStateData animationStateData = new AnimationStateData(skeleton.Data);
            state = new AnimationState(animationStateData);
            // winAnim and ui_tuto_hand get an empty completion handler, so finishing an animation
            // changes nothing for them.
            if (Toy_Name == "winAnim"|| Toy_Name == "ui_tuto_hand" )
            {
                state.Complete += State_Complete1; 
            }
            else
            {
                state.Complete += State_Complete;
            }
           
           
        }

        private void State_Complete1(TrackEntry trackEntry)
        {

        }

        private void State_Complete(TrackEntry trackEntry)
        {
            // For board_girl, when the one-shot on track 1 ends, the looping animation at index 8
            // returns on track 0.
            if (Toy_Name == "board_girl")
            {
                if (trackEntry.trackIndex == 1)
                {
                    current_animation = "std_std";
                    state.ClearTracks();
                    state.SetAnimation(0, state.Data.SkeletonData.Animations.Items[8], true);
                }
            }
            else if (isToy)
            {

                // Complete fires once per loop of the idle on track 0. After random_loop_count
                // loops, a random fidget from _animation plays once on track 1. Because
                // random_loop_count starts at 0, the first loop completion triggers a fidget
                // before UpdateForPets has rolled a count.
                if (trackEntry.IsComplete)
                {
                    if (trackEntry.trackIndex == 0)
                    {
                        if (loop_count == random_loop_count)
                        {
                            loop_count = 0;
                            // This flag asks UpdateForPets to roll a fresh loop count; until it
                            // runs, the old count stays in force.
                            is_change_loop_count = true;
                            state.ClearTracks();
                            state.SetAnimation(1, _animation[MainPage.ran.Next(0, _animation.Length)], false);
                        }
                        else
                        {
                            loop_count++;
                        }
                    }else if(trackEntry.trackIndex == 1)
                    {
                        // When the fidget on track 1 finishes, the idle loop is restored on track
                        // 0 by name.
                        state.ClearTracks();
                        state.SetAnimation(0, idle_animation , true);
                    }


                    
                    


                }



            }
        }
        String idle_animation = "";
        public void Initialize()
        {
          
          // The starting loop is chosen by index in the skeleton's animation list: 8 for
          // board_girl, 1 for the three animal toys and 0 for every other name.
          if (Toy_Name == "board_girl")
            {
                current_animation = "std_std";
                state.ClearTracks();
                state.SetAnimation(0, state.Data.SkeletonData.Animations.Items[8], true);
            }else if (Toy_Name == "panda" || Toy_Name == "squiral" || Toy_Name == "rabbit")
            {
                current_animation = "daiji";
                state.ClearTracks();
                state.SetAnimation(0, state.Data.SkeletonData.Animations.Items[1], true);
            } else { 
                state.ClearTracks();
                state.SetAnimation(0, state.Data.SkeletonData.Animations.Items[0], true);
            }
        }
        public void SetAnimation(int animation_index)
        {
            // Only the first call per instance plays anything, since isChangeAnimation is set here
            // and nothing in this class resets it.
            if (!isChangeAnimation)
            {
                  

                // dog always plays the animation at index 2, whatever animation_index is.
                if (Toy_Name == "dog")
                {
                    isChangeAnimation = true;
                    state.ClearTracks();
                    state.SetAnimation(1, state.Data.SkeletonData.Animations.Items[2], false);
                }
                else
                {
                    isChangeAnimation = true;
                    state.ClearTracks();
                    state.SetAnimation(1, state.Data.SkeletonData.Animations.Items[animation_index], false);
                }




            }
        }
        public void SetAnimation(int animation_index, int trackIndex)
        {



            // ClearTracks stops every track first. For toys, a one-shot on track 1 still returns
            // to idle through State_Complete; on any other track nothing restores it.
            state.ClearTracks();
            state.SetAnimation(trackIndex, state.Data.SkeletonData.Animations.Items[animation_index], false);



        }
        /// <summary>
        /// The default track 3 is neither of the tracks the toy handler reacts to, so with defaults
        /// no fidget counting or idle restore follows. The name is kept for Current_animation_name.
        /// </summary>
        public void SetAnimation(String animation_name, int trackIndex = 3, bool isLoop = true)
        {
            current_animation = animation_name;
            state.ClearTracks();
            state.SetAnimation(trackIndex, animation_name, isLoop);
        }
        String[] _animation;

        int random_loop_count = 0;
        public bool is_change_loop_count = false;
        String current_animation = "";
        int loop_count = 0;
        bool isToy = false;
        public void Update(float dt)
        {
            // dt is divided by 1000, so a 16 ms frame advances the state by 0.016 s.
            state.Update(dt / 1000f);


        }
        public void Draw(SpriteBatch spriteBatch, float x, float y)
        {

            // The pose is applied and world transforms are computed at draw time, so position
            // changes take effect each frame.
            skeleton.X = x;
            skeleton.Y = y;
            state.Apply(skeleton);
            skeleton.UpdateWorldTransform();
            // The caller's SpriteBatch must already be begun. It is ended for the skeleton
            // renderer pass and restarted in Deferred mode with the camera view matrix, so any
            // other Begin settings the caller used are lost.
            spriteBatch.End();
            GamePlay.Instance.screenManager.skeletonRenderer.Begin();
            GamePlay.Instance.screenManager.skeletonRenderer.Draw(skeleton);
            GamePlay.Instance.screenManager.skeletonRenderer.End();
            var camera = GamePlay.Instance.screenManager._camera.GetViewMatrix(Microsoft.Xna.Framework.Vector2.Zero);

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, camera);


        }
        public void UpdateForPets()
        {
            if (is_change_loop_count)
            {
                loop_count = 0;
                // Random.Next excludes its upper bound, so the idle loops 2 to 9 times before the
                // next fidget.
                random_loop_count = MainPage.ran.Next(2, 10);
                is_change_loop_count = false;
            }
        }
    }
}
