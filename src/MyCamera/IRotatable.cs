/*
 * Declares a read-write rotation value for objects that can be rotated.
 */
namespace MyCamera
{
    public interface IRotatable
    {
        float Rotation { get; set; }
    }
}
