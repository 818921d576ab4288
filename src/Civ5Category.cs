using System.ComponentModel;
using Firaxis.Nexus;
using Firaxis.Nexus.Launcher;

namespace Civ5NexusModes
{
    /// <summary>
    /// The category that the host hands to every module: Options shows its settings, and Restart
    /// resets the game through its framework.
    /// </summary>
    public class Civ5Category : INexusCategory, INexusFrameworkProvider
    {
        public Civ5Category()
        {
            Settings = new Civ5Settings();
            NexusFramework = new NexusFramework();
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Civilization V settings")]
        public Civ5Settings Settings { get; private set; }

        [Browsable(false)]
        public NexusFramework NexusFramework { get; private set; }
    }
}
