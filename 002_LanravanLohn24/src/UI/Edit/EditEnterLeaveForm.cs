/*
 * Edits an employee's entrance and leave dates in two date fields filled from the employee.
 * CheckInput refuses to go on while either field holds text that gives no date. CreateChange then
 * packs both fields, each taken through NewDate, into one EntranceLeaveChange.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Entrance and leave date; saved as an EntranceLeaveChange.
	/// </summary>
	public class EditEnterLeaveForm : EditDataEditForm
	{
		private readonly DateTextBox textBoxEntrance;
		private readonly DateTextBox textBoxLeave;

		public EditEnterLeaveForm(Employee employee)
			: base(employee)
		{
			textBoxEntrance = AddDate("Eintritt", employee.Entrance);
			textBoxLeave = AddDate("Austritt", employee.Leave);
		}

		protected override bool CheckInput()
		{
			// Text that is no date would be saved as "not changed".
			if ((textBoxEntrance.Text.Trim().Length > 0 && textBoxEntrance.Value == null)
				|| (textBoxLeave.Text.Trim().Length > 0 && textBoxLeave.Value == null))
			{
				MessageBoxEx.Show(this, "Bitte geben Sie ein gültiges Datum ein.", Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// Blank fields pass this check. Only non-blank text whose parsed Value is null is
				// rejected.
				return false;
			}
			return true;
		}

		protected override Change CreateChange()
		{
			EntranceLeaveChange change = new EntranceLeaveChange();
			change.Entrance = NewDate(textBoxEntrance);
			change.Leave = NewDate(textBoxLeave);
			return change;
		}
	}
}
