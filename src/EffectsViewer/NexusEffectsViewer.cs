// The Effects Viewer mode's window. Its 3D view needs the game's renderer, which is not rebuilt
// here: the window opens with its title alone.
using System.Windows.Forms;

namespace Civ5NexusModes.EffectsViewer
{
    public class NexusEffectsViewer : Form
    {
        public NexusEffectsViewer()
        {
            Text = "Effects Viewer";
        }
    }
}
