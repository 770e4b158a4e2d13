using System.Windows.Forms;

namespace Lanravan.UI.Controls
{
    /// <summary>
    /// A text box drawn without a border, e.g. for a note shown inside a framed area.
    /// </summary>
    public class BorderlessTextBox : TextBox
    {
        public BorderlessTextBox()
        {
            BorderStyle = BorderStyle.None;
        }
    }
}
