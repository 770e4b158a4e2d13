/*
 * Passes the news section's archive and payment calls straight to the database layer in m_DB, with
 * caching at two points. The news tree and its child counts sit in fields behind plain properties,
 * so the caller that sets them decides when they are replaced. Open payments are read on first
 * request and kept in m_AllOpenPaymentDictionary. Every MarkPaymentsAsPayed and
 * MarkPaymentsAsUnPayed overload clears that field after its database call, so the next
 * GetOpenPaymentsDictionary reads them again.
 */
namespace Lanravan.Lohn24
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// The members only the news section (news tree, payments) calls.
    /// </summary>
    internal sealed partial class Lohn24
    {
        /// <summary>
        /// The news tree of the last NewsTreeForm, handed to the next one.
        /// </summary>
        public List<TreeNode> CachedNewsTree
        {
            get { return m_CachedNewsTree; }
            set { m_CachedNewsTree = value; }
        }

        /// <summary>
        /// Keyed by TreeNode objects, so its entries belong with the tree whose nodes were stored
        /// as keys and are looked up by those same node objects.
        /// </summary>
        public Dictionary<TreeNode, int> CachedNewsChildCount
        {
            get { return m_CachedNewsChildCount; }
            set { m_CachedNewsChildCount = value; }
        }

        /// <summary>
        /// Year-limited counterpart of the parameterless-year overload; the BackgroundWorker is
        /// handed unchanged to the database layer.
        /// </summary>
        public List<TreeNode> GetAllArchivTreeNodes(int year, bool filterUnallowed, BackgroundWorker worker)
        {
            return m_DB.GetAllArchivTreeNodes(year, filterUnallowed, worker);
        }

        public void ArchivNewsFiles(List<ArchivFile> archivFiles)
        {
            m_DB.ArchivNewsFiles(archivFiles);
        }

        public void UpdateNewsFiles(List<ArchivFile> archivFiles)
        {
            m_DB.UpdateNewsFiles(archivFiles);
        }

        /// <summary>
        /// The open payments, read once and kept until the program state is reset or payments
        /// are marked paid or unpaid.
        /// </summary>
        public Dictionary<Payment.ReceiverType, List<Payment>> GetOpenPaymentsDictionary()
        {
            // Only null causes a read, so an empty dictionary returned by the database stays
            // cached like any other result.
            if (m_AllOpenPaymentDictionary == null)
                m_AllOpenPaymentDictionary = m_DB.GetOpenPaymentsDictionary();
            return m_AllOpenPaymentDictionary;
        }

        public Dictionary<Payment.ReceiverType, List<Payment>> GetPaymentsDictionary(int year, int month)
        {
            return m_DB.GetPaymentsDictionary(year, month);
        }

        public string[] GetDocumentsForPayment(Payment payment)
        {
            return m_DB.GetDocumentsForPayment(payment);
        }

        public void SavePaymentsPaymentType(Payment payment)
        {
            m_DB.SavePaymentsPaymentType(payment);
        }

        public void SavePaymentsBankAccount(Payment payment)
        {
            m_DB.SavePaymentsBankAccount(payment);
        }

        public void SavePaymentsAmount(Payment payment)
        {
            m_DB.SavePaymentsAmount(payment);
        }

        public void MarkPaymentsAsPayed(List<Payment> payments)
        {
            m_DB.MarkPaymentsAsPayed(payments);
            // Cleared only after the database call returns; if that call throws, the previous
            // open-payment list stays cached.
            m_AllOpenPaymentDictionary = null;
        }

        public void MarkPaymentsAsPayed(Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            m_DB.MarkPaymentsAsPayed(payments);
            m_AllOpenPaymentDictionary = null;
        }

        public void MarkPaymentsAsUnPayed(List<Payment> payments)
        {
            m_DB.MarkPaymentsAsUnPayed(payments);
            m_AllOpenPaymentDictionary = null;
        }

        public int GetLastCheckNumber(Mandant.BankAccount bankAccount)
        {
            return m_DB.GetLastCheckNumber(bankAccount);
        }

        public void SetLastCheckNumber(Mandant.BankAccount bankAccount, int number)
        {
            m_DB.SetLastCheckNumber(bankAccount, number);
        }

        public DataSet CreatePaymentDataSet(Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
        {
            return m_DB.CreatePaymentDataSet(payments);
        }
    }
}
