/*
 * A wage type record with a number, two descriptions, a unit, a type code and a minimum-wage flag;
 * it sorts by number and converts itself into a SalaryTemplate.
 */
using System;

namespace Lanravan.Lohn24
{
    public class WageType :IComparable
    {
        #region IComparable Member

        public int CompareTo(object obj)
        {
            WageType lg = obj as WageType;
            if (lg == null)
                return -1;
            // Numbers are compared as text, so the order is lexical: 10 sorts before 9 because "1"
            // comes before "9". Anything that is not a WageType, null included, returns -1, which
            // puts this instance first.
            return this.Number.ToString().CompareTo(lg.Number.ToString());
        }

        #endregion

        #region Properties
        private int m_Number = 0;
        public int Number
        {
            get { return m_Number; }
            set { m_Number = value; }
        }
        private string m_Description;
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        private string m_LongDescription;
        public string LongDescription
        {
            get { return m_LongDescription; }
            set { m_LongDescription = value; }
        }

        private string m_Unit;
        public string Unit
        {
            get { return m_Unit; }
            set { m_Unit = value; }
        }

        private int m_Type;
        public int Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        private bool m_MindestLohnRelevant;

        public bool MindestLohnRelevant
        {
            get { return m_MindestLohnRelevant; }
            set { m_MindestLohnRelevant = value; }
        }
        #endregion

        public SalaryTemplate ToSaleryTemplate()
        {
            // The template starts with Count and AdditionPercentage at zero. Cumulate is false
            // only when Type is 3 and true for every other type.
            return new SalaryTemplate()
            {
                WageType = this.Number,
                Description = this.Description,
                Unit = this.Unit,
                Count = 0,
                AdditionPercentage = 0,
                Cumulate = Type == 3 ? false : true
            };
        }
    }
}
