using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Edit sub-page 4: a short note to the payroll office (for an employee or none) with its
	/// documents, beside the list of changes.
	/// </summary>
	public class EditShortNoteForm : ContentForm
	{
		private TableLayoutPanel tableLayout;
		private ShortNoteForm m_ShortNoteForm;

		public EditShortNoteForm()
		{
			InitializeComponent();

			m_ShortNoteForm = new ShortNoteForm(null, false);
			AddViewToTableLayout(tableLayout, m_ShortNoteForm, 0, 0, new Padding(10, 0, 10, 10));
			AddViewToTableLayout(tableLayout, EditEmployeeForm.NewChangesForm(), 1, 0, new Padding(0, 0, 10, 10));
		}

		public override void SetStartFocus()
		{
			m_ShortNoteForm.Focus();
		}

		private void InitializeComponent()
		{
			this.tableLayout = new TableLayoutPanel();
			this.SuspendLayout();
			// 
			// tableLayout
			// 
			this.tableLayout.ColumnCount = 2;
			this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
			this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
			this.tableLayout.Dock = DockStyle.Fill;
			this.tableLayout.Margin = new Padding(0);
			this.tableLayout.RowCount = 1;
			this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			// 
			// EditShortNoteForm
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1200, 700);
			this.Controls.Add(this.tableLayout);
			this.Name = "EditShortNoteForm";
			this.ResumeLayout(false);
		}
	}
}
