namespace Lanravan.Lohn24.UI.News
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;

    using Lanravan.Lohn24.EventArgs;
    using Lanravan.Lohn24.HBCI;
    using Lanravan.Lohn24.Properties;
    using Lanravan.UI;

    /// <summary>
    /// The pages of the news section: the news tree beside the document viewer, and the payments
    /// (filter and open payments) with their execution.
    /// </summary>
    public partial class NewsMainForm
    {
        private NewsTreeForm m_NewsTreeForm;
        private PaymentSelectionForm m_PaymentSelectionForm;
        private PaymentListForm m_PaymentListForm;
        private PaymentSelectionForm.PaymentFilter m_PaymentFilter;

        #region News page

        private void AddNewsPage()
        {
            m_NewsTreeForm = new NewsTreeForm();
            m_NewsTreeForm.ArchivFileSelected += OnArchivFileSelected;
            AddPageView(m_NewsTreeForm, 0, 1, 1, 2);

            // The news documents are shown without move or delete; printing one of them asks to
            // archive or mark it, as printing from the tree does.
            m_BelegForm = new BelegForm();
            m_BelegForm.AllowMoveAndDelete = false;
            m_BelegForm.DocumentPrinted += BelegForm_DocumentPrinted;
            AddPageView(m_BelegForm, 1, 1, 1, 2);
            EnableSeperator();
        }

        private void BelegForm_DocumentPrinted(object sender, EventArgs<string> e)
        {
            m_NewsTreeForm.PrintingIsDone();
        }

        #endregion

        #region Payment page

        private void AddPaymentPage()
        {
            m_PaymentFilter = null;
            m_PaymentSelectionForm = new PaymentSelectionForm();
            m_PaymentSelectionForm.PaymentFilterSelected += PaymentFilterSelected;
            m_PaymentSelectionForm.PaymentExecuteRequest += PaymentExecuteRequest;
            AddPageView(m_PaymentSelectionForm, 0, 1, 1, 1);

            m_PaymentListForm = new PaymentListForm();
            m_PaymentListForm.PaymentExecuteRequest += PaymentExecuteRequest;
            AddPageView(m_PaymentListForm, 0, 2, 2, 1);

            ShowPayments();
        }

        /// <summary>
        /// Fills the list with the open payments the filter lets through.
        /// </summary>
        private void ShowPayments()
        {
            m_PaymentListForm.PaymentsDictionary = FilterPayments(Lohn24.Instance.GetOpenPaymentsDictionary(), m_PaymentFilter);
        }

        private void PaymentFilterSelected(object sender, PaymentFilterEventArg e)
        {
            m_PaymentFilter = e.Filter;
            ShowPayments();
        }

        /// <summary>
        /// The payments due in [From, To) of the payment type and of a receiver type whose flags
        /// the filter holds; groups left empty are dropped. A null filter keeps all.
        /// </summary>
        internal static Dictionary<Payment.ReceiverType, List<Payment>> FilterPayments(Dictionary<Payment.ReceiverType, List<Payment>> payments, PaymentSelectionForm.PaymentFilter filter)
        {
            Dictionary<Payment.ReceiverType, List<Payment>> result = new Dictionary<Payment.ReceiverType, List<Payment>>();
            foreach (KeyValuePair<Payment.ReceiverType, List<Payment>> entry in payments)
            {
                if (filter != null && filter.ReceiverType.HasValue && !filter.ReceiverType.Value.HasFlag(entry.Key))
                    continue;
                List<Payment> list = entry.Value.FindAll(p => filter == null
                    || ((!filter.From.HasValue || p.MaturityDate >= filter.From.Value)
                        && (!filter.To.HasValue || p.MaturityDate < filter.To.Value)
                        && (!filter.PaymentType.HasValue || p.PaymentType == filter.PaymentType)));
                if (list.Count > 0)
                    result.Add(entry.Key, list);
            }
            return result;
        }

        #endregion

        #region Executing payments

        /// <summary>
        /// Pays the payments of the request, or all listed ones when it names none, in the way
        /// the payment dialog chooses: cash, cheque or bank transfer. Of a transfer, the payments
        /// kept as DTA go into a DTA file and the others into a SEPA file.
        /// </summary>
        private void PaymentExecuteRequest(object sender, PaymentListEventArg e)
        {
            Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments = ToLinkedLists(e.Payments ?? m_PaymentListForm.PaymentsDictionary, p => true);
            if (payments.Count == 0)
            {
                MessageBoxEx.Show(this, Resources.IDS_NO_PAYMENT_IN_LIST, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBoxEx.Show(this, Resources.IDS_START_PAYMENT_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            PaymentDialog dialog = new PaymentDialog();
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            bool paid;
            switch (dialog.PaymentType)
            {
                case PaymentDialog.PaymentTypeEnum.Cash:
                    paid = PayCash(dialog, payments);
                    break;
                case PaymentDialog.PaymentTypeEnum.Check:
                    paid = PayByCheck(dialog, payments);
                    break;
                default:
                    paid = PayByTransfer(dialog, payments);
                    break;
            }
            if (paid)
                ShowPayments();
        }

        /// <summary>
        /// The DB layer's form of a payment selection: the payments per receiver type that match,
        /// without empty groups.
        /// </summary>
        private static Dictionary<Payment.ReceiverType, LinkedList<Payment>> ToLinkedLists<T>(Dictionary<Payment.ReceiverType, T> payments, Predicate<Payment> match) where T : IEnumerable<Payment>
        {
            Dictionary<Payment.ReceiverType, LinkedList<Payment>> result = new Dictionary<Payment.ReceiverType, LinkedList<Payment>>();
            foreach (KeyValuePair<Payment.ReceiverType, T> entry in payments)
            {
                LinkedList<Payment> list = new LinkedList<Payment>();
                foreach (Payment payment in entry.Value)
                    if (match(payment))
                        list.AddLast(payment);
                if (list.Count > 0)
                    result.Add(entry.Key, list);
            }
            return result;
        }

        private bool Finalize(Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments, bool printed)
        {
            if (payments.Count == 0 || MessageBoxEx.Show(this, printed ? Resources.IDS_FINALIZE_PAYMENT_PRINT_QUESTION : Resources.IDS_FINALIZE_PAYMENT_QUESTION,
                    Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            Lohn24.Instance.MarkPaymentsAsPayed(payments);
            return true;
        }

        /// <summary>
        /// Shows the payment list (receipts to sign, a protocol or the cheques) as a report.
        /// </summary>
        private void ShowPaymentReport(DataSet data, string title, bool receipt, DateTime payDate)
        {
            CrystalReportsDocument doc = new CrystalReportsDocument();
            doc.Load(Lohn24.ReportsPath + "Zahlungen.rpt");
            doc.SetDataSource(data);
            doc.SetTextFormula("Firma", Lohn24.Instance.Mandant.DisplayName);
            doc.SetTextFormula("Titel", title);
            doc.SetTextFormula("Zahltag", payDate.ToString("d"));
            doc.SetFormula("Quittung", receipt ? "true" : "false");
            Lohn24.Instance.ShowReportDocument(doc);
        }

        private bool PayCash(PaymentDialog dialog, Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            DataSet data = Lohn24.Instance.CreatePaymentDataSet(payments);
            if (dialog.PrintReceipt)
                ShowPaymentReport(data, "Quittungen über Barzahlungen", true, dialog.PayDate);
            if (dialog.PrintProtocol)
                ShowPaymentReport(data, "Protokoll der Barzahlungen", false, dialog.PayDate);
            return Finalize(payments, dialog.PrintReceipt || dialog.PrintProtocol);
        }

        /// <summary>
        /// Numbers the cheques on from the last number of the bank account, which then holds the
        /// last one written.
        /// </summary>
        private bool PayByCheck(PaymentDialog dialog, Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            int number = dialog.CheckNumber;
            foreach (KeyValuePair<Payment.ReceiverType, LinkedList<Payment>> entry in payments)
                foreach (Payment payment in entry.Value)
                    payment.CheckNumber = (++number).ToString();
            Lohn24.Instance.SetLastCheckNumber(dialog.BankAccount, number);

            DataSet data = Lohn24.Instance.CreatePaymentDataSet(payments);
            int row = 0;
            foreach (KeyValuePair<Payment.ReceiverType, LinkedList<Payment>> entry in payments)
                foreach (Payment payment in entry.Value)
                    data.Tables[0].Rows[row++]["Belegnummer"] = payment.CheckNumber;
            ShowPaymentReport(data, "Scheckzahlungen", false, dialog.PayDate);
            return Finalize(payments, true);
        }

        private bool PayByTransfer(PaymentDialog dialog, Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            Mandant.BankAccount bank = dialog.BankAccount;
            if (ToLinkedLists(payments, p => string.IsNullOrEmpty(p.BankIBAN)).Count > 0)
                MessageBoxEx.Show(this, Resources.IDS_MISSING_BANK_ACCOUNTS_FOR_PAYMENT, Resources.IDS_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            Dictionary<Payment.ReceiverType, LinkedList<Payment>> dta = ToLinkedLists(payments,
                p => !string.IsNullOrEmpty(p.BankIBAN) && p.PaymentType == Employee.PaymentTypeEnum.DTA);
            Dictionary<Payment.ReceiverType, LinkedList<Payment>> sepa = ToLinkedLists(payments,
                p => !string.IsNullOrEmpty(p.BankIBAN) && p.PaymentType != Employee.PaymentTypeEnum.DTA);
            Dictionary<Payment.ReceiverType, LinkedList<Payment>> done = new Dictionary<Payment.ReceiverType, LinkedList<Payment>>();

            if (dta.Count > 0 && PayByDTA(dialog, bank, dta))
                Add(done, dta);
            if (sepa.Count > 0 && PayBySEPA(dialog, bank, sepa))
                Add(done, sepa);
            return Finalize(done, false);
        }

        private static void Add(Dictionary<Payment.ReceiverType, LinkedList<Payment>> target, Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            foreach (KeyValuePair<Payment.ReceiverType, LinkedList<Payment>> entry in payments)
            {
                if (!target.ContainsKey(entry.Key))
                    target.Add(entry.Key, new LinkedList<Payment>());
                foreach (Payment payment in entry.Value)
                    target[entry.Key].AddLast(payment);
            }
        }

        private string AskFileName(string fileName, string filter)
        {
            using (SaveFileDialog save = new SaveFileDialog())
            {
                save.FileName = fileName;
                save.Filter = filter;
                return save.ShowDialog(this) == DialogResult.OK ? save.FileName : null;
            }
        }

        /// <summary>
        /// Writes the DTA file where the user says, shows its accompanying note and keeps a copy
        /// in the DTA archive. A DTA execution date can't lie before the pay date.
        /// </summary>
        private bool PayByDTA(PaymentDialog dialog, Mandant.BankAccount bank, Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            string file = AskFileName("DTAUS0", "DTA-Datei|*.*");
            if (file == null)
                return false;
            CrystalReportsDocument doc = new CrystalReportsDocument();
            DateTime execution = dialog.ExecutionDate < dialog.PayDate ? dialog.PayDate : dialog.ExecutionDate;
            if (!DTA.WriteDTA(file, true, dialog.PayDate, execution, bank, payments, ref doc))
                return false;
            Lohn24.Instance.CopyDTAToArchiv(file, Resources.IDS_DTA_ARCHIV_PAYMENT);
            Lohn24.Instance.ShowReportDocument(doc);
            return true;
        }

        /// <summary>
        /// Writes the SEPA file, keeps a copy in the SEPA archive and hands it to the bank through
        /// the online-banking library when the dialog asks for it; else the user saves it.
        /// </summary>
        private bool PayBySEPA(PaymentDialog dialog, Mandant.BankAccount bank, Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            string name = "SEPA_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xml";
            string file = dialog.TransferViaHBCI ? Lohn24.GetTempPath() + name : AskFileName(name, "SEPA-Datei|*.xml");
            if (file == null || !SEPA.WriteSEPA(file, dialog.ExecutionDate, dialog.Instant, bank, payments))
                return false;
            Lohn24.Instance.CopySEPAToArchiv(file, ".xml");
            return !dialog.TransferViaHBCI || SendViaHBCI(bank, file);
        }

        private bool SendViaHBCI(Mandant.BankAccount bank, string file)
        {
            if (!Lohn24.Instance.CheckForDotNet472())
                return false;
            HBCIAPI hbci = new HBCIAPI();
            if (!hbci.HasContact(bank))
            {
                hbci.StartHBCIAdmin();
                if (!hbci.HasContact(bank))
                {
                    MessageBoxEx.Show(this, "Für die Bankverbindung " + bank + " ist kein HBCI-Bankkontakt eingerichtet. Die SEPA-Datei liegt im SEPA-Archiv.",
                        "Fehler beim HBCI-Senden", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            FinContact contact = null;
            if (hbci.ContactsCount(bank) > 1 && (contact = hbci.GetHBCIContact()) == null)
                return false;
            string pin = hbci.GetHBCIPin();
            return pin != null && hbci.SendSEPAFile(contact, bank, pin, file);
        }

        #endregion
    }
}
