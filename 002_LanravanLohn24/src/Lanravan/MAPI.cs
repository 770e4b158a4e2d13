using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Lanravan
{
    /// <summary>
    /// A mail through the system's mail service (Simple MAPI, MAPISendMail of MAPI32.DLL): the
    /// recipients and attachments collected here go to the mail program, which shows the mail for
    /// the user to complete and send.
    /// </summary>
    public class MAPI
    {
        /// <summary>
        /// MAPI_LOGON_UI lets the mail program ask for a logon if needed, and MAPI_DIALOG shows the
        /// mail to the user instead of sending it at once.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;

        /// <summary>
        /// Field order and types must match the native Simple MAPI structures. Ansi strings fit the
        /// ANSI MAPISendMail import, so reordering or retyping a field breaks the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiMessage
        {
            public int ulReserved;
            public string lpszSubject;
            public string lpszNoteText;
            public string lpszMessageType;
            public string lpszDateReceived;
            public string lpszConversationID;
            public int flFlags;
            public IntPtr lpOriginator;
            public int nRecipCount;
            public IntPtr lpRecips;
            public int nFileCount;
            public IntPtr lpFiles;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int ulReserved;
            public int ulRecipClass;
            public string lpszName;
            public string lpszAddress;
            public int ulEIDSize;
            public IntPtr lpEntryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int ulReserved;
            public int flFlags;
            public int nPosition;
            public string lpszPathName;
            public string lpszFileName;
            public IntPtr lpFileType;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, ref MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Indexed by the code MAPISendMail returns (0 success, 1 cancelled by the user), so the
        /// order must follow the codes.
        /// </summary>
        private static readonly string[] Errors =
        {
            "OK", "Abbruch durch den Benutzer", "Allgemeiner Fehler", "Anmeldung fehlgeschlagen",
            "Datenträger voll", "Zu wenig Speicher", "Zugriff verweigert", "", "Zu viele Sitzungen",
            "Zu viele Dateien", "Zu viele Empfänger", "Anhang nicht gefunden", "Anhang konnte nicht geöffnet werden",
            "Anhang konnte nicht geschrieben werden", "Unbekannter Empfänger", "Ungültiger Empfängertyp",
            "Keine Nachrichten", "Ungültige Nachricht", "Text zu lang", "Ungültige Sitzung",
            "Typ nicht unterstützt", "Mehrdeutiger Empfänger", "Nachricht in Verwendung", "Netzwerkfehler",
            "Ungültige Bearbeitungsfelder", "Ungültige Empfänger", "Nicht unterstützt"
        };

        private readonly List<string> m_Recipients = new List<string>();
        private readonly List<string> m_Attachments = new List<string>();
        private int m_LastError;

        public void AddRecipientTo(string email)
        {
            m_Recipients.Add(email);
        }

        /// <summary>An empty name (a file the caller could not prepare) is left out.</summary>
        public void AddAttachment(string file)
        {
            if (!string.IsNullOrEmpty(file))
                m_Attachments.Add(file);
        }

        /// <summary>Hands the mail to the mail program to show; 0 when it was taken.</summary>
        public int SendMailPopup(string subject, string body)
        {
            return SendMail(subject, body, MAPI_LOGON_UI | MAPI_DIALOG);
        }

        public string GetLastError()
        {
            // A code outside the list, negative or too large, gets a generic text with its number.
            return m_LastError >= 0 && m_LastError < Errors.Length ? Errors[m_LastError] : "MAPI-Fehler " + m_LastError;
        }

        private int SendMail(string subject, string body, int flags)
        {
            // Collects the cleanup of every unmanaged block built below. The finally block runs it
            // even when marshaling or the call throws.
            List<Action> blocks = new List<Action>();
            try
            {
                MapiMessage message = new MapiMessage
                {
                    lpszSubject = subject,
                    lpszNoteText = body,
                    nRecipCount = m_Recipients.Count,
                    lpRecips = Array(m_Recipients, address => new MapiRecipDesc { ulRecipClass = MAPI_TO, lpszName = address, lpszAddress = "SMTP:" + address }, blocks),
                    nFileCount = m_Attachments.Count,
                    lpFiles = Array(m_Attachments, file => new MapiFileDesc { nPosition = -1, lpszPathName = file, lpszFileName = Path.GetFileName(file) }, blocks)
                };
                // No session and no parent window are passed, so the mail program logs on by
                // itself and its window is not owned by this program.
                m_LastError = MAPISendMail(IntPtr.Zero, IntPtr.Zero, ref message, flags, 0);
            }
            catch (DllNotFoundException)
            {
                // A system without MAPI32.DLL or its entry point counts as a general error, so
                // GetLastError still has a text.
                m_LastError = 2;
            }
            catch (EntryPointNotFoundException)
            {
                m_LastError = 2;
            }
            finally
            {
                foreach (Action free in blocks)
                    free();
            }
            // Only codes above 1 are logged; success and a cancel by the user are not.
            if (m_LastError > 1)
                Util.Log.WriteMessage("Mail nicht übergeben: " + GetLastError());
            return m_LastError;
        }

        /// <summary>The items as an unmanaged array of structures; blocks gets what frees it.</summary>
        private static IntPtr Array<TItem, TStruct>(List<TItem> items, Func<TItem, TStruct> make, List<Action> blocks) where TStruct : struct
        {
            // An empty list gives a null pointer, matching the count of 0 beside it.
            if (items.Count == 0)
                return IntPtr.Zero;
            int size = Marshal.SizeOf(typeof(TStruct));
            IntPtr array = Marshal.AllocHGlobal(size * items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                // 64-bit arithmetic keeps the address right in 32- and 64-bit processes. With a
                // structure size of 24, item 2 starts at array+48.
                IntPtr item = new IntPtr(array.ToInt64() + i * size);
                // false because the freshly allocated block holds no old structure to free first.
                Marshal.StructureToPtr(make(items[i]), item, false);
                // DestroyStructure frees the strings StructureToPtr allocated for this item. The
                // array's own free is added after all items, so it runs last.
                blocks.Add(() => Marshal.DestroyStructure(item, typeof(TStruct)));
            }
            blocks.Add(() => Marshal.FreeHGlobal(array));
            return array;
        }
    }
}
