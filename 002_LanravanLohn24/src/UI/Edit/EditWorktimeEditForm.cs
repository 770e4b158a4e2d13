namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Shows the employee's working times per weekday; they are kept in the Extras section, so
	/// nothing is saved here.
	/// </summary>
	public class EditWorktimeEditForm : EditDataEditForm
	{
		public EditWorktimeEditForm(Employee employee)
			: base(employee)
		{
			foreach (WorkingHours wh in employee.WorkingHoursList)
			{
				string time = wh.StartTime.ToString("HH:mm") + " - " + wh.EndTime.ToString("HH:mm");
				if (wh.HasPause)
				{
					time += " (Pause " + wh.PauseStartTime.Value.ToString("HH:mm") + " - " + wh.PauseEndTime.Value.ToString("HH:mm") + ")";
				}
				AddText(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(wh.Weekday), time);
			}
		}

		protected override bool CanSave
		{
			get { return false; }
		}
	}
}
