using System;
using System.Windows.Forms;

namespace Lanravan
{
    /// <summary>
    /// Shows the wait cursor until it is disposed; the cursor before it comes back.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor m_Previous;

        public WaitCursor()
        {
            m_Previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_Previous;
        }
    }
}
