using System.Windows.Forms;
using Lanravan.UI.EventArgs;

namespace Lanravan.UI.Controls
{
    public delegate void SearchEventHandler(object sender, StringEventArg e);

    /// <summary>
    /// A text box that, in SearchMode, answers Enter by raising SearchEvent with its text instead
    /// of moving on; search mode ends with that. Enter is caught before the container (e.g. a
    /// DataGridView hosting the box as its editing control) can take it.
    /// </summary>
    public class SearchTextBox : EnterToTabTextBox
    {
        public event SearchEventHandler SearchEvent;

        public bool SearchMode { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (SearchMode && keyData == Keys.Enter)
            {
                SearchMode = false;
                if (SearchEvent != null)
                    SearchEvent(this, new StringEventArg(Text));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
