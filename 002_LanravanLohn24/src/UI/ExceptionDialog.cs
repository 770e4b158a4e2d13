/*
 * Builds a bug report dialog in code: a top-down panel with the optional error line, the info
 * text, the message box, five option check boxes and two buttons. The read-only properties expose
 * the check box states and the message, to be read once the dialog has closed. Send closes with OK
 * and Nicht senden with Cancel; Enter and Escape trigger them through AcceptButton and
 * CancelButton.
 */
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Asks whether a bug report goes to the payroll office, what it holds, the user's message,
    /// and whether the program then looks for an update or ends.
    /// </summary>
    public class ExceptionDialog : Dialog
    {
        /// <summary>
        /// The system log and screenshot are sent unless the user unchecks them; sending the
        /// databases, the update search and exiting are opt-in.
        /// </summary>
        private readonly CheckBox m_SystemLog = new CheckBox { Text = "Systemprotokoll", Checked = true, AutoSize = true };
        private readonly CheckBox m_Screenshot = new CheckBox { Text = "Bildschirmfoto", Checked = true, AutoSize = true };
        private readonly CheckBox m_Data = new CheckBox { Text = "Datenbanken", AutoSize = true };
        private readonly CheckBox m_Update = new CheckBox { Text = "Danach nach einer neuen Version suchen", AutoSize = true };
        private readonly CheckBox m_Exit = new CheckBox { Text = "Danach das Programm beenden", AutoSize = true };
        private readonly TextBox m_Message = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Size = new Size(440, 90) };

        public bool SystemLog { get { return m_SystemLog.Checked; } }
        public bool Screenshot { get { return m_Screenshot.Checked; } }
        public bool Data { get { return m_Data.Checked; } }
        /// <summary>
        /// The new modifier hides the inherited Control.Update() method behind this property on the
        /// dialog.
        /// </summary>
        public new bool Update { get { return m_Update.Checked; } }
        public bool Exit { get { return m_Exit.Checked; } }
        public string Message { get { return m_Message.Text; } }

        /// <param name="showErrorText">the report follows an unexpected error: say so</param>
        public ExceptionDialog(bool showErrorText)
        {
            Text = Resources.IDS_BUGREPORT_TITLE;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            FlowLayoutPanel layout = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            // The bold font is derived from the dialog's own font, so it follows its size.
            if (showErrorText)
                layout.Controls.Add(new Label { Text = "Im Programm ist ein unerwarteter Fehler aufgetreten.", AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
            // Two lines of fixed height: Mono sizes the panel before such a label wraps, which cut off its last row.
            layout.Controls.Add(new Label { Text = Resources.IDS_BUG_REPORT_INFO, Size = new Size(440, 2 * Font.Height + 4) });
            // The top margin of 8 pixels separates the message caption from the info text above.
            layout.Controls.Add(new Label { Text = "Ihre Nachricht:", AutoSize = true, Margin = new Padding(0, 8, 0, 0) });
            layout.Controls.Add(m_Message);
            layout.Controls.Add(m_SystemLog);
            layout.Controls.Add(m_Screenshot);
            layout.Controls.Add(m_Data);
            layout.Controls.Add(m_Update);
            layout.Controls.Add(m_Exit);

            // Both buttons carry a DialogResult, so clicking one sets the form's result and closes
            // it when it is shown modally.
            Button send = new Button { Text = "Senden", DialogResult = DialogResult.OK, AutoSize = true };
            Button dontSend = new Button { Text = "Nicht senden", DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0, 8, 0, 0) };
            buttons.Controls.Add(send);
            buttons.Controls.Add(dontSend);
            layout.Controls.Add(buttons);
            Controls.Add(layout);
            AcceptButton = send;
            CancelButton = dontSend;
        }
    }
}
