/*
 * Reports animations that the linked asset defines but that no state node references. For a
 * StateGraphForm, the names come from the parent AssetDocument's animation assets. An unlinked
 * form gets only a warning. For a PropertyBag, the graph is read under "fsmxml" and the name list
 * and file name under "fxsxml". Each name needs a node whose Asset is exactly equal under
 * string.CompareTo, which is case-sensitive. Inspect opens the referenced file.
 */
using System;
using System.Collections.Generic;
using Firaxis.Framework.Graph;
using System.ComponentModel;
using Firaxis.Framework;
using Firaxis.Framework.Granny;
using Civ5NexusModes.AssetViewer;

namespace Civ5NexusModes.GraphViewer.Validation
{
    [Description("When asset linked, tests if an animation 'dge' is in use")]
    [DisplayName("In Use Animation")]
    class ValidateInUseAnimation : IValidator
    {
        public ValidateInUseAnimation()
        {
            Enabled = true;
        }

        #region IValidator Members

        public bool Enabled { get; set; }

        public void Evaluate(IValidationResults results)
        {
            StateGraphForm pStateGraphForm = results.Sender as StateGraphForm;
            if (pStateGraphForm != null)
            {
                if (pStateGraphForm.ParentAsset == null)
                {
                        // An unlinked graph gets this warning and no success entry.
                        results.AddFailure(ValidationResultLevel.Warning, "In Use test not performed, graph is not linked", null);
                }
                else
                {
                    bool bFailed = false;
                    AssetDocument assetDoc = pStateGraphForm.ParentAsset.AssetContents as AssetDocument;
                    if (assetDoc != null)
                    {
                        IVirtualSpace vs = Context.Get<IVirtualSpace>();
                        IGraph pGraph = pStateGraphForm.AssetContents as IGraph;

                        // Only assets of the Animation resource type are checked.
                        List<string> animList = assetDoc.GetAssets(AssetResourceType.Animation);
                        foreach (string anim in animList)
                        {
                            // Every node is cast to IGrannyStateNode, and its Asset must compare
                            // equal to the name.
                            IGraphNode node = pGraph.Nodes.Find(a => ((IGrannyStateNode)a).Asset.CompareTo(anim) == 0);
                            if (node == null)
                            {
                                string msg = String.Format("Animation '{0}' is not in use", anim);
                                results.AddFailure(ValidationResultLevel.Fail, msg, null);
                                bFailed = true;
                            }

                        }
                    }
                    // bFailed stays false when the parent's contents are not an AssetDocument, so
                    // success is reported even though nothing was checked.
                    if (bFailed == false)
                    {
                        results.AddSuccess("All animations (dge) are in use", null);
                    }
                }
            }

            PropertyBag pBag = results.Sender as PropertyBag;
            if (pBag != null)
            {
                IGraph pStateGraph = pBag.Get<IGraph>("fsmxml");
                if (pStateGraph != null)
                {
                    // The same key is read once as the file name and once as the animation list.
                    string strFileName = pBag.Get<String>("fxsxml");
                    var animations = pBag.Get<List<string>>("fxsxml");
                    if (animations != null)
                    {
                        foreach (string anim in animations)
                        {
                            IGraphNode node = pStateGraph.Nodes.Find(a => ((IGrannyStateNode)a).Asset.CompareTo(anim) == 0);

                            if (node == null)
                            {
                                string msg = String.Format("Animation '{0}' is not in use in graph {1}", anim, strFileName);
                                // No context object is attached, so Inspect has nothing to select
                                // and opens the file instead.
                                results.AddFailure(ValidationResultLevel.Fail, msg, null);
                            }

                        }
                    }
                }
            }
        }

        public void Inspect(IValidationResults results, object context)
        {
            PropertyBag pBag = results.Sender as PropertyBag;
            if (pBag != null)
            {
                // Display referenced asset
                Context.Get<IAssetManager>().LaunchAsset(pBag.Get<string>("fxsxml"));
            }
        }

        #endregion
    }
}
