using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using Lanravan.UI;
using System.Management;

namespace Lanravan.Lohn24
{
	internal class DTA
	{
		// Replace chars that are not alpha-numeric or " .,&-+*%/$" by a space.
		private static string ReplaceIllegalDTAChars(string text)
		{
			string tempStr = text;

			for (int i = 0; i < tempStr.Length; ++i)
			{
				char tempChar = tempStr[i];

				if (char.IsLetterOrDigit(tempChar) || (tempChar == ' ') || (tempChar == '.') || (tempChar == ',') || (tempChar == '&') || (tempChar == '-') || (tempChar == '+') || (tempChar == '*') || (tempChar == '%') || (tempChar == '/') || (tempChar == '$'))
					continue;

				text = text.Replace(tempChar, ' ');
			}
			return text;
		}

		/// <summary>
		/// creates an A-Dta-Block
		/// </summary>
		/// <param name="payDate">Erstellungsdatum(Zahltag) in Anweisungsdatei</param>
		/// <param name="executionDate">Ausführungsdatum</param>
		/// <param name="isPaymentNotCredit">Zahlung (G/L)</param>
		/// <param name="bankAccount">der zu verwendende Account</param>
		/// <returns></returns>
		private static string GetABlock(DateTime payDate, DateTime executionDate, bool isPaymentNotCredit, Mandant.BankAccount bankAccount)
		{
			// Sets the A record kind from the payment/credit flag.
			string paymentOrCred = isPaymentNotCredit ? "GK" : "LK";

			// Holder name is cut to the 27-character field; account numbers are forced to exactly
			// 10 digits, e.g. "12345" becomes "0000012345".
			string firstname = Util.ReplaceUmlaute(Lohn24.Instance.Mandant.DisplayName);
			if (firstname.Length > 27)
				firstname = firstname.Substring(0, 27);

			string accountNumber = bankAccount.AccountNumber;
			if (accountNumber.Length < 10)
				accountNumber = accountNumber.PadLeft(10, '0');
			if (accountNumber.Length > 10)
				accountNumber = accountNumber.Substring(0, 10);

			return string.Format("0128A{0}{1}00000000{2,-27}{3:ddMMyy}    {4}0000000000               {5}                        1", paymentOrCred, bankAccount.BankNumber, firstname, payDate, accountNumber, executionDate.ToString("ddMMyyyy"));
		}

		/// <summary>
		/// gets a c-block with verwendungszweck in 27 char chunks
		/// </summary>
		/// <param name="amount">Amount Payment.Amount * 100</param>
		/// <param name="transferReason">transfer reason - Verwendungszweck - overall up to 354 chars</param>
		/// <param name="receiver">Receiver name</param>
		/// <param name="accountNumber">Empfänger: Kontonummer</param>
		/// <param name="bankCode">Empfänger: Bankleitzahl</param>
		/// <param name="isPaymentNotCredit">Zahlung (# Gutschrift)</param>
		/// <param name="isAbbuchungNotLastschrift"> Abbuchung (#Lastschrift). Can only be true if isPaymentNotCredit = true.</param>
		/// <param name="bankAccount">Mandant's bank account</param>
		/// <returns></returns>
		private static string GetCBlock(int amount, string transferReason, string receiver, string accountNumber, string bankCode, bool isPaymentNotCredit, bool isAbbuchungNotLastschrift, Mandant.BankAccount bankAccount)
		{
			transferReason = Util.ReplaceUmlaute(transferReason);
			// Extension count: the first 27 chars sit in the base record; each further 27-char
			// chunk costs 29 bytes ("02" plus text). 13 chunks cap the reason at 350 chars.
			int addblocks = transferReason.Length / 28;
			if (addblocks > 13)
			{
				addblocks = 13;
				transferReason = transferReason.Substring(0, 350);
			}

			// Declared record length: 187 base bytes plus 29 per extension, e.g. 2 extensions give
			// 245.
			int blocklen = 187 + addblocks * 29;

			string ownAccountNr = bankAccount.AccountNumber;
			if (ownAccountNr.Length < 10)
				ownAccountNr = ownAccountNr.PadLeft(10, '0');
			if (ownAccountNr.Length > 10)
				ownAccountNr = ownAccountNr.Substring(0, 10);

			if (accountNumber.Length < 10)
				accountNumber = accountNumber.PadLeft(10, '0');
			if (accountNumber.Length > 10)
				accountNumber = accountNumber.Substring(0, 10);

			string transKey;
			// Payments always use 51000; otherwise the Abbuchung flag picks 04000 over 05000.
			if (isPaymentNotCredit)
				transKey = "51000";
			else if (isAbbuchungNotLastschrift)
				transKey = "04000";
			else
				transKey = "05000";

			receiver = Util.ReplaceUmlaute(receiver);
			if (receiver.Length > 27)
				receiver = receiver.Substring(0, 27);
			// Amount is in cents, zero-padded to 11 digits.
			string cb1 = string.Format("{0:D4}C{1}{2}{3}0000000000000{4} 00000000000{1}{5}{6:D11}   {7,-27}        ", blocklen, bankAccount.BankNumber, bankCode, accountNumber, transKey, ownAccountNr, amount, receiver);

			string transfSub = transferReason.Length > 27 ? transferReason.Substring(0, 27) : transferReason;

			string firstname = Util.ReplaceUmlaute(Lohn24.Instance.Mandant.DisplayName);
			if (firstname.Length > 27)
				firstname = firstname.Substring(0, 27);

			string cb2 = string.Format("{0,-27}{1,-27}1  {2:D2}", firstname, transfSub, addblocks);

			for (int i = 1; i <= addblocks; ++i)
			{
				// The last chunk takes whatever remains, so it can be shorter than 27 chars.
				transfSub = transferReason.Length > (i + 1) * 27 ? transferReason.Substring(i * 27, 27) : transferReason.Substring(i * 27);
				cb2 += "02" + transfSub;
			}

			// The record's second part is padded with spaces to a whole multiple of 128 bytes.
			if (cb2.Length % 128 != 0)
				cb2 = cb2.PadRight((cb2.Length / 128 + 1) * 128);

			return cb1 + cb2;
		}

		/// <summary>
		/// returns an E-Block
		/// </summary>
		/// <param name="recordCount">Record count of C and D-blocks</param>
		/// <param name="sumAccountNumbers">Sum of account numbers</param>
		/// <param name="sumBankNumbers">Sum of Bank Id's</param>
		/// <param name="sumAmounts">Sum of all amounts</param>
		/// <returns></returns>
		private static string GetEBlock(int recordCount, long sumAccountNumbers, long sumBankNumbers, long sumAmounts)
		{
			// The E record carries the C record count and the checksums over account numbers, bank
			// codes and amounts.
			return string.Format("0128E     {0:D7}0000000000000{1:D17}{2:D17}{3:D13}                                                   ", recordCount, sumAccountNumbers, sumBankNumbers, sumAmounts);
		}

		/// <summary>
		/// writes a DTA-D2 File with contents of the given payments and a receipt using a report entities read from payment receiver values.
		/// </summary>
		/// <param name="strFileName">filename of the DTA-file to create</param>
		/// <param name="bPrintBegleitzettel">receipt will be printed to the screen (report entities will not be loaded, use doc to acess report instead)</param>
		/// <param name="dtZahltag">Zahltag</param>
		/// <param name="dtAusfuehrungstag">Ausführungstag</param>
		/// <param name="bankAccount">assgined account to use to write DTA-Payments</param>
		/// <param name="payments">Dictionary of Receiver-Type --> LinkedList(Oayment)</param>
		/// <param name="doc">CrystalReportsDocument to load the dta receipt into(will hold our com-object as CrystalDecisions.CrystalReports.Engine.ReportDocument)</param>
		/// <returns></returns>
		public static bool WriteDTA(string strFileName, bool bPrintBegleitzettel, DateTime dtZahltag, DateTime dtAusfuehrungstag, Mandant.BankAccount bankAccount, Dictionary<Payment.ReceiverType, LinkedList<Payment> > payments, ref CrystalReportsDocument doc)
		{
			// Defaults to payments (not credits) and no Abbuchung.
			return WriteDTA( strFileName, bPrintBegleitzettel, dtZahltag, dtAusfuehrungstag, true, false, bankAccount, payments, ref doc );
		}

		/// <summary>
		/// writes a DTA-File with contents of the given payments and a receipt using a report entities read from payment receiver
		/// values.
		/// </summary>
		/// <param name="strFileName">filename of the DTA-file to create</param>
		/// <param name="bPrintBegleitzettel">receipt will be printed to the screen (report entities will not be loaded, use doc to acess report instead)</param>
		/// <param name="dtZahltag">Zahltag</param>
		/// <param name="dtAusfuehrungstag">Ausführungstag</param>
		/// <param name="bZahlungGutschrift"> Zahlung (False==Gutschrift)</param>
		/// <param name="bAbbuchungNotLastschrift"> Abbuchung (False==Lastschrift) Can only be true if bZahlungGutschrift is false!</param>
		/// <param name="bankAccount">Account to use to write DTA-Payments with</param>
		/// <param name="payments">Dictionary of Receiver-Type --> LinkedList(Oayment)</param>
		/// <param name="doc">CrystalReportsDocument to load the dta receipt into(will hold our com-object as CrystalDecisions.CrystalReports.Engine.ReportDocument)</param>
		/// <returns></returns>
		public static bool WriteDTA(string strFileName, bool bPrintBegleitzettel, DateTime dtZahltag, DateTime dtAusfuehrungstag, bool bZahlungGutschrift, bool bAbbuchungNotLastschrift, Mandant.BankAccount bankAccount, Dictionary<Payment.ReceiverType, LinkedList<Payment> > payments, ref CrystalReportsDocument doc)
		{
			// Returns false without creating a file when there is nothing to pay.
			if (payments == null || payments.Count == 0)
				return false;
			StreamWriter sw;
			// Datei erstellen
			try
			{
				Util.CreateDirectory(Path.GetDirectoryName(strFileName));
				// Written in the OEM code page of the current culture, not UTF-8.
				sw = new StreamWriter(strFileName, false, System.Text.Encoding.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.OEMCodePage));
			}
			catch (Exception)
			{
				MessageBoxEx.Show(string.Format(Properties.Resources.IDS_IO_ERROR_FOR_FILE_CREATION, strFileName),
					Properties.Resources.IDS_IO_ERROR_TITLE, MessageBoxIcon.Hand);
				return false;
			}

			string ablock = GetABlock(dtZahltag, dtAusfuehrungstag, bZahlungGutschrift, bankAccount);
			string cblocks = "";
			int numberBlocks = 0;
			long sumAccountNumbers = 0;
			long sumBankNumbers = 0;
			long sumAmounts = 0;
			foreach (KeyValuePair<Payment.ReceiverType, LinkedList<Payment>> kcoll in payments)
			{
				foreach (Payment payment in kcoll.Value)
				{
					// Euro amount to cents with banker's rounding, e.g. 12.345 gives 1234.
					int iAmount = Convert.ToInt32(decimal.Round(payment.Amount * 100, MidpointRounding.ToEven));
					string transferReason = payment.BankTransferReason;
					// The reason is cut to 54 chars, so at most one extension record per payment
					// is written.
					if (transferReason.Length > 54)
						transferReason = transferReason.Substring(0, 54);
					cblocks += GetCBlock(iAmount, transferReason, payment.Name, payment.BankAccountNumber, payment.BankCode, bZahlungGutschrift, bAbbuchungNotLastschrift, bankAccount);
					++numberBlocks;
					// Checksums use only the digits of the receiver's account and bank code; an
					// empty result throws FormatException.
					sumAccountNumbers += Convert.ToInt64(Util.RemoveNonNumericChars(payment.BankAccountNumber));
					sumBankNumbers += Convert.ToInt64(Util.RemoveNonNumericChars(payment.BankCode));
					sumAmounts += iAmount;
				}
			}

			string eblock = GetEBlock(numberBlocks, sumAccountNumbers, sumBankNumbers, sumAmounts);

			// Upper-casing happens before the character filter, and the E record is not filtered
			// because it holds only digits and spaces.
			ablock = ReplaceIllegalDTAChars(ablock.ToUpper());
			cblocks = ReplaceIllegalDTAChars(cblocks.ToUpper());
			sw.Write(ablock);
			sw.Write(cblocks);
			sw.Write(eblock);
			sw.Close();
			
			// The report is loaded even when only the log is wanted; ProtokollOnly switches the
			// layout.
			doc.Load(Lohn24.ReportsPath + "Begleitzettel.rpt");
			doc.SetTextFormula("Firma", Lohn24.Instance.Mandant.DisplayName);
			if (bPrintBegleitzettel)
			{
				doc.SetFormula("ProtokollOnly", "false");
				//ABlock-Daten
				doc.SetTextFormula("Erstellungsdatum", dtZahltag.ToString("d"));
				doc.SetTextFormula("AusfDatum", dtAusfuehrungstag.ToString("d"));

				string szVolNummer = "NO NAME";
				// Without a drive letter ("/") the root is the device, and without WMI (Mono)
				// the label stays "NO NAME".
				try
				{
					ManagementObjectSearcher searcher = new ManagementObjectSearcher(
						new SelectQuery("SELECT VolumeName FROM Win32_LogicalDisk WHERE DeviceID = \"" +
										Directory.GetDirectoryRoot(strFileName).TrimEnd('\\') + "\""));
					foreach (ManagementObject share in searcher.Get())
					{
						if (share["VolumeName"] != null)
						{
							if (!string.IsNullOrEmpty(share["VolumeName"].ToString()))
								szVolNummer = share["VolumeName"].ToString();
							if (szVolNummer.Length > 8)
							{
								// Drops the ninth character, e.g. "ABCD-EFGH-1" becomes "ABCDEFGH1".
								szVolNummer = szVolNummer.Substring(0, 8) + szVolNummer.Substring(9); // remove '-'
							}
							break;
						}
					}
				}
				catch (NotImplementedException)
				{
				}
				doc.SetTextFormula("Volnummer", szVolNummer);
				doc.SetTextFormula("FirmaStrasse", Lohn24.Instance.Mandant.Street + " " + Lohn24.Instance.Mandant.StreetNumber);
				doc.SetTextFormula("FirmaPlzOrt", Lohn24.Instance.Mandant.ZipCode + " " +
				                                  Lohn24.Instance.Mandant.City);

				//CTeil-Daten
				doc.SetTextFormula("KontoEmpf", bankAccount.AccountNumber);
				doc.SetTextFormula("BLZAbsender", bankAccount.BankNumber);
				doc.SetTextFormula("BLZEmpf", bankAccount.BankNumber);
				doc.SetTextFormula("BankStrasse", bankAccount.Street);
				doc.SetTextFormula("PlzUndOrt", bankAccount.ZipCode + " " + bankAccount.City);

				doc.SetTextFormula("NameEmpf", bankAccount.BankName);
				doc.SetTextFormula("UeberweisungAn", bankAccount.BankName);

				// Back from cents to euro with two decimals.
				doc.SetTextFormula("SummeC", (sumAmounts / 100.0).ToString("F2"));
				doc.SetTextFormula("AnzahlC", numberBlocks.ToString());
				doc.SetTextFormula("SummeKonto", sumAccountNumbers.ToString());
				doc.SetTextFormula("SummeBank", sumBankNumbers.ToString());
				doc.SetTextFormula("OrtDatum", Lohn24.Instance.Mandant.City + ", " + dtZahltag.ToString("d"));
				doc.SetFormula("Art", bZahlungGutschrift ? "2" : "1");
			}
			else
			{
				doc.SetFormula("ProtokollOnly", "true");
				doc.SetTextFormula("Erstellungsdatum", dtZahltag.ToString("d"));
			}
			return true;
		}
	}
}
