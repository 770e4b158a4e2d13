using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lanravan.UI.Controls
{
    /// <summary>
    /// The caption band above a block: a band shaded from BackColor down to SurfaceColor, with
    /// Text placed by TextAlign in Font, TextCenter centred and TextRight at the right edge in
    /// FontRight, all in ForeColor, inside the Padding.
    /// </summary>
    public class BlockHeader : Control
    {
        private string textRight = "";
        private string textCenter = "";
        private Font fontRight;
        private Color surfaceColor = SystemColors.ControlDark;
        private ContentAlignment textAlign = ContentAlignment.MiddleLeft;

        public BlockHeader()
        {
            // The gradient and the text positions depend on the size, so every resize repaints the
            // whole band. Double buffering with all painting in WM_PAINT avoids flicker.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            // The header never takes the focus.
            SetStyle(ControlStyles.Selectable, false);
        }

        public string TextRight
        {
            get { return textRight; }
            // null is stored as "", so painting never gets a null text.
            set { textRight = value ?? ""; Invalidate(); }
        }

        public string TextCenter
        {
            get { return textCenter; }
            set { textCenter = value ?? ""; Invalidate(); }
        }

        /// <summary>
        /// The font of TextRight and TextCenter; the control's Font when not set.
        /// </summary>
        public Font FontRight
        {
            get { return fontRight ?? Font; }
            set { fontRight = value; Invalidate(); }
        }

        public Color SurfaceColor
        {
            get { return surfaceColor; }
            set { surfaceColor = value; Invalidate(); }
        }

        public ContentAlignment TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; Invalidate(); }
        }

        /// <summary>
        /// This control paints Text itself, so a change must trigger a repaint.
        /// </summary>
        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle band = ClientRectangle;
            // LinearGradientBrush cannot be built from an empty rectangle, so a control of zero
            // size paints no band.
            if (band.Width <= 0 || band.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(band, BackColor, SurfaceColor, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, band);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle inner = new Rectangle(Padding.Left, Padding.Top,
                ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            TextFormatFlags single = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            // All three texts go into the same inner rectangle, each on one line and cut with an
            // ellipsis. NoPrefix shows & as written.
            TextRenderer.DrawText(e.Graphics, Text, Font, inner, ForeColor, single | Flags(textAlign));
            TextRenderer.DrawText(e.Graphics, textCenter, FontRight, inner, ForeColor, single | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(e.Graphics, textRight, FontRight, inner, ForeColor, single | TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Each ContentAlignment value is one bit, so one mask per column and one per row pick the
        /// flags. MiddleRight gives Right | VerticalCenter.
        /// </summary>
        private static TextFormatFlags Flags(ContentAlignment align)
        {
            TextFormatFlags flags = TextFormatFlags.Left;
            if ((align & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
                flags = TextFormatFlags.HorizontalCenter;
            else if ((align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
                flags = TextFormatFlags.Right;
            if ((align & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0)
                return flags | TextFormatFlags.Top;
            if ((align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
                return flags | TextFormatFlags.Bottom;
            return flags | TextFormatFlags.VerticalCenter;
        }
    }
}
