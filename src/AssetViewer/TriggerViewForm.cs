/*
 * A window that loads a trigger file through TriggerSystem.Load and lists its triggers using each
 * trigger's ToString. It exposes the path and the loaded system through IAssetProvider. The list
 * is kept in a field so that SelectTrigger can highlight a row later.
 */
using System.IO;
using System.Windows.Forms;
using Firaxis.Framework;
using Firaxis.Framework.Trigger;

namespace Civ5NexusModes.AssetViewer
{
    /// <summary>
    /// Shows a trigger file: its triggers, one a line.
    /// </summary>
    public class TriggerViewForm : Form, IAssetProvider
    {
        private readonly ListBox m_kList = new ListBox { Dock = DockStyle.Fill };

        public TriggerViewForm(string strFilename)
        {
            ITriggerSystem triggers = TriggerSystem.Load(strFilename);
            Asset = strFilename;
            AssetContents = triggers;
            Text = Path.GetFileName(strFilename);
            m_kList.Items.AddRange(triggers.Triggers.ToArray());
            Controls.Add(m_kList);
        }

        public string Asset { get; private set; }

        public object AssetContents { get; private set; }

        public void SelectTrigger(ITrigger trigger)
        {
            // The ListBox finds the row by comparing this trigger with the objects added at
            // construction, so it must be one of the triggers loaded here.
            m_kList.SelectedItem = trigger;
        }
    }
}
