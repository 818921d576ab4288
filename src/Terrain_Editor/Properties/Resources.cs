using System.Drawing;

namespace Civ5NexusModes.Properties
{
	/// <summary>
	/// The terrain editor's icons, embedded beside this file.
	/// </summary>
	internal static class Resources
	{
		public static readonly Bitmap selected = new Bitmap(typeof(Resources), "selected.png");
		public static readonly Bitmap published = new Bitmap(typeof(Resources), "published.png");
	}
}
