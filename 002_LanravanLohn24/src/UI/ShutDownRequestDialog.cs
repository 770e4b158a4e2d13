/*
 * Shows another workplace's request to end the program, with the requester's text under the
 * message. A forced request hides the continue button and starts a one-second timer; the exit
 * button shows the seconds left and clicks itself at zero. Ending closes the dialog and then the
 * main window, and a forced request also ends the process. Lohn24.ShutDownRequestDialogShown is
 * true from Shown until FormClosed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Answers another workplace's request to end the program. A forced request ends it after a
    /// short count down; otherwise the user chooses to end it or to go on working.
    /// </summary>
    public class ShutDownRequestDialog : Dialog
    {
        private const int CountDownSeconds = 15;

        private readonly bool m_Forced;
        private readonly Label labelText = new Label();
        private readonly Button buttonExit = new Button();
        private readonly Button buttonContinue = new Button();
        private readonly Timer m_Timer = new Timer();
        /// <summary>
        /// Counts down from 15; it is only used when the request is forced.
        /// </summary>
        private int m_SecondsLeft = CountDownSeconds;

        /// <param name="requester">Who asks (the requesting program's lock text).</param>
        /// <param name="forced">The program ends in any case.</param>
        public ShutDownRequestDialog(string requester, bool forced)
        {
            m_Forced = forced;
            InitializeComponent();
            labelText.Text = (forced ? Resources.IDS_FORCED_SHUTDOWN_DIALOG_TEXT : "An einem anderen Arbeitsplatz wird darum gebeten, das Programm zu beenden.")
                + "\r\n\r\n" + requester;
            buttonContinue.Visible = !forced;
            if (forced)
            {
                m_Timer.Interval = 1000;
                m_Timer.Tick += new EventHandler(OnTimerTick);
                m_Timer.Start();
                // The exit button reads "(15)" from the start; an unforced dialog keeps the plain
                // text StyleButton gave it.
                UpdateExitText();
            }
        }

        private void UpdateExitText()
        {
            buttonExit.Text = "&Beenden (" + m_SecondsLeft + ")";
        }

        private void OnTimerTick(object sender, System.EventArgs e)
        {
            m_SecondsLeft--;
            UpdateExitText();
            // After 15 ticks, about 15 seconds, the count reaches 0 and the click runs
            // buttonExit_Click as if the user had pressed it.
            if (m_SecondsLeft <= 0)
            {
                buttonExit.PerformClick();
            }
        }

        private void ShutDownRequestDialog_Shown(object sender, System.EventArgs e)
        {
            Lohn24.ShutDownRequestDialogShown = true;
        }

        private void ShutDownRequestDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stopping here covers every way of closing, including Close calls from the button
            // handlers.
            m_Timer.Stop();
            Lohn24.ShutDownRequestDialogShown = false;
        }

        private void buttonExit_Click(object sender, System.EventArgs e)
        {
            // The timer is stopped first so that no further tick can click the button again while
            // the windows close.
            m_Timer.Stop();
            DialogResult = DialogResult.OK;
            Close();
            // The dialog closes before the main window, so the main window is not kept open by
            // this dialog.
            Form mainForm = Lohn24.Instance.MainForm;
            if (mainForm != null)
            {
                mainForm.Close();
            }
            if (m_Forced)
            {
                // the request must be met even where the main window does not close
                Environment.Exit(0);
            }
        }

        private void buttonContinue_Click(object sender, System.EventArgs e)
        {
            // Only this dialog closes; the program goes on running.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is a component owned by this dialog, so it is disposed with it.
                m_Timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            labelText.Location = new Point(13, 13);
            labelText.Size = new Size(400, 90);

            LoginDialog.StyleButton(buttonExit, "&Beenden", new Point(207, 113), 0);
            buttonExit.Size = new Size(100, 25);
            buttonExit.Click += new EventHandler(buttonExit_Click);
            LoginDialog.StyleButton(buttonContinue, "&Weiterarbeiten", new Point(313, 113), 1);
            buttonContinue.Click += new EventHandler(buttonContinue_Click);

            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(426, 151);
            ControlBox = false;
            Font = new Font("Microsoft Sans Serif", 9F);
            Controls.Add(labelText);
            Controls.Add(buttonExit);
            Controls.Add(buttonContinue);
            Name = "ShutDownRequestDialog";
            Text = Resources.IDS_INFORMATION;
            TopMost = true;
            Shown += new EventHandler(ShutDownRequestDialog_Shown);
            FormClosed += new FormClosedEventHandler(ShutDownRequestDialog_FormClosed);
            ResumeLayout(false);
        }
    }
}
