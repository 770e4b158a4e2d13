using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The employee's children (at most ten); the list is saved as a ChildrenInfoChange. It starts
	/// from the last pending one of the month.
	/// </summary>
	public class EditChildrenInfoForm : EditDataEditForm
	{
		private const int MaxChildren = 10;

		private readonly BindingList<ChildrenInfoChangeJson> m_Children = new BindingList<ChildrenInfoChangeJson>();
		private readonly DataGridView dataGridViewChildren;
		private bool m_Modified;

		public EditChildrenInfoForm(Employee employee)
			: base(employee)
		{
			AddLine("Anzahl Kinder laut Lohnabrechnung: " + employee.Children);

			LinkedList<Change> pending = employee.GetCurrentChanges(ChangeType.ChildrenInfoChange);
			if (pending.Count > 0)
			{
				foreach (ChildrenInfoChangeJson child in ((ChildrenInfoChange)pending.Last.Value).m_List)
				{
					m_Children.Add(child.CloneObject());
				}
			}
			m_Children.AllowNew = true;

			dataGridViewChildren = AddField("Kinder", new DataGridView());
			dataGridViewChildren.Height = 250;
			dataGridViewChildren.AutoGenerateColumns = false;
			dataGridViewChildren.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			AddColumn("Name", "Name");
			AddColumn("Vorname", "Vorname");
			AddColumn("GebDatum", "Geburtsdatum");
			AddColumn("StID", "Steuer-ID");
			AddColumn("Nachweis", "Nachweis");
			dataGridViewChildren.DataSource = m_Children;
			dataGridViewChildren.CellValueChanged += (s, e) => m_Modified = true;
			dataGridViewChildren.UserDeletedRow += (s, e) => m_Modified = true;
			dataGridViewChildren.UserAddedRow += dataGridViewChildren_UserAddedRow;
		}

		private void AddColumn(string property, string header)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.DataPropertyName = property;
			column.HeaderText = header;
			dataGridViewChildren.Columns.Add(column);
		}

		private void dataGridViewChildren_UserAddedRow(object sender, DataGridViewRowEventArgs e)
		{
			m_Modified = true;
			dataGridViewChildren.AllowUserToAddRows = m_Children.Count < MaxChildren;
		}

		protected override bool Modified
		{
			get { return m_Modified; }
		}

		protected override Change CreateChange()
		{
			dataGridViewChildren.EndEdit();
			ChildrenInfoChange change = new ChildrenInfoChange();
			foreach (ChildrenInfoChangeJson child in m_Children)
			{
				if (change.m_List.Count < MaxChildren)
				{
					change.m_List.Add(child);
				}
			}
			return change;
		}

		protected override void ResetFields()
		{
			m_Modified = false;
		}
	}
}
