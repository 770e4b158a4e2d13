/*
 * Builds a frameless strip of clickable labels that act as menu buttons. It reports clicks and
 * shortcuts through events instead of acting on them itself. Each section label carries its number
 * in Tag, and a click or a Ctrl+digit shortcut raises OnMainMenuButtonClick with that number.
 * Hovering raises OnPushStatusText with the label's tooltip text, and leaving raises
 * OnPopStatusText, so the two come in pairs. SelectMenu records the shown section in m_Selection,
 * which the hover handlers consult to keep that label's color. Shortcuts work only when key events
 * are passed to OnKeyDownParent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// The main window's top row: one button per section (0 attendance, 1 edit, 2 news, 3 archive,
    /// 4 data exchange, 5 extras, 6 help), the quick attendance entry (11, shown in the attendance
    /// section) and, since the main window has no frame, minimize and close.
    /// Ctrl+1 ... Ctrl+7 choose the sections.
    /// </summary>
    public class MainMenuForm : Form
    {
        /// <summary>
        /// Label colors by state: ButtonColor at rest, HotColor under the mouse, and white for the
        /// selected section.
        /// </summary>
        private static readonly Color ButtonColor = Color.FromArgb(189, 207, 222);
        private static readonly Color HotColor = Color.FromArgb(230, 237, 242);

        private readonly FlowLayoutPanel m_Sections = new FlowLayoutPanel();
        private readonly FlowLayoutPanel m_Window = new FlowLayoutPanel();
        private readonly ToolTip m_ToolTip = new ToolTip();
        private Label m_QuickAttendance;
        /// <summary>
        /// Stays -1 until SelectMenu is called. The hover handlers compare it with each label's Tag
        /// so the selected label keeps its color.
        /// </summary>
        private int m_Selection = -1;

        public event PushStatusTextEventHandler OnPushStatusText;
        public event PopStatusTextEventHandler OnPopStatusText;
        public event EventHandler<EventArgs<int>> OnMainMenuButtonClick;

        public MainMenuForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.FromArgb(127, 146, 160);
            Font = new Font("Microsoft Sans Serif", 9F);
            ShowInTaskbar = false;
            Text = "MainMenuForm";

            // m_Window is docked right and sized to its labels, and the section panel fills the
            // rest. Right-to-left flow puts the first label added to m_Window, the close label, at
            // the far right.
            m_Sections.Dock = DockStyle.Fill;
            m_Sections.Padding = new Padding(10, 16, 0, 0);
            m_Window.Dock = DockStyle.Right;
            m_Window.AutoSize = true;
            m_Window.Padding = new Padding(0, 4, 4, 0);
            m_Window.FlowDirection = FlowDirection.RightToLeft;

            AddButton(m_Sections, 0, Resources.IDS_MENU_EDIT_TIMES, Resources.IDS_MENU_ENTER_HOURS_TOOLTIP);
            AddButton(m_Sections, 1, "Bearbeiten", "Mitarbeiter, Firmendaten und Kurznotizen bearbeiten");
            AddButton(m_Sections, 2, Resources.IDS_MENU_NEWS, Resources.IDS_MENU_NEWS_TOOLTIP);
            AddButton(m_Sections, 3, Resources.IDS_ARCHIV, Resources.IDS_ARCHIV_TOOLTIP);
            AddButton(m_Sections, 4, "Datenaustausch", "Daten mit dem Lohnbüro austauschen");
            AddButton(m_Sections, 5, "Extras", "Optionen, Benutzer, Arbeitszeiten und freie Mitarbeiter");
            AddButton(m_Sections, 6, Resources.IDS_MENU_HELP, Resources.IDS_MENU_HELP_TOOLTIP);
            // Hidden here; SelectMenu makes it visible only while section 0 is selected.
            m_QuickAttendance = AddButton(m_Sections, 11, "Stempeln", "Kommen, Gehen und Pausen schnell erfassen");
            m_QuickAttendance.Visible = false;

            Label close = AddButton(m_Window, -1, "X", "Programm beenden");
            // Window labels get Tag -1, so AddButton attaches no menu click to them. They act on
            // the form that contains this one, reached through TopLevelControl.
            close.Click += delegate { TopLevelControl.FindForm().Close(); };
            Label minimize = AddButton(m_Window, -1, "_", "Fenster minimieren");
            minimize.Click += delegate { TopLevelControl.FindForm().WindowState = FormWindowState.Minimized; };

            // Order matters here: the control added last is docked first, so m_Window takes its
            // right strip before m_Sections fills what is left.
            Controls.Add(m_Sections);
            Controls.Add(m_Window);
        }

        /// <summary>
        /// Returns the label so callers can attach extra handlers or hide it. The tooltip text is
        /// also stored in AccessibleName, which the hover handler sends as status text. Only
        /// numbers of 0 or more raise the menu event when clicked.
        /// </summary>
        private Label AddButton(Control parent, int number, string text, string tooltip)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold);
            label.ForeColor = ButtonColor;
            label.Margin = new Padding(6, 0, 14, 0);
            label.Cursor = Cursors.Hand;
            label.Text = text;
            label.Tag = number;
            label.AccessibleName = tooltip;
            m_ToolTip.SetToolTip(label, tooltip);
            label.MouseEnter += OnButtonMouseEnter;
            label.MouseLeave += OnButtonMouseLeave;
            if (number >= 0)
            {
                label.Click += OnButtonClick;
            }
            parent.Controls.Add(label);
            return label;
        }

        private void OnButtonMouseEnter(object sender, System.EventArgs e)
        {
            Label label = (Label)sender;
            // The selected label stays white while hovered and after the mouse leaves.
            if ((int)label.Tag != m_Selection)
            {
                label.ForeColor = HotColor;
            }
            if (OnPushStatusText != null)
            {
                OnPushStatusText(this, new EventArgs<string>(label.AccessibleName));
            }
        }

        private void OnButtonMouseLeave(object sender, System.EventArgs e)
        {
            Label label = (Label)sender;
            if ((int)label.Tag != m_Selection)
            {
                label.ForeColor = ButtonColor;
            }
            if (OnPopStatusText != null)
            {
                OnPopStatusText(this, System.EventArgs.Empty);
            }
        }

        private void OnButtonClick(object sender, System.EventArgs e)
        {
            RaiseButtonClick((int)((Label)sender).Tag);
        }

        private void RaiseButtonClick(int number)
        {
            if (OnMainMenuButtonClick != null)
            {
                OnMainMenuButtonClick(this, new EventArgs<int>(number));
            }
        }

        /// <summary>
        /// Marks the section that is shown.
        /// </summary>
        public void SelectMenu(int menuNr)
        {
            // Every label in m_Sections is recolored, including quick attendance with Tag 11. A
            // number no label has, such as -1, leaves all of them in ButtonColor.
            m_Selection = menuNr;
            foreach (Control control in m_Sections.Controls)
            {
                control.ForeColor = (int)control.Tag == menuNr ? Color.White : ButtonColor;
            }
            m_QuickAttendance.Visible = menuNr == 0;
        }

        public void OnKeyDownParent(object sender, KeyEventArgs e)
        {
            // Keys.D1 to Keys.D7 are consecutive, so subtracting D1 maps Ctrl+1 to 0 and Ctrl+7 to
            // 6. Combinations that include Alt are ignored, and Handled marks the key as dealt
            // with.
            if (e.Control && !e.Alt && e.KeyCode >= Keys.D1 && e.KeyCode <= Keys.D7)
            {
                RaiseButtonClick(e.KeyCode - Keys.D1);
                e.Handled = true;
            }
        }

        public void OnKeyUpParent(object sender, KeyEventArgs e)
        {
        }

        public void OnKeyPressParent(object sender, KeyPressEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip is neither a control nor in a components container, so the form
                // disposes it here itself.
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
