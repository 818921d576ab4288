// The Unit Viewer mode's window. Its 3D view needs the game's renderer, which is not rebuilt
// here: the window opens with its title alone.
using System.Windows.Forms;

namespace Civ5NexusModes.UnitViewer
{
	public class NexusUnitViewer : Form
	{
		public NexusUnitViewer()
		{
			Text = "Unit Viewer";
		}
	}
}
