/*
 * Writes a small set of asset, trigger, graph and sound files into a fresh temporary directory and
 * loads the plug-in with that directory as its data root. Each test then opens files through the
 * host and checks the exact messages the validators produce. Several tests also call Inspect on a
 * result and check which list rows the open form then selects. The batch test feeds the same files
 * through one property bag instead of forms; there, messages carry the file name and inspecting a
 * result opens that file's form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Civ5NexusModes.AssetViewer;
using Civ5NexusModes.GraphViewer;
using Firaxis.Framework;
using Firaxis.Framework.Granny.Tools.Validation;
using Firaxis.Framework.Trigger;
using Xunit;

namespace Tests
{
    public class ValidationTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own random directory, so files one test writes, such as
        /// walk.gr2, don't reach the others.
        /// </summary>
        private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// Mixes broken triggers of each kind with well-formed ones, giving the nine errors the
        /// trigger test expects. Effect 5 has no bone, and Transfer 8 points at ID 99, which no
        /// trigger has; the inspect assertions look these two up by ID.
        /// </summary>
        private const string Triggers = @"<Triggers>
  <Sound ID='1' TrackID='1' Event='Attack$2'/> <Sound ID='2' TrackID='1' Event='Attack'/>
  <Sound ID='3' TrackID='1' Event=''/> <StopSound ID='4' TrackID='1'/>
  <Effect ID='5' TrackID='1' Event='Muzzle'/> <Effect ID='6' TrackID='2' Event='Fire' Bone='gun'/>
  <Transfer ID='7' TrackID='1'/> <Transfer ID='8' TrackID='1' RefID='99'/> <Transfer ID='9' TrackID='1' RefID='1'/>
  <Transfer ID='10' TrackID='1' RefID='6'/> <Transfer ID='11' TrackID='2' RefID='6'/>
  <Action ID='12' TrackID='1' ActionCodeValue='0'/> <Action ID='13' TrackID='1' ActionCodeValue='-1'/> <Action ID='14' TrackID='1' ActionCodeValue='4'/>
</Triggers>";

        // Idle is the default state; Attack compares before its first reset, not before its second
        // (after the separator) nor before Run's, whose group runs to the end of its socket.
        private const string Graph = @"<Graph DefaultState='Idle'>
  <Node Name='Idle' Asset='idle.gr2'><Socket><Set Option='EvalAction'/></Socket></Node>
  <Animation Name='Attack' Asset='attack.gr2' EventCode='1100'><Socket>
    <Check Option='EvalAction'/> <Set Option='EvalAction'/> <Nub NubType='Separator'/> <Check Option='None'/> <Set Option='EvalAction'/>
  </Socket></Animation>
  <Animation Name='Run' Asset='run.gr2' EventCode='1300'><Socket><Set Option='EvalAction'/></Socket></Animation>
</Graph>";

        public ValidationTests()
        {
            // idle.gr2 and attack.gr2 exist, but walk.gr2, which asset.fxsxml lists under EC 1200,
            // doesn't. The graph names EC 1100, which the asset has, and 1300, which it lacks.
            Write("idle.gr2", "");
            Write("attack.gr2", "");
            Write("asset.fxsxml", "<asset><Animation file='idle.gr2' EC='1000'/><Animation file='attack.gr2' EC='1100'/><Animation file='walk.gr2' EC='1200'/></asset>");
            Write("unit.ftsxml", Triggers);
            Write("state.fsmxml", Graph);
            // The same graph without DefaultState; the animation-graph test opens this copy, while
            // the state-graph tests open state.fsmxml.
            Write("anim.fsmxml", Graph.Replace(" DefaultState='Idle'", ""));
            // The sound list holds Attack_Swing and Die, so Die in good.ftsxml resolves while
            // plain Attack does not.
            Host.Program.Load(m_dir, Write("sounds.txt", "Attack_Swing\nDie\n"));
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        private string InDir(string name)
        {
            return Path.Combine(m_dir, name);
        }

        private static string[] Lines(ValidationResults results)
        {
            // Joins level and message so expected results can be written as plain strings.
            return results.Results.Select(result => result.Level + ": " + result.Message).ToArray();
        }

        private static object[] Selected(Form form)
        {
            // Each opened form is expected to hold exactly one ListBox; its selected items are
            // what Inspect is checked against.
            return form.Controls.OfType<ListBox>().Single().SelectedItems.Cast<object>().ToArray();
        }

        [Fact]
        public void ExistingAssetsFailsPerMissingFileElseSucceeds()
        {
            IAssetProvider form = Host.Program.Open(InDir("asset.fxsxml"), null);
            Assert.Equal(new[] { "Fail: Missing asset file: walk.gr2" }, Lines(Host.Program.Validate(form)));
            // The second run on the same form succeeds once the file is written, so the check
            // reads the disk on every run.
            Write("walk.gr2", "");
            Assert.Equal(new[] { "Success: All asset files exists" }, Lines(Host.Program.Validate(form)));
        }

        [Fact]
        public void TriggersReportsEachBrokenTriggerAndInspectSelectsIt()
        {
            TriggerViewForm form = (TriggerViewForm)Host.Program.Open(InDir("unit.ftsxml"), null);
            ValidationResults results = Host.Program.Validate(form);
            Assert.Equal(new[]
            {
                "Error: Sound Trigger event 'Attack' could not be found",
                "Error: Sound Trigger event not defined",
                "Error: Effect Trigger bone name not defined",
                "Error: Transfer Trigger does not reference an effect trigger",
                "Error: Transfer Trigger reference effect trigger not found",
                "Error: Transfer Trigger references a non effect trigger",
                "Error: Transfer Trigger references effect trigger with a different animation",
                "Error: Action Trigger's ActionCode == 0",
                "Error: Action Trigger's ActionCode == 0",
            }, Lines(results));

            // Results[2] is the third error, the missing bone, whose trigger is Effect 5.
            results.Inspect(results.Results[2]);
            Assert.Equal(new object[] { ((ITriggerSystem)form.AssetContents).Triggers.Find(5) }, Selected(form));

            Write("good.ftsxml", "<Triggers><Sound ID='1' TrackID='1' Event='Die'/></Triggers>");
            Assert.Equal(new[] { "Success: All triggers are a-o-k" }, Lines(Host.Program.Validate(Host.Program.Open(InDir("good.ftsxml"), null))));
        }

        [Fact]
        public void ActionResetWarnsPerGroupWithoutCompareAndInspectSelectsNodeAndNub()
        {
            StateGraphForm form = (StateGraphForm)Host.Program.Open(InDir("state.fsmxml"), null);
            ValidationResults results = Host.Program.Validate(form);
            ValidationResult[] warnings = results.Results.Where(result => result.Message == "Setting Action without a previous Compare").ToArray();
            // The Graph comment names the two groups that set EvalAction with no compare before
            // them.
            Assert.Equal(2, warnings.Length);

            results.Inspect(warnings[0]);
            // The first warning selects two rows: the Attack node, then its output nub, which is
            // the same object as the second element of the warning's Context array.
            Assert.Equal(new[] { "Attack", "    Output set EvalAction" }, Selected(form).Select(item => item.ToString()));
            Assert.Same(((object[])warnings[0].Context)[1], Selected(form)[1]);
        }

        [Fact]
        public void AnimationGraphFailsPerUnknownEventCodeOrWarnsWhenNotLinked()
        {
            // When linked to asset.fxsxml, Run's EC 1300 is not among the asset's codes 1000, 1100
            // and 1200. Without a link, the validator only warns.
            Assert.Equal(new[] { "Fail: Animation with EC='1300' does not exist" },
                Lines(Host.Program.Validate(Host.Program.Open(InDir("anim.fsmxml"), InDir("asset.fxsxml")))));
            Assert.Equal(new[] { "Warning: Some tests will be skipped, graph is not linked" },
                Lines(Host.Program.Validate(Host.Program.Open(InDir("anim.fsmxml"), null))));
        }

        [Fact]
        public void InUseAnimationFailsPerUnusedAnimationOrWarnsWhenNotLinked()
        {
            ValidationResults linked = Host.Program.Validate(Host.Program.Open(InDir("state.fsmxml"), InDir("asset.fxsxml")));
            // walk.gr2 is listed in the asset, but no graph entry names it.
            Assert.Contains("Fail: Animation 'walk.gr2' is not in use", Lines(linked));
            ValidationResults unlinked = Host.Program.Validate(Host.Program.Open(InDir("state.fsmxml"), null));
            Assert.Contains("Warning: In Use test not performed, graph is not linked", Lines(unlinked));
        }

        [Fact]
        public void BatchRunsEveryValidatorAndInspectOpensTheFile()
        {
            string triggers = InDir("unit.ftsxml");
            // Passes file paths and loaded contents under their extension keys rather than open
            // forms, so each message names the file it came from.
            ValidationResults results = Host.Program.Validate(Host.Program.Batch(InDir("asset.fxsxml"), InDir("state.fsmxml"), new[] { triggers }));
            string[] lines = Lines(results);
            Assert.Equal(2, lines.Count(line => line == "Warning: Setting Action without a previous Compare in state.fsmxml"));
            Assert.Contains("Fail: Animation with EC='1300' does not exist in " + InDir("asset.fxsxml"), lines);
            Assert.Contains("Fail: Animation 'walk.gr2' is not in use in graph " + InDir("asset.fxsxml"), lines);
            Assert.Contains("Fail: Missing asset file: walk.gr2", lines);
            Assert.Contains("Error: " + triggers + ": Transfer Trigger reference effect trigger not found", lines);
            // Every validator finds at least one problem in these files, so no result is a
            // success.
            Assert.DoesNotContain(lines, line => line.StartsWith("Success"));

            // The sound error ends in 'be found', so this picks the Transfer 8 error; inspecting
            // it opens a TriggerViewForm on the file and selects that trigger.
            results.Inspect(results.Results.First(result => result.Message.EndsWith("not found")));
            TriggerViewForm form = Application.OpenForms.OfType<TriggerViewForm>().Single();
            Assert.Equal(new object[] { TriggerSystem.Load(triggers).Triggers.Find(8) }, Selected(form));
            // Inspecting the EC result must open exactly one AssetViewForm for the asset file.
            results.Inspect(results.Results.First(result => result.Message.Contains("EC=")));
            Assert.Single(Application.OpenForms.OfType<AssetViewForm>());
        }
    }
}
