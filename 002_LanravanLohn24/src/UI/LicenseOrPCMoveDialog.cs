/*
 * Builds a two-button modal prompt whose answer the caller reads from the dialog result. The move
 * button and Enter close it with OK. The cancel button and Escape close it with Cancel. The text
 * joins a resource message with a fixed question. The buttons reuse LoginDialog's styling helper,
 * so both dialogs look alike.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Asked on the activation when the code is already in use: OK when the installation moves
    /// to this computer (the data is then taken over here), Cancel otherwise.
    /// </summary>
    public class LicenseOrPCMoveDialog : Dialog
    {
        private readonly Label labelText = new Label();
        private readonly Button buttonMove = new Button();
        private readonly Button buttonCancel = new Button();

        public LicenseOrPCMoveDialog()
        {
            SuspendLayout();
            labelText.Location = new Point(13, 13);
            labelText.Size = new Size(420, 80);
            labelText.Text = Resources.IDS_LICENSE_CODE_ALREADY_IN_USE + "\r\n\r\n"
                + "Soll die Installation auf diesen Computer umziehen?";

            // Tab indices 0 and 1 put the move button first. Its DialogResult alone closes the
            // dialog, so no click handler is needed.
            LoginDialog.StyleButton(buttonMove, "&Umziehen", new Point(227, 103), 0);
            buttonMove.DialogResult = DialogResult.OK;
            LoginDialog.StyleButton(buttonCancel, "Abb&rechen", new Point(333, 103), 1);
            buttonCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = buttonMove;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(446, 141);
            Font = new Font("Microsoft Sans Serif", 9F);
            Controls.Add(labelText);
            Controls.Add(buttonMove);
            Controls.Add(buttonCancel);
            Name = "LicenseOrPCMoveDialog";
            Text = Resources.IDS_INFORMATION;
            // TopMost keeps the prompt above other windows so the choice cannot end up hidden
            // behind them.
            TopMost = true;
            ResumeLayout(false);
        }
    }
}
