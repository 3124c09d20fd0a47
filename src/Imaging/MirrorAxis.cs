/*
 * Selects an image's mirror axis: horizontal, vertical or both.
 */
namespace GarriTor.Imaging
{
    public enum MirrorAxis : int
    {
        Horizontal = 0,
        Vertical = 1,
        Both = 2
    }
}
