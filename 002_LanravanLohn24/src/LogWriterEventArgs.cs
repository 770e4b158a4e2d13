/*
 * An immutable event payload carrying a message and its post time, both fixed by the constructor.
 */
using System;
using System.ComponentModel;

namespace Lanravan.Lohn24
{
    public class LogWriterEventArgs : System.EventArgs
    {
        private readonly string m_Message;
        private readonly DateTime m_Time;

        [Description("Specifyes the message post time")]
        public DateTime Time
        {
            get { return m_Time; }
        }

        [Description("Specifyes the message")]
        public string Message
        {
            get { return m_Message; }
        }

        /// <summary>
        /// Both values are stored as given; the message may be null.
        /// </summary>
        public LogWriterEventArgs(DateTime time, string message)
        {
            m_Time = time;
            m_Message = message;
        }
    }
}
