/*
 * Checks animation triggers for missing or broken settings and reports each problem as an error
 * through IValidationResults. The public Evaluate decides where the trigger system comes from: the
 * single asset shown in a TriggerViewForm (interactive), or every .ftsxml entry in a PropertyBag
 * (batch). Both routes feed the private Evaluate, which tests each trigger against each trigger
 * interface it implements, so one trigger can produce several failures. AddFail attaches a
 * two-item context array, and Inspect reads that same array back to take the user to the failing
 * trigger, so the two must agree on its layout.
 */
using System;
using System.ComponentModel;
using System.IO;

using Firaxis.Framework;
using Firaxis.Framework.Granny;
using Firaxis.Framework.Trigger;

namespace Civ5NexusModes.AssetViewer.Validation
{
    [DisplayName("Validate Triggers"), Description("Performs various tests on triggers")]
    class ValidateTriggers : IValidator
    {
        /// <summary>
        /// Validators start enabled; callers may clear Enabled afterwards through the setter.
        /// </summary>
        public ValidateTriggers()
        {
            Enabled = true;
        }
        public bool Enabled { get; set; }

        /// <summary>
        /// The two sender checks run independently, so a sender that is neither a form nor a bag
        /// produces no results at all.
        /// </summary>
        public void Evaluate(IValidationResults results)
        {
            // If we come from the asset browser
            TriggerViewForm form = results.Sender as TriggerViewForm;
            if (form != null)
            {
                // AssetContents is cast with as, so contents that are not a trigger system arrive
                // as null and the private Evaluate reports nothing for them.
                Evaluate(results, form.AssetContents as ITriggerSystem, false, form.Asset);
            }

            // If we come from the validation form
            PropertyBag pb = results.Sender as PropertyBag;
            if (pb != null)
            {
                foreach (string path in pb.Keys)
                {
                    // The extension match ignores case, so "Units.FTSXML" is included, while other
                    // asset types in the bag are skipped.
                    if (string.Compare(Path.GetExtension(path), ".ftsxml", true) == 0)
                    {
                        Evaluate(results, pb.Get<ITriggerSystem>(path), true, path);
                    }
                }
            }
        }

        /// <summary>
        /// In batch mode the message gains a "file: " prefix and context element 0 is the file
        /// path; otherwise element 0 is the sending form. Element 1 is always the trigger, which is
        /// the layout Inspect expects.
        /// </summary>
        private void AddFail(IValidationResults results, ITrigger trigger, string file, bool batchMode, 
            string msg)
        {
            if (batchMode)
            {
                results.AddFailure(ValidationResultLevel.Error, string.Format("{0}: {1}", file, msg),
                    new object[] { file, trigger });
            }
            else
            {
                results.AddFailure(ValidationResultLevel.Error, msg, new object[] { results.Sender, trigger });
            }
        }
        private void Evaluate(IValidationResults results, ITriggerSystem triggers, bool batchMode, string file)
        {
            // Set by any failure; it only decides whether an interactive run adds a single success
            // entry.
            bool problem = false;
            if (triggers != null)
            {
                foreach (ITrigger trigger in triggers.Triggers)
                {
                    ITriggerSound tSound = trigger as ITriggerSound;
                    // Stop-sound triggers are left out of the sound event checks below.
                    if (tSound != null &&
                        !(trigger is Firaxis.Framework.Granny.Trigger.GrannyTriggerStopSound))
                    {
                        if (string.IsNullOrEmpty(tSound.Event))
                        {
                            AddFail(results, trigger, file, batchMode, "Sound Trigger event not defined");
                            problem = true;
                        }
                        else
                        {
                            // Handle $1, $2 contingent names
                            string baseName = tSound.Event;
                            // Everything from the first '$' on is dropped: "Horn$2" becomes
                            // "Horn", which then matches any known event whose name starts with
                            // "Horn". A name without '$' must match an event name exactly.
                            int pos = baseName.IndexOf('$');
                            bool hasDollar = pos != -1;
                            if (hasDollar)
                            {
                                baseName = baseName.Substring(0, pos);
                            }
                            var list = Context.Get<SoundEventProvider>().SoundEvents;
                            if (list.Find(delegate(SoundEvent se) {
                                    return ((hasDollar && se.Name.StartsWith(baseName)) ||
                                        (se.Name.CompareTo(baseName) == 0));
                                }) == null)
                            {
                                string msg = string.Format("Sound Trigger event '{0}' could not be found",
                                    tSound.Event);
                                AddFail(results, trigger, file, batchMode, msg);
                                problem = true;
                            }
                        }
                    }
                    ITriggerEffect tEffect = trigger as ITriggerEffect;
                    if (tEffect != null)
                    {
                        if (string.IsNullOrEmpty(tEffect.Event))
                        {
                            AddFail(results, trigger, file, batchMode, "Effect Trigger event not defined");
                            problem = true;
                        }
                        // Event and bone are checked separately, so an effect trigger missing both
                        // produces two failures.
                        if (string.IsNullOrEmpty(tEffect.Bone))
                        {
                            AddFail(results, trigger, file, batchMode, "Effect Trigger bone name not defined");
                            problem = true;
                        }
                    }
                    
                    ITransferTrigger tTransfer = trigger as ITransferTrigger;
                    if (tTransfer != null)
                    {
                        // A RefID of 0 means no reference; nonzero IDs are looked up among the
                        // triggers of this same system.
                        if (tTransfer.RefID == 0)
                        {
                            AddFail(results, trigger, file, batchMode, "Transfer Trigger does not reference an effect trigger");
                            problem = true;
                        }
                        else
                        {
                            // The referenced trigger must exist, must be an effect trigger, and
                            // must share the transfer trigger's TrackID; only the first unmet
                            // condition is reported.
                            ITrigger refTrigger = triggers.Triggers.Find(tTransfer.RefID);
                            if (refTrigger == null)
                            {
                                AddFail(results, trigger, file, batchMode, "Transfer Trigger reference effect trigger not found");
                                problem = true;
                            }
                            else if (!(refTrigger is ITriggerEffect))
                            {
                                AddFail(results, trigger, file, batchMode, "Transfer Trigger references a non effect trigger");
                                problem = true;
                            }
                            else if (refTrigger.TrackID != trigger.TrackID)
                            {
                                AddFail(results, trigger, file, batchMode, "Transfer Trigger references effect trigger with a different animation");
                                problem = true;
                            }
                        }
                    }

                    ITriggerAction tAction = trigger as ITriggerAction;
                    if (tAction != null)
                    {
                        // Zero and negative action codes fail alike.
                        if (tAction.ActionCodeValue <= 0)
                        {
                            AddFail(results, trigger, file, batchMode, "Action Trigger's ActionCode == 0");
                            problem = true;
                        }
                    }
                }
                // Batch runs report only failures; an interactive run with no failures gets one
                // success entry. A null trigger system reports nothing either way.
                if (!problem && !batchMode)
                    results.AddSuccess("All triggers are a-o-k", null);
            }
        }

        /// <summary>
        /// Receives the context array built by AddFail; a context that is not an object array is
        /// ignored.
        /// </summary>
        public void Inspect(IValidationResults results, object context)
        {
            object[] args = context as object[];
            if (args != null)
            {
                ITrigger trigger = (ITrigger)args[1];

                // From Asset Browser
                TriggerViewForm form = args[0] as TriggerViewForm;
                if (form != null)
                {
                    // Interactive failure: the form is still open, so the trigger is selected in
                    // place.
                    form.SelectTrigger(trigger);
                }
                PropertyBag pb = results.Sender as PropertyBag;
                if (pb != null)
                {
                    // Batch failure: element 0 is the file path, so the asset is opened through
                    // the asset manager, and if it opens in a trigger view the trigger is selected
                    // there.
                    IAssetProvider provider = Context.Get<IAssetManager>().LaunchAsset((string)args[0]);
                    if (provider is TriggerViewForm)
                    {
                        ((TriggerViewForm)provider).SelectTrigger(trigger);
                    }
                }
            }
        }
    }
}
