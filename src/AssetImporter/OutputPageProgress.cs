/*
 * Callback signature for reporting an integer progress percentage together with caller-supplied
 * state.
 */
namespace Civ5NexusModes.AssetImporter
{
    public delegate void OutputPageProgress(int iPercentage, object State);
}
