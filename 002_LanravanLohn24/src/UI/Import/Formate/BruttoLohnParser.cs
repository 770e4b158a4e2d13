/*
 * Turns one split row of an Excel wage import into a BulkEditEntry for the current payroll year
 * and month, keyed by personnel number and wage type number. ParseLine returns false only when the
 * row cannot be split. Rows without a positive personnel or wage type number return true but leave
 * the entry unfilled. Known employees and wage types are linked to the entry, and unknown ones
 * keep the raw numbers from the row.
 */
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Import.Formate
{
    public class BruttoLohnParser : StundenParser
    {
        public BruttoLohnParser()
        {
            // One leading line is skipped and the header sits at row 1. The column lookups below
            // pass header text together with a column position.
            Name = "Musterbau";
            FileExtension = "Excel-Datei |*" + ".xlsx";
            SkipFirstXLines = 1;
            HeaderStart = 1;
            SetEmployeeMapping = true;
        }

        public override bool ReadFile(string strFilename)
        {
            return base.ReadFile(strFilename);
        }

        protected override bool ParseLine(string strLine, BulkEditEntry bulkEditEntry)
        {
            StringCollection values = new StringCollection();
            if (!SplitLine(strLine, Seperator, TextMarker, values))
            {
                MessageBoxEx.Show(Resources.IDS_SPLIT_LINE_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
                return false;
            }

            int intPersNr = -1;
            // TryParse leaves 0 for text like "abc", so such rows fail the > 0 test and are
            // skipped.
            Int32.TryParse(GetString(values, GetColumnIndex("Fremdlohn-Nr.", 4)), out intPersNr);
            if (intPersNr > 0)
            {
                int intWageTypeID = -1;
                Int32.TryParse(GetString(values, GetColumnIndex("Lohnart-Nr.", 6)), out intWageTypeID);
                if (intWageTypeID > 0)
                {
                    WageType wageType = Lohn24.Instance.GetWageType(intWageTypeID);
                    // Every employee's SalaryNumber must parse as an int, or Int32.Parse throws.
                    // If several employees match, the first one is used.
                    Employee employee = Lohn24.Instance.Employees.Where(emp => Int32.Parse(emp.SalaryNumber) == intPersNr).FirstOrDefault();
                    bulkEditEntry.Year = Lohn24.Instance.CurrentYear;
                    bulkEditEntry.Month = Lohn24.Instance.CurrentMonth;
                    bulkEditEntry.Creator = Lohn24.Instance.CurrentUser.Name;
                    bulkEditEntry.CreatorLogin = Lohn24.Instance.CurrentUser.Login;
                    bulkEditEntry.CreatorPersonID = Lohn24.Instance.CurrentUser.PersonID;
                    bulkEditEntry.CreationDate = DateTime.Now;
                    if (employee != null)
                    {
                        bulkEditEntry.Employee = employee;
                    }
                    else
                    {
                        // Without a matching employee, only the raw personnel number is stored.
                        bulkEditEntry.EmployeeID = intPersNr;
                    }
                    if (wageType != null)
                    {
                        bulkEditEntry.WageType = wageType.Number;
                        bulkEditEntry.Description = wageType.Description;
                    }
                    else
                    {
                        bulkEditEntry.WageType = intWageTypeID;
                        // The description then comes from the row itself, looked up with header
                        // "Lohnart-Nr." and index 7 rather than 6.
                        bulkEditEntry.Description = GetString(values, GetColumnIndex("Lohnart-Nr.", 7));
                    }
                    // The row carries no date of its own, so every entry is booked on day 1 of the
                    // current month.
                    bulkEditEntry.Date = new DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1);
                    // Hours, price and percentage are converted through GetBetrag, and the unit is
                    // always hours.
                    bulkEditEntry.Count = GetBetrag(GetString(values, GetColumnIndex("Stunden", 9)));
                    bulkEditEntry.Unit = "Std";
                    bulkEditEntry.AmountPerUnit = GetBetrag(GetString(values, GetColumnIndex("Preis", 8)));
                    bulkEditEntry.AdditionPercentage = GetBetrag(GetString(values, GetColumnIndex("Prozent", 10)));
                }
            }
            return true;
        }

    }
}
