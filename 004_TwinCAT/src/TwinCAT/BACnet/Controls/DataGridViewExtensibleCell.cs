using System.Drawing;
using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Name cell of the property grid's tree: the text is indented by its depth, and a row that
    /// can be expanded gets a +/- box in front of it. The grid itself toggles the row on a click
    /// and rebuilds its cells.
    /// </summary>
    public class DataGridViewExtensibleCell : DataGridViewTextBoxCell
    {
        private const int indentWidth = 12;
        private const int boxSize = 8;

        private bool extensible;
        private bool expanded;
        private int depth;

        /// <summary>
        /// A top-level cell that can't be expanded; the grid clones cells through this.
        /// </summary>
        public DataGridViewExtensibleCell()
            : this(false, false, 0)
        {
        }

        public DataGridViewExtensibleCell(bool extensible, bool expanded, int depth)
        {
            this.extensible = extensible;
            this.expanded = expanded;
            this.depth = depth;
        }

        public override object Clone()
        {
            DataGridViewExtensibleCell cell = (DataGridViewExtensibleCell)base.Clone();
            cell.extensible = extensible;
            cell.expanded = expanded;
            cell.depth = depth;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Background, selection and border as a text cell paints them; the text follows below.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0)
            {
                return;
            }

            int x = cellBounds.X + depth * indentWidth + 2;
            Color foreColor = ((cellState & DataGridViewElementStates.Selected) != 0) ? cellStyle.SelectionForeColor : cellStyle.ForeColor;

            if (extensible)
            {
                Rectangle box = new Rectangle(x, cellBounds.Y + (cellBounds.Height - boxSize) / 2, boxSize, boxSize);
                int midY = box.Y + boxSize / 2;
                int midX = box.X + boxSize / 2;
                graphics.FillRectangle(Brushes.White, box);
                graphics.DrawRectangle(Pens.Gray, box);
                graphics.DrawLine(Pens.Black, box.X + 2, midY, box.Right - 2, midY);
                if (!expanded)
                {
                    graphics.DrawLine(Pens.Black, midX, box.Y + 2, midX, box.Bottom - 2);
                }
            }

            if (formattedValue != null)
            {
                x += indentWidth;
                Rectangle textBounds = new Rectangle(x, cellBounds.Y, cellBounds.Right - x - 2, cellBounds.Height);
                TextRenderer.DrawText(graphics, formattedValue.ToString(), cellStyle.Font, textBounds, foreColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }
    }
}
