using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using Spine;

namespace Toy_Blast
{
    /// <summary>
    /// A Spine skeleton playing one animation, built from the skeleton data keyed by its name in
    /// GamePlay.Instance._skeletonData. It is drawn at its own position plus the position given to
    /// Draw, so a caller that builds it without a place passes the place to Draw.
    /// </summary>
    class SpineAnimation
    {
        Skeleton skeleton;
        AnimationState state;
        Vector2 _position;
        /// <summary>Becomes true when a non-looping animation has played to its end.</summary>
        public bool is_finished;

        /// <summary>Plays the named animation once.</summary>
        public SpineAnimation(Vector2 pos, string skeleton_name, string animation_name)
            : this(pos, skeleton_name, animation_name, false)
        {
        }
        public SpineAnimation(Vector2 pos, string skeleton_name, string animation_name, bool loop)
        {
            LoadSpine(pos, skeleton_name);
            state.SetAnimation(0, animation_name, loop);
        }
        /// <summary>Plays the animation at animation_index in the skeleton's list on the given track.</summary>
        public SpineAnimation(Vector2 pos, string skeleton_name, int animation_index, int trackIndex, bool loop)
        {
            LoadSpine(pos, skeleton_name);
            state.SetAnimation(trackIndex, state.Data.SkeletonData.Animations.Items[animation_index], loop);
        }
        /// <summary>Plays the skeleton's first animation; the place is given to Draw.</summary>
        public SpineAnimation(string skeleton_name, bool loop)
            : this(Vector2.Zero, skeleton_name, 0, 0, loop)
        {
        }
        void LoadSpine(Vector2 pos, string skeleton_name)
        {
            _position = pos;
            skeleton = new Skeleton(GamePlay.Instance._skeletonData[skeleton_name]);
            state = new AnimationState(new AnimationStateData(skeleton.Data));
            state.Complete += State_Complete;
        }

        private void State_Complete(TrackEntry trackEntry)
        {
            // A looping animation completes at the end of every loop and never finishes.
            if (!trackEntry.Loop)
            {
                is_finished = true;
            }
        }
        /// <summary>Mirrors the skeleton horizontally and vertically.</summary>
        public void Initialize(bool flipX, bool flipY)
        {
            skeleton.FlipX = flipX;
            skeleton.FlipY = flipY;
        }
        /// <summary>Drops what is playing and plays the animation at index on track 0 from its start.</summary>
        public void SetAnimation(int index, bool loop)
        {
            is_finished = false;
            state.ClearTracks();
            state.SetAnimation(0, state.Data.SkeletonData.Animations.Items[index], loop);
        }
        /// <summary>Advances the animation at half the speed of the game's clock.</summary>
        public void UpdateSlow(GameTime gameTime)
        {
            state.Update((float)gameTime.ElapsedGameTime.TotalSeconds / 2f);
        }
        /// <summary>Advances the animation by the frame's elapsed time.</summary>
        public void UpdatePosition(GameTime gameTime)
        {
            state.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }
        /// <summary>
        /// The skeleton renderer has its own batch, so the caller's SpriteBatch (which must already
        /// be inside Begin) is ended here and then restarted with the camera matrix.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, ScreenManager screenManager, Vector2 position)
        {
            skeleton.X = _position.X + position.X;
            skeleton.Y = _position.Y + position.Y;
            state.Apply(skeleton);
            skeleton.UpdateWorldTransform();
            spriteBatch.End();
            screenManager.skeletonRenderer.Begin();
            screenManager.skeletonRenderer.Draw(skeleton);
            screenManager.skeletonRenderer.End();
            var camera = screenManager._camera.GetViewMatrix(Vector2.Zero);
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, camera);
        }
        /// <summary>Draws as the overload above; gameTime is not read, the Update methods advance the animation.</summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, ScreenManager screenManager, Vector2 position)
        {
            Draw(spriteBatch, screenManager, position);
        }
    }
}
