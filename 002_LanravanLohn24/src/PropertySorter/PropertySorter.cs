using System;
using System.Collections;
using System.ComponentModel;

namespace Lanravan.Lohn24.PropertySorter
{
    /// <summary>
    /// Type converter that lists properties in PropertyOrderAttribute order for a PropertyGrid.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Sorts the properties of an object according to attributes preferences.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            //get the properties in the usual way
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);

            ArrayList orderedProperties = new ArrayList();
            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    //If it has the attribute then we'll use that in the ordering
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
                    // Equal orders fall back to name order, and unmarked properties count as order
                    // 0, so negative orders place properties ahead of them.
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    //otherwise we'll use the default value (0) and the name
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }
            //And now we can simply sort by that attribute
            orderedProperties.Sort();

            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pop in orderedProperties)
            {
                propertyNames.Add(pop.Name);
            }
            // Sort names descriptors that come first; the list here covers every property so all
            // are placed.
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }

    /// <summary>
    ///  Simple attribute to allow the arrangement of properties in a PropertyGrid display.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private readonly int m_Order;

        public PropertyOrderAttribute(int order)
        {
            m_Order = order;
        }

        public int Order
        {
            get { return m_Order; }
        }
    }

    /// <summary>
    /// Internal class used to sort the properties.
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        private readonly string m_Name;
        private readonly int m_Order;

        public PropertyOrderPair(string name, int order)
        {
            m_Order = order;
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Throws for null or any other type; the list only holds PropertyOrderPair instances.
            int iOtherOrder = ((PropertyOrderPair)obj).m_Order;
            if (iOtherOrder == m_Order)
            {
                string strOtherName = ((PropertyOrderPair)obj).m_Name;
                // Culture-sensitive name comparison decides the order between equal Order values.
                return string.Compare(m_Name, strOtherName);
            }
            else if (iOtherOrder > m_Order)
            {
                return -1;
            }
            return 1;
        }

        #endregion
    }
}
