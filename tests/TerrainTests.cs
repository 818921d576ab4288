/*
 * Checks terrain-piece row painting, both through the host's PaintPieces and on one row laid out
 * directly.
 */
using System.Drawing;
using System.Linq;
using Civ5NexusModes.Terrain_Editor;
using Xunit;

namespace Tests
{
    public class TerrainTests
    {
        /// <summary>
        /// Walks every pixel row by row (index i gives x = i % width, y = i / width) and looks for
        /// one with R above 200 and G and B below 80.
        /// </summary>
        private static bool HasRed(Bitmap bitmap)
        {
            return Enumerable.Range(0, bitmap.Width * bitmap.Height)
                .Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width))
                .Any(pixel => pixel.R > 200 && pixel.G < 80 && pixel.B < 80);
        }

        [Fact]
        public void ModifiedPieceIsPaintedRed()
        {
            Assert.True(HasRed(Host.Program.PaintPieces(new[] { "Hill:m" })));
            Assert.False(HasRed(Host.Program.PaintPieces(new[] { "Hill:sp" })));
        }

        [Fact]
        public void RowIsTallEnoughForTheSelectedIcon()
        {
            // With a 1-point font the text cannot set the height, so the row height has to come
            // from the icon.
            ScrollableItemTerrainPieceInfo row = new ScrollableItemTerrainPieceInfo(
                new TerrainPieceManager.TerrainPieceInfo { m_sName = "Hill" }, new Font(FontFamily.GenericSansSerif, 1));
            using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                row.CalcLayout(g, new SizeF(200, 100));
            }
            Assert.True(row.ItemHeight >= 16 + 3);
        }
    }
}
