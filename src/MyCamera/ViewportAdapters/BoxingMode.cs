/*
 * Lists the boxing choices none, letterbox and pillarbox, with fixed values 0 to 2.
 */
namespace MyCamera.ViewportAdapters
{
    public enum BoxingMode
    {
        None = 0,
        Letterbox = 1,
        Pillarbox = 2
    }
}
