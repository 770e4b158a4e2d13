/*
 * Builds a placeholder salary change for one year and month that users cannot delete manually. Its
 * text puts the employee's name and the changed values plus change status into a resource
 * template.
 */
using Lanravan.Lohn24.Properties;
using System;
using System.Drawing;

namespace Lanravan.Lohn24.Changes
{
  public class SalaryDummy : SalaryChange
  {
    public override ChangeType Type { get { return ChangeType.PaymentDummy; } }

    public override Bitmap IconNonStatic { get { return Resources.EuroDeactivated; } }

    public override bool CanBeDeletedManually { get { return false; } }

    public SalaryDummy(int year, int month)
    {
      this.m_Year = year;
      this.m_Month = month;
    }

    public override string ToString()
    {
      string changeString = ChangedValuesText;
      // The status follows the changed values, so the template gets both together as one argument.
      changeString += GetChangeStatusString();

      var variant3 = Resources.IDS_PAYMENT_DUMMY_DESCRIPTION;
      return string.Format(variant3,this.Employee.Name, changeString);
    }
  }
}
