/*
 * Lists the outcomes an asset import can report, and each outcome carries its user-facing message
 * in a Description attribute.
 */
using System.Linq;
using System.ComponentModel;

namespace Civ5NexusModes.AssetViewer
{
    /// <summary>
    /// Result values from imports
    /// </summary>
    public enum AssetImportStatus
    {
        [Description("Imported")]
        Ok,
        /// <summary>
        /// Unique rejects a second item of a type that an asset may hold only once, while Duplicate
        /// rejects an item that already exists.
        /// </summary>
        [Description("Asset can only contain one of the item type")]
        Unique,
        [Description("Item already exists")]
        Duplicate,
        [Description("Invalid item type")]
        Bad,
        [Description("Error loading file")]
        Error,
    }
}
