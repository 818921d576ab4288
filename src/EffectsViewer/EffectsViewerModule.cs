/*
 * Binds a Nexus mode module to the NexusEffectsViewer type by passing it to the NexusModeModule
 * constructor.
 */
using Firaxis.Framework;
using Firaxis.Nexus;
using Firaxis.Nexus.Launcher;

namespace Civ5NexusModes.EffectsViewer
{
    using AssetViewer;

    public class EffectsViewerModule : NexusModeModule
    {
        public EffectsViewerModule() : base(typeof(NexusEffectsViewer))
        {
        }
    }
}
