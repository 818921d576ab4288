/*
 * Launcher module whose base constructor receives the NexusUnitViewer type.
 */
using Firaxis.Nexus.Launcher;

namespace Civ5NexusModes.UnitViewer
{
	public class UnitViewerModule : NexusModeModule
	{
		public UnitViewerModule()
			: base(typeof(NexusUnitViewer))
		{
		}
	}
}
