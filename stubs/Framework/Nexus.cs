// A stand-in for the host's framework (Firaxis.Nexus and its launcher): the module and category
// interfaces, the launcher's buttons, mode modules and settings window, and the framework object
// that stands for the connection to the running game, which is not rebuilt: it reports a reset on
// the console and does nothing more.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Firaxis.Framework;

namespace Firaxis.Nexus
{
    public class NexusFramework
    {
        public void ResetGame()
        {
            Console.WriteLine("NexusFramework: game reset requested");
        }
    }

    public interface INexusFrameworkProvider
    {
        NexusFramework NexusFramework { get; }
    }
}

namespace Firaxis.Nexus.Launcher
{
    public interface INexusCategory
    {
    }

    public interface INexusModule
    {
        ModuleButton Button { get; }
        INexusCategory Category { get; set; }
        void OnClickedModule();
    }

    /// <summary>
    /// The launcher's button of a module: its DisplayName (else its type name), its Description
    /// as tool tip and its ImageProvider image; a click calls OnClickedModule.
    /// </summary>
    public class ModuleButton : Button
    {
        public ModuleButton(INexusModule module)
        {
            Type type = module.GetType();
            DisplayNameAttribute name = (DisplayNameAttribute)Attribute.GetCustomAttribute(type, typeof(DisplayNameAttribute));
            DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(type, typeof(DescriptionAttribute));
            ImageProviderAttribute image = (ImageProviderAttribute)Attribute.GetCustomAttribute(type, typeof(ImageProviderAttribute));
            Text = name != null ? name.DisplayName : type.Name;
            AutoSize = true;
            if (description != null)
            {
                new ToolTip().SetToolTip(this, description.Description);
            }
            if (image != null)
            {
                Image = new Bitmap(image.Tag, image.Name);
                TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            Click += delegate { module.OnClickedModule(); };
        }
    }

    /// <summary>
    /// A module whose click opens a new window of its mode type.
    /// </summary>
    public class NexusModeModule : INexusModule
    {
        private readonly Type m_mode;

        public NexusModeModule(Type mode)
        {
            m_mode = mode;
            Button = new ModuleButton(this);
        }

        public ModuleButton Button { get; private set; }
        public INexusCategory Category { get; set; }

        public void OnClickedModule()
        {
            ((Form)Activator.CreateInstance(m_mode)).Show();
        }
    }

    public class NexusSettingsForm : Form
    {
        private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill };

        public NexusSettingsForm()
        {
            Text = "Settings";
            Controls.Add(m_grid);
        }

        public void SelectedObject(object settings)
        {
            m_grid.SelectedObject = settings;
            Show();
        }
    }
}
