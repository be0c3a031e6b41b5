/*
 * Animates a Spine character that walks horizontally across the screen. The spawn side decides
 * which way it faces and walks. Update moves it a fixed step per call, keeps it within 100 pixels
 * beyond either screen edge, and advances and applies its animation. Draw has to be called while
 * the caller's SpriteBatch is open, because it ends that batch to render the skeleton and then
 * begins it again with the camera view.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Spine;
using Toy_Blast;

namespace Shared
{
    class PetRun : StaticThing
    {
        Skeleton skeleton;
        AnimationState state;
        string Toy_Name;

        bool isChangeAnimation = false;
        int[] _animation_index;
        Vector2 _position;
        string direction = "Left";
        float speed = 5f;


        /// <summary>
        /// A spawn left of the screen centre walks right with the skeleton flipped and starts 50
        /// pixels further in; on a 480-wide screen, x 100 gives direction "Right" and X 150.
        /// </summary>
        public PetRun(string index, float x, float y)
        {
            _position = new Vector2(x, y);
            Toy_Name = index;
            bool isFlip = false;
            if (x < ScreenManager._instance.device_width / 2)
            {
                direction = "Right";
                isFlip = true;
                _position.X += 50;
            }
            LoadSpine(isFlip);

        }
        private void LoadSpine(bool isFlip)
        {
            skeleton = new Skeleton(GamePlay.Instance._skeletonData[Toy_Name]);
            skeleton.FlipX = isFlip;
            AnimationStateData data = new AnimationStateData(skeleton.Data);
            state = new AnimationState(data);
            state.Complete += this.State_Complete;

            state.ClearTracks();

            // Track 0 loops the "walk" animation for as long as the character exists.
            state.SetAnimation(0, "walk", true);

        }
        private void State_Complete(TrackEntry trackEntry)
        {

        }
        /// <summary>
        /// Movement is a fixed 5 pixels per call, independent of dt; only the animation time uses
        /// dt.
        /// </summary>
        public void Update(float dt, int remove)
        {
            if (direction == "Left")
            {
                // The step is skipped rather than clamped: walking left from X -97, -102 is not
                // greater than -100, so X stays at -97.
                if (_position.X - speed > -100)
                {
                    _position.X -= speed;
                }
            }
            else
            {
                if (_position.X + speed < ScreenManager._instance.device_width + 100)
                {
                    _position.X += speed;
                }
            }
            skeleton.X = _position.X;
            skeleton.Y = _position.Y;
            // Divides dt by 1000, converting milliseconds to the seconds the Spine state expects.
            state.Update(dt / 1000f);

            state.Apply(skeleton);
            skeleton.UpdateWorldTransform();
        }

        public void Draw(SpriteBatch spriteBatch, ScreenManager screenManager)
        {
            // The skeleton renderer draws in its own batch, so the SpriteBatch is ended first and
            // then reopened with the camera's view matrix for the draws that follow.
            spriteBatch.End();
            screenManager.skeletonRenderer.Begin();
            screenManager.skeletonRenderer.Draw(skeleton);
            screenManager.skeletonRenderer.End();
            
            var view = screenManager._camera.GetViewMatrix(Microsoft.Xna.Framework.Vector2.Zero);
            spriteBatch.Begin(transformMatrix: view);
        }

        /// <summary>
        /// For "panda" only, finishing track 1 clears all tracks and plays the second animation in
        /// the skeleton data once on track 0.
        /// </summary>
        private void state_Complete(AnimationState state, int trackIndex, int loopCount)
        {
            {
                if (Toy_Name == "panda")
                {
                    if (trackIndex == 1)
                    {
                        isChangeAnimation = false;
                        state.ClearTracks();
                        state.SetAnimation(0, state.Data.SkeletonData.Animations.Items[1], false);

                    }
                }
            }
        }
    }
}
