/*
 * Shows the log entries matching a filter of period, user, actions and change types in a grid.
 * ShowLog reads every filter control, asks Lohn24.Instance.GetLog for the entries, binds them to
 * the grid and shows their count in the header. It runs when the form loads, on the Show button or
 * F2, and after the change types are picked. m_ChangeTypes holds the chosen types between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Archiv
{
    /// <summary>
    /// The log: who created, sent, received or deleted which change, filtered by period, user,
    /// action and change type. A double click opens the change where it is edited.
    /// </summary>
    public class LogForm : ContentForm
    {
        /// <summary>
        /// An empty list means no filter on the change type.
        /// </summary>
        private List<ChangeType> m_ChangeTypes = new List<ChangeType>();

        public LogForm()
        {
            InitializeComponent();

            // The period starts one month back; editTo is not set here.
            editFrom.Value = DateTime.Today.AddMonths(-1);
            // This first "all" entry is not a LoginUser, so SelectedItem as LoginUser yields null
            // for it.
            comboUser.Items.Add(Resources.IDS_ALL_ITEM);
            LoginUser[] users = Lohn24.Instance.GetLoginUsers();
            if (users != null)
                comboUser.Items.AddRange(users);
            comboUser.SelectedIndex = 0;
            checkBoxCreate.Text = Lohn24.ResManager.GetString("LogActionCreate");
            checkBoxSend.Text = Lohn24.ResManager.GetString("LogActionSend");
            checkBoxReceive.Text = Lohn24.ResManager.GetString("LogActionReceive");
            checkBoxDelete.Text = Lohn24.ResManager.GetString("LogActionDelete");
        }

        private void LogForm_Load(object sender, System.EventArgs e)
        {
            ShowLog();
        }

        public override void KeyDownParent(object sender, KeyEventArgs e)
        {
            base.KeyDownParent(sender, e);
            if (e.KeyCode == Keys.F2)
            {
                e.Handled = true;
                buttonShow.PerformClick();
            }
        }

        private ChangeAction SelectedActions
        {
            get
            {
                // With every box unchecked, 0 is passed on as it is.
                ChangeAction action = 0;
                if (checkBoxCreate.Checked) action |= ChangeAction.Create;
                if (checkBoxSend.Checked) action |= ChangeAction.Send;
                if (checkBoxReceive.Checked) action |= ChangeAction.Receive;
                if (checkBoxDelete.Checked) action |= ChangeAction.Delete;
                return action;
            }
        }

        private void ShowLog()
        {
            using (new WaitCursor())
            {
                bool limitReached;
                List<LogEntry> entries = Lohn24.Instance.GetLog(editFrom.Value, editTo.Value, m_ChangeTypes,
                    comboUser.SelectedItem as LoginUser, SelectedActions, out limitReached);
                dataGridView.DataSource = entries;
                // The count is that of the returned entries, which can be cut off at the limit
                // reported through limitReached.
                blockHeader.TextRight = entries.Count + " Einträge";
                if (limitReached)
                    MessageBoxEx.Show(this, Resources.IDS_TOO_MANY_ENTRIES_IN_LOG_FOUND, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void buttonShow_Click(object sender, System.EventArgs e)
        {
            ShowLog();
        }

        private void buttonTypes_Click(object sender, System.EventArgs e)
        {
            // An empty filter is handed over as null, not as an empty list.
            ChangeFilterDialog dialog = new ChangeFilterDialog(m_ChangeTypes.Count == 0 ? null : m_ChangeTypes);
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // All types chosen is the same as no type filter.
            m_ChangeTypes = dialog.VisibleChanges;
            // Only the counts are compared: choosing as many types as there are real change types
            // clears the filter.
            if (m_ChangeTypes.Count == new List<ChangeType>(Change.GetAllRealChangeTypes()).Count)
                m_ChangeTypes.Clear();
            ShowLog();
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row.
            if (e.RowIndex < 0)
                return;
            LogEntry entry = dataGridView.Rows[e.RowIndex].DataBoundItem as LogEntry;
            if (entry != null && entry.Change != null)
                Lohn24.Instance.OpenChange(entry.Change);
        }

        /// <summary>
        /// The grid has AutoGenerateColumns off, and each column is bound by DataPropertyName to a
        /// LogEntry property, so renaming such a property leaves its column empty. All four action
        /// boxes start checked, so the first load covers every action.
        /// </summary>
        private void InitializeComponent()
        {
            this.blockHeader = new Lanravan.UI.Controls.BlockHeader();
            this.panelFilter = new System.Windows.Forms.Panel();
            this.labelPeriod = new System.Windows.Forms.Label();
            this.editFrom = new Lanravan.UI.Controls.DateTextBox();
            this.editTo = new Lanravan.UI.Controls.DateTextBox();
            this.labelUser = new System.Windows.Forms.Label();
            this.comboUser = new Lanravan.UI.Controls.EnterToTabComboBox();
            this.checkBoxCreate = new System.Windows.Forms.CheckBox();
            this.checkBoxSend = new System.Windows.Forms.CheckBox();
            this.checkBoxReceive = new System.Windows.Forms.CheckBox();
            this.checkBoxDelete = new System.Windows.Forms.CheckBox();
            this.buttonTypes = new System.Windows.Forms.Button();
            this.buttonShow = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.columnTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnActionIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // blockHeader
            // 
            this.blockHeader.BackColor = System.Drawing.Color.FromArgb(140, 174, 207);
            this.blockHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.blockHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.blockHeader.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.blockHeader.ForeColor = System.Drawing.Color.White;
            this.blockHeader.Name = "blockHeader";
            this.blockHeader.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.blockHeader.Size = new System.Drawing.Size(900, 21);
            this.blockHeader.SurfaceColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.blockHeader.Text = Resources.IDS_LOG;
            this.blockHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelFilter
            // 
            this.panelFilter.BackColor = System.Drawing.Color.White;
            this.panelFilter.Controls.Add(this.labelPeriod);
            this.panelFilter.Controls.Add(this.editFrom);
            this.panelFilter.Controls.Add(this.editTo);
            this.panelFilter.Controls.Add(this.labelUser);
            this.panelFilter.Controls.Add(this.comboUser);
            this.panelFilter.Controls.Add(this.checkBoxCreate);
            this.panelFilter.Controls.Add(this.checkBoxSend);
            this.panelFilter.Controls.Add(this.checkBoxReceive);
            this.panelFilter.Controls.Add(this.checkBoxDelete);
            this.panelFilter.Controls.Add(this.buttonTypes);
            this.panelFilter.Controls.Add(this.buttonShow);
            this.panelFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(900, 68);
            // 
            // labelPeriod
            // 
            this.labelPeriod.AutoSize = true;
            this.labelPeriod.Location = new System.Drawing.Point(8, 11);
            this.labelPeriod.Name = "labelPeriod";
            this.labelPeriod.Text = "Zeitraum von, bis:";
            // 
            // editFrom
            // 
            this.editFrom.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
            this.editFrom.EnterIsTab = true;
            this.editFrom.Format = "d";
            this.editFrom.Location = new System.Drawing.Point(130, 8);
            this.editFrom.Name = "editFrom";
            this.editFrom.Size = new System.Drawing.Size(100, 21);
            this.editFrom.TabIndex = 0;
            this.editFrom.WantsDefault = false;
            // 
            // editTo
            // 
            this.editTo.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
            this.editTo.EnterIsTab = true;
            this.editTo.Format = "d";
            this.editTo.Location = new System.Drawing.Point(236, 8);
            this.editTo.Name = "editTo";
            this.editTo.Size = new System.Drawing.Size(100, 21);
            this.editTo.TabIndex = 1;
            this.editTo.WantsDefault = false;
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new System.Drawing.Point(360, 11);
            this.labelUser.Name = "labelUser";
            this.labelUser.Text = "Benutzer:";
            // 
            // comboUser
            // 
            this.comboUser.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
            this.comboUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboUser.EnterIsTab = true;
            this.comboUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboUser.Location = new System.Drawing.Point(430, 7);
            this.comboUser.Name = "comboUser";
            this.comboUser.Size = new System.Drawing.Size(220, 23);
            this.comboUser.TabIndex = 2;
            // 
            // checkBoxCreate
            // 
            this.checkBoxCreate.AutoSize = true;
            this.checkBoxCreate.Checked = true;
            this.checkBoxCreate.Location = new System.Drawing.Point(130, 40);
            this.checkBoxCreate.Name = "checkBoxCreate";
            this.checkBoxCreate.TabIndex = 3;
            // 
            // checkBoxSend
            // 
            this.checkBoxSend.AutoSize = true;
            this.checkBoxSend.Checked = true;
            this.checkBoxSend.Location = new System.Drawing.Point(230, 40);
            this.checkBoxSend.Name = "checkBoxSend";
            this.checkBoxSend.TabIndex = 4;
            // 
            // checkBoxReceive
            // 
            this.checkBoxReceive.AutoSize = true;
            this.checkBoxReceive.Checked = true;
            this.checkBoxReceive.Location = new System.Drawing.Point(330, 40);
            this.checkBoxReceive.Name = "checkBoxReceive";
            this.checkBoxReceive.TabIndex = 5;
            // 
            // checkBoxDelete
            // 
            this.checkBoxDelete.AutoSize = true;
            this.checkBoxDelete.Checked = true;
            this.checkBoxDelete.Location = new System.Drawing.Point(430, 40);
            this.checkBoxDelete.Name = "checkBoxDelete";
            this.checkBoxDelete.TabIndex = 6;
            // 
            // buttonTypes
            // 
            this.buttonTypes.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonTypes.FlatAppearance.BorderSize = 0;
            this.buttonTypes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonTypes.ForeColor = System.Drawing.Color.White;
            this.buttonTypes.Location = new System.Drawing.Point(670, 6);
            this.buttonTypes.Name = "buttonTypes";
            this.buttonTypes.Size = new System.Drawing.Size(150, 25);
            this.buttonTypes.TabIndex = 7;
            this.buttonTypes.Text = "Änderungs&arten ...";
            this.buttonTypes.UseVisualStyleBackColor = false;
            this.buttonTypes.Click += new System.EventHandler(this.buttonTypes_Click);
            // 
            // buttonShow
            // 
            this.buttonShow.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonShow.FlatAppearance.BorderSize = 0;
            this.buttonShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShow.ForeColor = System.Drawing.Color.White;
            this.buttonShow.Location = new System.Drawing.Point(670, 37);
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.Size = new System.Drawing.Size(150, 25);
            this.buttonShow.TabIndex = 8;
            this.buttonShow.Text = "An&zeigen";
            this.toolTip.SetToolTip(this.buttonShow, "Protokoll mit diesen Kriterien anzeigen [F2]");
            this.buttonShow.UseVisualStyleBackColor = false;
            this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoGenerateColumns = false;
            this.dataGridView.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnTime, this.columnActionIcon, this.columnAction, this.columnUser, this.columnIcon, this.columnType, this.columnMessage});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.TabIndex = 9;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            // 
            // columns
            // 
            this.columnTime.DataPropertyName = "Time";
            this.columnTime.DefaultCellStyle.Format = "g";
            this.columnTime.HeaderText = "Zeit";
            this.columnTime.Width = 120;
            this.columnActionIcon.DataPropertyName = "LogActionIcon";
            this.columnActionIcon.HeaderText = "";
            this.columnActionIcon.Width = 24;
            this.columnAction.DataPropertyName = "LogActionText";
            this.columnAction.HeaderText = "Vorgang";
            this.columnAction.Width = 90;
            this.columnUser.DataPropertyName = "User";
            this.columnUser.HeaderText = "Benutzer";
            this.columnUser.Width = 140;
            this.columnIcon.DataPropertyName = "Icon";
            this.columnIcon.HeaderText = "";
            this.columnIcon.Width = 24;
            this.columnType.DataPropertyName = "TypeName";
            this.columnType.HeaderText = "Art";
            this.columnType.Width = 180;
            this.columnMessage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnMessage.DataPropertyName = "Message";
            this.columnMessage.HeaderText = "Nachricht";
            // 
            // LogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panelFilter);
            this.Controls.Add(this.blockHeader);
            this.Name = "LogForm";
            this.Text = "LogForm";
            this.Load += new System.EventHandler(this.LogForm_Load);
            this.panelFilter.ResumeLayout(false);
            this.panelFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private Lanravan.UI.Controls.BlockHeader blockHeader;
        private System.Windows.Forms.Panel panelFilter;
        private System.Windows.Forms.Label labelPeriod;
        private Lanravan.UI.Controls.DateTextBox editFrom;
        private Lanravan.UI.Controls.DateTextBox editTo;
        private System.Windows.Forms.Label labelUser;
        private Lanravan.UI.Controls.EnterToTabComboBox comboUser;
        private System.Windows.Forms.CheckBox checkBoxCreate;
        private System.Windows.Forms.CheckBox checkBoxSend;
        private System.Windows.Forms.CheckBox checkBoxReceive;
        private System.Windows.Forms.CheckBox checkBoxDelete;
        private System.Windows.Forms.Button buttonTypes;
        private System.Windows.Forms.Button buttonShow;
        /// <summary>
        /// Read-only and whole-row selection; a double click on a row opens its change.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTime;
        private System.Windows.Forms.DataGridViewImageColumn columnActionIcon;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnUser;
        private System.Windows.Forms.DataGridViewImageColumn columnIcon;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnType;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnMessage;
    }
}
