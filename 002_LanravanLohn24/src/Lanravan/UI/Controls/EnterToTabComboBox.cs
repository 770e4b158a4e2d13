using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.UI.Controls
{
    /// <summary>
    /// A combo box that moves the focus to the next control when Enter is pressed
    /// (Shift+Enter: to the previous one), drawn with a border of its own colour.
    /// </summary>
    public class EnterToTabComboBox : ComboBox
    {
        private const int WM_PAINT = 0x000F;
        private Color borderColor = Color.Empty;

        /// <summary>
        /// Enter moves the focus on like Tab.
        /// </summary>
        public bool EnterIsTab { get; set; }

        /// <summary>
        /// The colour of the one-pixel frame; Color.Empty leaves the usual border.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter && EnterIsTab)
                return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && EnterIsTab && e.KeyCode == Keys.Enter && !e.Control && !e.Alt)
            {
                e.Handled = e.SuppressKeyPress = true;
                DroppedDown = false;
                Control root = (Control)FindForm() ?? Parent;
                if (root != null)
                    root.SelectNextControl(this, !e.Shift, true, true, true);
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && !borderColor.IsEmpty)
            {
                using (Graphics g = CreateGraphics())
                using (Pen pen = new Pen(borderColor))
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
