/*
 * Checks, through the host's Load and Launcher, that the plug-in's category and modules come up as
 * launcher buttons and that each button does its job. Options opens a settings form whose property
 * grid edits the category's game build, Restart writes a reset notice to the console, and each
 * mode button opens its own window. Every test starts from a fresh load and closes all forms
 * afterwards, because several assertions search Application.OpenForms. Parallel runs are turned
 * off since Load clears and refills the host's static module and validator lists.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Civ5NexusModes;
using Firaxis.Nexus.Launcher;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so Load runs before each one, with the working
        /// directory as data and no sound list.
        /// </summary>
        public LauncherTests()
        {
            Host.Program.Load(".", null);
        }

        public void Dispose()
        {
            // ToList copies the collection first, since closing a form removes it from OpenForms
            // while the loop is walking it.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
        }

        private static ModuleButton Button(string text)
        {
            // Single throws when no module's button, or more than one, has this text, so a renamed
            // or duplicated module fails here.
            return Host.Program.Modules.Select(module => module.Button).Single(button => button.Text == text);
        }

        [Fact]
        public void LauncherShowsOneButtonPerModule()
        {
            Form launcher = Host.Program.Launcher();
            // Controls[0] is the flow panel Launcher adds; sorting the texts keeps the check
            // independent of the order in which reflection yields the modules.
            string[] texts = launcher.Controls[0].Controls.Cast<Control>().Select(button => button.Text).OrderBy(text => text).ToArray();
            Assert.Equal(new[] { "EffectsViewerModule", "Options", "Restart Civ V", "UnitViewerModule" }, texts);
            Assert.NotNull(Button("Restart Civ V").Image);
        }

        [Fact]
        public void OptionsShowsTheCategorysGameBuildWithItsFileEditor()
        {
            Button("Options").PerformClick();
            // Single fails unless exactly one NexusSettingsForm, holding exactly one PropertyGrid,
            // is open after the click.
            PropertyGrid grid = Application.OpenForms.OfType<NexusSettingsForm>().Single().Controls.OfType<PropertyGrid>().Single();
            Assert.Same(Host.Program.Category, grid.SelectedObject);

            // Game Build is reached the way the grid reaches it, through the Settings property's
            // converter, so the test also checks the editor the grid would offer. The last
            // assertion shows that a value set there reaches the category's own Settings object.
            PropertyDescriptor settings = TypeDescriptor.GetProperties(grid.SelectedObject)["Settings"];
            object value = settings.GetValue(grid.SelectedObject);
            PropertyDescriptor gameBuild = settings.Converter.GetProperties(value).Cast<PropertyDescriptor>().Single(p => p.DisplayName == "Game Build");
            Assert.IsType<GameBuildEditor>(gameBuild.GetEditor(typeof(UITypeEditor)));
            gameBuild.SetValue(value, "/games/civ5.exe");
            Assert.Equal("/games/civ5.exe", ((Civ5Category)Host.Program.Category).Settings.GameBuild);
        }

        private class DialogProbe : GameBuildEditor
        {
            /// <summary>
            /// Exposes GameBuildEditor's InitializeDialog through a subclass, so the test can read
            /// what it sets on a fresh dialog without showing it.
            /// </summary>
            public OpenFileDialog Dialog()
            {
                OpenFileDialog dialog = new OpenFileDialog();
                InitializeDialog(dialog);
                return dialog;
            }
        }

        [Fact]
        public void GameBuildDialogAsksForAnExecutable()
        {
            OpenFileDialog dialog = new DialogProbe().Dialog();
            Assert.Equal("Game Build", dialog.Title);
            Assert.Equal("Executable (*.exe)|*.exe|All Files (*.*)|*.*", dialog.Filter);
        }

        [Fact]
        public void RestartResetsTheCategorysGame()
        {
            // Console output is captured around the click; the finally restores the original
            // writer even if the click throws, so later tests print normally.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Button("Restart Civ V").PerformClick();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("game reset requested", output.ToString());
        }

        [Theory]
        [InlineData("EffectsViewerModule", "Effects Viewer")]
        [InlineData("UnitViewerModule", "Unit Viewer")]
        public void ModeButtonOpensItsWindow(string module, string title)
        {
            // Each InlineData pairs a button's text with a title that some open form must have
            // after the click.
            Button(module).PerformClick();
            Assert.Contains(title, Application.OpenForms.Cast<Form>().Select(form => form.Text));
        }
    }
}
