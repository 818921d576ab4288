namespace Civ5NexusModes.Resources
{
    /// <summary>
    /// Marks the namespace of the images embedded in this folder, for ImageProvider.
    /// </summary>
    public class ResourceTag
    {
    }
}
