/*
 * Adds an Options module whose button opens a settings form for the category it belongs to.
 * Clicking does nothing while Category is unset.
 */
using Firaxis.Nexus.Launcher;

namespace Civ5NexusModes
{
    [System.ComponentModel.DisplayName("Options")]
    [System.ComponentModel.Description("Options for the Civilization V Nexus Category")]
    internal class Civ5Options : INexusModule
    {
        public Civ5Options()
        {
            // The button is given this module as its owner.
            Button = new ModuleButton(this);
        }

        public INexusCategory Category { get; set; }

        public ModuleButton Button { get; private set; }

        public void OnClickedModule()
        {
            // Display category properties
            if (Category != null)
            {
                var form = new NexusSettingsForm();
                form.SelectedObject(Category);
            }
        }
    }
}
