// Stand-in of the SEPA library's IBAN helper (outside code that can't be had): the one member the
// program calls, which takes a German IBAN apart into its bank code and account number.
using System;
using System.Text;

namespace DATACSEPA
{
    public static class IBAN
    {
        /// <summary>
        /// A German IBAN is "DE", two check digits, the 8-digit bank code and the 10-digit account
        /// number. Returns { bank code, account number without leading zeros }; two empty strings
        /// for an empty IBAN or one that is not German.
        /// </summary>
        public static string[] GetKtoBLZfromIBAN(string iban)
        {
            StringBuilder compact = new StringBuilder();
            foreach (char c in iban ?? "")
                if (!char.IsWhiteSpace(c))
                    compact.Append(char.ToUpperInvariant(c));
            string text = compact.ToString();
            if (text.Length != 22 || !text.StartsWith("DE", StringComparison.Ordinal))
                return new[] { "", "" };
            string account = text.Substring(12).TrimStart('0');
            return new[] { text.Substring(4, 8), account.Length == 0 ? "0" : account };
        }
    }
}
