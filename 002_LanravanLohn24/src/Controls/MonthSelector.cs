/*
 * A month navigation bar: four flat buttons move the held date by one month or one year, and a
 * centred label shows it as month name and year. Every step goes through the Date setter. The
 * setter lets BeforeDateChanged cancel the change, then stores the date, updates the label and
 * raises DateChanged. Date and both events are virtual, and the buttons and label are protected,
 * so subclasses can replace or reach them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// A handler sets Cancel to stop the change; the date then stays as it was and DateChanged is
    /// not raised.
    /// </summary>
    public delegate void BeforeDateChangedEventHandler(object sender, CancelEventArgs e);

    /// <summary>
    /// A bar that shows a month and steps it by a month or a year.
    /// </summary>
    public class MonthSelector : UserControl
    {
        protected Button buttonPreviousYear;
        protected Button buttonPrevious;
        protected Label label;
        protected Button buttonNext;
        protected Button buttonNextYear;
        /// <summary>
        /// Only month and year are shown, but the day and time are kept as given.
        /// </summary>
        protected DateTime m_Date;

        [Description("Raised if the selected Date has changed")]
        public virtual event EventHandler DateChanged;

        [Description("Raised before the Date is going to change")]
        public virtual event BeforeDateChangedEventHandler BeforeDateChanged;

        public MonthSelector()
        {
            buttonPreviousYear = new Button { Text = "<<", Dock = DockStyle.Left, Width = 36, FlatStyle = FlatStyle.Flat };
            buttonPrevious = new Button { Text = "<", Dock = DockStyle.Left, Width = 36, FlatStyle = FlatStyle.Flat };
            buttonNext = new Button { Text = ">", Dock = DockStyle.Right, Width = 36, FlatStyle = FlatStyle.Flat };
            buttonNextYear = new Button { Text = ">>", Dock = DockStyle.Right, Width = 36, FlatStyle = FlatStyle.Flat };
            label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

            buttonPreviousYear.Click += new EventHandler(buttonPreviousYear_Click);
            buttonPrevious.Click += new EventHandler(buttonPrevious_Click);
            buttonNext.Click += new EventHandler(buttonNext_Click);
            buttonNextYear.Click += new EventHandler(buttonNextYear_Click);

            // Docked controls are laid out in reverse of the order they were added. The label,
            // added first, therefore fills the space the buttons leave. "<<" and ">>" end up at
            // the outer edges, outside "<" and ">".
            Controls.Add(label);
            Controls.Add(buttonPrevious);
            Controls.Add(buttonPreviousYear);
            Controls.Add(buttonNext);
            Controls.Add(buttonNextYear);
            Height = 30;
            // m_Date starts as DateTime.MinValue, so this assignment passes the equality check and
            // fills the label; no handlers are attached yet, so no events fire.
            Date = DateTime.Today;
        }

        /// <summary>
        /// BeforeDateChanged may cancel a change; DateChanged follows each change made.
        /// </summary>
        public virtual DateTime Date
        {
            get { return m_Date; }
            set
            {
                // Assigning the same date does nothing and raises no events.
                if (m_Date == value)
                    return;
                if (BeforeDateChanged != null)
                {
                    CancelEventArgs args = new CancelEventArgs(false);
                    BeforeDateChanged(this, args);
                    if (args.Cancel)
                        return;
                }
                m_Date = value;
                label.Text = m_Date.ToString("MMMM yyyy");
                if (DateChanged != null)
                    DateChanged(this, EventArgs.Empty);
            }
        }

        protected void buttonPrevious_Click(object sender, EventArgs e)
        {
            // AddMonths clamps the day to the target month: one step back from 31 March gives 28
            // or 29 February, and one step forward from there gives the 28th or 29th of March.
            Date = Date.AddMonths(-1);
        }

        protected void buttonNext_Click(object sender, EventArgs e)
        {
            Date = Date.AddMonths(1);
        }

        protected void buttonPreviousYear_Click(object sender, EventArgs e)
        {
            // AddYears clamps the same way: 29 February 2024 becomes 28 February 2023.
            Date = Date.AddYears(-1);
        }

        protected void buttonNextYear_Click(object sender, EventArgs e)
        {
            Date = Date.AddYears(1);
        }
    }
}
