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

		private readonly DataGridView dataGridViewChildren;
		private string m_Shown;

		public EditChildrenInfoForm(Employee employee)
			: base(employee)
		{
			AddLine("Anzahl Kinder laut Lohnabrechnung: " + employee.Children);

			// The grid holds the children as rows of its own: Mono's DataGridView ends the program
			// when a row is typed into the new row of a grid bound to a list.
			dataGridViewChildren = AddField("Kinder", new DataGridView());
			dataGridViewChildren.Height = 250;
			dataGridViewChildren.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewChildren.Columns.Add("Name", "Name");
			dataGridViewChildren.Columns.Add("Vorname", "Vorname");
			dataGridViewChildren.Columns.Add("GebDatum", "Geburtsdatum");
			dataGridViewChildren.Columns.Add("StID", "Steuer-ID");
			dataGridViewChildren.Columns.Add("Nachweis", "Nachweis");

			LinkedList<Change> pending = employee.GetCurrentChanges(ChangeType.ChildrenInfoChange);
			if (pending.Count > 0)
			{
				foreach (ChildrenInfoChangeJson child in ((ChildrenInfoChange)pending.Last.Value).m_List)
				{
					dataGridViewChildren.Rows.Add(child.Name, child.Vorname, child.GebDatum, child.StID, child.Nachweis);
				}
			}
			m_Shown = GridText(dataGridViewChildren);
			OfferNewRow();
			// Mono raises no UserDeletedRow for a row deleted with the Delete key, only RowsRemoved.
			dataGridViewChildren.RowsRemoved += (s, e) => RowsChanged();
			dataGridViewChildren.UserAddedRow += (s, e) => RowsChanged();
		}

		private void RowsChanged()
		{
			// Mono is still adding or removing the row here: the new row follows once it is done.
			if (!Disposing)
			{
				BeginInvoke((MethodInvoker)OfferNewRow);
			}
		}

		private void OfferNewRow()
		{
			int count = dataGridViewChildren.Rows.Count - (dataGridViewChildren.AllowUserToAddRows ? 1 : 0);
			dataGridViewChildren.AllowUserToAddRows = count < MaxChildren;
		}

		protected override bool Modified
		{
			get { return GridText(dataGridViewChildren) != m_Shown; }
		}

		protected override Change CreateChange()
		{
			dataGridViewChildren.EndEdit();
			ChildrenInfoChange change = new ChildrenInfoChange();
			foreach (DataGridViewRow row in dataGridViewChildren.Rows)
			{
				if (!row.IsNewRow && change.m_List.Count < MaxChildren)
				{
					change.m_List.Add(new ChildrenInfoChangeJson { Name = (string)row.Cells[0].Value, Vorname = (string)row.Cells[1].Value,
						GebDatum = (string)row.Cells[2].Value, StID = (string)row.Cells[3].Value, Nachweis = (string)row.Cells[4].Value });
				}
			}
			return change;
		}

		protected override void ResetFields()
		{
			m_Shown = GridText(dataGridViewChildren);
		}
	}
}
