namespace Lanravan.Lohn24
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Lanravan.Lohn24.Changes;
    using Lanravan.Lohn24.Properties;
    using Lanravan.UI;

    /// <summary>
    /// The members only the Edit section's pages call.
    /// </summary>
    internal sealed partial class Lohn24
    {
        /// <summary>
        /// False (after telling the user) while another program on this installation holds the
        /// shutdown lock to send or take in data: a change saved then would be lost.
        /// </summary>
        public bool SavingChangeAllowed()
        {
            if (m_ShutdownLock == null && GetLockHolder("Shutdown") != null)
            {
                MessageBoxEx.Show(Resources.IDS_CANT_SAVE_SOMEONE_IS_SENDING, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        public IEnumerable<LohnArchivTreeNodes> GetLohnArchivTree(int year)
        {
            return m_DB.GetLohnArchivTreeNodes(year);
        }

        public List<WageType> GetWageTypes()
        {
            if (m_WageTypes == null)
            {
                m_WageTypes = m_DB.GetWageTypes();
                m_WageTypes.Sort((a, b) => a.Number.CompareTo(b.Number));
            }
            return m_WageTypes;
        }

        /// <summary>
        /// The wage type with this number, null when there is none.
        /// </summary>
        public WageType GetWageType(int number)
        {
            return GetWageTypes().Find(w => w.Number == number);
        }

        public List<WageType> GetProposedWageTypes(Employee employee)
        {
            return m_DB.GetProposedWageTypes(employee);
        }

        public List<string> GetConditions()
        {
            return m_DB.GetConditions();
        }

        public Employee.Condition GetCondition(string name)
        {
            return m_DB.GetCondition(name);
        }

        public List<BulkEditEntry> GetBulkEditEntries(int year, int month)
        {
            return m_DB.GetBulkEditEntries(year, month);
        }

        public void AddBulkEditEntries(List<BulkEditEntry> entries)
        {
            m_DB.AddBulkEditEntry(entries);
        }

        public void SaveBulkEditEntry(BulkEditEntry entry)
        {
            if (entry.ID == -1)
            {
                m_DB.AddBulkEditEntry(entry);
            }
            else
            {
                m_DB.SaveBulkEditEntry(entry);
            }
        }

        public void DeleteBulkEditEntry(BulkEditEntry entry)
        {
            m_DB.DeleteBulkEditEntry(entry);
        }

        /// <summary>
        /// Turns each entry not yet transferred into a salary line change of its period (with its
        /// cost centre and cost unit carrying the whole amount) and records the transfer on the
        /// entry. Returns the changes made.
        /// </summary>
        public List<SalaryChange> TransferBulkEditEntries(IEnumerable<BulkEditEntry> entries)
        {
            List<SalaryChange> result = new List<SalaryChange>();
            foreach (BulkEditEntry entry in entries)
            {
                if (entry.TransferChangeID.HasValue || entry.Employee == null)
                {
                    continue;
                }

                SalaryChange change = new SalaryChange();
                change.ChangeYearAndMonth(entry.Year, entry.Month);
                change.EmployeeID = entry.Employee.ID;
                change.PaymentID = -1;
                change.WageType = entry.WageType;
                change.WageTypeDescription = entry.Description;
                change.Count = entry.Count;
                change.Unit = entry.Unit;
                change.AmountPerUnit = entry.AmountPerUnit;
                change.AdditionalPercent = entry.AdditionPercentage;
                change.Recurring = 0;
                change.FromBulkEdit = true;
                change.Message = entry.Message;
                if (entry.KS != null || entry.KT != null)
                {
                    decimal amount = entry.Count * entry.AmountPerUnit * (1 + entry.AdditionPercentage / 100);
                    change.KsKt = new List<KSKTPartitionAbsolute>() { new KSKTPartitionAbsolute(entry.KS, entry.KT, amount) };
                }
                AddChange(change);

                entry.TransferUser = CurrentUser.Name;
                entry.TransferLogin = CurrentUser.Login;
                entry.TransferPersonID = CurrentUser.PersonID;
                entry.TransferDate = DateTime.Now;
                entry.TransferChangeID = change.ID;
                m_DB.UpdateTransferedBulkEditEntry(entry);

                result.Add(change);
            }
            return result;
        }
    }
}
