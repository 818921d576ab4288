/*
 * Warns when a state transition sets the Action path option on output without first comparing it
 * on input. A StateGraphForm sender is checked through the private Evaluate, and a success entry
 * is added when that returns true. A PropertyBag sender supplies the graph under "fsmxml"; it gets
 * only warnings, and they carry the file name. Evaluate walks each non-default node's sockets and
 * splits each socket's nub list into groups at Separator nubs, judging each group on its own.
 * Inspect either selects the flagged items in the open form, or launches the asset named in the
 * bag and selects them there.
 */
using System;
using System.Linq;
using Firaxis.Framework;
using Firaxis.Framework.Graph;
using System.ComponentModel;
using Firaxis.Nexus.Launcher;
using Firaxis.Framework.Granny.Tools.Validation;

namespace Civ5NexusModes.GraphViewer.Validation
{
    [Description("Checks if Action is only cleared after a comparison")]
    [DisplayName("Action Reset")]
    class ValidateActionClearedAfterTest : IValidator
    {
        public ValidateActionClearedAfterTest()
        {
            Enabled = true;
        }

        #region IValidator Members

        public bool Enabled { get; set; }

        public void Evaluate(IValidationResults results)
        {
            StateGraphForm pGraphForm = results.Sender as StateGraphForm;
            if (pGraphForm != null)
            {
                IGraph pStateGraph = pGraphForm.AssetContents as IGraph;
                // Evaluate returns false once it has warned, which suppresses the success entry.
                if ((pStateGraph != null) && Evaluate(results, pStateGraph, null))
                {
                    results.AddSuccess("No setting of Action without a previous Compare", null);
                }
            }

            PropertyBag pStateMachineBag = results.Sender as PropertyBag;
            if (pStateMachineBag != null)
            {
                IGraph pStateGraph = pStateMachineBag.Get<IGraph>("fsmxml");
                if (pStateGraph != null)
                {
                    String strFileName = pStateMachineBag.Get<String>("fsmxml");
                    // The result is ignored, so the bag path never reports success.
                    Evaluate(results, pStateGraph, strFileName);
                }
            }
        }

        /// <summary>
        /// Returns true when no warning was added. A graph that is not an IStateGraph leaves
        /// stateGraph null, so every node is skipped and the result is true.
        /// </summary>
        private bool Evaluate(IValidationResults results, IGraph kGraph, String graphName)
        {
            bool bSuccess = true;
            IStateGraph stateGraph = kGraph as IStateGraph;
            foreach (IGraphNode pNode in kGraph.Nodes)
            {
                // The default state's sockets are never examined.
                if ((stateGraph != null) && (pNode != stateGraph.DefaultState))
                {
                    foreach (IGraphSocket socket in pNode.Sockets)
                    {
                        // nCount counts nubs seen so far in this socket, so the final group can be
                        // closed even without a trailing separator.
                        int nCount = 0;
                        bool bActionSet = false;
                        bool bActionReset = false;
                        IGraphNub resetNub = null;
                        foreach (IGraphNub conditionCheck in socket.Nubs)
                        {
                            // An input nub that checks EvalAction marks the current group as
                            // having compared Action.
                            if (conditionCheck.NubType == NubType.Input)
                            {
                                if ((conditionCheck is Firaxis.Framework.Granny.State.Nubs.FFSMConditionCheckPathOption) && (((Firaxis.Framework.Granny.State.Nubs.FFSMConditionCheckPathOption)conditionCheck).Option == Firaxis.Framework.Granny.State.PathOption.EvalAction))
                                {
                                    bActionSet = true;
                                }
                            }
                            if (conditionCheck.NubType == NubType.Output)
                            {
                                // If a group holds several EvalAction setters, the last one is
                                // kept as the failure context.
                                if ((conditionCheck is Firaxis.Framework.Granny.State.Nubs.FFSMConditionEventSetPathOption) && (((Firaxis.Framework.Granny.State.Nubs.FFSMConditionEventSetPathOption)conditionCheck).Option == Firaxis.Framework.Granny.State.PathOption.EvalAction))
                                {
                                    resetNub = conditionCheck;
                                    bActionReset = true;
                                }
                            }
                            ++nCount;
                            // Example with four nubs [Input EvalAction check, Output EvalAction
                            // set, Separator, Output EvalAction set]: the first group closes at
                            // the separator and is fine. The second closes when nCount reaches 4,
                            // and because it has a set but no check it is warned.
                            if ((conditionCheck.NubType == NubType.Separator) || (nCount >= socket.Nubs.Count))
                            {
                                //  Just checked the last condition, so test what we found
                                if (bActionReset && !bActionSet)
                                {
                                    string strError;
                                    if (String.IsNullOrEmpty(graphName))
                                    {
                                        strError = "Setting Action without a previous Compare";
                                    }
                                    else
                                    {
                                        strError = "Setting Action without a previous Compare in " + System.IO.Path.GetFileName(graphName);
                                    }
                                    // Both the node and the offending nub are attached to the
                                    // result for Inspect to select.
                                    results.AddFailure(ValidationResultLevel.Warning, strError, pNode, resetNub);
                                    bSuccess = false;
                                }
                                // The flags are cleared so each group is judged alone; resetNub is
                                // read again only after a new setter is found in a later group.
                                bActionSet = false;
                                bActionReset = false;
                            }
                        }
                    }
                }
            
            }
            return bSuccess;
        }

        public void Inspect(IValidationResults results, object context)
        {
            StateGraphForm pGraphForm = results.Sender as StateGraphForm;
            if (pGraphForm != null)
            {
                if (context is IGraphNode)
                {
                    pGraphForm.SelectNode(context as IGraphNode);
                }
                if (context is object[])
                {
                    pGraphForm.SelectItems((object[])context);
                }
            }

            PropertyBag pStateMachineBag = results.Sender as PropertyBag;
            if (pStateMachineBag != null)
            {
                 // Opens the file named in the bag and, if that yields a StateGraphForm, selects
                 // the items; a lone node context is not handled here.
                 String strFileName = pStateMachineBag.Get<string>("fsmxml");
                 IAssetManager pAssetMgr = Context.Get<IAssetManager>();
                 IAssetProvider pAsset = pAssetMgr.LaunchAsset(strFileName);
                 pGraphForm = pAsset as StateGraphForm;
                 if ((pGraphForm != null) && (context is object[]))
                 {
                     pGraphForm.SelectItems((object[])context);
                 }
            }
        }

        #endregion
    }
}
