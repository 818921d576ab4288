/*
 * Defines the settings a landmark exposes on top of the framework's unique-ID contract, plus two
 * enums that limit its era and its construction state.
 */
using System.Xml.Serialization;

namespace Civ5NexusModes.LandmarksEditor
{
    public interface ILandmarkInfo : Firaxis.Framework.IUniqueID
    {
        LandmarkEra Era { get; set; }
        LandmarkState State { get; set; }
        float Scale { get; set; }
        bool TerrainContour { get; set; }
        string ImprovementType { get; set; }
        string ResourceType { get; set; }
        string LayoutHandler { get; set; }
        string Resource { get; set; }
    }

    public enum LandmarkEra
    {
        /// <summary>
        /// Any is zero, so a default-initialized era or state value reads as Any.
        /// </summary>
        Any = 0,
        Ancient = 1,
        Medieval = 2,
        Industrial = 3,
        Modern = 4,
    }
    public enum LandmarkState
    {
        Any = 0,
        UnderConstruction = 1,
        Constructed = 2,
        Pillaged = 3,
    }
}
