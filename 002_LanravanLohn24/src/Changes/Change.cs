/*
 * Base of all change requests: it keeps the row values shared by every change, derives status and
 * texts from them, and stores a change's documents. New changes start with ID -1 and the current
 * user and period, and the static factory maps each ChangeType to its subclass. Documents added
 * while the ID is -1 go to temporary files listed in m_PendingDocuments; setting ID moves them
 * into the folder of the new ID. Subclasses build their texts through GetPropertyValueString,
 * which, for new changes, looks up the employee's earlier value by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A change request for the payroll office, stored as one row of the table Changes. The common
    /// fields are the row's columns; each subclass adds its own values (Value1..Value30). The status
    /// follows from the dates: sent, received (done by the payroll office) or deleted.
    /// Documents of a change are kept encrypted in DocumentPath\Changes\&lt;ID&gt;\; a change that
    /// has no ID yet holds them as temporary files until the database gives it one.
    /// </summary>
    public abstract class Change : INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// -1 marks a change that is not stored yet; DocumentFiles, AddDocument and MoveDocuments
        /// all branch on it.
        /// </summary>
        protected int m_ID = -1;
        protected int m_Year;
        protected int m_Month;
        protected int m_DocumentsCount;
        protected string m_Message;
        /// <summary>
        /// Full paths of the temporary files of a change with ID -1. The list is emptied once the
        /// files have moved into the ID's folder.
        /// </summary>
        private readonly List<string> m_PendingDocuments = new List<string>();

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region constructors

        /// <summary>
        /// A new change of the current user for the current period, not yet stored (ID -1).
        /// </summary>
        protected Change()
        {
            // The period comes from the application's current year and month, not from today's
            // date.
            m_Year = Lohn24.Instance.CurrentYear;
            m_Month = Lohn24.Instance.CurrentMonth;
            User user = Lohn24.Instance.CurrentUser;
            // Without a current user the creator fields stay null; CreationDate is set either way.
            if (user != null)
            {
                Creator = user.Name;
                CreatorLogin = user.Login;
                CreatorPersonID = user.PersonID;
            }
            CreationDate = DateTime.Now;
        }

        protected Change(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
        {
            m_ID = id;
            m_Year = year;
            m_Month = month;
            m_DocumentsCount = documentCount;
            Creator = creator;
            CreatorLogin = creatorLogin;
            CreatorPersonID = creatorPersonID;
            CreationDate = creationDate;
        }

        /// <summary>
        /// A new change of the given type for the current user and period (ID -1).
        /// </summary>
        public static Change GetNewObject(ChangeType type)
        {
            User user = Lohn24.Instance.CurrentUser;
            // Passes ID -1 and no documents, like the parameterless constructor, but goes through
            // the factory, so the caller need not know the subclass.
            return GetNewObject(type, -1, Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 0, user == null ? null : user.Name, user == null ? null : user.Login, user == null ? null : user.PersonID, DateTime.Now);
        }

        public static Change GetNewObject(ChangeType type, int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
        {
            // CreateObject gives null for a type without a case, and that null is what is returned
            // after the Util.Assert call.
            Change change = CreateObject(type, id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
            Util.Assert(change != null);
            return change;
        }

        /// <summary>
        /// The types that a change object exists for; the dummies of the lists are left out.
        /// </summary>
        public static IEnumerable<ChangeType> GetAllRealChangeTypes()
        {
            foreach (ChangeType type in Enum.GetValues(typeof(ChangeType)))
            {
                // Each type is probed by building a throwaway object with ID -1, year 0 and month
                // 1; the two dummies are excluded by name before probing. Because of yield, the
                // probing runs again on every enumeration.
                if (type != ChangeType.PaymentDummy && type != ChangeType.PaymentHeaderDummy &&
                    CreateObject(type, -1, 0, 1, 0, null, null, null, DateTime.Now) != null)
                {
                    yield return type;
                }
            }
        }

        private static Change CreateObject(ChangeType type, int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
        {
            switch (type)
            {
                // Names need not match: PaymentChange builds a SalaryChange, and
                // CustomAbsenceAdd/Remove build CustomAbsenceAddChange/RemoveChange. A ChangeType
                // needs a case here to count as real in GetAllRealChangeTypes.
                case ChangeType.ShortNoteChange: return new ShortNoteChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.AddressChange: return new AddressChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.ContactDataChange: return new ContactDataChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.NationalityChange: return new NationalityChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.FamilyStatusChange: return new FamilyStatusChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.VacationAddChange: return new VacationAddChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.VacationRemoveChange: return new VacationRemoveChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.IllnessAddChange: return new IllnessAddChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.IllnessRemoveChange: return new IllnessRemoveChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.TimesAbsentAddChange: return new TimesAbsentAddChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.TimesAbsentRemoveChange: return new TimesAbsentRemoveChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.EntranceLeaveChange: return new EntranceLeaveChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.KSKTAddChange: return new KSKTAddChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.KSKTRemoveChange: return new KSKTRemoveChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.TaxCardChange: return new TaxCardChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.HealthInsuranceChange: return new HealthInsuranceChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.PrivateInsuranceBonusChange: return new PrivateInsuranceBonusChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.ChildrenInfoChange: return new ChildrenInfoChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.PaymentDataChange: return new PaymentDataChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.SalaryPaymentTextChange: return new SalaryPaymentTextChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.BusinessRelevantDataChange: return new BusinessRelevantDataChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.VacationDocumentChange: return new VacationDocumentChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.IllnessDocumentChange: return new IllnessDocumentChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.VacationDaysChange: return new VacationDaysChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.CompanyDataChange: return new CompanyDataChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.AdditionalCompanyNumberChange: return new AdditionalCompanyNumberChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.BankAccountAddChange: return new BankAccountAddChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.BankAccountRemoveChange: return new BankAccountRemoveChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.NewEmployeeChange: return new NewEmployeeChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.PaymentChange: return new SalaryChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.AttendanceTimeChange: return new AttendanceTimeChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.CustomAbsenceAdd: return new CustomAbsenceAddChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                case ChangeType.CustomAbsenceRemove: return new CustomAbsenceRemoveChange(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate);
                default: return null;
            }
        }

        #endregion

        #region abstract and virtual members

        public abstract ChangeType Type { get; }

        public abstract Bitmap IconNonStatic { get; }

        /// <summary>
        /// One "label: value" line per changed value.
        /// </summary>
        public virtual string ChangedValuesText
        {
            get { return ""; }
        }

        /// <summary>
        /// The change in one line, for lists.
        /// </summary>
        public virtual string ShortDescription
        {
            // Example: "Ort: A\r\nBank: B\r\n" becomes "Ort: A | Bank: B | ", and TrimEnd then
            // drops the trailing " | ".
            get { return ChangedValuesText.Replace("\r\n", " | ").TrimEnd(' ', '|'); }
        }

        public virtual bool CanBeDeletedManually
        {
            get { return true; }
        }

        public virtual string DeletedManuallyDescription
        {
            get { return ""; }
        }

        public abstract bool CurrentUserHasRight();

        #endregion

        #region stored properties

        /// <summary>
        /// -1 until the change is stored. When the database gives it its (next) ID, the change's
        /// documents follow it into the folder of that ID.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set
            {
                if (m_ID == value)
                {
                    return;
                }
                // The old ID is kept so that MoveDocuments can find its folder. m_ID must already
                // hold the new ID here, because MoveDocuments reads it as the target.
                int oldID = m_ID;
                m_ID = value;
                MoveDocuments(oldID);
            }
        }

        public int Year
        {
            get { return m_Year; }
            // Year, Month and the plain properties below raise no PropertyChanged; in this class
            // only Message does.
            set { m_Year = value; }
        }

        public int Month
        {
            get { return m_Month; }
            set { m_Month = value; }
        }

        public int DocumentsCount
        {
            get { return m_DocumentsCount; }
            set { m_DocumentsCount = value; }
        }

        public DateTime? SinceDate { get; set; }
        public string Creator { get; set; }
        public string CreatorLogin { get; set; }
        public int? CreatorPersonID { get; set; }
        public DateTime CreationDate { get; set; }
        public string Sender { get; set; }
        public string SenderLogin { get; set; }
        public int? SenderPersonID { get; set; }
        public DateTime? SendDate { get; set; }
        public string LohnUser { get; set; }
        public DateTime? DoneDate { get; set; }
        public string Receiver { get; set; }
        public string ReceiverLogin { get; set; }
        public int? ReceiverPersonID { get; set; }
        public DateTime? ReceivedDate { get; set; }
        public string Deleter { get; set; }
        public string DeleterLogin { get; set; }
        public int? DeleterPersonID { get; set; }
        public DateTime? DeleteDate { get; set; }
        /// <summary>
        /// Null when the change has no employee; Employee, EmployeeName, SalaryNumber and the old
        /// values in the texts are all empty then.
        /// </summary>
        public int? EmployeeID { get; set; }

        public string Message
        {
            get { return m_Message; }
            set
            {
                if (m_Message == value)
                {
                    return;
                }
                m_Message = value;
                NotifyPropertyChanged("Message");
            }
        }

        #endregion

        #region derived properties

        /// <summary>
        /// Deleted wins over received, received over sent; a change with none of these dates is new.
        /// </summary>
        public ChangeStatus Status
        {
            get
            {
                // Order matters: a change that was sent and later deleted has both dates and reads
                // as Deleted.
                if (DeleteDate.HasValue)
                {
                    return ChangeStatus.Deleted;
                }
                if (ReceivedDate.HasValue)
                {
                    return ChangeStatus.Received;
                }
                if (SendDate.HasValue)
                {
                    return ChangeStatus.Send;
                }
                return ChangeStatus.New;
            }
        }

        /// <summary>
        /// Still to be dealt with by the payroll office: neither deleted nor done.
        /// </summary>
        public bool IsActive
        {
            // Unlike Status, DoneDate counts here. A sent change with a DoneDate but no
            // ReceivedDate has Status Send, yet is no longer active.
            get { return !DeleteDate.HasValue && !DoneDate.HasValue && !ReceivedDate.HasValue; }
        }

        public Employee Employee
        {
            // Looked up again on each read, so it always follows the current EmployeeID.
            get { return EmployeeID.HasValue ? Lohn24.Instance.GetEmployee(EmployeeID.Value) : null; }
        }

        /// <summary>
        /// The employee's salary number as a number, so that lists sort 7 before 12.
        /// </summary>
        public int? SalaryNumber
        {
            get
            {
                int number;
                Employee employee = Employee;
                // A salary number such as "0012" gives 12. An empty or non-numeric number, or no
                // employee at all, gives null.
                if (employee == null || !int.TryParse(employee.SalaryNumber, out number))
                {
                    return null;
                }
                return number;
            }
        }

        public string EmployeeName
        {
            get { return Employee == null ? null : Employee.Name; }
        }

        public string TypeName
        {
            // The resource key is "ChangeType" plus the enum name; without such a resource the
            // bare enum name is shown.
            get { return Resources.ResourceManager.GetString("ChangeType" + Type.ToString()) ?? Type.ToString(); }
        }

        /// <summary>
        /// The period as "MM/yyyy".
        /// </summary>
        public string Periode
        {
            // Month 3 gives "03/" followed by the year; the year is printed as it is, without
            // padding.
            get { return string.Format("{0:00}/{1}", m_Month, m_Year); }
        }

        #endregion

        #region documents

        public bool HasDocuments
        {
            get { return DocumentsCount > 0; }
        }

        /// <summary>
        /// The stored (encrypted) document files of the change.
        /// </summary>
        public string[] DocumentFiles
        {
            get
            {
                // While the change is unstored, the list is its temporary files. Afterwards it is
                // whatever lies in the ID's folder, read from disk each time.
                if (m_ID == -1)
                {
                    return m_PendingDocuments.ToArray();
                }
                string[] files = Util.GetFiles(GetDocumentFolder(m_ID), "*");
                // Ordinal sort of full paths: a file named 10 comes before one named 2.
                Array.Sort(files, StringComparer.Ordinal);
                return files;
            }
        }

        private static string GetDocumentFolder(int id)
        {
            // The trailing backslash lets callers append a file name directly.
            return Lohn24.DocumentPath + "Changes\\" + id.ToString() + "\\";
        }

        /// <summary>
        /// Stores an encrypted copy of the file with the change. False, after a message, when the
        /// file is missing or cannot be stored.
        /// </summary>
        public bool AddDocument(string file)
        {
            // A missing file shows the message and leaves the change and DocumentsCount untouched.
            if (!File.Exists(file))
            {
                MessageBoxEx.Show(Resources.IDS_CHANGE_ADD_FILE_NOT_FOUND + "\r\n" + file, Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            try
            {
                bool crypted = Util.IsFileCrypted(file);
                // An unencrypted file is first encrypted into a temporary file; an encrypted one
                // is copied as it is.
                string source = crypted ? file : Util.EnCryptFileToTempFile(file);
                string extension = Util.GetExtensionWithDAT(file);
                string target;
                // For an unstored change the copy goes to a fresh temporary file, which
                // MoveDocuments later moves by name into the ID's folder.
                if (m_ID == -1)
                {
                    target = Lohn24.GetTempFile(extension);
                    m_PendingDocuments.Add(target);
                }
                else
                {
                    string folder = GetDocumentFolder(m_ID);
                    // Picks the lowest free number: with 0 and 1 present, the new file is named 2
                    // plus the extension. A gap left by a removed file is filled first.
                    int n = 0;
                    while (File.Exists(folder + n.ToString() + extension))
                    {
                        n++;
                    }
                    target = folder + n.ToString() + extension;
                }
                Util.CopyOverwriteFile(source, target);
                // Only the temporary encrypted copy made here is deleted; the caller's file stays
                // where it was.
                if (!crypted)
                {
                    Util.DeleteFile(source);
                }
                // Counted only after the copy succeeded. An exception skips the count and is only
                // logged, with no message.
                DocumentsCount++;
                return true;
            }
            catch (Exception ex)
            {
                Util.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds the files that the change does not hold yet. Without append, the files become the
        /// change's documents: those of its documents that are not in the list are removed.
        /// </summary>
        public void AddDocuments(List<string> files, bool append)
        {
            // The snapshot is taken before any change. Matching is by full path string, so a list
            // entry must equal a DocumentFiles entry to be kept rather than added again.
            List<string> present = DocumentFiles.ToList();
            if (!append)
            {
                foreach (string file in present.Where(f => !files.Contains(f)))
                {
                    // Removing from m_PendingDocuments matters only for an unstored change; a
                    // stored one just has its file deleted. Example: with a and b present, a list
                    // of b and c, and no append, a is deleted and counted off, b stays, and c is
                    // added.
                    m_PendingDocuments.Remove(file);
                    Util.DeleteFile(file);
                    DocumentsCount--;
                }
            }
            foreach (string file in files.Where(f => !present.Contains(f)))
            {
                // AddDocument counts each added file up again on success, so DocumentsCount
                // follows the files kept and added.
                AddDocument(file);
            }
        }

        /// <summary>
        /// Adds the documents of the employee's absence (kept in DocumentPath\&lt;employee&gt;\).
        /// </summary>
        public void AddAbsenceDocuments(Absence absence, int employeeId)
        {
            if (absence.DocumentFiles == null)
            {
                return;
            }
            foreach (string file in absence.DocumentFiles)
            {
                // Absence document names are relative to the employee's folder. Each one is
                // copied, encrypted, into the change, and a missing one shows its own message.
                AddDocument(Lohn24.DocumentPath + employeeId.ToString() + "\\" + file);
            }
        }

        private void MoveDocuments(int oldID)
        {
            // Setting ID back to -1 moves nothing; the documents stay where they are.
            if (m_ID == -1)
            {
                return;
            }
            string folder = GetDocumentFolder(m_ID);
            if (oldID == -1)
            {
                foreach (string file in m_PendingDocuments)
                {
                    // Files keep their temporary names in the folder, rather than the numbered
                    // names AddDocument gives to stored changes.
                    Util.MoveOverwriteFile(file, folder + Path.GetFileName(file));
                }
                // Cleared so that a later ID change does not try to move these paths again.
                m_PendingDocuments.Clear();
            }
            else if (Directory.Exists(GetDocumentFolder(oldID)) && !Directory.Exists(folder))
            {
                // The Changes parent folder must exist for Directory.Move. The folder moves only
                // when the old one exists and the new one does not; otherwise both are left as
                // they are.
                Util.CreateDirectory(Lohn24.DocumentPath + "Changes\\");
                Directory.Move(GetDocumentFolder(oldID), folder);
            }
        }

        #endregion

        #region methods

        public void ChangeYearAndMonth(int year, int month)
        {
            // Changes the period without notifying anyone and without moving documents, since
            // their folder depends on the ID alone.
            m_Year = year;
            m_Month = month;
        }

        /// <summary>
        /// A change can be edited again while it is new.
        /// </summary>
        public virtual bool IsEditable()
        {
            // Subclasses can override this; by default a sent, received or deleted change can no
            // longer be edited.
            return Status == ChangeStatus.New;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied first, so a subscriber leaving between the check and the call
            // cannot lead to a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A changed value for the texts; an emptied value reads "(gelöscht)". While the change is
        /// new, the employee's value before it follows ("(bisher: ...)").
        /// </summary>
        protected string GetPropertyValueString(string value)
        {
            // Null and empty both read as deleted. A null value never gets an old value, but an
            // empty string is still looked up.
            return (string.IsNullOrEmpty(value) ? Resources.IDS_DELETED : value) + GetOldValueString(value);
        }

        protected string GetPropertyValueString(decimal? value)
        {
            // At most two decimals, with trailing zeros dropped: 7.50 reads "7.5" and 8.00 reads
            // "8".
            return (value.HasValue ? value.Value.ToString("0.##") : Resources.IDS_DELETED) + GetOldValueString(value);
        }

        protected string GetPropertyValueString(DateTime? value)
        {
            return (value.HasValue ? value.Value.ToString("dd.MM.yyyy") : Resources.IDS_DELETED) + GetOldValueString(value);
        }

        /// <summary>
        /// " (bisher: ...)" with the employee's value without the new changes (Employee's
        /// Get...(PropertyType.Old)) of this change's property that holds the value (the texts pass
        /// the value alone); "" when the change is not new or the employee has no such value.
        /// </summary>
        private string GetOldValueString(object value)
        {
            Employee employee = Employee;
            // Old values are shown only for a new change with an employee; a null value has
            // nothing to match.
            if (value == null || employee == null || Status != ChangeStatus.New)
            {
                return "";
            }
            foreach (System.Reflection.PropertyInfo property in GetType().GetProperties())
            {
                // Properties declared in Change itself and indexers are skipped, so only the
                // subclass's own values can match.
                object own = property.DeclaringType == typeof(Change) || property.GetIndexParameters().Length > 0 ? null : property.GetValue(this, null);
                // Strings match by reference, so the property found is the one whose very string
                // object was passed in, not just any property with equal text. Other values match
                // by Equals, e.g. a boxed decimal against a decimal? property.
                if (own == null || !(value is string ? ReferenceEquals(own, value) : own.Equals(value)))
                {
                    continue;
                }
                // The Employee method must start with Get, end in the property name, take
                // Employee.PropertyType first and have only optional parameters after it. The
                // shortest name wins, so for City, GetCity is taken over a longer name that also
                // ends in City.
                System.Reflection.MethodInfo getter = typeof(Employee).GetMethods()
                    .Where(m => m.Name.StartsWith("Get") && m.Name.EndsWith(property.Name) && m.GetParameters().Length >= 1 && m.GetParameters()[0].ParameterType == typeof(Employee.PropertyType)
                        && m.GetParameters().Skip(1).All(p => p.IsOptional))
                    .OrderBy(m => m.Name.Length).FirstOrDefault();
                if (getter == null)
                {
                    // The first matching property decides. Without a getter for it, no old value
                    // is shown, even if another property would also match.
                    return "";
                }
                // Further parameters take their defaults (GetEMail's old).
                object old = getter.Invoke(employee, getter.GetParameters().Select(p => p.Position == 0 ? Employee.PropertyType.Old : System.Type.Missing).ToArray());
                // Formats the old value like a new one: a decimal as 0.##, a DateTime as
                // dd.MM.yyyy, and anything else through Convert.ToString, which turns a null old
                // value into an empty string.
                string text = old is decimal ? ((decimal)old).ToString("0.##") : old is DateTime ? ((DateTime)old).ToString("dd.MM.yyyy") : Convert.ToString(old);
                // An empty old value gets the resource text for empty instead of a blank.
                return " (" + Resources.IDS_OLD_VALUE + (string.IsNullOrEmpty(text) ? Resources.IDS_OLDVALUE_EMPTY : text) + ")";
            }
            return "";
        }

        /// <summary>
        /// The history lines of the change (created, sent, done, deleted), each ending in CRLF,
        /// followed by its message.
        /// </summary>
        protected string GetChangeStatusString()
        {
            // The leading CRLF separates the history from the value lines it is appended to.
            string s = "\r\nErstellt am " + CreationDate.ToString("dd.MM.yyyy HH:mm") + " von " + Creator + "\r\n";
            if (SendDate.HasValue)
            {
                s += "Versendet am " + SendDate.Value.ToString("dd.MM.yyyy HH:mm") + " von " + Sender + "\r\n";
            }
            if (DoneDate.HasValue)
            {
                // Done is shown with LohnUser; ReceivedDate and the Receiver fields get no line
                // here.
                s += "Erledigt am " + DoneDate.Value.ToString("dd.MM.yyyy HH:mm") + " von " + LohnUser + "\r\n";
            }
            if (DeleteDate.HasValue)
            {
                s += "Gelöscht am " + DeleteDate.Value.ToString("dd.MM.yyyy HH:mm") + " von " + Deleter + "\r\n";
            }
            if (!string.IsNullOrEmpty(Message))
            {
                // The message comes last, and only when it is not empty.
                s += "Nachricht: " + Message + "\r\n";
            }
            return s;
        }

        #endregion
    }
}
