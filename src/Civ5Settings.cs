/*
 * Holds the Civ V settings shown in a property grid, where the Game Build path is picked with a
 * file dialog set up for executables.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Civ5NexusModes
{
    public class GameBuildEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.Title = "Game Build";
            openFileDialog.Filter = "Executable (*.exe)|*.exe|All Files (*.*)|*.*";
        }
    }
    public class Civ5Settings
    {
        public Civ5Settings()
        {
            // Starts as an empty string rather than null.
            GameBuild = "";
        }
        [Category("Game")]
        [Description("Game executable to use")]
        [DisplayName("Game Build")]
        [Editor(typeof(GameBuildEditor), typeof(UITypeEditor))]
        public string GameBuild { get; set; }
    }
}
