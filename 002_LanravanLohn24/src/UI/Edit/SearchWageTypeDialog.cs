/*
 * Lets the user pick one wage type from a filtered list. The constructor gathers the types
 * proposed for the employee first, then all others whose number is not already listed. FillList
 * refilters on every text change, and the OK button or a double-click returns the selected item.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Finds a wage type by number or by part of its description. With an employee, the wage
	/// types proposed for that employee are listed first.
	/// </summary>
	public class SearchWageTypeDialog : Dialog
	{
		private EnterToTabTextBox textBoxSearch;
		private ListBox listBoxWageTypes;
		private Button buttonOK;
		private Button buttonCancel;
		private readonly List<WageType> m_WageTypes = new List<WageType>();

		public SearchWageTypeDialog(string search, Employee employee)
		{
			InitializeComponent();

			if (employee != null)
			{
				m_WageTypes.AddRange(Lohn24.Instance.GetProposedWageTypes(employee));
			}
			foreach (WageType wageType in Lohn24.Instance.GetWageTypes())
			{
				if (!m_WageTypes.Exists(w => w.Number == wageType.Number))
				{
					m_WageTypes.Add(wageType);
				}
			}

			textBoxSearch.Text = search ?? "";
			FillList();
		}

		/// <summary>
		/// The chosen wage type; null when the dialog was cancelled.
		/// </summary>
		public WageType SelectedWageType { get; private set; }

		private void FillList()
		{
			string search = textBoxSearch.Text.Trim();
			listBoxWageTypes.BeginUpdate();
			listBoxWageTypes.Items.Clear();
			foreach (WageType wageType in m_WageTypes)
			{
				// An empty search shows every type. Otherwise a number matches by prefix, so "12"
				// finds 12, 120 and 1234, and a description matches by case-insensitive substring.
				if (search.Length == 0 || wageType.Number.ToString().StartsWith(search)
					|| (wageType.Description ?? "").IndexOf(search, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					listBoxWageTypes.Items.Add(wageType);
				}
			}
			if (listBoxWageTypes.Items.Count > 0)
			{
				listBoxWageTypes.SelectedIndex = 0;
			}
			listBoxWageTypes.EndUpdate();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			SelectedWageType = listBoxWageTypes.SelectedItem as WageType;
			// With no selection the dialog stays open and SelectedWageType stays null.
			if (SelectedWageType != null)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void InitializeComponent()
		{
			this.textBoxSearch = new EnterToTabTextBox();
			this.listBoxWageTypes = new ListBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Location = new Point(12, 12);
			this.textBoxSearch.Size = new Size(376, 23);
			this.textBoxSearch.TextChanged += (s, e) => FillList();
			// 
			// listBoxWageTypes
			// 
			this.listBoxWageTypes.Location = new Point(12, 42);
			this.listBoxWageTypes.Size = new Size(376, 260);
			this.listBoxWageTypes.Format += (s, e) => { WageType w = (WageType)e.ListItem; e.Value = w.Number + "  " + w.Description; };
			this.listBoxWageTypes.FormattingEnabled = true;
			this.listBoxWageTypes.DoubleClick += buttonOK_Click;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new Point(212, 312);
			this.buttonOK.Size = new Size(85, 25);
			this.buttonOK.Text = "Übernehmen";
			this.buttonOK.Click += buttonOK_Click;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(303, 312);
			this.buttonCancel.Size = new Size(85, 25);
			this.buttonCancel.Text = "Abbrechen";
			// 
			// SearchWageTypeDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(400, 349);
			this.Controls.Add(this.textBoxSearch);
			this.Controls.Add(this.listBoxWageTypes);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Name = "SearchWageTypeDialog";
			this.Text = "Lohnart suchen";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
