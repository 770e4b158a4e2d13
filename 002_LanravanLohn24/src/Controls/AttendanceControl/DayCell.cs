/*
 * Supplies the colours the base Cell reads for a day cell's normal background, normal border and
 * mouse-over background; it adds nothing else to Cell.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	public class DayCell : Cell
	{
		#region Fields

		private static readonly Color nomalBackColor = Color.FromArgb(239, 243, 231);
		private static readonly Color nomalBorderColor = Color.White;
		private static readonly Color mouseOverBackColor = Color.FromArgb(230, 235, 225);
		private static readonly Color selectedBorderColor = Color.FromArgb(189, 207, 222);

		#endregion Fields

		#region Methods

		/// <summary>
		/// Passes its arguments straight to Cell together with a fixed true flag.
		/// </summary>
		public DayCell(AttendanceControl owner, Rectangle location, int x, int y)
			: base(owner, location, x, y, true)
		{ }

		#endregion Methods

		/// <summary>
		/// Each override returns a shared static colour, so every day cell uses the same palette.
		/// </summary>
		protected override System.Drawing.Color MyNomalBackColor
		{
			get
			{ return nomalBackColor; }
		}

		protected override System.Drawing.Color MyNomalBorderColor
		{
			get
			{ return nomalBorderColor; }
		}

		protected override System.Drawing.Color MyMouseOverBackColor
		{
			get
			{ return mouseOverBackColor; }
		}
	}
}
