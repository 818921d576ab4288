/*
 * Shows one terrain piece as a row in a scrollable list, measuring its height and painting it.
 * ItemHeight stays zero until CalcLayout has measured the name. PaintItem draws a separator, the
 * highlight, icons for selected and published pieces, and then the name, which is underlined and
 * red when modified.
 */
using System;
using System.Drawing;
using Firaxis.Framework;
using Civ5NexusModes.Properties;

namespace Civ5NexusModes.Terrain_Editor
{
	public class ScrollableItemTerrainPieceInfo : IScrollableItem
	{
		private const int Pad = 3;
		private int height;
		private Font font;
		private Font fontModified;

		public ScrollableItemTerrainPieceInfo(TerrainPieceManager.TerrainPieceInfo terrainPieceInfo, Font font)
		{
			this.font = font;
			this.fontModified = new Font(font, FontStyle.Underline);

			this.TerrainPiece = terrainPieceInfo;
			this.Tag = terrainPieceInfo;
			this.Visible = true;
		}

		public TerrainPieceManager.TerrainPieceInfo TerrainPiece { get; private set; }

		public int ItemHeight
		{
			get { return height; }
		}

		public object Tag { get; set; }

		public bool Visible { get; set; }

		public void CalcLayout(Graphics g, SizeF size)
		{
			SizeF textSize = g.MeasureString(TerrainPiece.m_sName, font, size);
			// Takes the larger of the text height and the selected icon plus Pad, so the icon
			// always fits; for example, text 13 high with a 16-pixel icon gives 19.
			height = Math.Max((int)textSize.Height, Resources.selected.Height + Pad);
		}

		private Brush GetTextBrush(bool selected)
		{
			Brush brush = selected ? Brushes.White : Brushes.Black;

			// Red overrides the selection colour, so a modified name stays red even on the
			// highlight.
			if (TerrainPiece.m_bModified)
			{
				brush = Brushes.Red;
			}

			return brush;
		}

		public void PaintItem(object sender, ScrollableItemPaintEventArgs e)
		{
			bool selected = (e.State == ScrollableItemState.Selected);
			TerrainPieceManager.TerrainPieceInfo terrainPieceInfo = TerrainPiece;
			Graphics g = e.Graphics;
			Rectangle bounds = e.Bounds;

			// The line is drawn before the fill, so a selected row's highlight covers it.
			g.DrawLine(Pens.LightGray, bounds.X, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);

			if (selected)
			{
				g.FillRectangle(SystemBrushes.Highlight, bounds);
			}

			if (terrainPieceInfo.m_bSelected)
			{
				DrawingHelper.DrawImage(g, Resources.selected, bounds.X, bounds.Y + bounds.Height / 2 - Resources.selected.Height / 2);
			}

			if (terrainPieceInfo.m_bPublished)
			{
				DrawingHelper.DrawImage(g, Resources.published, bounds.Right - Resources.published.Width, bounds.Y + bounds.Height / 2 - Resources.published.Height / 2);
			}

			StringFormat format = new StringFormat();
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.LineAlignment = StringAlignment.Center;

			// Moves the text past the selected icon; since Width is unchanged, the right edge
			// shifts by 16 too.
			bounds.X += 16;
			g.DrawString(terrainPieceInfo.m_sName, terrainPieceInfo.m_bModified ? fontModified : font, GetTextBrush(selected), bounds, format);
			format.Dispose();
		}
	}
}
