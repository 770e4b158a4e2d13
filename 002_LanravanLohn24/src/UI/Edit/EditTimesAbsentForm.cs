/*
 * Edits the employee's list of absence conditions without touching the employee directly. The add
 * and remove buttons only update the list box and queue changes in m_Pending. Modified reports
 * whether anything is queued, CreateChanges hands the queued list to the base form, and
 * ResetFields empties it. An add and a remove of the same condition within one session cancel each
 * other, so the queue holds only the net edits.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The employee's conditions (times absent, such as parental leave) with their start dates.
	/// An added one is saved as a TimesAbsentAddChange, a removed one as a TimesAbsentRemoveChange.
	/// </summary>
	public class EditTimesAbsentForm : EditDataEditForm
	{
		private readonly ListBox listBoxConditions;
		private readonly EnterToTabComboBox comboBoxCondition;
		private readonly DateTextBox textBoxDate;
		/// <summary>
		/// Holds the pending add and remove changes in the order they were made; CreateChanges
		/// returns this same List instance.
		/// </summary>
		private readonly List<Change> m_Pending = new List<Change>();

		public EditTimesAbsentForm(Employee employee)
			: base(employee)
		{
			listBoxConditions = AddField("Fehlzeiten", new ListBox());
			listBoxConditions.Height = 100;
			if (employee.Conditions != null)
			{
				foreach (Employee.Condition condition in employee.Conditions)
				{
					listBoxConditions.Items.Add(condition);
				}
			}

			comboBoxCondition = AddChoice("Fehlzeit", null, Lohn24.Instance.GetConditions());
			textBoxDate = AddDate("Ab", null);
			comboBoxCondition.Tag = textBoxDate.Tag = null;

			FlowLayoutPanel buttons = AddField("", new FlowLayoutPanel());
			buttons.AutoSize = true;
			Button add = new Button() { Text = "Hinzufügen", AutoSize = true };
			add.Click += buttonAdd_Click;
			Button remove = new Button() { Text = "Entfernen", AutoSize = true };
			remove.Click += buttonRemove_Click;
			buttons.Controls.Add(add);
			buttons.Controls.Add(remove);
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if (comboBoxCondition.SelectedItem == null || textBoxDate.Value == null)
			{
				MessageBoxEx.Show(this, "Bitte wählen Sie eine Fehlzeit und geben Sie das Datum ein.", Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// The condition is built from the chosen name; if the name is unknown, the click ends
			// without a message and nothing is queued.
			Employee.Condition condition = Lohn24.Instance.GetCondition((string)comboBoxCondition.SelectedItem);
			if (condition == null)
			{
				return;
			}
			condition.Date = textBoxDate.Value.Value;

			TimesAbsentAddChange change = new TimesAbsentAddChange();
			change.Condition = condition;
			m_Pending.Add(change);
			listBoxConditions.Items.Add(condition);
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			Employee.Condition condition = listBoxConditions.SelectedItem as Employee.Condition;
			if (condition == null)
			{
				return;
			}

			// Matches by reference. A condition added and removed again in this session just drops
			// its pending add, so add then remove leaves m_Pending empty and Modified false. A
			// condition loaded from the employee gets a TimesAbsentRemoveChange instead.
			Change added = m_Pending.Find(c => c is TimesAbsentAddChange && ((TimesAbsentAddChange)c).Condition == condition);
			if (added != null)
			{
				m_Pending.Remove(added);
			}
			else
			{
				TimesAbsentRemoveChange change = new TimesAbsentRemoveChange();
				change.Condition = condition;
				m_Pending.Add(change);
			}
			listBoxConditions.Items.Remove(condition);
		}

		protected override bool Modified
		{
			get { return m_Pending.Count > 0; }
		}

		protected override IEnumerable<Change> CreateChanges()
		{
			return m_Pending;
		}

		protected override void ResetFields()
		{
			m_Pending.Clear();
		}
	}
}
