using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.UI.Controls
{
    /// <summary>
    /// A panel whose single-line border is drawn in BorderColor instead of black.
    /// </summary>
    public class BorderColorPanel : Panel
    {
        private Color borderColor = SystemColors.ControlDark;
        private BorderStyle borderStyle = BorderStyle.None;

        public BorderColorPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        /// <summary>
        /// FixedSingle draws a one-pixel frame in BorderColor inside the panel and keeps docked
        /// children off it; None draws no frame.
        /// </summary>
        public new BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                Padding = new Padding(value == BorderStyle.None ? 0 : 1);
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (borderStyle == BorderStyle.None)
                return;
            using (Pen pen = new Pen(borderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
