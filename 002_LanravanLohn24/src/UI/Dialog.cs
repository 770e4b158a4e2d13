using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Base of the program's dialogs: a fixed frame in the middle of its owner, without the
    /// window buttons and the task bar entry.
    /// </summary>
    public class Dialog : Form
    {
        /// <summary>
        /// The tool tips the dialogs set on their controls.
        /// </summary>
        protected ToolTip toolTip = new ToolTip();

        public Dialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }
    }
}
