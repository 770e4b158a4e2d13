/*
 * Wraps the native BELDALIO.dll banking library for sending SEPA files over HBCI. Every call loads
 * the library, resolves one export by name, turns it into a StdCall delegate, calls it and frees
 * the library again, so no handle is kept between calls. The constructor calls Init with the FinTS
 * folder under the database path, and FinTSPath brings that folder and its FinBanks.dat up to date
 * before each use. The PIN and the contact are chosen in dialogs, and SendSEPAFile turns the
 * library's return code into a bool, showing a message for some codes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Lanravan.UI;
using Lanravan.Lohn24.UI.News;

namespace Lanravan.Lohn24.HBCI
{
    public class HBCIAPI
    {
        #region delegates
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Int32 StartAdmin(string dataPath);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Int32 Init(string path, string productCode);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Int32 TransferSEPA(string strContact, string strBankCode, string strAccount, string sPIN, string sepaPath);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Int32 HasContactC(string blz, string account);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Int32 FindContactsCount(string blz, string account);
        /// <summary>
        /// ContactList fills the StringBuilder and writes the length it needs into resLength, which
        /// lets GetHBCIContacts ask for the size before allocating a buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ContactList(System.Text.StringBuilder result, ref IntPtr resLength);
        #endregion

        private const string ProductCode = "YOUR_FINTS_PRODUCT_CODE";

        /// <summary>
        /// Creates the HBCI folder under the database path if it is missing. It then copies
        /// FinBanks.dat from the executable's folder over the stored copy when that copy is missing
        /// or Util.FileCompare reports a difference, and returns the folder path that Init and
        /// StartAdmin receive.
        /// </summary>
        private string FinTSPath()
        {
            if (!System.IO.Directory.Exists(Lohn24.Instance.DbPath + "\\HBCI"))
                System.IO.Directory.CreateDirectory(Lohn24.Instance.DbPath + "\\HBCI");
            if (!System.IO.File.Exists(Lohn24.Instance.DbPath + "\\HBCI\\FinBanks.dat") || !Util.FileCompare(Application.StartupPath + "\\FinBanks.dat", Lohn24.Instance.DbPath + "\\HBCI\\FinBanks.dat"))
                Util.CopyOverwriteFile(Application.StartupPath + "\\FinBanks.dat", Lohn24.Instance.DbPath + "\\HBCI\\FinBanks.dat");
            return Lohn24.Instance.DbPath + "\\HBCI";
        }

        public HBCIAPI()
        {
            // The library is freed again right after Init, and each later method loads it again by
            // itself.
            IntPtr ptrDLL = Util.LoadLibrary("BELDALIO.dll");
            IntPtr ptrFuncInit = Util.GetProcAddress(ptrDLL, "Init");
            Init initFun = (Init)Marshal.GetDelegateForFunctionPointer(ptrFuncInit, typeof(Init));
            initFun(FinTSPath(), ProductCode);
            Util.FreeLibrary(ptrDLL);
        }

        public void StartHBCIAdmin()
        {
            IntPtr ptrDLL = Util.LoadLibrary("BELDALIO.dll");
            IntPtr ptrFuncStartAdmin = Util.GetProcAddress(ptrDLL, "StartAdmin");
            StartAdmin startAdminFun = (StartAdmin)Marshal.GetDelegateForFunctionPointer(ptrFuncStartAdmin, typeof(StartAdmin));
            startAdminFun(FinTSPath());
            Util.FreeLibrary(ptrDLL);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled, otherwise the PIN typed into it.
        /// </summary>
        public string GetHBCIPin()
        {
            HBCIPinDialog dlgPin = new HBCIPinDialog();
            if (DialogResult.Cancel == dlgPin.ShowDialog())
            {
                return null;
            }
            return dlgPin.Pin;
        }

        /// <summary>
        /// Returns null on cancel, otherwise the contact chosen in the dialog, which is created
        /// with this instance.
        /// </summary>
        public FinContact GetHBCIContact()
        {
            HBCIContactDialog dlgContact = new HBCIContactDialog(this);
            if (DialogResult.Cancel == dlgContact.ShowDialog())
                return null;
            return dlgContact.Contact;
        }

        public List<FinContact> GetHBCIContacts()
        {
            List<FinContact> listContacts = new List<FinContact>();
            StringBuilder result = null;
            IntPtr ptrNeededLen = IntPtr.Zero;
            try
            {
                IntPtr ptrDLL = Util.LoadLibrary("BELDALIO.dll");
                IntPtr ptrFuncHasContact = Util.GetProcAddress(ptrDLL, "ContactList");
                ContactList contactsFun = (ContactList)Marshal.GetDelegateForFunctionPointer(ptrFuncHasContact, typeof(ContactList));
                // The first call passes a null buffer only to learn the needed length; a length of
                // zero or less means there are no contacts and gives an empty list.
                contactsFun(result, ref ptrNeededLen);
                if (ptrNeededLen.ToInt32() <= 0)
                    return new List<FinContact>();
                // The second call fills a buffer whose capacity and maximum are both the reported
                // length. Names come back separated by "\n" and each becomes one FinContact with
                // only ContactName set, so "A\nB" gives two contacts.
                result = new StringBuilder(ptrNeededLen.ToInt32(), ptrNeededLen.ToInt32());
                contactsFun(result, ref ptrNeededLen);
                Util.FreeLibrary(ptrDLL);
                foreach (string c in result.ToString().Split(new string[] { "\n" }, StringSplitOptions.None))
                {
                    FinContact f = new FinContact();
                    f.ContactName = c;
                    listContacts.Add(f);
                }
            }
            catch (Exception)
            {
                return new List<FinContact>();
            }
            return listContacts;
        }

        public bool HasContact(Mandant.BankAccount hBank)
        {
            IntPtr ptrDLL = Util.LoadLibrary("BELDALIO.dll");
            IntPtr ptrFuncHasContact = Util.GetProcAddress(ptrDLL, "HasContact");
            HasContactC hasContactFun = (HasContactC)Marshal.GetDelegateForFunctionPointer(ptrFuncHasContact, typeof(HasContactC));
            // The account's BIC and IBAN go into the blz and account parameters, and any nonzero
            // result counts as true.
            bool b = hasContactFun(hBank.BankBIC, hBank.BankIBAN) != 0;
            Util.FreeLibrary(ptrDLL);
            return b;
        }

        public int ContactsCount(Mandant.BankAccount hBank)
        {
            IntPtr ptrDLL = Util.LoadLibrary("BELDALIO.dll");
            IntPtr ptrFuncHasContact = Util.GetProcAddress(ptrDLL, "FindContactsCount");
            FindContactsCount findContactsCount = (FindContactsCount)Marshal.GetDelegateForFunctionPointer(ptrFuncHasContact, typeof(FindContactsCount));
            // Returns the library's count unchanged for the same BIC and IBAN pair.
            int l= findContactsCount(hBank.BankBIC, hBank.BankIBAN);
            Util.FreeLibrary(ptrDLL);
            return l;
        }

        public bool SendSEPAFile(FinContact contact, Mandant.BankAccount hBank, string pin, string sepaFile)
        {
            // Line breaks are removed from the path before it is passed to the library.
            string sepaPath = sepaFile.Replace("\r\n", "");
            IntPtr ptrDLL = Util.LoadLibrary("BELDALIO.dll");
            IntPtr ptrFuncTransferSEPA = Util.GetProcAddress(ptrDLL, "TransferSEPA");
            TransferSEPA transferFun = (TransferSEPA)Marshal.GetDelegateForFunctionPointer(ptrFuncTransferSEPA, typeof(TransferSEPA));
            // A null contact is passed on to the library as a null name.
            Int32 iRet = transferFun(contact != null ? contact.ContactName : null, hBank.BankBIC, hBank.BankIBAN, pin, sepaPath);
            Util.FreeLibrary(ptrDLL);
            // Only -1 and 2 through 6 count as failure, and any other code, 0 included, returns
            // true. Codes 2 and 3 fail without a message, while 4 to 6 show the error texts below.
            switch (iRet)
            {
                // On -1 the user may save the document under the SEPA file's own name.
                case -1: //Intern Funktion fehlgeschlagen 
                    MessageBoxEx.Show("Die SEPA-Datei " + System.IO.Path.GetFileNameWithoutExtension(sepaPath) + " war fehlerhaft und konnte von HBCI nicht verarbeitet werden.\n\rSie können die SEPA-Datei jetzt speichern.", "SEPA-Datei fehlerhaft für HBCI", MessageBoxButtons.OK);
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.AddExtension = false; //use existing file name entred
                    // The suggested name is the SEPA file's base name plus ".xml", so "lohn.tmp"
                    // is offered as "lohn.xml".
                    saveDialog.FileName = System.IO.Path.GetFileNameWithoutExtension(sepaPath) + ".xml";
                    if (DialogResult.OK == saveDialog.ShowDialog())
                        Util.CopyOverwriteFile(sepaPath, saveDialog.FileName);
                    return false;
                case 2:
                    return false;
                case 3:
                    return false;
                case 4:
                    MessageBoxEx.Show("Keine HBCI-Auftragsart für SEPA-Dokument bekannt!", "Fehler beim HBCI-Senden", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                case 5:
                    MessageBoxEx.Show("HBCI-Auftragsart von Bank nicht unterstützt!", "Fehler beim HBCI-Senden", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                case 6:
                    MessageBoxEx.Show("SEPA-Version von Bank nicht unterstützt!", "Fehler beim HBCI-Senden", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                default:
                    return true;
            }
        }
    }
}
