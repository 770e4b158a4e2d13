using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// A printable report in PrintDlg's lists: its Text names it, the form itself shows its
    /// settings below the list, and ReportDocument builds the report from them.
    /// </summary>
    public class PrintDetailForm : Form
    {
        public delegate void EventSwitchDetail(PrintDetailForm form);

        /// <summary>Shows a form in the detail area; set by the list that shows this form.</summary>
        public EventSwitchDetail SwitchDetail;

        /// <summary>The form whose detail view Escape goes back to (a PrintSubdetails for its entries).</summary>
        public Form FormOnESC;

        /// <summary>The form has settings to show in the detail area.</summary>
        public bool ShowDetail;

        public PrintDetailForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
        }

        /// <summary>The settings are complete, so the report can be built.</summary>
        public virtual bool DetailOK
        {
            get { return true; }
        }

        internal virtual CrystalReportsDocument ReportDocument()
        {
            return null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            PrintDetailForm back = FormOnESC as PrintDetailForm;
            if (e.KeyCode == Keys.Escape && back != null && back.SwitchDetail != null)
            {
                back.SwitchDetail(back);
                back.Focus();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
