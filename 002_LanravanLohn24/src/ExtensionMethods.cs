/*
 * Helpers that look up typed values by key in lists of imported employee entries, sort employees
 * with extra department grouping, find a control in a TableLayoutPanel cell and make shallow
 * copies through reflection. Each lookup scans the list in order and falls back to a default when
 * no usable entry exists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace Lanravan.Lohn24
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns the text of the first entry with this key whose value is not null. Entries that
        /// have the key but a null value are skipped, and "" is returned when none is left.
        /// </summary>
        public static string GetString(this List<NewEmployeeXMLHelper> list, string key)
        {
            foreach (NewEmployeeXMLHelper h in list)
            {
                if (h.Key == key)
                {
                    if (h.Value != null)
                    {
                        return h.Value.ToString();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Only the first matching entry counts; a null value gives false.
        /// </summary>
        public static bool GetBoolean(this List<NewEmployeeXMLHelper> list, string key)
        {
            foreach (NewEmployeeXMLHelper h in list)
            {
                if (h.Key == key)
                {
                    // The value is cast directly, so a non-null value that is not a bool throws
                    // InvalidCastException.
                    return h.Value != null && (bool)h.Value;
                }
            }
            return false;
        }

        public static DateTime? GetDateTime(this List<NewEmployeeXMLHelper> list, string key)
        {
            foreach (NewEmployeeXMLHelper h in list)
            {
                if (h.Key == key)
                {
                    DateTime tmp = DateTime.Now;
                    // TryParse uses the current culture, so the same imported text can parse
                    // differently on another machine; a null value is skipped.
                    if(h.Value != null && DateTime.TryParse(h.Value.ToString(), out tmp))
                    {
                        return tmp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works like GetString but parses with decimal.Parse in the current culture. Text that is
        /// not a number throws FormatException, while a missing key or only null values give 0.
        /// </summary>
        public static decimal GetDecimal(this List<NewEmployeeXMLHelper> list, string key)
        {
            foreach (NewEmployeeXMLHelper h in list)
            {
                if (h.Key == key)
                {
                    if (h.Value != null)
                    {
                        return decimal.Parse(h.Value.ToString());
                    }
                }
            }
            return 0;
        }

        public static void SortEmployee(this List<Employee> emplList, IComparer<Employee> emplComparer)
        {
            emplList.Sort(emplComparer);
            // For the two department comparers, a second pass splits the sorted list into three
            // groups and keeps the sorted order inside each: named departments first, then "Keine
            // Abteilung", then null or empty. Example: A(""), B("Lager"), C("Keine Abteilung") end
            // up as B, C, A.
            if (emplComparer is EmployeeDepartmentComparer || emplComparer is EmployeeDepartmentSalaryNumberComparer)
            {
                List<Employee> noDepartmentEmployee = new List<Employee>();
                List<Employee> emplyoeesWithEmptyDepartment = new List<Employee>();
                List<Employee> emplyoeesWithDepartments = new List<Employee>();
                foreach (Employee empl in emplList)
                {
                    if (string.IsNullOrEmpty(empl.Department))
                    {
                        emplyoeesWithEmptyDepartment.Add(empl);
                    }
                    else if (empl.Department.Equals("Keine Abteilung"))
                    {
                        noDepartmentEmployee.Add(empl);
                    }
                    else
                    {
                        emplyoeesWithDepartments.Add(empl);
                    }
                }
                emplList.Clear();
                emplList.AddRange(emplyoeesWithDepartments);
                emplList.AddRange(noDepartmentEmployee);
                emplList.AddRange(emplyoeesWithEmptyDepartment);
            }
        }

        /// <summary>
        /// Liefert ein beliebiges Control, das sich im Parametergitter befindet.
        /// </summary>
        public static Control GetAnyControlAt(this TableLayoutPanel panel, int column, int row)
        {
            foreach (Control c in panel.Controls)
            {
                TableLayoutPanelCellPosition p = panel.GetCellPosition(c);
                if (p.Column == column && p.Row == row)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Die generische Methode sorgt dafür, dass man beliebige Objekte clonen kann.
        /// (Alle Klassen sind zunächst mal nicht clonebar, dh. man kann die Methode Clone() nicht benutzen, da sie fehlt!)
        /// </summary>
        public static T CloneObject<T>(this T obj)
        {
            // MemberwiseClone makes a shallow copy, so reference fields of the copy point to the
            // same objects as the original. A null obj throws NullReferenceException at GetType.
            return (T)(obj.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.Invoke(obj, null));
        }
    }
}
