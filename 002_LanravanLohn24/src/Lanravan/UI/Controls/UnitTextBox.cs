using System;
using System.Globalization;
using System.Windows.Forms;

namespace Lanravan.UI.Controls
{
    /// <summary>
    /// A text box for a decimal number written with DecimalSeparator and GroupSeparator.
    /// Reading: group separators are dropped; with EnteringCents a number typed without the
    /// decimal separator counts in hundredths ("1250" is 12.50); with Round the value is rounded
    /// half away from zero to two decimals; a negative number counts only with AllowNegative.
    /// Showing: the value's own decimals, at least two with IsCurrency, digits grouped by three.
    /// On leaving, a valid value is shown again that way.
    /// </summary>
    public class UnitTextBox : EnterToTabTextBox
    {
        private string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        private string groupSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;

        public bool AllowNegative { get; set; } = true;

        public bool EnteringCents { get; set; }

        public bool IsCurrency { get; set; }

        public bool Round { get; set; }

        /// <summary>
        /// The step the Up and Down keys add to or take from the value (0: the keys do nothing).
        /// </summary>
        public decimal DefaultAdd { get; set; }

        public string DecimalSeparator
        {
            get { return decimalSeparator; }
            set { decimalSeparator = string.IsNullOrEmpty(value) ? "." : value; }
        }

        public string GroupSeparator
        {
            get { return groupSeparator; }
            set { groupSeparator = value ?? ""; }
        }

        /// <summary>
        /// The number in the text, null when the text is empty or no valid number.
        /// </summary>
        public decimal? Value
        {
            get { return Parse(Text); }
            set { Text = value.HasValue ? Format(Rounded(value.Value)) : ""; }
        }

        private decimal? Parse(string text)
        {
            text = (text ?? "").Trim();
            if (groupSeparator.Length > 0)
                text = text.Replace(groupSeparator, "");
            bool typedDecimals = text.Contains(decimalSeparator);
            decimal value;
            if (!decimal.TryParse(text.Replace(decimalSeparator, "."), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture, out value))
                return null;
            if (EnteringCents && !typedDecimals)
                value /= 100;
            if (value < 0 && !AllowNegative)
                return null;
            return Rounded(value);
        }

        private decimal Rounded(decimal value)
        {
            return Round ? Math.Round(value, 2, MidpointRounding.AwayFromZero) : value;
        }

        private string Format(decimal value)
        {
            int decimals = (decimal.GetBits(value)[3] >> 16) & 0xFF;
            if (IsCurrency && decimals < 2)
                decimals = 2;
            NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            numberFormat.NumberDecimalSeparator = decimalSeparator;
            numberFormat.NumberGroupSeparator = groupSeparator;
            return value.ToString("N" + decimals, numberFormat);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (!char.IsControl(c) && !char.IsDigit(c) && c != decimalSeparator[0]
                && (groupSeparator.Length == 0 || c != groupSeparator[0]) && (c != '-' || !AllowNegative))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && DefaultAdd != 0 && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                Value = (Value ?? 0) + (e.KeyCode == Keys.Up ? DefaultAdd : -DefaultAdd);
                SelectionStart = TextLength;
                e.Handled = true;
            }
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            decimal? value = Value;
            if (value.HasValue)
                Value = value;
        }
    }
}
