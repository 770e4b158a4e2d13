/*
 * Shows a modal DeleteForm for the given employee and returns its DialogResult, keeping the newest
 * form in a static field replaced on each call.
 */
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Extras
{
    public class Delete
    {
        public static DeleteForm m_hForm = null;

        public static System.Windows.Forms.DialogResult Show(string employee)
        {
            if (m_hForm != null)
            {
                m_hForm = null;
            }

            m_hForm = new DeleteForm(employee);
            DialogResult result = m_hForm.ShowDialog();
            m_hForm.Activate();
            return result;
        }
    }
}
