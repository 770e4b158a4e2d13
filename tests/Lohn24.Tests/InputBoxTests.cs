/*
 * Checks that UnitTextBox and DateTextBox turn typed text into values and back: separators,
 * rounding, cents entry, sign, and partial dates completed from a reference date.
 */
using System;
using Lanravan.UI.Controls;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The number and date boxes of the payment dialogs read their values from the typed text.
    public class InputBoxTests
    {
        [Fact]
        public void UnitTextBoxReadsAndShowsItsSeparatorsAndRounding()
        {
            // Configured like PaymentDialog's cheque number field.
            UnitTextBox checkNumber = new UnitTextBox { DecimalSeparator = ",", GroupSeparator = "", AllowNegative = false };
            // With no group separator the number shows ungrouped; empty text, and negative text
            // while AllowNegative is false, both read as null.
            checkNumber.Value = 20250001;
            Assert.Equal("20250001", checkNumber.Text);
            Assert.Equal(20250001m, checkNumber.Value);
            checkNumber.Text = "";
            Assert.Null(checkNumber.Value);
            checkNumber.Text = "-5";
            Assert.Null(checkNumber.Value);

            UnitTextBox amount = new UnitTextBox { DecimalSeparator = ",", GroupSeparator = ".", IsCurrency = true, Round = true };
            // Group "." and decimal "," make this 1234.565, which Round brings to 1234.57.
            amount.Text = "1.234,565";
            Assert.Equal(1234.57m, amount.Value);
            amount.Value = -1234.5m;
            Assert.Equal("-1.234,50", amount.Text);
            // With EnteringCents the digits count as cents, so 1250 reads as 12.50.
            amount.EnteringCents = true;
            amount.Text = "1250";
            Assert.Equal(12.5m, amount.Value);
            amount.Text = "12x";
            Assert.Null(amount.Value);
        }

        [Fact]
        public void DateTextBoxCompletesAPartialDateFromTheReferenceDate()
        {
            DateTextBox box = new DateTextBox { Format = "d", ReferenceDate = new DateTime(2024, 3, 20) };
            Func<string, DateTime?> read = text => { box.Text = text; return box.Value; };

            // The missing month and year come from ReferenceDate: "12" is day 12 of March 2024,
            // and "0511" is day 05 of month 11.
            Assert.Equal(new DateTime(2024, 3, 12), read("12"));
            Assert.Equal(new DateTime(2024, 11, 5), read("0511"));
            Assert.Equal(new DateTime(2024, 11, 5), read("5.11."));
            // The two-digit year 98 reads as 1998.
            Assert.Equal(new DateTime(1998, 1, 5), read("050198"));
            Assert.Equal(new DateTime(2025, 1, 5), read("5.1.2025"));
            // An impossible date such as 31 February reads as null.
            Assert.Null(read("31.02."));
            Assert.Null(read(""));

            // Setting Value keeps only the date.
            box.Value = new DateTime(2024, 12, 24, 15, 30, 0);
            Assert.Equal(new DateTime(2024, 12, 24), box.Value);

            box.ReferenceDate = null;
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 12), read("12"));
        }
    }
}
