/*
 * Edits a user's archive access rights, held as a list of rule strings, through four exclusive
 * radio choices: nothing, everything, chosen employees, or detailed folder rules. The constructor
 * reads the incoming list into the controls and keeps the caller's list reference. The details
 * button opens a sub-dialog on the detailed list. Save rebuilds the rule list from whichever
 * choice is checked and copies it toward the caller's reference before the OK result closes the
 * dialog.
 */
using Lanravan.UI.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;
    public class ArchivRightsDialog : Dialog
    {
        /// <summary>
        /// Detailed rules, filled only when the incoming list is classified as Detailed, and handed
        /// to the detail sub-dialog.
        /// </summary>
        private readonly List<string> m_DetailedList = new List<string>();
        /// <summary>
        /// Salary IDs in the same order as the list box items, so index i in one matches index i in
        /// the other.
        /// </summary>
        private readonly List<string> m_EmployeeSalaryIDs = new List<string>();

        private System.Collections.Generic.List<string> m_List;
        /// <summary>
        /// The caller's own list reference, used as the target of Save.
        /// </summary>
        private System.Collections.Generic.List<string> m_OriginalList;

        private System.ComponentModel.IContainer components = null;
        private BorderColorPanel borderColorPanel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.RadioButton radioButtonDetailed;
        private System.Windows.Forms.RadioButton radioButtonEmployees;
        private System.Windows.Forms.RadioButton radioButtonAll;
        private System.Windows.Forms.Button buttonDetails;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private System.Windows.Forms.CheckedListBox listBoxEmployees;

        public ArchivRightsDialog(List<string> list)
        {
            InitializeComponent();
            User.RightArchivType rt = User.GetRightArchivType(list);
            switch (rt)
            {
                case User.RightArchivType.All:
                    this.radioButtonAll.Checked = true;
                    break;
                case User.RightArchivType.Employees:
                    this.radioButtonEmployees.Checked = true;
                    break;
                case User.RightArchivType.Detailed:
                    this.radioButtonDetailed.Checked = true;
                    Util.CopyList(ref this.m_DetailedList, list);
                    break;
                default:
                    this.radioButtonNone.Checked = true;
                    // The designer already checks None, so setting it again raises no
                    // CheckedChanged; calling the handler directly syncs the enabled states.
                    this.radioButton_CheckedChanged(this, EventArgs.Empty);
                    break;
            }

            foreach (KeyValuePair<int, string> pair in Lohn24.Instance.GetAllAvailableEmployeesCurrentYear())
            {
                int idx = this.listBoxEmployees.Items.Add(pair.Value);
                // Takes the text between the first character and the first ']', so "[123] Name"
                // gives "123".
                var id = pair.Value.Substring(1, pair.Value.IndexOf(']')-1);
                this.m_EmployeeSalaryIDs.Add(id);
                if (this.radioButtonEmployees.Checked == true)
                {
                    foreach (string s in list)
                    {
                        // Employee rules have the form 2.<id>.*, the same form Save writes.
                        if (s == "2." + id + ".*")
                        {
                            this.listBoxEmployees.SetItemChecked(idx, true);
                            break;
                        }
                    }
                }
            }
            this.m_OriginalList = list;
            Util.CopyList(ref this.m_List, list);
        }

        private void ArchivRightsDialog_Load(object sender, EventArgs e)
        {
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.listBoxEmployees.Enabled = this.radioButtonEmployees.Checked;
            this.buttonDetails.Enabled = this.radioButtonDetailed.Checked;
        }

        private void buttonDetails_Click(object sender, EventArgs e)
        {
            // The global mouse handler flag is off while the modal detail dialog runs and is set
            // back on afterwards.
            Lohn24.globalClick.form.acceptsGlobalMouseHandler = false;
            // The same list instance is passed, so Save later copies the rules from it.
            var dialog = new ArchivRightsDetailedDialog(this.m_DetailedList);
            dialog.ShowDialog(this);
            Lohn24.globalClick.form.acceptsGlobalMouseHandler = true;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (this.radioButtonNone.Checked == true)
            {
                this.m_List.Clear();
            }
            else if (this.radioButtonAll.Checked == true)
            {
                this.m_List.Clear();
                // A single -1 entry is what Save writes for full access.
                this.m_List.Add((-1).ToString());
            }
            else if (this.radioButtonEmployees.Checked == true)
            {
                this.m_List.Clear();
                for (int i=0;i < this.listBoxEmployees.Items.Count;i++)
                {
                    if (this.listBoxEmployees.GetItemChecked(i) == true)
                    {
                        this.m_List.Add("2." + this.m_EmployeeSalaryIDs[i] + ".*");
                    }
                }
            }
            else
            {
                // Here Detailed is the checked choice, so the rules from the detail dialog are
                // used.
                Util.CopyList(ref this.m_List, this.m_DetailedList);
            }
            // Runs before the OK DialogResult of buttonSave closes the dialog; Cancel never
            // reaches this copy.
            Util.CopyList(ref this.m_OriginalList, this.m_List);
        }

        private void listBoxEmployees_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click checks every item unless all are already checked, in which case it
                // clears them all.
                bool check = this.listBoxEmployees.CheckedItems.Count != this.listBoxEmployees.Items.Count;
                for (int i=0;i<this.listBoxEmployees.Items.Count;i++)
                {
                    this.listBoxEmployees.SetItemChecked(i, check);
                }
            }
        }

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
            this.borderColorPanel1 = new BorderColorPanel();
            this.listBoxEmployees = new System.Windows.Forms.CheckedListBox();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.radioButtonDetailed = new System.Windows.Forms.RadioButton();
            this.radioButtonEmployees = new System.Windows.Forms.RadioButton();
            this.radioButtonNone = new System.Windows.Forms.RadioButton();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.borderColorPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderColorPanel1
            // 
            this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderColorPanel1.Controls.Add(this.listBoxEmployees);
            this.borderColorPanel1.Controls.Add(this.buttonDetails);
            this.borderColorPanel1.Controls.Add(this.radioButtonDetailed);
            this.borderColorPanel1.Controls.Add(this.radioButtonEmployees);
            this.borderColorPanel1.Controls.Add(this.radioButtonNone);
            this.borderColorPanel1.Controls.Add(this.radioButtonAll);
            this.borderColorPanel1.Location = new System.Drawing.Point(13, 35);
            this.borderColorPanel1.Name = "borderColorPanel1";
            this.borderColorPanel1.Size = new System.Drawing.Size(511, 309);
            this.borderColorPanel1.TabIndex = 0;
            // 
            // listBoxEmployees
            // 
            this.listBoxEmployees.CheckOnClick = true;
            this.listBoxEmployees.FormattingEnabled = true;
            this.listBoxEmployees.Location = new System.Drawing.Point(32, 85);
            this.listBoxEmployees.Name = "listBoxEmployees";
            this.listBoxEmployees.Size = new System.Drawing.Size(456, 180);
            this.listBoxEmployees.TabIndex = 6;
            this.listBoxEmployees.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxEmployees_MouseDown);
            // 
            // buttonDetails
            // 
            this.buttonDetails.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonDetails.FlatAppearance.BorderSize = 0;
            this.buttonDetails.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDetails.ForeColor = System.Drawing.Color.White;
            this.buttonDetails.Location = new System.Drawing.Point(304, 275);
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.Size = new System.Drawing.Size(184, 25);
            this.buttonDetails.TabIndex = 5;
            this.buttonDetails.Text = "Detaillierte Archiv-Rechte";
            this.buttonDetails.UseVisualStyleBackColor = false;
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // radioButtonDetailed
            // 
            this.radioButtonDetailed.AutoSize = true;
            this.radioButtonDetailed.Location = new System.Drawing.Point(13, 278);
            this.radioButtonDetailed.Name = "radioButtonDetailed";
            this.radioButtonDetailed.Size = new System.Drawing.Size(208, 19);
            this.radioButtonDetailed.TabIndex = 4;
            this.radioButtonDetailed.Text = "Darf nur bestimmte Ordner sehen";
            this.radioButtonDetailed.UseVisualStyleBackColor = true;
            this.radioButtonDetailed.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonEmployees
            // 
            this.radioButtonEmployees.AutoSize = true;
            this.radioButtonEmployees.Location = new System.Drawing.Point(13, 60);
            this.radioButtonEmployees.Name = "radioButtonEmployees";
            this.radioButtonEmployees.Size = new System.Drawing.Size(317, 19);
            this.radioButtonEmployees.TabIndex = 2;
            this.radioButtonEmployees.Text = "Darf immer alles von folgenden Arbeitnehmern sehen";
            this.radioButtonEmployees.UseVisualStyleBackColor = true;
            this.radioButtonEmployees.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonNone
            // 
            this.radioButtonNone.AutoSize = true;
            this.radioButtonNone.Checked = true;
            this.radioButtonNone.Location = new System.Drawing.Point(13, 10);
            this.radioButtonNone.Name = "radioButtonNone";
            this.radioButtonNone.Size = new System.Drawing.Size(172, 19);
            this.radioButtonNone.TabIndex = 0;
            this.radioButtonNone.TabStop = true;
            this.radioButtonNone.Text = "Darf nichts im Archiv sehen";
            this.radioButtonNone.UseVisualStyleBackColor = true;
            this.radioButtonNone.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonAll
            // 
            this.radioButtonAll.AutoSize = true;
            this.radioButtonAll.Location = new System.Drawing.Point(13, 35);
            this.radioButtonAll.Name = "radioButtonAll";
            this.radioButtonAll.Size = new System.Drawing.Size(239, 19);
            this.radioButtonAll.TabIndex = 1;
            this.radioButtonAll.Text = "Darf immer das komplette Archiv sehen";
            this.radioButtonAll.UseVisualStyleBackColor = true;
            this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(424, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(318, 350);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 25);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "&Übernehmen";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // ArchivRightsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 385);
            this.Controls.Add(this.borderColorPanel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Name = "ArchivRightsDialog";
            this.Text = "Archiv-Rechte";
            this.Load += new System.EventHandler(this.ArchivRightsDialog_Load);
            this.Controls.SetChildIndex(this.buttonSave, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.borderColorPanel1, 0);
            this.borderColorPanel1.ResumeLayout(false);
            this.borderColorPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
