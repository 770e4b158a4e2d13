using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Base of the forms EmployeeDataContainerForm hosts for one section of an employee's master
	/// data. A form adds its fields (label and control, filled with the employee's current values)
	/// and builds the change from the fields the user altered; Save registers it with documents.
	/// A form that returns no change from CreateChange only shows its data.
	/// </summary>
	public class EditDataEditForm : AddDocumentContentForm
	{
		protected readonly Employee m_Employee;
		private EditMainForm parentPanelForm;

		private TableLayoutPanel tableFields;
		private Button buttonScan;
		private Button buttonImport;
		private Button buttonSave;
		private Label labelDocumentsIcon;
		private OpenFileDialog openFileDialog;

		public event EventHandler ChangeSaved;

		public EditDataEditForm()
			: this(null)
		{
		}

		public EditDataEditForm(Employee employee)
		{
			m_Employee = employee;
			InitializeComponent();
			buttonScan.Visible = buttonImport.Visible = buttonSave.Visible = CanSave;
			base.DocumentCountChanged += EditDataEditForm_DocumentCountChanged;
		}

		#region SolvoNia switches

		/// <summary>
		/// True: saving is done from the Edit section's SolvoNia instead of the form's button.
		/// </summary>
		public bool DisableSaveForSolvoNia
		{
			set
			{
				buttonSave.Visible = !value && CanSave;
				if (value && ParentPanelForm != null)
				{
					parentPanelForm.SaveChangeSolvoNia += buttonSave_Click;
					ContentForm.ignoreSolvoNiaReset = true;
				}
			}
		}

		/// <summary>
		/// True: scan, import and the document view are reached from the Edit section's SolvoNia.
		/// </summary>
		public bool DisableScanForSolvoNia
		{
			set
			{
				buttonScan.Visible = !value && CanSave;
				buttonImport.Visible = !value && CanSave;
				if (value && ParentPanelForm != null)
				{
					parentPanelForm.ScanChangeSolvoNia += buttonScan_Click;
					parentPanelForm.ImportChangeSolvoNia += buttonImport_Click;
					parentPanelForm.ShowChangeSolvoNia += labelDocumentsIcon_Click;
				}
			}
		}

		private EditMainForm ParentPanelForm
		{
			get
			{
				if (parentPanelForm == null)
				{
					Control c = this.Parent;
					while (c != null && !(c is EditMainForm))
					{
						c = c.Parent;
					}
					parentPanelForm = (EditMainForm)c;
				}
				return parentPanelForm;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// False for a form that only shows data: its buttons stay hidden.
		/// </summary>
		protected virtual bool CanSave
		{
			get { return true; }
		}

		protected EnterToTabTextBox AddText(string label, string value)
		{
			EnterToTabTextBox box = new EnterToTabTextBox();
			box.EnterIsTab = true;
			box.Text = value ?? "";
			return AddField(label, box);
		}

		protected UnitTextBox AddNumber(string label, decimal? value)
		{
			UnitTextBox box = new UnitTextBox();
			box.EnterIsTab = true;
			box.Value = value;
			return AddField(label, box);
		}

		protected DateTextBox AddDate(string label, DateTime? value)
		{
			DateTextBox box = new DateTextBox();
			box.EnterIsTab = true;
			box.Value = value;
			return AddField(label, box);
		}

		protected EnterToTabComboBox AddChoice(string label, object value, System.Collections.IEnumerable items)
		{
			EnterToTabComboBox box = new EnterToTabComboBox();
			box.EnterIsTab = true;
			box.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (object item in items)
			{
				box.Items.Add(item);
			}
			box.SelectedItem = value;
			return AddField(label, box);
		}

		protected CheckBox AddCheck(string label, bool value)
		{
			CheckBox box = new CheckBox();
			box.Checked = value;
			box.Tag = value;
			return AddField(label, box);
		}

		/// <summary>
		/// Adds a line of text over both columns, e.g. a heading or a shown value.
		/// </summary>
		protected Label AddLine(string text)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Text = text;
			label.Margin = new Padding(3, 8, 3, 2);
			tableFields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableFields.Controls.Add(label, 0, tableFields.RowCount);
			tableFields.SetColumnSpan(label, 2);
			tableFields.RowCount++;
			return label;
		}

		protected T AddField<T>(string label, T control) where T : Control
		{
			Label text = new Label();
			text.AutoSize = true;
			text.Anchor = AnchorStyles.Left;
			text.Text = label;
			control.Dock = DockStyle.Fill;
			control.Enabled = CanSave;
			// Text fields remember their shown text; a check box its state (AddCheck). Other
			// controls, such as lists, are not compared.
			if (control is TextBoxBase || control is ComboBox)
			{
				control.Tag = control.Text;
			}
			tableFields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableFields.Controls.Add(text, 0, tableFields.RowCount);
			tableFields.Controls.Add(control, 1, tableFields.RowCount);
			tableFields.RowCount++;
			return control;
		}

		protected static bool IsChanged(Control control)
		{
			if (control is CheckBox)
			{
				return ((CheckBox)control).Checked != (bool)control.Tag;
			}
			return control.Text != (string)control.Tag;
		}

		/// <summary>
		/// The values of a grid's rows as one text, to compare with the text it was shown with
		/// (Mono raises a grid's row events also for its new row, and none for a deleted row).
		/// </summary>
		protected static string GridText(DataGridView grid)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (!row.IsNewRow)
				{
					foreach (DataGridViewCell cell in row.Cells)
					{
						text.Append(cell.Value).Append('\t');
					}
					text.Append('\n');
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// The new text of a field the user altered; null for an unaltered field ("not changed").
		/// </summary>
		protected static string NewText(Control control)
		{
			return IsChanged(control) ? control.Text : null;
		}

		protected static decimal? NewNumber(UnitTextBox box)
		{
			return IsChanged(box) ? box.Value : null;
		}

		protected static DateTime? NewDate(DateTextBox box)
		{
			return IsChanged(box) ? box.Value : null;
		}

		protected static bool? NewCheck(CheckBox box)
		{
			return IsChanged(box) ? (bool?)box.Checked : null;
		}

		/// <summary>
		/// True when a field differs from the value it was shown with.
		/// </summary>
		protected virtual bool Modified
		{
			get
			{
				foreach (Control c in tableFields.Controls)
				{
					if (c.Tag != null && IsChanged(c))
					{
						return true;
					}
				}
				return false;
			}
		}

		protected virtual void ResetFields()
		{
			foreach (Control c in tableFields.Controls)
			{
				if (c is CheckBox)
				{
					c.Tag = ((CheckBox)c).Checked;
				}
				else if (c.Tag is string)
				{
					c.Tag = c.Text;
				}
			}
		}

		#endregion

		#region Save

		/// <summary>
		/// The change holding the altered fields (unaltered ones left null), or null when the form
		/// saves nothing.
		/// </summary>
		protected virtual Change CreateChange()
		{
			return null;
		}

		/// <summary>
		/// The changes to save; one by default, the one of CreateChange.
		/// </summary>
		protected virtual IEnumerable<Change> CreateChanges()
		{
			Change change = CreateChange();
			if (change != null)
			{
				yield return change;
			}
		}

		/// <summary>
		/// Checks the input before it is saved; false keeps the form open as it is.
		/// </summary>
		protected virtual bool CheckInput()
		{
			return true;
		}

		protected bool Save()
		{
			if (!CanSave || !Lohn24.Instance.SavingChangeAllowed())
			{
				return false;
			}

			if (!Modified)
			{
				return true;
			}

			if (!CheckInput())
			{
				return false;
			}

			bool first = true;
			foreach (Change change in new List<Change>(CreateChanges()))
			{
				if (m_Employee != null && change.EmployeeID == null)
				{
					change.EmployeeID = m_Employee.ID;
				}
				// The documents go with the first change saved.
				if (first)
				{
					SaveDocumentsToChangeAndReset(change);
					first = false;
				}
				Lohn24.Instance.AddChange(change);
			}
			ResetFields();

			if (ChangeSaved != null)
			{
				ChangeSaved(this, System.EventArgs.Empty);
			}
			return true;
		}

		public override bool CanClose()
		{
			if (CanSave && (Modified || m_DocumentChangesMade))
			{
				DialogResult result = MessageBoxEx.Show(null, Resources.IDS_SAVE_CHANGES_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel)
				{
					return false;
				}
				if (result == DialogResult.Yes)
				{
					return Save();
				}
			}

			ResetDocuments();
			return true;
		}

		public override void KeyDownParent(object sender, KeyEventArgs e)
		{
			base.KeyDownParent(sender, e);

			if (e.KeyCode == Keys.F7)
			{
				buttonImport.PerformClick();
			}
			else if (e.KeyCode == Keys.F8)
			{
				buttonScan.PerformClick();
			}
			else if (e.KeyCode == Keys.F9)
			{
				buttonSave.PerformClick();
			}
		}

		#endregion

		#region Events

		private void EditDataEditForm_DocumentCountChanged(object sender, EventArgs<int> e)
		{
			labelDocumentsIcon.Visible = e.Value > 0;
			labelDocumentsIcon.Text = e.Value > 0 ? e.Value.ToString() : "";
		}

		private void buttonScan_Click(object sender, System.EventArgs e)
		{
			base.ScanFiles();
		}

		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			base.ImportFiles(openFileDialog.FileNames);
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			this.Save();
		}

		private void labelDocumentsIcon_Click(object sender, System.EventArgs e)
		{
			base.ShowDocuments();
		}

		private void EditDataEditForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (parentPanelForm != null)
			{
				parentPanelForm.SaveChangeSolvoNia -= buttonSave_Click;
				parentPanelForm.ScanChangeSolvoNia -= buttonScan_Click;
				parentPanelForm.ImportChangeSolvoNia -= buttonImport_Click;
				parentPanelForm.ShowChangeSolvoNia -= labelDocumentsIcon_Click;
			}
		}

		#endregion

		private static Button NewButton(string text, string toolTip, ToolTip tip, EventHandler click)
		{
			Button button = new Button();
			button.BackColor = Color.FromArgb(127, 146, 160);
			button.FlatAppearance.BorderSize = 0;
			button.FlatStyle = FlatStyle.Flat;
			button.ForeColor = Color.White;
			button.Size = new Size(110, 25);
			button.Text = text;
			button.UseVisualStyleBackColor = false;
			tip.SetToolTip(button, toolTip);
			button.Click += click;
			return button;
		}

		private void InitializeComponent()
		{
			TableLayoutPanel tableForm = new TableLayoutPanel();
			// The fields scroll above the buttons when they are more than the page holds.
			Panel panelFields = new Panel() { Dock = DockStyle.Fill, AutoScroll = true, Margin = new Padding(0) };
			FlowLayoutPanel panelButtons = new FlowLayoutPanel();
			this.tableFields = new TableLayoutPanel();
			this.buttonScan = NewButton("Scannen", "Dokument scannen [F8]", toolTip, buttonScan_Click);
			this.buttonImport = NewButton("Importieren", "Dokument importieren [F7]", toolTip, buttonImport_Click);
			this.buttonSave = NewButton("Speichern", "Änderungen übernehmen [F9]", toolTip, buttonSave_Click);
			this.labelDocumentsIcon = new Label();
			this.openFileDialog = new OpenFileDialog();
			tableForm.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableFields
			// 
			this.tableFields.AutoSize = true;
			this.tableFields.ColumnCount = 2;
			this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
			this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableFields.Dock = DockStyle.Top;
			this.tableFields.Name = "tableFields";
			this.tableFields.RowCount = 0;
			// 
			// labelDocumentsIcon
			// 
			this.labelDocumentsIcon.Cursor = Cursors.Hand;
			this.labelDocumentsIcon.Image = Resources.DocumentList;
			this.labelDocumentsIcon.Size = new Size(38, 25);
			this.labelDocumentsIcon.TextAlign = ContentAlignment.MiddleCenter;
			this.labelDocumentsIcon.Visible = false;
			this.labelDocumentsIcon.Click += labelDocumentsIcon_Click;
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = "*.*";
			this.openFileDialog.Multiselect = true;
			// 
			// panelButtons
			// 
			panelButtons.Dock = DockStyle.Fill;
			panelButtons.AutoSize = true;
			panelButtons.Controls.Add(this.buttonScan);
			panelButtons.Controls.Add(this.buttonImport);
			panelButtons.Controls.Add(this.labelDocumentsIcon);
			panelButtons.Controls.Add(this.buttonSave);
			// 
			// tableForm
			// 
			tableForm.BackColor = Color.White;
			tableForm.ColumnCount = 1;
			tableForm.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			panelFields.Controls.Add(this.tableFields);
			tableForm.Controls.Add(panelFields, 0, 0);
			tableForm.Controls.Add(panelButtons, 0, 1);
			tableForm.Dock = DockStyle.Fill;
			tableForm.RowCount = 2;
			tableForm.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableForm.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			// 
			// EditDataEditForm
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(575, 350);
			this.Controls.Add(tableForm);
			this.Name = "EditDataEditForm";
			this.FormClosed += EditDataEditForm_FormClosed;
			tableForm.ResumeLayout(false);
			tableForm.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
