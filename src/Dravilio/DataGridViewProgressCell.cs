using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dravilio
{
    /// <summary>
    /// A cell that paints its int Value (0 to 100) as a bar, with a text over it: the percentage
    /// when AutoTextEnabled, else ManualText.
    /// </summary>
    public class DataGridViewProgressCell : DataGridViewImageCell
    {
        public string ManualText { get; set; }

        public bool AutoTextEnabled { get; set; }

        /// <summary>
        /// The bar is painted here, so the image column is given no image to convert the int to.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return null;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // A row whose Value is not set yet shows an empty bar.
            int percentage = value is int ? (int)value : 0;
            bool selected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle,
                advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

            graphics.FillRectangle(Brushes.LimeGreen, cellBounds.X + 2, cellBounds.Y + 2,
                (cellBounds.Width - 5) * percentage / 100, cellBounds.Height - 5);
            TextRenderer.DrawText(graphics, AutoTextEnabled ? percentage + "%" : ManualText, cellStyle.Font, cellBounds,
                selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
