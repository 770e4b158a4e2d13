using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// The controls of the data management, extras and help pages in the look of the program's
    /// other pages: caption band, flat buttons, tinted input fields on white.
    /// </summary>
    internal static class PageControls
    {
        public static readonly Color ButtonColor = Color.FromArgb(127, 146, 160);
        public static readonly Color InputColor = Color.FromArgb(239, 243, 231);

        /// <summary>
        /// A white table of the given column widths (0: the rest) with the caption band in its
        /// first row; rows are added with AddRow.
        /// </summary>
        public static TableLayoutPanel Table(string caption, params int[] columnWidths)
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.BackColor = Color.White;
            table.Dock = DockStyle.Fill;
            table.AutoScroll = true;
            table.ColumnCount = columnWidths.Length;
            foreach (int width in columnWidths)
                table.ColumnStyles.Add(width == 0 ? new ColumnStyle(SizeType.Percent, 100F) : new ColumnStyle(SizeType.Absolute, width));
            table.RowCount = 0;
            BlockHeader header = new BlockHeader();
            header.BackColor = Color.FromArgb(140, 174, 207);
            header.SurfaceColor = ButtonColor;
            header.Dock = DockStyle.Fill;
            header.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            header.ForeColor = Color.White;
            header.Margin = new Padding(0);
            header.Padding = new Padding(5, 0, 5, 0);
            header.Text = caption;
            header.TextAlign = ContentAlignment.MiddleLeft;
            AddRow(table, 21, header);
            table.SetColumnSpan(header, columnWidths.Length);
            return table;
        }

        /// <summary>
        /// Adds a row of the given height (0: the rest) holding the controls from column 0 on;
        /// the last control spans the remaining columns.
        /// </summary>
        public static void AddRow(TableLayoutPanel table, int height, params Control[] controls)
        {
            table.RowStyles.Add(height == 0 ? new RowStyle(SizeType.Percent, 100F) : new RowStyle(SizeType.Absolute, height));
            int row = table.RowCount++;
            for (int i = 0; i < controls.Length; i++)
            {
                if (controls[i] == null)
                    continue;
                table.Controls.Add(controls[i], i, row);
                if (i == controls.Length - 1 && table.ColumnCount > controls.Length)
                    table.SetColumnSpan(controls[i], table.ColumnCount - i);
            }
        }

        public static Label Label(string text)
        {
            return new Label { Text = text, AutoSize = true, MaximumSize = new Size(600, 0), Anchor = AnchorStyles.Left, Font = new Font("Microsoft Sans Serif", 9F) };
        }

        public static EnterToTabTextBox TextBox()
        {
            return new EnterToTabTextBox { EnterIsTab = true, BackColor = InputColor, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Font = new Font("Microsoft Sans Serif", 9F) };
        }

        public static CheckBox CheckBox(string text)
        {
            return new CheckBox { Text = text, AutoSize = true, Anchor = AnchorStyles.Left, Font = new Font("Microsoft Sans Serif", 9F) };
        }

        public static EnterToTabComboBox ComboBox(params object[] items)
        {
            EnterToTabComboBox combo = new EnterToTabComboBox { EnterIsTab = true, BackColor = InputColor, BorderColor = InputColor, DropDownStyle = ComboBoxStyle.DropDownList, FlatStyle = FlatStyle.Flat, Dock = DockStyle.Fill, Font = new Font("Microsoft Sans Serif", 9F) };
            combo.Items.AddRange(items);
            return combo;
        }

        public static Button Button(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true, MinimumSize = new Size(100, 25), Anchor = AnchorStyles.Left, BackColor = ButtonColor, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, UseVisualStyleBackColor = false, Font = new Font("Microsoft Sans Serif", 9F) };
            button.FlatAppearance.BorderSize = 0;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Buttons side by side in one cell.
        /// </summary>
        public static FlowLayoutPanel Buttons(params Button[] buttons)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(0) };
            panel.Controls.AddRange(buttons);
            return panel;
        }
    }
}
