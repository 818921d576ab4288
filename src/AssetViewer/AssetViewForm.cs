/*
 * A window that parses an asset document as soon as it is constructed and lists the files the
 * document names, one per row. Through IAssetProvider it exposes the path it was opened from and
 * the parsed AssetDocument.
 */
using System.IO;
using System.Windows.Forms;
using Firaxis.Framework;

namespace Civ5NexusModes.AssetViewer
{
    /// <summary>
    /// Shows an asset document: the files that it names.
    /// </summary>
    public class AssetViewForm : Form, IAssetProvider
    {
        public AssetViewForm(string strFilename)
        {
            AssetDocument pAssetDocument = new AssetDocument(strFilename);
            Asset = strFilename;
            AssetContents = pAssetDocument;
            Text = Path.GetFileName(strFilename);
            ListBox list = new ListBox { Dock = DockStyle.Fill };
            // Rows follow document order, and a file named twice appears twice.
            list.Items.AddRange(pAssetDocument.AssetFiles.ToArray());
            Controls.Add(list);
        }

        public string Asset { get; private set; }

        public object AssetContents { get; private set; }
    }
}
