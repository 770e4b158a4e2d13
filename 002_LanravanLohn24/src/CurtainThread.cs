/*
 * Covers a window with a still screenshot of its own screen area. Show captures that area into a
 * bitmap, then starts a second thread that creates a borderless form with the bitmap as background
 * and keeps it alive by pumping messages. The two threads share the m_ShowingCurtain flag and
 * m_Bounds: Hide clears the flag and blocks until the curtain thread has hidden its form and
 * ended. The form hands focus back to the window it took activation from and answers mouse hit
 * tests as transparent.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace Lanravan.Lohn24
{
    class CurtainThread
    {
        #region WinApi

        //show the window without activating it
        const Int32 SW_SHOWNOACTIVATE = 4;

        [DllImport("User32", CharSet = CharSet.Unicode)]
        private static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        #endregion

        private Thread m_Thread = null;
        private Boolean m_ShowingCurtain = false;
        private Bitmap m_ScreenBmp;
        private Graphics m_ScreenGraphics;
        private Rectangle m_Bounds;

        //Thread function that shows the curtain form and keeps it alive until the curtain is hidden.
        private void ShowT(object data)
        {
            CForm form = new CForm((Bitmap)data);
            ShowWindow(form.Handle, SW_SHOWNOACTIVATE);

            form.Bounds = m_Bounds;
            // Polls the flag every 100 ms and pumps this thread's messages so the curtain form
            // keeps painting; the form belongs to this thread, so it is also hidden here.
            while (m_ShowingCurtain)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }

            Application.DoEvents(); // helped to hide!
            form.Hide();
        }

        /// <summary>
        /// A top-level control's Bounds are already in screen coordinates; for a child, a rectangle
        /// of the control's size at client origin 0,0 is mapped to the screen instead.
        /// </summary>
        private Rectangle ComputeControlScreenBounds(Control control)
        {
            if (control.TopLevelControl == null || control.TopLevelControl == control)
            {
                return control.Bounds;
            }

            Rectangle r = control.Bounds;
            r.X = 0;
            r.Y = 0;
            return control.RectangleToScreen(r);
        }
        /// <summary>
        /// Shows the default curtain.
        /// </summary>
        public void Show(IWin32Window owner)
        {
            Control control = Control.FromHandle(owner.Handle);

            m_Bounds = ComputeControlScreenBounds(control);

            // A zero-sized area cannot back a bitmap, so no curtain is shown and no thread is
            // started.
            if (m_Bounds.Width == 0 || m_Bounds.Height == 0)
            {
                return;
            }

            // The screenshot is taken on the caller's thread before any curtain exists, so it
            // shows the window as it looks right now; this bitmap becomes the curtain's
            // background.
            using (Graphics g = control.CreateGraphics())
            {
                m_ScreenBmp = new Bitmap(m_Bounds.Width, m_Bounds.Height, g);
                m_ScreenGraphics = Graphics.FromImage(m_ScreenBmp);
                m_ScreenGraphics.CopyFromScreen(new Point(m_Bounds.Left, m_Bounds.Top), new Point(0, 0), m_Bounds.Size);
            }

            m_Bounds = ComputeControlScreenBounds(control);



            // A curtain still up from an earlier call is taken down, and its thread awaited,
            // before the new one starts.
            if (m_ShowingCurtain)
                Hide();

            m_ShowingCurtain = true;

            m_Thread = new Thread(ShowT);
            m_Thread.Start(m_ScreenBmp);
            System.Threading.Thread.Sleep(1000);
        }
        /// <summary>
        /// Can be called when no curtain was shown: with no thread it returns at once, otherwise it
        /// waits in 100 ms steps until the thread has hidden the form and ended.
        /// </summary>
        public void Hide()
        {
            m_ShowingCurtain = false;
            if (m_Thread != null)
            {
                while (m_Thread.IsAlive)
                {
                    Thread.Sleep(100);
                }
            }
        }
        /// <summary>
        /// Borderless form without icon or taskbar entry whose background is the captured
        /// screenshot; an Opacity below 1 makes it a layered window.
        /// </summary>
        private class CForm : Form
        {
            private const int WM_ACTIVATE = 0x6;
            private const int WA_INACTIVE = 0;

            private const int WM_NCHITTEST = 0x0084;
            private const int HTTRANSPARENT = -1;
            public CForm(Bitmap screenBmp)
            {
                ControlBox = false;
                FormBorderStyle = FormBorderStyle.None;
                ShowIcon = false;
                ShowInTaskbar = false;
                // Level of transparency
                Opacity = 0.99;
                Text = "LoadingCurtainForm";

                BackgroundImage = screenBmp; // curtain
            }
            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                // Messages that arrive after disposal or are addressed to another handle are
                // dropped without reaching base.WndProc.
                if (IsDisposed || m.HWnd != Handle)
                {
                    return;
                }
                switch (m.Msg)
                {
                    case WM_ACTIVATE:
                        // The low word of wParam is the activation state; when the curtain is
                        // being activated, lParam holds the window losing activation, and focus is
                        // handed back to it if it maps to a WinForms control.
                        if ((((int)m.WParam) & 0xFFFF) != WA_INACTIVE && m.LParam != IntPtr.Zero)
                        {
                            Control c = Control.FromHandle(m.LParam);
                            if (c != null)
                                c.Focus();
                        }
                        break;
                    case WM_NCHITTEST:
                        //Indicate we're transparent to all hit tests!
                        m.Result = (IntPtr)HTTRANSPARENT;
                        return;
                }
                base.WndProc(ref m);
            }
        }
    }
}
