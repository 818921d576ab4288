/*
 * Two terrain piece sizes, and Large is the default value because it is listed first.
 */
namespace Civ5NexusModes.Terrain_Editor
{
    public enum PieceSize
    {
        Large,
        Small,
    }
}
