using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// The curtain the main window lays over itself while it changes the section: a picture of the
    /// window, shown by a CurtainThread until Hide.
    /// </summary>
    public class CurtainForm
    {
        private readonly CurtainThread m_Curtain = new CurtainThread();

        public void Show(IWin32Window owner)
        {
            m_Curtain.Show(owner);
        }

        public void Hide()
        {
            m_Curtain.Hide();
        }
    }
}
