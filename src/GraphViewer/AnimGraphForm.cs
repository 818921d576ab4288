using System.IO;
using System.Windows.Forms;
using Firaxis.Framework;
using Firaxis.Framework.Graph;

namespace Civ5NexusModes.GraphViewer
{
    /// <summary>
    /// Shows an animation graph: its nodes.
    /// </summary>
    public class AnimGraphForm : Form, IAssetProvider
    {
        public AnimGraphForm(string strFilename)
        {
            IGraph pGraph = FlowGraph.Load(strFilename);
            Asset = strFilename;
            AssetContents = pGraph;
            Text = Path.GetFileName(strFilename);
            ListBox list = new ListBox { Dock = DockStyle.Fill };
            list.Items.AddRange(pGraph.Nodes.ToArray());
            Controls.Add(list);
        }

        public string Asset { get; private set; }

        public object AssetContents { get; private set; }

        /// <summary>
        /// The linked asset's provider; null while the graph is not linked.
        /// </summary>
        public IAssetProvider ParentAsset { get; set; }
    }
}
