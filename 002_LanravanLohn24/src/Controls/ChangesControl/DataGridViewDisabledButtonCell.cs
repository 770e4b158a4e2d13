/*
 * Adds an Enabled flag to a grid button cell that only changes how the cell is painted. An enabled
 * cell uses the base button drawing. A disabled one fills its background, draws its border, then a
 * disabled button with grey text.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Lanravan.Lohn24.Controls.ChangesControl
{
	/// <summary>
	/// Button cell that can be shown disabled: it is then drawn greyed and its clicks are ignored
	/// by the grid's owner (which checks Enabled).
	/// </summary>
	public class DataGridViewDisabledButtonCell : DataGridViewButtonCell
	{
		/// <summary>
		/// Starts true, so new cells look like ordinary buttons until told otherwise.
		/// </summary>
		private bool m_Enabled = true;

		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public override object Clone()
		{
			// The grid creates row cells by cloning the column's template cell, and the base Clone
			// does not copy this custom flag, so it is copied here.
			DataGridViewDisabledButtonCell cell = (DataGridViewDisabledButtonCell)base.Clone();
			cell.Enabled = this.Enabled;
			return cell;
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			if (m_Enabled)
			{
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
					cellStyle, advancedBorderStyle, paintParts);
				return;
			}

			// Only the parts the grid asks for are drawn, as the base Paint does.
			if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
			{
				using (SolidBrush brush = new SolidBrush(cellStyle.BackColor))
				{
					graphics.FillRectangle(brush, cellBounds);
				}
			}

			if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
			{
				PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
			}

			Rectangle buttonArea = cellBounds;
			// BorderWidths returns the left, top, right and bottom widths as X, Y, Width and
			// Height; with only a 1-pixel right and bottom border, a 28x22 cell gives a 27x21
			// button at the same origin.
			Rectangle buttonAdjustment = BorderWidths(advancedBorderStyle);
			buttonArea.X += buttonAdjustment.X;
			buttonArea.Y += buttonAdjustment.Y;
			buttonArea.Height -= buttonAdjustment.Height;
			buttonArea.Width -= buttonAdjustment.Width;
			ButtonRenderer.DrawButton(graphics, buttonArea, PushButtonState.Disabled);

			string text = formattedValue as string;
			if (!string.IsNullOrEmpty(text))
			{
				// The text is drawn with the grid's font, not the cell style's font.
				TextRenderer.DrawText(graphics, text, DataGridView.Font, buttonArea, SystemColors.GrayText);
			}
		}
	}
}
