/*
 * Represents one log line that pairs a time, a user and an action with the Change it concerns. The
 * action text comes from the resource key "LogAction" plus the enum name, and the action icon from
 * a fixed switch. The type name, message, icon, document flag and status are all read through
 * Change, so Change must be set before any of them is read. Entries sort by Time.
 */
using System;
using System.Drawing;

using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24
{
    public class LogEntry : IComparable<LogEntry>
    {
        #region properties
        protected DateTime m_Time;
        public DateTime Time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        protected string m_User;
        public string User
        {
            get { return m_User; }
            set { m_User = value; }
        }

        protected LogAction m_LogAction;
        public LogAction LogAction
        {
            get { return m_LogAction; }
            set { m_LogAction = value; }
        }
        public String LogActionText
        {
            // For example, LogAction.Send reads the resource "LogActionSend".
            get { return Lohn24.ResManager.GetString("LogAction"+m_LogAction.ToString()); }
        }
        public Bitmap LogActionIcon
        {
            get
            {
                switch (m_LogAction)
                {
                    case LogAction.Create: return Properties.Resources.New;
                    case LogAction.Delete: return Properties.Resources.Cross;
                    case LogAction.Receive: return Properties.Resources.MailLeft;
                    case LogAction.Send: return Properties.Resources.MailRight;
                    // Any action other than the four listed triggers the assertion and gives no
                    // icon.
                    default:
                        {
                            Util.Assert(false);
                            return null;
                        }
                }
            }
        }

        /// <summary>
        /// Every Change-based property below throws NullReferenceException while this field is
        /// still null.
        /// </summary>
        public Change Change = null;

        public Bitmap Icon
        {
            get { return Change.IconNonStatic; }
        }

        public String TypeName
        {
            get { return Change.TypeName; }
        }

        public String Message
        {
            get { return Change.Message; }
        }

        public bool HasDocuments
        {
            get { return Change.HasDocuments; }
        }

        public ChangeStatus ChangeStatus
        {
            get { return Change.Status; }
        }
        #endregion

        #region IComparable<LogEntry> Member

        /// <summary>
        /// Sorts chronologically by Time; comparing with a null entry throws.
        /// </summary>
        public int CompareTo(LogEntry other)
        {
            return this.Time.CompareTo(other.Time);
        }

        #endregion
    }
}
