/*
 * Event payload types. The generic EventArgs<T> and EventArgs<T, U> hold one or two values that
 * are set at construction and exposed through read-only properties. The named ...EventArg classes
 * carry a month and year, an employee with category and data type, a change, an archive file, a
 * payment, a payment filter, grouped payments or a file path, all in public fields that any code
 * holding the argument can reassign.
 */
using System;
using System.Collections.Generic;
using Lanravan.Lohn24.UI.News;
using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24.EventArgs
{
    public class EventArgs<T> : System.EventArgs
    {
        private readonly T m_Value;

        public EventArgs(T value)
        {
            m_Value = value;
        }

        public T Value
        {
            get { return m_Value; }
        }
    }

    /// <summary>
    /// The second value is stored beside the one kept by the base class, so a handler written for
    /// EventArgs&lt;T&gt; still reads the first through Value.
    /// </summary>
    public class EventArgs<T, U> : EventArgs<T>
    {
        private readonly U m_Value2;

        public EventArgs(T value, U value2)
            : base(value)
        {
            m_Value2 = value2;
        }

        public U Value2
        {
            get { return m_Value2; }
        }
    }

    public class MonthEventArg : System.EventArgs
    {
        public int Month;
        public int Year;

        public MonthEventArg(int month, int year)
        {
            Month = month;
            Year = year;
        }
    }

    public class EmployeeDataTypeEventArg : System.EventArgs
    {
        public Employee.EmployeeTypeCategory Category;
        public EmployeeDataType DataType;
        public Employee Employee;
        public EmployeeDataTypeEventArg(Employee.EmployeeTypeCategory category, Employee employee, EmployeeDataType dataType)
        {
            Category = category;
            DataType = dataType;
            Employee = employee;
        }
    }

    public class ChangeEventArg : System.EventArgs
    {
        public Change Change;

        public ChangeEventArg(Change change)
        {
            Change = change;
        }
    }

    public class ArchivFileEventArg : System.EventArgs
    {
        public ArchivFile ArchivFile;

        public ArchivFileEventArg(ArchivFile archivFile)
        {
            ArchivFile = archivFile;
        }
    }

    public class PaymentEventArg : System.EventArgs
    {
        public Payment Payment;

        public PaymentEventArg(Payment payment)
        {
            Payment = payment;
        }
    }

    public class PaymentFilterEventArg : System.EventArgs
    {
        public PaymentSelectionForm.PaymentFilter Filter;

        public PaymentFilterEventArg(PaymentSelectionForm.PaymentFilter filter)
        {
            Filter = filter;
        }
    }

    public class PaymentListEventArg : System.EventArgs
    {

        /// <summary>
        /// Payments grouped by receiver type. The dictionary reference is stored as passed, so the
        /// sender and the handlers share the same dictionary and lists.
        /// </summary>
        public Dictionary<Payment.ReceiverType, List<Payment>> Payments;

        public PaymentListEventArg(Dictionary<Payment.ReceiverType, List<Payment>> payments)
        {
            this.Payments = payments;
        }
    }

    public class FileDeleteEventArg : System.EventArgs
    {
        public string File;
        /// <summary>
        /// The constructor does not set this, so it starts false; as a public field, a handler can
        /// set it after construction and the raiser can read it back.
        /// </summary>
        public bool DontDeleteFileFromDisk;

        public FileDeleteEventArg(string file)
        {
            File = file;
        }
    }
}
