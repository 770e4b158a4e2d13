/*
 * Flattens the payments of every receiver group into one list, adds up their rounded amounts and
 * writes one pain.001 XML document from them. The document has a group header, a single PmtInf
 * block that debits the given account, and one CdtTrfTxInf per payment in list order. Text cleans
 * each free-text value to the allowed characters and a length limit, Amount formats each sum, and
 * WriteAccount writes the debtor's account and bank pair. The message id comes from the current
 * local time to the second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// Writes payments as a SEPA credit-transfer file (ISO 20022 pain.001.001.03), the file the
    /// bank or the online-banking library takes; the SEPA counterpart of DTA.
    /// </summary>
    internal class SEPA
    {
        /// <summary>
        /// Only the Document element names this namespace; its children are written by bare name
        /// and so fall into it as the default namespace.
        /// </summary>
        private const string Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";

        // SEPA allows letters, digits, space and "/-?:().,'+"; umlauts are written out first.
        private static string Text(string text, int maxLength)
        {
            StringBuilder result = new StringBuilder();
            // Null becomes empty text; the c < 128 test drops non-ASCII letters such as é, which
            // char.IsLetterOrDigit alone would let through, so "Lohn & Co" becomes "Lohn   Co".
            foreach (char c in Util.ReplaceUmlaute(text ?? ""))
                result.Append((c < 128 && char.IsLetterOrDigit(c)) || " /-?:().,'+".IndexOf(c) >= 0 ? c : ' ');
            // Trimming comes before the cut, so a cut at maxLength can still leave a trailing
            // space.
            string s = result.ToString().Trim();
            return s.Length > maxLength ? s.Substring(0, maxLength) : s;
        }

        private static string Amount(decimal amount)
        {
            // Banker's rounding turns 2.345 into 2.34 and 2.355 into 2.36; the invariant culture
            // gives "2.34" rather than the German "2,34".
            return decimal.Round(amount, 2, MidpointRounding.ToEven).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One payment block debiting bankAccount with a transaction per payment. An execution
        /// date of 1.1.1999 is SEPA's "at once". Returns false without a file when there is
        /// nothing to pay.
        /// </summary>
        public static bool WriteSEPA(string fileName, DateTime executionDate, bool instant, Mandant.BankAccount bankAccount, Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            List<Payment> list = new List<Payment>();
            if (payments != null)
                foreach (KeyValuePair<Payment.ReceiverType, LinkedList<Payment>> kcoll in payments)
                    list.AddRange(kcoll.Value);
            // A null dictionary or one with only empty lists ends here, before any directory is
            // created or any file is written.
            if (list.Count == 0)
                return false;

            decimal sum = 0;
            // Each amount is rounded the same way Amount rounds it, so CtrlSum matches the sum of
            // the written InstdAmt values; for example, 10.005 and 0.015 give 10.00 + 0.02 =
            // 10.02.
            foreach (Payment payment in list)
                sum += decimal.Round(payment.Amount, 2, MidpointRounding.ToEven);
            DateTime now = DateTime.Now;
            string id = "L24-" + now.ToString("yyyyMMddHHmmss");
            // The same cleaned client name serves as both initiating party and debtor.
            string debtor = Text(Lohn24.Instance.Mandant.DisplayName, 70);

            // The folder must exist before XmlWriter.Create opens the file.
            Util.CreateDirectory(Path.GetDirectoryName(fileName));
            // UTF8Encoding(false) writes no byte-order mark.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter xml = XmlWriter.Create(fileName, settings))
            {
                xml.WriteStartDocument();
                xml.WriteStartElement("Document", Namespace);
                xml.WriteStartElement("CstmrCdtTrfInitn");

                xml.WriteStartElement("GrpHdr");
                xml.WriteElementString("MsgId", id);
                // This is local time with no zone offset.
                xml.WriteElementString("CreDtTm", now.ToString("yyyy-MM-ddTHH:mm:ss"));
                xml.WriteElementString("NbOfTxs", list.Count.ToString());
                xml.WriteElementString("CtrlSum", Amount(sum));
                xml.WriteStartElement("InitgPty");
                xml.WriteElementString("Nm", debtor);
                xml.WriteEndElement();
                xml.WriteEndElement();

                xml.WriteStartElement("PmtInf");
                xml.WriteElementString("PmtInfId", id + "-1");
                xml.WriteElementString("PmtMtd", "TRF");
                xml.WriteElementString("NbOfTxs", list.Count.ToString());
                xml.WriteElementString("CtrlSum", Amount(sum));
                xml.WriteStartElement("PmtTpInf");
                xml.WriteStartElement("SvcLvl");
                xml.WriteElementString("Cd", "SEPA");
                xml.WriteEndElement();
                // An instant transfer only adds the INST local instrument inside PmtTpInf;
                // everything else stays the same.
                if (instant)
                {
                    xml.WriteStartElement("LclInstrm");
                    xml.WriteElementString("Cd", "INST");
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
                // Only the date part of executionDate is written.
                xml.WriteElementString("ReqdExctnDt", executionDate.ToString("yyyy-MM-dd"));
                xml.WriteStartElement("Dbtr");
                xml.WriteElementString("Nm", debtor);
                xml.WriteEndElement();
                // On the debtor side, a missing BIC becomes Othr/Id NOTPROVIDED, and a null IBAN
                // becomes an empty one.
                WriteAccount(xml, "DbtrAcct", "DbtrAgt", bankAccount.BankIBAN, bankAccount.BankBIC);
                xml.WriteElementString("ChrgBr", "SLEV");

                foreach (Payment payment in list)
                {
                    xml.WriteStartElement("CdtTrfTxInf");
                    xml.WriteStartElement("PmtId");
                    // A payment without a number gets the fixed NOTPROVIDED id; otherwise its
                    // number is cleaned and cut to 35 characters.
                    xml.WriteElementString("EndToEndId", string.IsNullOrEmpty(payment.Number) ? "NOTPROVIDED" : Text(payment.Number, 35));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Amt");
                    xml.WriteStartElement("InstdAmt");
                    xml.WriteAttributeString("Ccy", "EUR");
                    xml.WriteString(Amount(payment.Amount));
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    // Without a BIC, the creditor's bank element is left out entirely.
                    if (!string.IsNullOrEmpty(payment.BankBIC))
                    {
                        xml.WriteStartElement("CdtrAgt");
                        xml.WriteStartElement("FinInstnId");
                        xml.WriteElementString("BIC", payment.BankBIC.Trim());
                        xml.WriteEndElement();
                        xml.WriteEndElement();
                    }
                    xml.WriteStartElement("Cdtr");
                    // BankReceiver wins over the payment's Name when it is set.
                    xml.WriteElementString("Nm", Text(string.IsNullOrEmpty(payment.BankReceiver) ? payment.Name : payment.BankReceiver, 70));
                    xml.WriteEndElement();
                    xml.WriteStartElement("CdtrAcct");
                    xml.WriteStartElement("Id");
                    // Unlike WriteAccount, this calls Replace on BankIBAN directly, so every
                    // payment needs a non-null IBAN.
                    xml.WriteElementString("IBAN", payment.BankIBAN.Replace(" ", ""));
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteStartElement("RmtInf");
                    xml.WriteElementString("Ustrd", Text(payment.BankTransferReason, 140));
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                }

                // Closes PmtInf, CstmrCdtTrfInitn and Document, in that order.
                xml.WriteEndElement();
                xml.WriteEndElement();
                xml.WriteEndElement();
                xml.WriteEndDocument();
            }
            return true;
        }

        /// <summary>
        /// Writes the account element with the IBAN without spaces, then the agent element with
        /// either the trimmed BIC or the NOTPROVIDED placeholder.
        /// </summary>
        private static void WriteAccount(XmlWriter xml, string account, string agent, string iban, string bic)
        {
            xml.WriteStartElement(account);
            xml.WriteStartElement("Id");
            xml.WriteElementString("IBAN", (iban ?? "").Replace(" ", ""));
            xml.WriteEndElement();
            xml.WriteEndElement();
            xml.WriteStartElement(agent);
            xml.WriteStartElement("FinInstnId");
            if (string.IsNullOrEmpty(bic))
            {
                xml.WriteStartElement("Othr");
                xml.WriteElementString("Id", "NOTPROVIDED");
                xml.WriteEndElement();
            }
            else
                xml.WriteElementString("BIC", bic.Trim());
            xml.WriteEndElement();
            xml.WriteEndElement();
        }
    }
}
