using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Tells the user that a report could not be made because the report component is missing or
    /// failed; the details are in the log.
    /// </summary>
    public class InstallCrystalReportsDialog : Dialog
    {
        public InstallCrystalReportsDialog()
        {
            Text = Properties.Resources.IDS_ERROR;
            ClientSize = new Size(420, 130);
            Font = new Font("Microsoft Sans Serif", 9F);
            Label label = new Label
            {
                Text = Properties.Resources.IDS_NO_CRYSTAL_REPORTS_FOUND + "\n" + Properties.Resources.IDS_CRYSTAL_ERROR,
                Location = new Point(15, 15),
                Size = new Size(390, 60)
            };
            Button buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(315, 90), Size = new Size(90, 26) };
            Controls.Add(label);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
        }
    }
}
