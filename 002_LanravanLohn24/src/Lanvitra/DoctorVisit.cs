using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanvitra.Controls
{
    /// <summary>
    /// Message boxes of the attendance screen.
    /// </summary>
    public static class MessageBoxEx
    {
        /// <summary>
        /// Asks the details of a sick note: its days, the day of the doctor's visit, whether the
        /// employee fell ill at work and, where the day before is absent too, whether both are
        /// joined. Show returns Cancel when the dialog was answered (m_hForm holds the answers;
        /// its DR is Abort when the user declined the details) and Abort when the user broke off.
        /// </summary>
        public static class DoctorVisit
        {
            public static DoctorVisitForm m_hForm;

            public static DialogResult Show(string caption, string text, DateTime drVisitDate, bool prevDayHasAbsence, DateTime startDay, DateTime endDay)
            {
                m_hForm = new DoctorVisitForm(caption, text, drVisitDate, prevDayHasAbsence, startDay, endDay);
                m_hForm.ShowDialog();
                return m_hForm.DR == DialogResult.None ? DialogResult.Abort : DialogResult.Cancel;
            }
        }
    }

    public sealed class DoctorVisitForm : Form
    {
        private readonly DateTimePicker m_Start = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
        private readonly DateTimePicker m_End = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
        private readonly DateTimePicker m_Visit = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
        private readonly CheckBox m_AtWork = new CheckBox { Text = "Während der Arbeit erkrankt", AutoSize = true };
        private readonly CheckBox m_Merge = new CheckBox { Text = "Mit der Fehlzeit des Vortags zusammenfassen", AutoSize = true, Checked = true };

        /// <summary>
        /// OK: the details are taken; Abort: the sick note is saved without them; None: the
        /// dialog was closed.
        /// </summary>
        public DialogResult DR = DialogResult.None;

        public DateTime StartDay { get { return m_Start.Value.Date; } }
        public DateTime EndDay { get { return m_End.Value.Date; } }
        public DateTime DrVisitDate { get { return m_Visit.Value.Date; } }
        public bool FirstDayAtWorkIllness { get { return m_AtWork.Checked; } }
        public bool MergeDays { get { return m_Merge.Visible && m_Merge.Checked; } }

        public DoctorVisitForm(string caption, string text, DateTime drVisitDate, bool prevDayHasAbsence, DateTime startDay, DateTime endDay)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            m_Start.Value = startDay;
            m_End.Value = endDay;
            m_Visit.Value = drVisitDate;
            m_Merge.Visible = prevDayHasAbsence;

            TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2 };
            Label question = new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(0, 0, 0, 12) };
            layout.Controls.Add(question, 0, 0);
            layout.SetColumnSpan(question, 2);
            AddRow(layout, 1, "Von:", m_Start);
            AddRow(layout, 2, "Bis:", m_End);
            AddRow(layout, 3, "Arztbesuch am:", m_Visit);
            layout.Controls.Add(m_AtWork, 1, 4);
            layout.Controls.Add(m_Merge, 1, 5);

            Button take = new Button { Text = "Übernehmen", AutoSize = true };
            take.Click += delegate { DR = DialogResult.OK; Close(); };
            Button without = new Button { Text = "Ohne Angaben", AutoSize = true };
            without.Click += delegate { DR = DialogResult.Abort; Close(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0, 12, 0, 0) };
            buttons.Controls.Add(take);
            buttons.Controls.Add(without);
            layout.Controls.Add(buttons, 1, 6);
            Controls.Add(layout);
            AcceptButton = take;
        }

        private static void AddRow(TableLayoutPanel layout, int row, string caption, Control control)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            layout.Controls.Add(control, 1, row);
        }
    }
}
