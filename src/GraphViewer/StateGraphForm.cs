using System.IO;
using System.Windows.Forms;
using Firaxis.Framework;
using Firaxis.Framework.Graph;

namespace Civ5NexusModes.GraphViewer
{
    /// <summary>
    /// Shows a state graph: each node, followed by the nubs of its sockets.
    /// </summary>
    public class StateGraphForm : Form, IAssetProvider
    {
        private readonly ListBox m_kList = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended };

        public StateGraphForm(string strFilename)
        {
            IGraph pGraph = FlowGraph.Load(strFilename);
            Asset = strFilename;
            AssetContents = pGraph;
            Text = Path.GetFileName(strFilename);
            foreach (IGraphNode pNode in pGraph.Nodes)
            {
                m_kList.Items.Add(pNode);
                foreach (IGraphSocket socket in pNode.Sockets)
                {
                    m_kList.Items.AddRange(socket.Nubs.ToArray());
                }
            }
            Controls.Add(m_kList);
        }

        public string Asset { get; private set; }

        public object AssetContents { get; private set; }

        /// <summary>
        /// The linked asset's provider; null while the graph is not linked.
        /// </summary>
        public IAssetProvider ParentAsset { get; set; }

        public void SelectNode(IGraphNode pNode)
        {
            SelectItems(new object[] { pNode });
        }

        /// <summary>
        /// Selects every item of the array that the list shows, and nothing else.
        /// </summary>
        public void SelectItems(object[] items)
        {
            m_kList.ClearSelected();
            foreach (object item in items)
            {
                int index = item != null ? m_kList.Items.IndexOf(item) : -1;
                if (index >= 0)
                {
                    m_kList.SetSelected(index, true);
                }
            }
        }
    }
}
