/*
 * Records a change that adds vacation days for an employee, reading the dates, day parts, day
 * count, employee and status text from inherited VacationChange members. ChangedValuesText turns
 * those values into a German summary line. ToString appends the status string and fills a resource
 * template with the employee name. CurrentUserHasRight checks the current user's vacation right
 * for the employee.
 */
using System;

namespace Lanravan.Lohn24.Changes
{
  public class VacationAddChange : VacationChange 
  {
    public override ChangeType Type => ChangeType.VacationAddChange;

    /// <summary>
    /// The opposite change type is VacationRemoveChange, which names this class in turn.
    /// </summary>
    public override System.Type Counterpart => typeof (VacationRemoveChange);

    public override System.Drawing.Bitmap IconNonStatic => VacationAddChange.Icon;

    public static System.Drawing.Bitmap Icon => Lanravan.Lohn24.Properties.Resources.CalendarPlus;

    /// <summary>
    /// Manual deletion is refused, and DeletedManuallyDescription supplies the message explaining
    /// why.
    /// </summary>
    public override bool CanBeDeletedManually => false;

    public override string DeletedManuallyDescription
    {
      get => Lanravan.Lohn24.Properties.Resources.IDS_CANT_DELETE_ATTENDANCE_CHANGES;
    }

    public VacationAddChange()
    {
    }

    public VacationAddChange(
      int id,
      int year,
      int month,
      int documentCount,
      string creator,
      string creatorLogin,
      int? creatorPersonID,
      DateTime creationDate)
      : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
    {
    }

    public override string ChangedValuesText
    {
      get
      {
        string ChangedValuesText = "";
        // A single-day change uses the singular wording, and a range uses plural wording with a
        // "bis" end date.
        if (this.StartDay == this.EndDay)
        {
          // The total is shown in front only when it is not exactly "1", so a plain one-day entry
          // reads just "Einen (…) Urlaubstag".
          if (this.GetTotalDays() != "1")
            ChangedValuesText = ChangedValuesText + this.GetTotalDays() + " ";
          ChangedValuesText = ChangedValuesText + "Einen (" + this.Days.ToString("0.##") + ") Urlaubstag hinzugefügt: " + this.StartDay.ToString("dd.MM.yyyy") + (this.StartDayPart > 0M ? " (1/2)" : "") + "\r\n";
        }
        else
        {
          string str = ChangedValuesText + this.GetTotalDays() + " (" + this.Days.ToString("0.##") + ") Tage Urlaub hinzugefügt: " + this.StartDay.ToString("dd.MM.yyyy") + (this.StartDayPart > 0M ? " (1/2)" : "") + " bis " + this.EndDay.ToString("dd.MM.yyyy");
          // The start is marked half when StartDayPart is above zero, but the end is marked half
          // when EndDayPart is below one. For example, EndDayPart 0.5 appends " (1/2)" after the
          // end date.
          if (this.EndDayPart < Decimal.One)
            str += " (1/2)";
          ChangedValuesText = str + "\r\n";
        }
        return ChangedValuesText;
      }
    }

    public override string ToString()
    {
      string str = this.ChangedValuesText + this.GetChangeStatusString();
      // If Employee is null, the template gets an empty name instead of dereferencing it.
      if (Util.Assert(this.Employee != null) || this.Employee == null)
        return string.Format(Lanravan.Lohn24.Properties.Resources.IDS_VACATION_CHANGE_DESCRIPTION, (object) "", (object) str);
      return string.Format(Lanravan.Lohn24.Properties.Resources.IDS_VACATION_CHANGE_DESCRIPTION, (object) this.Employee.Name, (object) str);
    }

    public override bool CurrentUserHasRight()
    {
      int? employeeId = this.EmployeeID;
      // Without an EmployeeID there is no employee to check, so the right is denied.
      if (Util.Assert(employeeId.HasValue) || !employeeId.HasValue)
        return false;
      return Lohn24.Instance.CurrentUser.HasRightVacation(employeeId.Value);
    }
  }
}
