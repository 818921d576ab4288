// A stand-in for the host's framework (Firaxis.Framework), which can't be had: only the members
// that the plug-in calls, and what the stand-in host needs to fill them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Firaxis.Framework
{
    public enum ValidationResultLevel
    {
        Warning,
        Fail,
        Error,
    }

    public interface IValidationResults
    {
        object Sender { get; }
        void AddFailure(ValidationResultLevel level, string message, params object[] context);
        void AddSuccess(string message, object context);
    }

    public interface IValidator
    {
        bool Enabled { get; set; }
        void Evaluate(IValidationResults results);
        void Inspect(IValidationResults results, object context);
    }

    /// <summary>
    /// The services that the host registers, one a type.
    /// </summary>
    public static class Context
    {
        private static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();

        public static T Get<T>()
        {
            object service;
            return s_services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }

        public static void Set<T>(T service)
        {
            s_services[typeof(T)] = service;
        }
    }

    public interface IVirtualSpace
    {
        object FindItem(string name);
    }

    /// <summary>
    /// A folder and its subfolders; FindItem gives the path of the first file of that name.
    /// </summary>
    public class VirtualSpace : IVirtualSpace
    {
        private readonly string m_root;

        public VirtualSpace(string root)
        {
            m_root = root;
        }

        public object FindItem(string name)
        {
            return Directory.EnumerateFiles(m_root, "*", SearchOption.AllDirectories)
                .FirstOrDefault(path => Path.GetFileName(path) == name);
        }
    }

    /// <summary>
    /// Values under string keys; one key holds several values of different types.
    /// </summary>
    public class PropertyBag
    {
        private readonly Dictionary<string, List<object>> m_values = new Dictionary<string, List<object>>();

        public IEnumerable<string> Keys
        {
            get { return m_values.Keys; }
        }

        public void Add(string key, object value)
        {
            if (!m_values.ContainsKey(key))
            {
                m_values[key] = new List<object>();
            }
            m_values[key].Add(value);
        }

        public T Get<T>(string key)
        {
            List<object> values;
            return m_values.TryGetValue(key, out values) ? values.OfType<T>().FirstOrDefault() : default(T);
        }
    }

    /// <summary>
    /// An XML file, walked element by element.
    /// </summary>
    public class XmlDoc
    {
        public XmlDoc(string path)
        {
            Document = new XmlDocument();
            Document.Load(path);
        }

        public XmlDocument Document { get; private set; }

        public XmlNode Find(string name)
        {
            return Document.GetElementsByTagName(name).Item(0);
        }

        public XmlNode Child(XmlNode node)
        {
            return Next(node.FirstChild);
        }

        public XmlNode Sibling(XmlNode node)
        {
            return Next(node.NextSibling);
        }

        public string GetAttrib(XmlNode node, string name)
        {
            XmlAttribute attrib = node.Attributes[name];
            return attrib != null ? attrib.Value : null;
        }

        private static XmlNode Next(XmlNode node)
        {
            while (node != null && node.NodeType != XmlNodeType.Element)
            {
                node = node.NextSibling;
            }
            return node;
        }

        private static readonly Dictionary<string, object> s_loaded = new Dictionary<string, object>();

        /// <summary>
        /// The asset cache: a path that is already loaded gives back the same object.
        /// </summary>
        public static T Load<T>(string path, Func<XmlElement, T> load)
        {
            string key = Path.GetFullPath(path);
            if (!s_loaded.ContainsKey(key))
            {
                s_loaded[key] = load(new XmlDoc(key).Document.DocumentElement);
            }
            return (T)s_loaded[key];
        }

        /// <summary>
        /// Creates the object of the type that the element's name maps to, and sets its
        /// properties from the element's attributes of the same names.
        /// </summary>
        public static object Create(XmlElement element, IDictionary<string, Type> types)
        {
            object item = Activator.CreateInstance(types[element.Name]);
            foreach (XmlAttribute attrib in element.Attributes)
            {
                PropertyInfo property = item.GetType().GetProperty(attrib.Name);
                Type type = property.PropertyType;
                property.SetValue(item, type.IsEnum ? Enum.Parse(type, attrib.Value) : Convert.ChangeType(attrib.Value, type));
            }
            return item;
        }

        public static IEnumerable<XmlElement> Elements(XmlNode node)
        {
            return node.ChildNodes.OfType<XmlElement>();
        }
    }

    public interface IAssetProvider
    {
        string Asset { get; }
        object AssetContents { get; }
    }

    public interface IAssetManager
    {
        IAssetProvider LaunchAsset(string path);
    }

    /// <summary>
    /// Opens a path with the opener registered for its extension, and shows it.
    /// </summary>
    public class AssetManager : IAssetManager
    {
        private readonly Dictionary<string, Func<string, IAssetProvider>> m_openers =
            new Dictionary<string, Func<string, IAssetProvider>>(StringComparer.OrdinalIgnoreCase);

        public void Register(string extension, Func<string, IAssetProvider> opener)
        {
            m_openers[extension] = opener;
        }

        public IAssetProvider LaunchAsset(string path)
        {
            Func<string, IAssetProvider> opener;
            if (path == null || !m_openers.TryGetValue(Path.GetExtension(path), out opener))
            {
                return null;
            }
            IAssetProvider provider = opener(path);
            Form form = provider as Form;
            if (form != null)
            {
                form.Show();
            }
            return provider;
        }
    }

    public class SoundEvent
    {
        public SoundEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class SoundEventProvider
    {
        public SoundEventProvider()
        {
            SoundEvents = new List<SoundEvent>();
        }

        public List<SoundEvent> SoundEvents { get; private set; }
    }

    public interface IUniqueID
    {
        int ID { get; }
    }

    /// <summary>
    /// Names an image embedded beside the tag type: its manifest name is the tag's namespace and
    /// the name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ImageProviderAttribute : Attribute
    {
        public ImageProviderAttribute(Type tag, string name)
        {
            Tag = tag;
            Name = name;
        }

        public Type Tag { get; private set; }
        public string Name { get; private set; }
    }

    public enum ScrollableItemState
    {
        Normal,
        Selected,
    }

    public class ScrollableItemPaintEventArgs : EventArgs
    {
        public ScrollableItemPaintEventArgs(Graphics graphics, Rectangle bounds, ScrollableItemState state)
        {
            Graphics = graphics;
            Bounds = bounds;
            State = state;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public ScrollableItemState State { get; private set; }
    }

    /// <summary>
    /// A row of the host's scrollable list, which measures each row, then paints it.
    /// </summary>
    public interface IScrollableItem
    {
        int ItemHeight { get; }
        void CalcLayout(Graphics g, SizeF size);
        void PaintItem(object sender, ScrollableItemPaintEventArgs e);
    }

    public static class DrawingHelper
    {
        public static void DrawImage(Graphics g, Image image, int x, int y)
        {
            g.DrawImage(image, x, y, image.Width, image.Height);
        }
    }
}
