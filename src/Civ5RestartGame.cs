/*
 * Provides a Nexus module button that, when clicked, asks the Nexus framework to exit and reload
 * the associated game.
 */
using System.ComponentModel;
using Firaxis.Framework;
using Firaxis.Nexus;
using Firaxis.Nexus.Launcher;

namespace Civ5NexusModes
{
    [ImageProvider(typeof(Civ5NexusModes.Resources.ResourceTag), "restart.png"),
     Description("Exits and reloads the associated Civ V"), DisplayName("Restart Civ V")]
    class Civ5RestartGame : INexusModule
    {
        public Civ5RestartGame()
        {
            Button = new ModuleButton(this);
        }
        public void OnClickedModule()
        {
            // Category must be set to an object implementing INexusFrameworkProvider before a
            // click, or the cast or the call fails.
            INexusFrameworkProvider prov = (INexusFrameworkProvider)Category;
            prov.NexusFramework.ResetGame();
        }
        public ModuleButton Button { get; private set; }
        public INexusCategory Category { get; set; }
    }
}
