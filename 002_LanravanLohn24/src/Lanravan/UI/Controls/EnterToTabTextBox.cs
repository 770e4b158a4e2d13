using System.Windows.Forms;

namespace Lanravan.UI.Controls
{
    /// <summary>
    /// A text box that moves the focus to the next control when Enter is pressed
    /// (Shift+Enter: to the previous one).
    /// </summary>
    public class EnterToTabTextBox : TextBox
    {
        /// <summary>
        /// Enter moves the focus on like Tab.
        /// </summary>
        public bool EnterIsTab { get; set; }

        /// <summary>
        /// Enter is left to the form's default (accept) button. When false, the box takes Enter
        /// itself, so that it reaches KeyDown (and EnterIsTab) even on a form with a default button.
        /// </summary>
        public bool WantsDefault { get; set; } = true;

        protected override bool IsInputKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter && !WantsDefault)
                return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && EnterIsTab && e.KeyCode == Keys.Enter && !e.Control && !e.Alt)
            {
                e.Handled = e.SuppressKeyPress = true;
                Control root = (Control)FindForm() ?? Parent;
                if (root != null)
                    root.SelectNextControl(this, !e.Shift, true, true, true);
            }
        }
    }
}
