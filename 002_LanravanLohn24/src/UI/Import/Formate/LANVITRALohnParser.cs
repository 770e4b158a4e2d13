/*
 * Maps one row of a LANVITRA Excel export into a BulkEditEntry: personnel number, date, wage type
 * with supplement text, hours, rate, surcharge, cost centre and cost unit. Unlike
 * BruttoLohnParser, each row brings its own date, and the supplement column is always appended to
 * the description. Rows without a positive personnel or wage type number return true with the
 * entry left unfilled. Only a split failure returns false.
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
    public class LANVITRALohnParser : StundenParser
    {
        public LANVITRALohnParser()
        {
            Name = "LANVITRA Lohn";
            FileExtension = "Excel-Datei |*" + ".xlsx";
            // No lines are skipped at either end, and the header is the first row.
            SkipFirstXLines = 0;
            SkipLastXLines = 0;
            HeaderStart = 0;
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
            // Text that does not parse leaves 0, so the row is skipped.
            Int32.TryParse(GetString(values, GetColumnIndex("Personalnummer", 0)), out intPersNr);
            if (intPersNr > 0)
            {
                int intWageTypeID = -1;
                Int32.TryParse(GetString(values, GetColumnIndex("Lohnartnummer", 2)), out intWageTypeID);
                if (intWageTypeID > 0)
                {
                    WageType wageType = Lohn24.Instance.GetWageType(intWageTypeID);
                    // Every SalaryNumber must parse as an int, or Int32.Parse throws. If several
                    // employees match, the first one is used.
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
                        bulkEditEntry.EmployeeID = intPersNr;
                    }
                    if (wageType != null)
                    {
                        bulkEditEntry.WageType = wageType.Number;
                        bulkEditEntry.Description = wageType.Description;
                    }
                    else
                    {
                        // With an unknown wage type no description is set here, so the next line
                        // appends to whatever Description already held.
                        bulkEditEntry.WageType = intWageTypeID;
                    }
                    // A space and the supplement are always appended, so an empty supplement
                    // leaves a trailing space.
                    bulkEditEntry.Description += " " + GetString(values, GetColumnIndex("Lohnartergänzung", 3));
                    try
                    {
                        // If GetDate throws or returns null, the catch below runs, because Value
                        // on a null result throws as well.
                        DateTime? dinson = GetDate(values, GetColumnIndex("Datum", 1));
                        bulkEditEntry.Date = dinson.Value;
                    }
                    catch
                    {
                        // The fallback reads the cell as a day count: it starts at 1899-12-31 and
                        // adds count - 1 days. A count of 1 stays on 1899-12-31, and a count of 3
                        // lands two days later. If GetInt also yields null, the cast throws out of
                        // ParseLine.
                        int? system = GetInt(values, GetColumnIndex("Datum", 1));
                        bulkEditEntry.Date = new DateTime(1899, 12, 31);
                        bulkEditEntry.Date = bulkEditEntry.Date.AddDays((int)(system - 1));

                    }
                    
                    bulkEditEntry.Count = GetBetrag(GetString(values, GetColumnIndex("Stunden", 5)));
                    bulkEditEntry.Unit = "Std";
                    bulkEditEntry.AmountPerUnit = GetBetrag(GetString(values, GetColumnIndex("Stundensatz", 4)));
                    bulkEditEntry.AdditionPercentage = GetBetrag(GetString(values, GetColumnIndex("Zuschlag", 6)));
                    // Cost centre and cost unit are resolved from the KST and KT columns, and the
                    // int? from GetInt is passed to the lookup unchanged.
                    bulkEditEntry.KS = Lohn24.Instance.GetKostenstelle(GetInt(values, GetColumnIndex("KST", 7)));
                    bulkEditEntry.KT = Lohn24.Instance.GetKostentraeger(GetInt(values, GetColumnIndex("KT", 8)));
                }
            }
            return true;
        }

    }
}
