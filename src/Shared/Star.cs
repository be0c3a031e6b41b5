/*
 * Animates a reward star in three phases, all driven by repeated Movement calls. First comes a
 * hidden wait, then a shrink from a large scale down to the final size that ends with a sound.
 * Last, a run of effect frames is drawn with the star. Reset restarts the sequence with a new
 * delay and sound number. Draw shows nothing until the wait ends, then draws the star, plus the
 * current effect frame while that run lasts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shared
{
    class Star:StaticThing
    {
        public Vector2 current;
        public float scaling;
        public bool canBeNull;
        bool is_animation;
        float final_Scale;
        int indexAnimation;
        float angle;
        int anim_delay;
        bool is_update;
        bool isdraw;
        int _soundNumber;
        public Star(Vector2 inInitial, float scale,float _rotation,int max_delay)
        {
            // The helper returns a copy of StaticThing's shared vector, so current is not affected
            // by later helper calls.
            current =Vector2(inInitial.X, inInitial.Y);
            final_Scale = scale;            
            angle = _rotation;
            is_update = false;
            is_animation = true;
            isdraw = false;
            indexAnimation = max_delay;
            scaling = 2;
        }

        public void Reset(int max_delay, int starNumber) 
        {
            is_update = false;
            is_animation = true;
            isdraw = false;
            indexAnimation = max_delay;
            // Reset starts the shrink from scale 4, while the constructor starts it from 2;
            // _soundNumber is assigned only here.
            scaling = 4;
            anim_delay = 0;
            _soundNumber = starNumber;
        }

        public void SetPosition(float x,float y)
        {
            current.X = x;
            current.Y = y;
        }

        public void Movement(GameTime gametime )
        {
            if (is_update)
            {
                if (is_animation)
                {
                    // Advances one effect frame every second call: going from frame 1 to 12 takes
                    // 22 calls, and the next two calls end the animation and stop updates.
                    if (anim_delay<1)
                    {
                        anim_delay++;
                    }
                    else
                    {
                        anim_delay = 0;
                        if (indexAnimation < 12)
                        {
                            indexAnimation++;
                        }
                        else
                        {
                            is_update = false;
                            is_animation = false;
                        }
                    }
                }
                else 
                {                    
                    // Shrinks by 0.3 per call while the result stays above final_Scale, then snaps
                    // to final_Scale, plays the sound and starts the effect frames.
                    if (scaling - 0.3f > final_Scale)
                    {
                        scaling -= 0.3f;
                    }
                    else
                    {
                        
                        // The sound name is "achieve_star" followed by the number passed to Reset.
                        AudioManager.PlaySound("achieve_star" + _soundNumber);
                        scaling = final_Scale;
                        is_animation = true;
                    }
                }
            }
            else
            {
                if (is_animation)
                {
                    // Waits indexAnimation calls, so a delay of 10 makes the 11th call start the
                    // shrink; indexAnimation is then reused as the effect frame number, starting
                    // at 1.
                    if (anim_delay < indexAnimation)
                    {
                        anim_delay++;
                    }
                    else
                    {
                        is_animation = false;
                        indexAnimation = 1;
                        anim_delay = 0;
                        is_update = true;
                        isdraw = true;
                    }
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch,Vector2 extra)
        {
            if (isdraw)
            {
                if (is_animation)
                {
                    // The effect frame, named "star" plus indexAnimation, is drawn offset by (8,
                    // 5) at scale 0.8, before the star itself.
                    spriteBatch.Draw(GameSummary.Instance.effect, current + extra + Vector2(8,5), Toy_Blast.GamePlay._sprites["star" + indexAnimation]._source, Color.White, Toy_Blast.GamePlay._sprites["star" + indexAnimation].angle, Toy_Blast.GamePlay._sprites["star" + indexAnimation].center, 0.8f, SpriteEffects.None, 0);
                }
                // The star is drawn around the centre of its texture at the current scaling.
                spriteBatch.Draw(LevelPage.star[0], current + extra, null, Color.White, angle, Vector2(LevelPage.star[0].Width / 2, LevelPage.star[0].Height / 2), scaling, SpriteEffects.None, 0);
            }
        }
    }
}
