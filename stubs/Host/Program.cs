// The stand-in host program, the start. Like the real host, it loads the plug-in's category,
// modules and validators by reflection and registers the framework's services; it shows the
// launcher, or runs the validators, or paints terrain-piece rows (see README.md).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Civ5NexusModes.AssetViewer;
using Civ5NexusModes.GraphViewer;
using Civ5NexusModes.Terrain_Editor;
using Firaxis.Framework;
using Firaxis.Framework.Granny.Tools.Validation;
using Firaxis.Framework.Graph;
using Firaxis.Nexus.Launcher;

namespace Host
{
    public static class Program
    {
        public static INexusCategory Category;
        public static readonly List<INexusModule> Modules = new List<INexusModule>();
        public static readonly List<IValidator> Validators = new List<IValidator>();

        [STAThread]
        public static int Main(string[] arguments)
        {
            List<string> args = arguments.ToList();
            string data = Option(args, "--data"), sounds = Option(args, "--sounds");
            string link = Option(args, "--link"), inspect = Option(args, "--inspect");
            string command = args.FirstOrDefault();
            Load(data ?? (args.Count > 1 ? Path.GetDirectoryName(Path.GetFullPath(args[1])) : "."), sounds);

            object sender;
            if (command == null)
            {
                Application.Run(Launcher());
                return 0;
            }
            else if (command == "terrain" && args.Count > 2)
            {
                PaintPieces(args.Skip(2)).Save(args[1], ImageFormat.Png);
                return 0;
            }
            else if (command == "validate" && args.Count == 2)
            {
                sender = Open(args[1], link);
            }
            else if (command == "batch" && args.Count > 3)
            {
                sender = Batch(args[1], args[2], args.Skip(3));
            }
            else
            {
                Console.Error.WriteLine("usage: Host.exe [validate FILE [--link ASSET] | batch ASSET GRAPH TRIGGERS... | terrain OUT.png PIECE...]"
                    + " [--inspect N] [--data DIR] [--sounds FILE]");
                return 2;
            }

            ValidationResults results = Validate(sender);
            for (int i = 0; i < results.Results.Count; ++i)
            {
                ValidationResult result = results.Results[i];
                Console.WriteLine("{0}. {1} [{2}] {3}", i + 1, result.Level, Name(result.Validator.GetType()), result.Message);
            }
            if (inspect != null)
            {
                results.Inspect(results.Results[int.Parse(inspect) - 1]);
            }
            Form form = sender as Form ?? Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (form != null)
            {
                Application.Run(form);
            }
            return 0;
        }

        /// <summary>
        /// Registers the framework's services, then creates the plug-in's category, every module
        /// (given the category) and every validator.
        /// </summary>
        public static void Load(string data, string sounds)
        {
            Context.Set<IVirtualSpace>(new VirtualSpace(data));
            SoundEventProvider soundEvents = new SoundEventProvider();
            foreach (string line in sounds != null ? File.ReadAllLines(sounds) : new string[0])
            {
                if (line.Trim() != "")
                {
                    soundEvents.SoundEvents.Add(new SoundEvent(line.Trim()));
                }
            }
            Context.Set(soundEvents);
            AssetManager assets = new AssetManager();
            assets.Register(".fxsxml", path => new AssetViewForm(path));
            assets.Register(".ftsxml", path => new TriggerViewForm(path));
            assets.Register(".fsmxml", path => FlowGraph.Load(path) is IStateGraph ? (IAssetProvider)new StateGraphForm(path) : new AnimGraphForm(path));
            Context.Set<IAssetManager>(assets);

            Type[] types = Assembly.Load("Civ5NexusModes").GetTypes().Where(type => !type.IsAbstract).ToArray();
            Category = (INexusCategory)Activator.CreateInstance(types.First(typeof(INexusCategory).IsAssignableFrom));
            Modules.Clear();
            Validators.Clear();
            foreach (Type type in types)
            {
                if (typeof(INexusModule).IsAssignableFrom(type))
                {
                    INexusModule module = (INexusModule)Activator.CreateInstance(type);
                    module.Category = Category;
                    Modules.Add(module);
                }
                if (typeof(IValidator).IsAssignableFrom(type))
                {
                    Validators.Add((IValidator)Activator.CreateInstance(type));
                }
            }
        }

        public static Form Launcher()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(Modules.Select(module => module.Button).ToArray());
            Form form = new Form { Text = "Launcher", Width = 480, Height = 120 };
            form.Controls.Add(panel);
            return form;
        }

        /// <summary>
        /// Opens the file in its form, with the linked asset's form as its ParentAsset.
        /// </summary>
        public static IAssetProvider Open(string file, string link)
        {
            IAssetManager assets = Context.Get<IAssetManager>();
            IAssetProvider provider = assets.LaunchAsset(file);
            if (link != null)
            {
                provider.GetType().GetProperty("ParentAsset").SetValue(provider, assets.LaunchAsset(link));
            }
            return provider;
        }

        /// <summary>
        /// Fills one property bag the way the validators read a batch of files.
        /// </summary>
        public static PropertyBag Batch(string asset, string graph, IEnumerable<string> triggers)
        {
            PropertyBag bag = new PropertyBag();
            AssetDocument document = new AssetDocument(asset);
            bag.Add("fxsxml", asset);
            bag.Add("fxsxml", new XmlDoc(asset));
            bag.Add("fxsxml", document.EventCodes);
            bag.Add("fxsxml", document.GetAssets(AssetResourceType.Animation));
            bag.Add("fsmxml", graph);
            bag.Add("fsmxml", FlowGraph.Load(graph));
            foreach (string file in triggers)
            {
                bag.Add(file, Firaxis.Framework.Trigger.TriggerSystem.Load(file));
            }
            return bag;
        }

        public static ValidationResults Validate(object sender)
        {
            ValidationResults results = new ValidationResults(sender);
            results.Run(Validators);
            return results;
        }

        /// <summary>
        /// Paints one row a piece, one under the other, as the host's list does. A piece is its name,
        /// then after ':' its flags: s selected, m modified, p published, r the list's selected row.
        /// </summary>
        public static Bitmap PaintPieces(IEnumerable<string> pieces)
        {
            const int width = 240;
            List<IScrollableItem> items = new List<IScrollableItem>();
            List<bool> rows = new List<bool>();
            using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                foreach (string piece in pieces)
                {
                    string[] parts = piece.Split(':');
                    string flags = parts.Length > 1 ? parts[1] : "";
                    TerrainPieceManager.TerrainPieceInfo info = new TerrainPieceManager.TerrainPieceInfo
                    {
                        m_sName = parts[0], m_bSelected = flags.Contains('s'), m_bModified = flags.Contains('m'), m_bPublished = flags.Contains('p'),
                    };
                    IScrollableItem item = new ScrollableItemTerrainPieceInfo(info, SystemFonts.DefaultFont);
                    item.CalcLayout(g, new SizeF(width, 1000));
                    items.Add(item);
                    rows.Add(flags.Contains('r'));
                }
            }
            Bitmap bitmap = new Bitmap(width, Math.Max(1, items.Sum(item => item.ItemHeight)));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                int y = 0;
                for (int i = 0; i < items.Count; ++i)
                {
                    Rectangle bounds = new Rectangle(0, y, width, items[i].ItemHeight);
                    items[i].PaintItem(null, new ScrollableItemPaintEventArgs(g, bounds, rows[i] ? ScrollableItemState.Selected : ScrollableItemState.Normal));
                    y += items[i].ItemHeight;
                }
            }
            return bitmap;
        }

        private static string Name(Type type)
        {
            System.ComponentModel.DisplayNameAttribute name = (System.ComponentModel.DisplayNameAttribute)Attribute.GetCustomAttribute(type, typeof(System.ComponentModel.DisplayNameAttribute));
            return name != null ? name.DisplayName : type.Name;
        }

        private static string Option(List<string> args, string name)
        {
            int index = args.IndexOf(name);
            if (index < 0 || index + 1 >= args.Count)
            {
                return null;
            }
            string value = args[index + 1];
            args.RemoveRange(index, 2);
            return value;
        }
    }
}
