/*
 * Defines the contract for an effect that updates step by step, draws through a SpriteBatch and
 * reports when it is complete.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGameLightningDemoLib
{
    public interface ILightning
    {
        bool IsComplete { get; }

        void Update();
        void Draw(SpriteBatch spriteBatch);
    }
}
