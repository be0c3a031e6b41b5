/*
 * Declares a read-write 2D position for objects that can be moved.
 */
using Microsoft.Xna.Framework;

namespace MyCamera
{
    public interface IMovable
    {
        Vector2 Position { get; set; }
    }
}
