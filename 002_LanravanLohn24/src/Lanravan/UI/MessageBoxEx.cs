using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.UI
{
    /// <summary>
    /// The program's message boxes. Besides the usual forms, one takes three button captions:
    /// the first button answers OK, the second Yes, the third No.
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return Show(null, text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxIcon icon)
        {
            return Show(null, text, caption, MessageBoxButtons.OK, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(null, text, caption, buttons, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxIcon icon)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, text, caption, buttons, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Without an owner the plain MessageBox overload is used.
            return owner == null ? MessageBox.Show(text, caption, buttons, icon) : MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, string button1, string button2, string button3, MessageBoxIcon icon)
        {
            return Show(null, text, caption, button1, button2, button3, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, string button1, string button2, string button3, MessageBoxIcon icon)
        {
            // The form is disposed once the dialog closes. The result is that of the pressed
            // button, or Cancel when the window is closed otherwise.
            using (ThreeButtonForm form = new ThreeButtonForm(text, caption, new[] { button1, button2, button3 }, icon))
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
        }

        /// <summary>
        /// A message box with free captions; a button with no caption is left out.
        /// </summary>
        private sealed class ThreeButtonForm : Form
        {
            /// <summary>
            /// The caption's index picks its answer, so this order must match the three captions.
            /// </summary>
            private static readonly DialogResult[] s_Results = { DialogResult.OK, DialogResult.Yes, DialogResult.No };

            public ThreeButtonForm(string text, string caption, string[] captions, MessageBoxIcon icon)
            {
                Text = caption;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                MaximizeBox = false;
                MinimizeBox = false;
                ShowInTaskbar = false;
                // The form grows and shrinks to fit its layout.
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;
                Padding = new Padding(12);

                TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 2 };
                Icon systemIcon = GetIcon(icon);
                // An icon not mapped by GetIcon adds no picture, and column 0 stays empty.
                if (systemIcon != null)
                    layout.Controls.Add(new PictureBox { Image = systemIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 12, 0) }, 0, 0);
                // Width is capped at 480 pixels so long text wraps; the height of 0 sets no limit.
                layout.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(0, 4, 0, 16) }, 1, 0);

                FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, Anchor = AnchorStyles.Right };
                for (int i = 0; i < captions.Length; i++)
                {
                    // A skipped caption keeps the indices of the others. Captions "", "Ja", "Nein"
                    // give two buttons answering Yes and No.
                    if (string.IsNullOrEmpty(captions[i]))
                        continue;
                    // The minimum size keeps buttons with short captions the same size.
                    Button button = new Button { Text = captions[i], DialogResult = s_Results[i], AutoSize = true, MinimumSize = new Size(90, 26) };
                    buttons.Controls.Add(button);
                    // The first button shown answers Enter. With no caption at all there is no
                    // button, and only closing the window ends the dialog.
                    if (AcceptButton == null)
                        AcceptButton = button;
                }
                layout.Controls.Add(buttons, 1, 1);
                Controls.Add(layout);
            }

            private static Icon GetIcon(MessageBoxIcon icon)
            {
                switch (icon)
                {
                    // Hand and Stop share the value of Error, Exclamation that of Warning, and
                    // Asterisk that of Information, so these are mapped too.
                    case MessageBoxIcon.Error: return SystemIcons.Error;
                    case MessageBoxIcon.Warning: return SystemIcons.Warning;
                    case MessageBoxIcon.Question: return SystemIcons.Question;
                    case MessageBoxIcon.Information: return SystemIcons.Information;
                    default: return null;
                }
            }
        }
    }
}
