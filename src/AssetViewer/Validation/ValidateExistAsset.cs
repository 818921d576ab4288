/*
 * Checks that every asset file an asset lists can be found in the virtual file space, matching by
 * file name alone with the directory part removed. It serves two kinds of sender. An AssetViewForm
 * whose contents is an AssetDocument is checked and gets a success entry when nothing is missing.
 * A PropertyBag holding parsed XML under "fxsxml" only ever gets failure entries. Both paths share
 * one virtual space lookup, and Inspect does nothing.
 */
using System;
using System.ComponentModel;
using System.Xml;
using Firaxis.Framework;
using Firaxis.Nexus.Launcher;

namespace Civ5NexusModes.AssetViewer.Validation
{
    [DisplayName("Existing Assets")]
    [Description("Test if assets actually exist on disk")]
    class ValidateExistAsset : IValidator
    {
        /// <summary>
        /// Validators start enabled, so this check runs unless switched off.
        /// </summary>
        public ValidateExistAsset()
        {
            Enabled = true;
        }

        #region IValidator Members

        public bool Enabled { get; set; }
        public void Evaluate(IValidationResults results)
        {
            // Only the form path uses this flag, so only that path can report success.
            bool bFailed = false;
            // Fetched once and used by both sender branches below.
            IVirtualSpace vs = Context.Get<IVirtualSpace>();

            AssetViewForm pForm = results.Sender as AssetViewForm;
            if (pForm != null)
            {
                AssetDocument pAssetDocument = pForm.AssetContents as AssetDocument;
                if (pAssetDocument != null)
                {
                    foreach (string assetFile in pAssetDocument.AssetFiles)
                    {
                        // Only the name is searched, so "Art/Units/spear.gr2" is looked up as
                        // "spear.gr2" and a file of that name in any folder counts as present.
                        string file = System.IO.Path.GetFileName(assetFile);
                        if (vs.FindItem(file) == null)
                        {
                            // The full listed path goes into both the message and the result's
                            // context.
                            results.AddFailure(ValidationResultLevel.Fail, "Missing asset file: " + assetFile, assetFile);
                            bFailed = true;
                        }
                    }
                    if (bFailed == false)
                    {
                        results.AddSuccess("All asset files exists", null);
                    }
                }
            }
            // Not an else branch: a sender is tested against both types in turn.
            PropertyBag pBag = results.Sender as PropertyBag;
            if (pBag != null)
            {
                // The same key is read twice, once as the file name and once as the parsed
                // document.
                string strFilename = pBag.Get<string>("fxsxml");
                XmlDoc pXmlDoc = pBag.Get<XmlDoc>("fxsxml");
                XmlNode pAsset = pXmlDoc.Find("asset");
                if (pAsset != null)
                {
                    // Find gives the asset element; Child and then Sibling walk its direct
                    // children, and children without a "file" attribute are skipped.
                    pAsset = pXmlDoc.Child(pAsset);
                    while (pAsset != null)
                    {
                        String file = pXmlDoc.GetAttrib(pAsset, "file");
                        if (String.IsNullOrEmpty(file) == false)
                        {
                            file = System.IO.Path.GetFileName(file);
                            if (vs.FindItem(file) == null)
                            {
                                // The context here is the XML file name rather than the asset
                                // path, and this branch never adds a success.
                                results.AddFailure(ValidationResultLevel.Fail, "Missing asset file: " + file, strFilename);
                            }

                        }
                        pAsset = pXmlDoc.Sibling(pAsset);
                    }
                }
            }
        }

        /// <summary>
        /// Empty, so picking one of this validator's results takes no action.
        /// </summary>
        public void Inspect(IValidationResults results, object context)
        {
        }

        #endregion
    }
}
