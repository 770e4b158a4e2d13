using System.Windows.Forms;
using Lanravan.Lohn24.UI.SolvoNia;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// Watches the program's mouse messages: a right click anywhere opens the SolvoNia panel of
    /// the form registered in form, when that form accepts it. The click itself goes on as usual.
    /// </summary>
    public class GlobalMouseHandler : IMessageFilter
    {
        private const int WM_RBUTTONUP = 0x0205;

        public SolvoNiaable form;

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_RBUTTONUP && form != null && form.acceptsGlobalMouseHandler)
                form.ShowSolvoNia(true);
            return false;
        }
    }
}
