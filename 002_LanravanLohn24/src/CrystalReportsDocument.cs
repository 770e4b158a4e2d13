/*
 * Wraps a Crystal Reports document so that data sources and formula values also reach its
 * subreports, and so that export and printing are retried when the engine fails. SetTextFormula
 * turns plain text into a quoted formula literal and hands it to SetFormula. SetPosition converts
 * millimetre coordinates to twips. Both Export overloads and PrintToPrinter share one retry loop:
 * an InternalException allows up to ten retries, and a FormulaException allows only one. If that
 * first FormulaException reports the library load error for u2larchiv.dll,
 * Util.CheckAndCopyU2larchivDLL runs before the retry.
 */
using System.Data;
using CrystalDecisions.CrystalReports.Engine;

namespace Lanravan.Lohn24;

public class CrystalReportsDocument : ReportDocument
{
    /// <summary>
    /// Compared against FormulaException.ErrorID in all three retry loops, together with a message
    /// that names u2larchiv.dll.
    /// </summary>
    private const int DllLoadLibraryFailedErrorId = 6656;

    public override void SetDataSource(DataSet dataSet)
    {
        // Each subreport's failure is swallowed on its own, so one subreport that cannot take the
        // data set does not stop the others.
        base.SetDataSource(dataSet);
        foreach (ReportDocument subreport in Subreports)
            try
            {
                subreport.SetDataSource(dataSet);
            }
            catch
            {
            }
    }

    /// <summary>
    /// Main report only, so the result is false exactly when the formula cannot be set there.
    /// </summary>
    internal bool SetFormula(string formula, string value)
    {
        return SetFormula(formula, value, false);
    }

    internal bool SetFormula(string formula, string value, bool withSubreports)
    {
        // With withSubreports false, a missing or failing formula in the main report returns
        // false. With it true, the method goes on to the subreports and returns true even if no
        // report had the formula.
        try
        {
            DataDefinition.FormulaFields[formula].Text = value;
        }
        catch
        {
            if (!withSubreports) return false;
        }

        if (withSubreports)
            foreach (ReportDocument subreport in Subreports)
                try
                {
                    subreport.DataDefinition.FormulaFields[formula].Text = value;
                }
                catch
                {
                }

        return true;
    }

    internal bool SetTextFormula(string formula, string text)
    {
        return SetTextFormula(formula, text, false);
    }

    internal bool SetTextFormula(string formula, string text, bool withSubreports)
    {
        // A null text becomes the empty literal "". Example: Say "hi"\r\nbye first loses \r, then
        // gets its quotes doubled, then each \n becomes a closing quote, + ChrW(13) + and an
        // opening quote, giving "Say ""hi""" + ChrW(13) + "bye".
        if (text == null)
            text = "";
        text = text.Replace("\r", "");
        // Quotes are doubled before newlines are replaced, so the quotes inserted around ChrW(13)
        // are not doubled themselves.
        text = text.Replace("\"", "\"\"");
        text = text.Replace("\n", "\" + ChrW(13) + \"");

        return SetFormula(formula, "\"" + text + "\"", withSubreports);
    }

    internal void SetPosition(string element, int x, int y)
    {
        // unit: twips (1 twip = 1/20 point = 1/1440 inch)
        // 1440 twips = 1 inch = 2,54 cm = 25,4 mm
        // => x * 1440 / 25,4 = x * 720 / 12,7

        try
        {
            // The cast truncates toward zero: x = 10 mm gives 10 * 1440 / 25.4 = 566.93, so Left =
            // 566. An unknown element name is silently ignored.
            ReportDefinition.ReportObjects[element].Left = (int)(x * 1440d / 25.4d);
            ReportDefinition.ReportObjects[element].Top = (int)(y * 1440d / 25.4d);
        }
        catch
        {
        }
    }

    public override void Export()
    {
        // retryCount counts every failed attempt of either kind. An InternalException is rethrown
        // once ten attempts have already failed. A FormulaException is rethrown once at least
        // one attempt failed before it. Attempts repeat without delay.
        var retryCount = 0;
        while (true)
        {
            try
            {
                base.Export();
                break;
            }
            catch (InternalException)
            {
                if (retryCount == 10)
                    throw;
            }
            catch (FormulaException ex)
            {
                if (retryCount >= 1)
                    throw;

                // The library check can only run after the first attempt, because a second
                // FormulaException is rethrown.
                if ((int)ex.ErrorID == DllLoadLibraryFailedErrorId && ex.Message.Contains("u2larchiv.dll"))
                    Util.CheckAndCopyU2larchivDLL();
            }

            retryCount++;
        }
    }

    /// <summary>
    /// Same retry rules as the parameterless Export, with the options passed unchanged to every
    /// attempt.
    /// </summary>
    public override void Export(CrystalDecisions.Shared.ExportOptions options)
    {
        var retryCount = 0;
        while (true)
        {
            try
            {
                base.Export(options);
                break;
            }
            catch (InternalException)
            {
                if (retryCount == 10)
                    throw;
            }
            catch (FormulaException ex)
            {
                if (retryCount >= 1)
                    throw;

                if ((int)ex.ErrorID == DllLoadLibraryFailedErrorId &&
                    ex.Message.Contains("u2larchiv.dll"))
                    Util.CheckAndCopyU2larchivDLL();
            }

            retryCount++;
        }
    }

    public override void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
    {
        var retryCount = 0;
        while (true)
            try
            {
                base.PrintToPrinter(nCopies, collated, startPageN, endPageN);
                break;
            }
            catch (InternalException)
            {
                if (retryCount == 10)
                    throw;
            }
            catch (FormulaException ex)
            {
                if (retryCount >= 1)
                    throw;

                if ((int)ex.ErrorID == DllLoadLibraryFailedErrorId &&
                    ex.Message.Contains("u2larchiv.dll"))
                    Util.CheckAndCopyU2larchivDLL();
            }
            finally
            {
                // Incrementing in finally counts failures exactly as the other loops do; it also
                // runs on break and on rethrow, but the loop ends in both cases.
                retryCount++;
            }
    }
}
