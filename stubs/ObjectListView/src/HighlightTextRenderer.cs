// Stands in for the ObjectListView library (BrightIdeasSoftware): the renderer that marks the text
// a TextMatchFilter found in each cell.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public interface IRenderer
    {
    }

    public class HighlightTextRenderer : IRenderer
    {
        private static readonly Brush consFillBrush = new SolidBrush(Color.FromArgb(96, Color.Yellow));

        public HighlightTextRenderer()
        {
        }

        public HighlightTextRenderer(TextMatchFilter pFilter)
        {
            Filter = pFilter;
        }

        public TextMatchFilter Filter { get; set; }

        /// <summary>
        /// Draws a cell with its matches marked; false when the cell has none, so the list draws it
        /// as usual. The first cell keeps the list's own drawing (check box and image).
        /// </summary>
        internal bool funcDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            string varText = e.SubItem.Text;
            if (Filter == null || e.ColumnIndex == 0) return false;

            var varMatches = Filter.funcFindMatches(varText).ToList();
            if (varMatches.Count == 0) return false;

            const TextFormatFlags consFlags = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
            Font varFont = e.SubItem.Font;
            Rectangle varBounds = e.Bounds;
            int varWidth = TextRenderer.MeasureText(e.Graphics, varText, varFont, varBounds.Size, consFlags).Width;
            int varLeft = e.Header.TextAlign == HorizontalAlignment.Center ? varBounds.X + (varBounds.Width - varWidth) / 2
                : e.Header.TextAlign == HorizontalAlignment.Right ? varBounds.Right - varWidth - 4 : varBounds.X + 4;

            if (e.Item.Selected)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, varBounds);
            else
                e.DrawBackground();

            foreach (var varMatch in varMatches)
            {
                int varX = varLeft + (varMatch.Key == 0 ? 0 : TextRenderer.MeasureText(e.Graphics, varText.Substring(0, varMatch.Key), varFont, varBounds.Size, consFlags).Width);
                int varW = TextRenderer.MeasureText(e.Graphics, varText.Substring(varMatch.Key, varMatch.Value), varFont, varBounds.Size, consFlags).Width;
                e.Graphics.FillRectangle(consFillBrush, varX, varBounds.Y + 1, varW, varBounds.Height - 2);
            }

            Color varColor = e.Item.Selected ? SystemColors.HighlightText : e.SubItem.ForeColor;
            TextRenderer.DrawText(e.Graphics, varText, varFont, new Rectangle(varLeft, varBounds.Y, varBounds.Right - varLeft, varBounds.Height), varColor, consFlags);
            return true;
        }
    }
}
