/*
 * Reads an asset file and collects, from each child of its first "asset" element that has a
 * non-empty "file" attribute, the file name and the child's element name, plus an event code for
 * Animation children. AssetFiles and m_kTypes grow together, so one index refers to the same child
 * in both, and GetAssets relies on that. EventCodes holds Animation entries only, so its indexes
 * do not line up with AssetFiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Firaxis.Framework;

namespace Civ5NexusModes.AssetViewer
{
    public enum AssetResourceType
    {
        Animation,
    }

    /// <summary>
    /// An asset file (.fxsxml): every child of the root "asset" element names a file in its "file"
    /// attribute, and the Animation children give their event code in "EC".
    /// </summary>
    public class AssetDocument
    {
        /// <summary>
        /// The element name of each entry, at the same index as its file in AssetFiles.
        /// </summary>
        private readonly List<string> m_kTypes = new List<string>();

        public AssetDocument(string strFilename)
        {
            AssetFiles = new List<string>();
            EventCodes = new List<int>();
            XmlDoc pXmlDoc = new XmlDoc(strFilename);
            XmlNode pAsset = pXmlDoc.Find("asset");
            // If there is no "asset" element, the loop never runs and all three lists stay empty.
            for (XmlNode pItem = pAsset != null ? pXmlDoc.Child(pAsset) : null; pItem != null; pItem = pXmlDoc.Sibling(pItem))
            {
                string file = pXmlDoc.GetAttrib(pItem, "file");
                // A child with no file is skipped completely, so its EC is never read, even when
                // it is an Animation.
                if (String.IsNullOrEmpty(file) == false)
                {
                    AssetFiles.Add(file);
                    m_kTypes.Add(pItem.Name);
                    if (pItem.Name == AssetResourceType.Animation.ToString())
                    {
                        // An EC value that is not numeric throws FormatException here, which stops
                        // the whole document from loading.
                        EventCodes.Add(Convert.ToInt32(pXmlDoc.GetAttrib(pItem, "EC")));
                    }
                }
            }
        }

        public List<string> AssetFiles { get; private set; }

        public List<int> EventCodes { get; private set; }

        public List<string> GetAssets(AssetResourceType type)
        {
            // This Where overload passes each entry's index, which is used to read the matching
            // element name. For example, files [a, b] with types [Animation, Mesh] give [a] for
            // Animation.
            return AssetFiles.Where((file, i) => m_kTypes[i] == type.ToString()).ToList();
        }
    }
}
