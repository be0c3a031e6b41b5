/*
 * Animates a tick sprite that flies onto the goal icon at a given index in
 * GamePlay.Instance._list_of_target. The constructor plays a sound, starts a tween timeline on the
 * tween manager of ScreenManager._instance and attaches a completion callback. Update reacts once
 * after that callback has fired, and Draw renders the tweened texture each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using TweenAccesors;
using TweenEngine;
using Toy_Blast.Code_Files;

namespace Toy_Blast
{
    class Tick : StaticThing
    {
        TweenTexture2D _tick;
        OnComlpete comlpete;
        /// <summary>
        /// Index of the goal in _list_of_target that this tick flies to.
        /// </summary>
        public int position;
        public Tick(int index)
        {
            position = index;
            AudioManager.PlaySound("ring");
            // The destination is that goal's position shifted by (15, 15).
            Vector2 _original_position = GamePlay.Instance._list_of_target[index].position + new Vector2(15, 15);
            _tick = new TweenAccesors.TweenTexture2D(GamePlay.Instance._assets[9], new Vector2(240, 400), new Vector2(0, 0), 0, Color.White);
            comlpete = new OnComlpete();
            // The tick grows to 3x in 0.6 s, then moves to the goal while shrinking to 0.6x, for
            // 1.2 s in total.
            Timeline.createSequence()
                    .beginSequence()
                    .push(Tween.to(_tick, (int)TweenType.Scale, 0.6f).target(3f, 3f).ease(TweenEquations.easeNone))
                    .beginParallel()
                    .push(Tween.to(_tick, (int)TweenType.Position, 0.6f).target(_original_position.X, _original_position.Y).ease(TweenEquations.easeNone))
                    .push(Tween.to(_tick, (int)TweenType.Scale, 0.6f).target(0.6f, 0.6f).ease(TweenEquations.easeNone))
                    .end()
                    .end()
                    .start(ScreenManager._instance.tweenManager)
                    .setCallback(comlpete);

        }

        public void Update(int indexToRemove)
        {
            if (comlpete.is_finished)
            {
                AudioManager.PlaySound("special");
                // Clearing the flag makes this block run once per completion, so the sound and the
                // star effect do not repeat on later frames.
                comlpete.is_finished = false;
                GamePlay.Instance._listOfSpineAnimations.Add(new SpineAnimation(_tick.getPosition(), "star_effect", "star_effect",true));
                // Stops any tweens still bound to the tick texture.
                ScreenManager._instance.tweenManager.killTarget(_tick);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The origin is the texture's centre, so the tick scales about its middle, and the
            // tweened scale is multiplied by the orientation factor.
            spriteBatch.Draw(_tick._image, _tick.getPosition(), null, _tick.getColor(), _tick.getRotation(), new Vector2(GamePlay.Instance._assets[9].Width / 2, GamePlay.Instance._assets[9].Height / 2), _tick.getScale() * GamePlay.Instance.scale_for_orientation, SpriteEffects.None, 0);
        }
    }
}
