/*
 * Checks that each animation node in a flow graph uses an event code defined by the linked asset.
 * For an AnimGraphForm, the codes come from the parent asset's AssetDocument. An unlinked form
 * gets a warning, and none of the codes are checked. For a PropertyBag, the graph is read under
 * "fsmxml" and a list of integer codes under "fxsxml", and failures name the "fxsxml" file.
 * Inspect opens that referenced file instead of selecting a node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Civ5NexusModes.AssetViewer;
using Firaxis.Framework;
using Firaxis.Framework.Graph;
using Firaxis.Framework.Granny.Flow.Nodes;
using Firaxis.Nexus.Launcher;

namespace Civ5NexusModes.GraphViewer.Validation
{
    [DisplayName("Animation Graph")]
    [Description("Performs various test on the animation graph")]
    class ValidateAnimGraph : IValidator
    {
        public ValidateAnimGraph()
        {
            Enabled = true;
        }

        #region IValidator Members

        public bool Enabled { get; set; }

        public void Evaluate(IValidationResults results)
        {
            bool bFailed = false;

            AnimGraphForm pForm = results.Sender as AnimGraphForm;
            if (pForm != null)
            {
                // This warning also sets bFailed, so an unlinked graph never gets the success
                // entry.
                if (pForm.ParentAsset == null)
                {
                    results.AddFailure(ValidationResultLevel.Warning, "Some tests will be skipped, graph is not linked", null);
                    bFailed = true;
                }

                IGraph pGraph = pForm.AssetContents as IGraph;

                if (pGraph != null)
                {
                    // Null when the form is unlinked or the parent's contents are not an
                    // AssetDocument; the node loop then checks nothing.
                    AssetDocument pAssetDoc = pForm.ParentAsset != null ? pForm.ParentAsset.AssetContents as AssetDocument : null;
                    
                    foreach (IGraphNode pNode in pGraph.Nodes)
                    {
                        if (pAssetDoc != null)
                        {
                            GrannyFlowNodeAnimation pNodeAnim = pNode as GrannyFlowNodeAnimation;
                            if (pNodeAnim != null)
                            {
                                // Check animation exists
                                if (pAssetDoc.EventCodes.Exists(a => a == pNodeAnim.EventCode) == false)
                                {
                                    // For example, a node with EventCode 42 that is absent from
                                    // EventCodes yields "Animation with EC='42' does not exist".
                                    string msg = String.Format("Animation with EC='{0}' does not exist", pNodeAnim.EventCode);
                                    results.AddFailure(ValidationResultLevel.Fail, msg, pNode);
                                    bFailed = true;
                                }
                            }
                        }
                    }
                }
                if (bFailed == false)
                {
                    results.AddSuccess("Animation graph seems ok", null);
                }
            } 

            PropertyBag pBag = results.Sender as PropertyBag;
            if (pBag != null)
            {
                IGraph pGraph = pBag.Get<IGraph>("fsmxml");
                if (pGraph != null)
                {
                    // The same "fxsxml" key gives this integer list and, in the message below, the
                    // file name string.
                    var eventCodes = pBag.Get<List<int>>("fxsxml");
                    foreach (IGraphNode pNode in pGraph.Nodes)
                    {
                        GrannyFlowNodeAnimation pNodeAnim = pNode as GrannyFlowNodeAnimation;
                        if (pNodeAnim != null)
                        {
                            // Check animation exists
                            if (eventCodes.Exists(a => a == pNodeAnim.EventCode) == false)
                            {
                                string msg = String.Format("Animation with EC='{0}' does not exist in {1}", pNodeAnim.EventCode,
                                                            pBag.Get<string>("fxsxml"));
                                results.AddFailure(ValidationResultLevel.Fail, msg, pNode);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The context is ignored; only bag senders do anything, and form senders are left alone.
        /// </summary>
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
