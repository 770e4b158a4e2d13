/*
 * Records a change that removes vacation days for an employee, using the same inherited date,
 * day-part, day-count and employee members as the add change. ChangedValuesText produces the
 * German "entfernt" summary. ToString wraps that summary and the status string in the shared
 * vacation template, and CurrentUserHasRight gates on the current user's vacation right for the
 * employee.
 */
using System;

namespace Lanravan.Lohn24.Changes
{
  public class VacationRemoveChange : VacationChange 
  {
    public override ChangeType Type => ChangeType.VacationRemoveChange;

    /// <summary>
    /// Pairs with VacationAddChange as its opposite type.
    /// </summary>
    public override System.Type Counterpart => typeof (VacationAddChange);

    public override System.Drawing.Bitmap IconNonStatic => VacationRemoveChange.Icon;

    public static System.Drawing.Bitmap Icon => Lanravan.Lohn24.Properties.Resources.CalendarMinus;

    /// <summary>
    /// Cannot be deleted by hand, and DeletedManuallyDescription gives the reason text.
    /// </summary>
    public override bool CanBeDeletedManually => false;

    public override string DeletedManuallyDescription
    {
      get => Lanravan.Lohn24.Properties.Resources.IDS_CANT_DELETE_ATTENDANCE_CHANGES;
    }

    public VacationRemoveChange()
    {
    }

    public VacationRemoveChange(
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
        // Equal start and end days give the singular phrasing. Otherwise the text reads "<total>
        // (<Days>) Tage Urlaub entfernt: <start> bis <end>".
        if (this.StartDay == this.EndDay)
        {
          if (this.GetTotalDays() != "1")
            ChangedValuesText = ChangedValuesText + this.GetTotalDays() + " ";
          // The "0.##" format drops trailing zeros, so Days 2.50 prints as 2.5 with the culture's
          // decimal separator.
          ChangedValuesText = ChangedValuesText + "Einen (" + this.Days.ToString("0.##") + ") Urlaubstag entfernt: " + this.StartDay.ToString("dd.MM.yyyy") + (this.StartDayPart > 0M ? " (1/2)" : "") + "\r\n";
        }
        else
        {
          string str = ChangedValuesText + this.GetTotalDays() + " (" + this.Days.ToString("0.##") + ") Tage Urlaub entfernt: " + this.StartDay.ToString("dd.MM.yyyy") + (this.StartDayPart > 0M ? " (1/2)" : "") + " bis " + this.EndDay.ToString("dd.MM.yyyy");
          // Half-day markers follow different tests: the start is half when StartDayPart > 0, and
          // the end is half when EndDayPart < 1.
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
      // A missing Employee yields an empty name in the formatted description.
      if (Util.Assert(this.Employee != null) || this.Employee == null)
        return string.Format(Lanravan.Lohn24.Properties.Resources.IDS_VACATION_CHANGE_DESCRIPTION, (object) "", (object) str);
      return string.Format(Lanravan.Lohn24.Properties.Resources.IDS_VACATION_CHANGE_DESCRIPTION, (object) this.Employee.Name, (object) str);
    }

    public override bool CurrentUserHasRight()
    {
      int? employeeId = this.EmployeeID;
      // A change with no EmployeeID always reports no right.
      if (Util.Assert(employeeId.HasValue) || !employeeId.HasValue)
        return false;
      return Lohn24.Instance.CurrentUser.HasRightVacation(employeeId.Value);
    }
  }
}
