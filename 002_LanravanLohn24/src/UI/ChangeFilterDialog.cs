/*
 * Lets the user split the types returned by Change.GetAllRealChangeTypes into a visible and a
 * hidden list, and hands back the visible ones. The constructor builds one Change object per type,
 * puts each into one of two ChangesBindingList fields, binds each field to its grid and sorts the
 * grid by name. Double-clicks and the four arrow buttons move objects between the two lists and
 * re-sort the grid that received them. Save refuses an empty visible list. After the dialog closes
 * with OK, the caller reads VisibleChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lanravan.UI;
using Lanravan.UI.Controls;

using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Controls.ChangesControl;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI
{
    using EventArgs = System.EventArgs;
    public class ChangeFilterDialog : Dialog
    {
        #region Ctor

        /// <summary>
        /// A null visibleList makes every type visible. Otherwise a type is visible only when
        /// visibleList contains it; for example, types {A,B,C} with visibleList {B} give visible B
        /// and hidden A and C. The inner loop breaks on the first match, so a duplicate entry adds
        /// the type only once. Entries that are not among the real types are ignored.
        /// </summary>
        public ChangeFilterDialog(IEnumerable<ChangeType> visibleList)
        {
            InitializeComponent();

            foreach (ChangeType ct in Change.GetAllRealChangeTypes())
            {
                if (visibleList == null)
                {
                    m_ListVisible.Add(Change.GetNewObject(ct));
                    continue;
                }

                bool visible = false;
                foreach (ChangeType current in visibleList)
                {
                    if (current == ct)
                    {
                        m_ListVisible.Add(Change.GetNewObject(current));
                        visible = true;
                        break;
                    }
                }
                if (!visible)
                {
                    m_ListHidden.Add(Change.GetNewObject(ct));
                }
            }

            // Assigning the lists here replaces the bindingSource1 binding set in
            // InitializeComponent, so the lists must be filled first.
            dataGridViewVisible.DataSource = m_ListVisible;
            dataGridViewVisible.Sort(dataGridViewTextBoxColumnNameShow, ListSortDirection.Ascending);

            dataGridViewHidden.DataSource = m_ListHidden;
            dataGridViewHidden.Sort(dataGridViewTextBoxColumnNameHide, ListSortDirection.Ascending);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new list of types from m_ListVisible on each read, so a caller that changes the
        /// result does not change the dialog's state.
        /// </summary>
        public List<ChangeType> VisibleChanges
        {
            get
            {
                List<ChangeType> results = new List<ChangeType>();
                foreach (Change change in m_ListVisible)
                {
                    results.Add(change.Type);
                }
                return results;
            }
        }

        #endregion

        #region Code

        #region Events rund um's DataGridView

        /// <summary>
        /// Uses the clicked row index directly as the index into m_ListVisible, so grid rows and
        /// list entries must be in the same order.
        /// </summary>
        private void dataGridViewEnabled_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            //Wird nicht aufgerufen, wenn Headerzeile! Daher -1
            if (e.RowIndex < 0)
                return;

            Change change = m_ListVisible[e.RowIndex];
            m_ListVisible.RemoveAt(e.RowIndex);
            m_ListHidden.Add(change);

            //Für Sortierung
            dataGridViewHidden.Sort(dataGridViewTextBoxColumnNameHide, ListSortDirection.Ascending);
        }

        private void dataGridViewDisabled_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            //Wird nicht aufgerufen, wenn Headerzeile! Daher -1
            if (e.RowIndex < 0)
                return;

            Change change = m_ListHidden[e.RowIndex];
            m_ListHidden.RemoveAt(e.RowIndex);
            m_ListVisible.Add(change);

            //Für Sortierung
            dataGridViewVisible.Sort(dataGridViewTextBoxColumnNameShow, ListSortDirection.Ascending);
        }

        #endregion

        #region Events rund um Button

        /// <summary>
        /// The loop only copies, because the enumerated list cannot be changed while it is being
        /// enumerated. Clear runs afterwards and empties the source.
        /// </summary>
        private void buttonHideAll_Click(object sender, EventArgs e)
        {
            foreach (Change change in m_ListVisible)
            {
                m_ListHidden.Add(change);
            }

            //Für Sortierung
            dataGridViewHidden.Sort(dataGridViewTextBoxColumnNameHide, ListSortDirection.Ascending);

            m_ListVisible.Clear();
        }

        private void buttonHide_Click(object sender, EventArgs e)
        {
            // Returns when no row is current or the current row index lies beyond the list, which
            // can happen right after the list was emptied.
            if (dataGridViewVisible.CurrentRow == null || dataGridViewVisible.CurrentRow.Index > m_ListVisible.Count - 1)
            {
                return;
            }

            Change change = m_ListVisible[dataGridViewVisible.CurrentRow.Index];
            m_ListVisible.Remove(change);
            m_ListHidden.Add(change);

            //Für Sortierung
            dataGridViewHidden.Sort(dataGridViewTextBoxColumnNameHide, ListSortDirection.Ascending);
        }

        private void buttonShow_Click(object sender, EventArgs e)
        {
            // Same guard as in buttonHide_Click, applied to the hidden grid and list.
            if (dataGridViewHidden.CurrentRow == null || dataGridViewHidden.CurrentRow.Index > m_ListHidden.Count - 1)
            {
                return;
            }

            Change change = m_ListHidden[dataGridViewHidden.CurrentRow.Index];
            m_ListHidden.Remove(change);
            m_ListVisible.Add(change);

            //Für Sortierung
            dataGridViewVisible.Sort(dataGridViewTextBoxColumnNameShow, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Mirrors buttonHideAll_Click: copies every hidden entry first, then clears the hidden
        /// list.
        /// </summary>
        private void buttonShowAll_Click(object sender, EventArgs e)
        {
            foreach (Change change in m_ListHidden)
            {
                m_ListVisible.Add(change);
            }

            //Für Sortierung
            dataGridViewVisible.Sort(dataGridViewTextBoxColumnNameShow, ListSortDirection.Ascending);

            m_ListHidden.Clear();
        }

        /// <summary>
        /// At least one change type must stay visible. Otherwise the dialog shows an error and
        /// stays open. The Cancel button closes the dialog through its designer-set
        /// DialogResult.Cancel.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (m_ListVisible.Count == 0)
            {
                MessageBoxEx.Show(Resources.IDS_PLEASE_SELECT_ONE_VISIBLE_CHANGE, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Error);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #endregion

        protected override void Dispose(bool disposing)
       {
           if (disposing && (components != null))
           {
               components.Dispose();
           }
           base.Dispose(disposing);
       }

       /// <summary>
       /// Both grids start bound to bindingSource1, which is typed to Change, until the constructor
       /// rebinds them. With AutoGenerateColumns off, only the IconNonStatic and TypeName columns
       /// show. The visible grid's double-click goes to dataGridViewEnabled_CellDoubleClick and the
       /// hidden grid's to dataGridViewDisabled_CellDoubleClick.
       /// </summary>
       private void InitializeComponent()
       {
           this.components = new System.ComponentModel.Container();
           this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
           this.buttonShowAll = new System.Windows.Forms.Button();
           this.buttonShow = new System.Windows.Forms.Button();
           this.buttonHide = new System.Windows.Forms.Button();
           this.dataGridViewHidden = new System.Windows.Forms.DataGridView();
           this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
           this.dataGridViewTextBoxColumnNameHide = new System.Windows.Forms.DataGridViewTextBoxColumn();
           this.dataGridViewVisible = new System.Windows.Forms.DataGridView();
           this.iconNonStaticDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
           this.dataGridViewTextBoxColumnNameShow = new System.Windows.Forms.DataGridViewTextBoxColumn();
           this.buttonHideAll = new System.Windows.Forms.Button();
           this.label2 = new System.Windows.Forms.Label();
           this.label1 = new System.Windows.Forms.Label();
           this.buttonCancel = new System.Windows.Forms.Button();
           this.buttonSave = new System.Windows.Forms.Button();
           this.dataGridViewImageColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
           System.Windows.Forms.BindingSource bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
           ((System.ComponentModel.ISupportInitialize)(bindingSource1)).BeginInit();
           this.borderColorPanel1.SuspendLayout();
           ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHidden)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVisible)).BeginInit();
           this.SuspendLayout();
           // 
           // bindingSource1
           // 
           bindingSource1.DataSource = typeof(Lanravan.Lohn24.Changes.Change);
           // 
           // borderColorPanel1
           // 
           this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
           this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
           this.borderColorPanel1.Controls.Add(this.buttonShowAll);
           this.borderColorPanel1.Controls.Add(this.buttonShow);
           this.borderColorPanel1.Controls.Add(this.buttonHide);
           this.borderColorPanel1.Controls.Add(this.dataGridViewHidden);
           this.borderColorPanel1.Controls.Add(this.dataGridViewVisible);
           this.borderColorPanel1.Controls.Add(this.buttonHideAll);
           this.borderColorPanel1.Controls.Add(this.label2);
           this.borderColorPanel1.Controls.Add(this.label1);
           this.borderColorPanel1.Location = new System.Drawing.Point(13, 35);
           this.borderColorPanel1.Name = "borderColorPanel1";
           this.borderColorPanel1.Size = new System.Drawing.Size(511, 309);
           this.borderColorPanel1.TabIndex = 18;
           // 
           // buttonShowAll
           // 
           this.buttonShowAll.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
           this.buttonShowAll.FlatAppearance.BorderSize = 0;
           this.buttonShowAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           this.buttonShowAll.ForeColor = System.Drawing.Color.White;
           this.buttonShowAll.Location = new System.Drawing.Point(237, 116);
           this.buttonShowAll.Name = "buttonShowAll";
           this.buttonShowAll.Size = new System.Drawing.Size(35, 25);
           this.buttonShowAll.TabIndex = 26;
           this.buttonShowAll.Text = "<<";
           this.toolTip.SetToolTip(this.buttonShowAll, "Alle einblenden");
           this.buttonShowAll.UseVisualStyleBackColor = false;
           this.buttonShowAll.Click += new System.EventHandler(this.buttonShowAll_Click);
           // 
           // buttonShow
           // 
           this.buttonShow.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
           this.buttonShow.FlatAppearance.BorderSize = 0;
           this.buttonShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           this.buttonShow.ForeColor = System.Drawing.Color.White;
           this.buttonShow.Location = new System.Drawing.Point(237, 85);
           this.buttonShow.Name = "buttonShow";
           this.buttonShow.Size = new System.Drawing.Size(35, 25);
           this.buttonShow.TabIndex = 25;
           this.buttonShow.Text = "<";
           this.toolTip.SetToolTip(this.buttonShow, "Selektion einblenden");
           this.buttonShow.UseVisualStyleBackColor = false;
           this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
           // 
           // buttonHide
           // 
           this.buttonHide.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
           this.buttonHide.FlatAppearance.BorderSize = 0;
           this.buttonHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           this.buttonHide.ForeColor = System.Drawing.Color.White;
           this.buttonHide.Location = new System.Drawing.Point(237, 54);
           this.buttonHide.Name = "buttonHide";
           this.buttonHide.Size = new System.Drawing.Size(35, 25);
           this.buttonHide.TabIndex = 24;
           this.buttonHide.Text = ">";
           this.toolTip.SetToolTip(this.buttonHide, "Selektion ausblenden");
           this.buttonHide.UseVisualStyleBackColor = false;
           this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
           // 
           // dataGridViewHidden
           // 
           this.dataGridViewHidden.AllowUserToAddRows = false;
           this.dataGridViewHidden.AllowUserToDeleteRows = false;
           this.dataGridViewHidden.AllowUserToResizeColumns = false;
           this.dataGridViewHidden.AllowUserToResizeRows = false;
           this.dataGridViewHidden.AutoGenerateColumns = false;
           this.dataGridViewHidden.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
           this.dataGridViewHidden.ColumnHeadersVisible = false;
           this.dataGridViewHidden.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewImageColumn1,
            this.dataGridViewTextBoxColumnNameHide});
           this.dataGridViewHidden.DataSource = bindingSource1;
           this.dataGridViewHidden.Location = new System.Drawing.Point(278, 22);
           this.dataGridViewHidden.MultiSelect = false;
           this.dataGridViewHidden.Name = "dataGridViewHidden";
           this.dataGridViewHidden.ReadOnly = true;
           this.dataGridViewHidden.RowHeadersVisible = false;
           this.dataGridViewHidden.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
           this.dataGridViewHidden.Size = new System.Drawing.Size(224, 278);
           this.dataGridViewHidden.TabIndex = 23;
           this.dataGridViewHidden.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDisabled_CellDoubleClick);
           // 
           // dataGridViewImageColumn1
           // 
           this.dataGridViewImageColumn1.DataPropertyName = "IconNonStatic";
           this.dataGridViewImageColumn1.HeaderText = "IconNonStatic";
           this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
           this.dataGridViewImageColumn1.ReadOnly = true;
           this.dataGridViewImageColumn1.Width = 40;
           // 
           // dataGridViewTextBoxColumnNameHide
           // 
           this.dataGridViewTextBoxColumnNameHide.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
           this.dataGridViewTextBoxColumnNameHide.DataPropertyName = "TypeName";
           this.dataGridViewTextBoxColumnNameHide.HeaderText = "TypeName";
           this.dataGridViewTextBoxColumnNameHide.MinimumWidth = 181;
           this.dataGridViewTextBoxColumnNameHide.Name = "dataGridViewTextBoxColumnNameHide";
           this.dataGridViewTextBoxColumnNameHide.ReadOnly = true;
           this.dataGridViewTextBoxColumnNameHide.Width = 181;
           // 
           // dataGridViewVisible
           // 
           this.dataGridViewVisible.AllowUserToAddRows = false;
           this.dataGridViewVisible.AllowUserToDeleteRows = false;
           this.dataGridViewVisible.AllowUserToResizeColumns = false;
           this.dataGridViewVisible.AllowUserToResizeRows = false;
           this.dataGridViewVisible.AutoGenerateColumns = false;
           this.dataGridViewVisible.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
           this.dataGridViewVisible.ColumnHeadersVisible = false;
           this.dataGridViewVisible.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iconNonStaticDataGridViewImageColumn,
            this.dataGridViewTextBoxColumnNameShow});
           this.dataGridViewVisible.DataSource = bindingSource1;
           this.dataGridViewVisible.Location = new System.Drawing.Point(7, 22);
           this.dataGridViewVisible.MultiSelect = false;
           this.dataGridViewVisible.Name = "dataGridViewVisible";
           this.dataGridViewVisible.ReadOnly = true;
           this.dataGridViewVisible.RowHeadersVisible = false;
           this.dataGridViewVisible.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
           this.dataGridViewVisible.Size = new System.Drawing.Size(224, 278);
           this.dataGridViewVisible.TabIndex = 22;
           this.dataGridViewVisible.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewEnabled_CellDoubleClick);
           // 
           // iconNonStaticDataGridViewImageColumn
           // 
           this.iconNonStaticDataGridViewImageColumn.DataPropertyName = "IconNonStatic";
           this.iconNonStaticDataGridViewImageColumn.HeaderText = "IconNonStatic";
           this.iconNonStaticDataGridViewImageColumn.Name = "iconNonStaticDataGridViewImageColumn";
           this.iconNonStaticDataGridViewImageColumn.ReadOnly = true;
           this.iconNonStaticDataGridViewImageColumn.Width = 40;
           // 
           // dataGridViewTextBoxColumnNameShow
           // 
           this.dataGridViewTextBoxColumnNameShow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
           this.dataGridViewTextBoxColumnNameShow.DataPropertyName = "TypeName";
           this.dataGridViewTextBoxColumnNameShow.HeaderText = "TypeName";
           this.dataGridViewTextBoxColumnNameShow.MinimumWidth = 181;
           this.dataGridViewTextBoxColumnNameShow.Name = "dataGridViewTextBoxColumnNameShow";
           this.dataGridViewTextBoxColumnNameShow.ReadOnly = true;
           this.dataGridViewTextBoxColumnNameShow.Width = 181;
           // 
           // buttonHideAll
           // 
           this.buttonHideAll.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
           this.buttonHideAll.FlatAppearance.BorderSize = 0;
           this.buttonHideAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           this.buttonHideAll.ForeColor = System.Drawing.Color.White;
           this.buttonHideAll.Location = new System.Drawing.Point(237, 23);
           this.buttonHideAll.Name = "buttonHideAll";
           this.buttonHideAll.Size = new System.Drawing.Size(35, 25);
           this.buttonHideAll.TabIndex = 21;
           this.buttonHideAll.Text = ">>";
           this.toolTip.SetToolTip(this.buttonHideAll, "Alle Ausblenden");
           this.buttonHideAll.UseVisualStyleBackColor = false;
           this.buttonHideAll.Click += new System.EventHandler(this.buttonHideAll_Click);
           // 
           // label2
           // 
           this.label2.AutoSize = true;
           this.label2.Location = new System.Drawing.Point(275, 4);
           this.label2.Name = "label2";
           this.label2.Size = new System.Drawing.Size(75, 15);
           this.label2.TabIndex = 2;
           this.label2.Text = "Ausblenden:";
           // 
           // label1
           // 
           this.label1.AutoSize = true;
           this.label1.Location = new System.Drawing.Point(4, 3);
           this.label1.Name = "label1";
           this.label1.Size = new System.Drawing.Size(61, 15);
           this.label1.TabIndex = 0;
           this.label1.Text = "Anzeigen:";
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
           this.buttonCancel.TabIndex = 20;
           this.buttonCancel.Text = "&Abbrechen";
           this.buttonCancel.UseVisualStyleBackColor = false;
           // 
           // buttonSave
           // 
           this.buttonSave.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
           this.buttonSave.FlatAppearance.BorderSize = 0;
           this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           this.buttonSave.ForeColor = System.Drawing.Color.White;
           this.buttonSave.Location = new System.Drawing.Point(318, 350);
           this.buttonSave.Name = "buttonSave";
           this.buttonSave.Size = new System.Drawing.Size(100, 25);
           this.buttonSave.TabIndex = 19;
           this.buttonSave.Text = "&Übernehmen";
           this.buttonSave.UseVisualStyleBackColor = false;
           this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
           // 
           // dataGridViewImageColumn2
           // 
           this.dataGridViewImageColumn2.DataPropertyName = "IconNonStatic";
           this.dataGridViewImageColumn2.HeaderText = "IconNonStatic";
           this.dataGridViewImageColumn2.Name = "dataGridViewImageColumn2";
           this.dataGridViewImageColumn2.Width = 40;
           // 
           // ChangeFilterDialog
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.ClientSize = new System.Drawing.Size(537, 385);
           this.Controls.Add(this.borderColorPanel1);
           this.Controls.Add(this.buttonCancel);
           this.Controls.Add(this.buttonSave);
           this.Name = "ChangeFilterDialog";
           this.Text = "Änderungen filtern";
           this.Controls.SetChildIndex(this.buttonSave, 0);
           this.Controls.SetChildIndex(this.buttonCancel, 0);
           this.Controls.SetChildIndex(this.borderColorPanel1, 0);
           ((System.ComponentModel.ISupportInitialize)(bindingSource1)).EndInit();
           this.borderColorPanel1.ResumeLayout(false);
           this.borderColorPanel1.PerformLayout();
           ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHidden)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVisible)).EndInit();
           this.ResumeLayout(false);

       }

       #region Members

       private System.ComponentModel.IContainer components;
       private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
       private System.Windows.Forms.Label label2;
       private System.Windows.Forms.Label label1;
       private System.Windows.Forms.Button buttonCancel;
       private System.Windows.Forms.Button buttonSave;

       /// <summary>
       /// Each Change object created in the constructor sits in exactly one of these two lists at a
       /// time. Every move removes it from one list and adds it to the other.
       /// </summary>
       private readonly ChangesBindingList m_ListVisible = new ChangesBindingList();
       private readonly ChangesBindingList m_ListHidden = new ChangesBindingList();
       private System.Windows.Forms.DataGridView dataGridViewVisible;
       private System.Windows.Forms.Button buttonHideAll;
       private System.Windows.Forms.Button buttonHide;
       private System.Windows.Forms.DataGridView dataGridViewHidden;
       private System.Windows.Forms.Button buttonShowAll;
       private System.Windows.Forms.Button buttonShow;
       private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn2;
       private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
       private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNameHide;
       private System.Windows.Forms.DataGridViewImageColumn iconNonStaticDataGridViewImageColumn;
       private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNameShow;

       #endregion
   }
}
