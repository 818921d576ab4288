namespace Civ5NexusModes.Terrain_Editor
{
	public class TerrainPieceManager
	{
		/// <summary>
		/// A terrain piece as the editor's list shows it: its name, and whether it is selected,
		/// modified and published.
		/// </summary>
		public class TerrainPieceInfo
		{
			public string m_sName;
			public bool m_bSelected;
			public bool m_bModified;
			public bool m_bPublished;
		}
	}
}
