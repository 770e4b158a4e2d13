/*
 * Shows one employee's absences in an owner-drawn details list, with one group for vacation and
 * one for illness. The constructor builds the controls, then LoadDetails walks the employee's
 * absence list once. Each absence becomes a row with its start date, end date and value, and
 * vacation rows are added ahead of illness rows in one batched update. The draw handlers center
 * header and cell text, and the user cannot drag column widths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    public class VacationDetailsDialog : Dialog
    {
        private System.ComponentModel.IContainer components;
        private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
        private Button buttonCancel;
        private ListView listViewDetails;
        private ColumnHeader VonHead;
        private ColumnHeader BisHead;
        private ColumnHeader AnzahlHead;

        public VacationDetailsDialog(Employee emp)
        {
            InitializeComponent();

            // LoadDetails must run after InitializeComponent, because it fills listViewDetails,
            // which is created there.
            LoadDetails(emp);
        }

        /// <summary>
        /// Nothing is cleared first, so a second call on the same dialog appends two more groups
        /// and another copy of every row.
        /// </summary>
        public void LoadDetails(Employee emp)
        {
            List<ListViewItem> urlaubList = new List<ListViewItem>();
            List<ListViewItem> krankList = new List<ListViewItem>();

            ListViewGroup urlaub = new ListViewGroup("Urlaub");
            ListViewGroup krank = new ListViewGroup("Krank");

            listViewDetails.Groups.Add(urlaub);
            listViewDetails.Groups.Add(krank);

            // Rows keep the list's enumeration order within their group.
            foreach (KeyValuePair<DateTime, Absence> ab in emp.AbsenceList)
            {
                Absence absence = ab.Value;

                ListViewItem Item = new ListViewItem();

                Item.Text = absence.StartDay.ToShortDateString();

                ListViewItem.ListViewSubItem biSSubItem = new ListViewItem.ListViewSubItem(Item, absence.EndDay.ToShortDateString());
                Item.SubItems.Add(biSSubItem);

                ListViewItem.ListViewSubItem countSubItem = new ListViewItem.ListViewSubItem(Item, absence.Value.ToString());
                Item.SubItems.Add(countSubItem);

                // An absence of any other type still gets an item built, but it is never added, so
                // it does not appear.
                if (absence.Type == AbsenceType.Vacation)
                {
                    Item.Group = urlaub;
                    urlaubList.Add(Item);
                }
                else if (absence.Type == AbsenceType.Illness)
                {
                    Item.Group = krank;
                    krankList.Add(Item);
                }
            }

            // Suspends repainting while both arrays are added, so the list redraws once at
            // EndUpdate.
            listViewDetails.BeginUpdate();

            listViewDetails.Items.AddRange(urlaubList.ToArray());
            listViewDetails.Items.AddRange(krankList.ToArray());

            listViewDetails.EndUpdate();
        }

        #region Actions ======================================

        private void listViewDetails_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.Graphics.FillRectangle(System.Drawing.Brushes.Transparent, e.Bounds);

            using (var textFont = new System.Drawing.Font("Microsoft Sans Serif", 9, System.Drawing.FontStyle.Bold))
            {
                var style = new System.Drawing.StringFormat();

                style.Alignment = System.Drawing.StringAlignment.Center;

                e.Graphics.DrawString(e.Header.Text, textFont, System.Drawing.Brushes.Black, e.Bounds, style);
            }
        }

        private void listViewDetails_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Cancelling and also resetting NewWidth to the current width keeps each column at its
            // designer width (200, 200, 103).
            e.Cancel = true;

            e.NewWidth = listViewDetails.Columns[e.ColumnIndex].Width;
        }

        private void listViewDetails_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // In Details view the cells are painted by the DrawSubItem handler, which also covers
            // the first column, so this handler only draws text in other views.
            if (listViewDetails.View != View.Details)
            {
                e.DrawText(TextFormatFlags.HorizontalCenter);
            }
        }

        private void listViewDetails_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Centers each cell, the first column included.
            e.DrawText(TextFormatFlags.HorizontalCenter);
        }

        #endregion ===========================================

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
            this.listViewDetails = new System.Windows.Forms.ListView();
            this.VonHead = new System.Windows.Forms.ColumnHeader();
            this.BisHead = new System.Windows.Forms.ColumnHeader();
            this.AnzahlHead = new System.Windows.Forms.ColumnHeader();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.borderColorPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // borderColorPanel1
            //
            this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderColorPanel1.Controls.Add(this.listViewDetails);
            this.borderColorPanel1.Location = new System.Drawing.Point(13, 35);
            this.borderColorPanel1.Name = "borderColorPanel1";
            this.borderColorPanel1.Size = new System.Drawing.Size(511, 309);
            this.borderColorPanel1.TabIndex = 14;
            //
            // listViewDetails
            //
            this.listViewDetails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.listViewDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.VonHead,
            this.BisHead,
            this.AnzahlHead});
            this.listViewDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewDetails.HideSelection = false;
            this.listViewDetails.Location = new System.Drawing.Point(3, 3);
            this.listViewDetails.MultiSelect = false;
            this.listViewDetails.Name = "listViewDetails";
            this.listViewDetails.OwnerDraw = true;
            this.listViewDetails.Size = new System.Drawing.Size(503, 301);
            this.listViewDetails.TabIndex = 0;
            this.listViewDetails.UseCompatibleStateImageBehavior = false;
            this.listViewDetails.View = System.Windows.Forms.View.Details;
            this.listViewDetails.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listViewDetails_DrawColumnHeader);
            this.listViewDetails.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewDetails_DrawItem);
            this.listViewDetails.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.listViewDetails_ColumnWidthChanging);
            this.listViewDetails.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listViewDetails_DrawSubItem);
            //
            // VonHead
            //
            this.VonHead.Text = "Von";
            this.VonHead.Width = 200;
            //
            // BisHead
            //
            this.BisHead.Text = "Bis";
            this.BisHead.Width = 200;
            //
            // AnzahlHead
            //
            this.AnzahlHead.Text = "Anzahl";
            this.AnzahlHead.Width = 103;
            //
            // buttonCancel
            //
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(424, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "&Schließen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            //
            // VacationDetailsDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 385);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.borderColorPanel1);
            this.Name = "VacationDetailsDialog";
            this.Text = "Details";
            this.Controls.SetChildIndex(this.borderColorPanel1, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.borderColorPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
