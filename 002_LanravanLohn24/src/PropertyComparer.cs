using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// Orders items by the value of one property, in the given direction; null comes first.
    /// </summary>
    public class PropertyComparer<T> : IComparer<T>
    {
        private readonly PropertyDescriptor m_Property;
        private readonly ListSortDirection m_Direction;

        public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
        {
            m_Property = property;
            m_Direction = direction;
        }

        public int Compare(T x, T y)
        {
            int result = Comparer.Default.Compare(m_Property.GetValue(x), m_Property.GetValue(y));
            return m_Direction == ListSortDirection.Ascending ? result : -result;
        }
    }
}
