/*
 * Declares an equality check against another value of T passed by reference.
 */
namespace MyCamera
{
    public interface IEquatableByRef<T>
    {
        bool Equals(ref T other);
    }
}
