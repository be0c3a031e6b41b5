/*
 * Gives subclasses Rectangle and Vector2 helpers that fill one shared static rectangle or vector
 * and return it; since both are structs, each caller receives its own copy.
 */
using Microsoft.Xna.Framework;



namespace Shared
{
    public class StaticThing
    {
        static Rectangle rect = new Rectangle(0, 0, 0, 0);
        static Vector2 vect = new Vector2(0, 0);
        public Rectangle Rectangle(int x, int y, int width, int height)
        {
            rect.X = x;
            rect.Y = y;
            rect.Width = width;
            rect.Height = height;
            return rect;
        }
        public Vector2 Vector2(float x, float y)
        {
            vect.X = x;
            vect.Y = y;
            return vect;
        }
    }
}
