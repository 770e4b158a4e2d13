using System.Collections.Generic;
using System.Windows.Forms;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// What the extras section reads and saves: free employees, the client's working times, and
    /// the employees and archive folders that rights are given for.
    /// </summary>
    internal sealed partial class Lohn24
    {
        /// <summary>
        /// Stores a free employee; a new one (ID -1) gets its ID from the database and joins
        /// the list of free employees.
        /// </summary>
        public void SaveFreeEmployee(Employee employee)
        {
            bool isNew = employee.ID == -1;
            m_DB.SaveFreeEmployees(employee);
            if (isNew && employee.ID != -1)
                FreeEmployees.Add(employee);
        }

        /// <summary>
        /// Deletes a free employee; the database layer also takes it off the list.
        /// </summary>
        public void DeleteFreeEmployee(Employee employee)
        {
            m_DB.DeleteFreeEmployees(employee);
        }

        /// <summary>
        /// Stores the working hours of one employee, or with id -1 the client's defaults that
        /// every employee without working hours of his own follows.
        /// </summary>
        public void SaveWorkingHours(IEnumerable<WorkingHours> list, int id)
        {
            m_DB.SaveWorkingHours(list, id);
        }

        /// <summary>
        /// Stores the vacation plan of one employee, or with id -1 the client's default plan.
        /// </summary>
        public void SaveVacationPlan(IEnumerable<VacationPlan> list, int id)
        {
            m_DB.SaveVacationPlan(list, id);
        }

        /// <summary>
        /// The employees of the current year by ID, shown as "[salary number] name".
        /// </summary>
        public Dictionary<int, string> GetAllAvailableEmployeesCurrentYear()
        {
            return m_DB.GetAllAvailableEmployeesCurrentYear();
        }

        /// <summary>
        /// The archive's folders by year (each year node's Tag is the year), all of them or only
        /// those the current user may see.
        /// </summary>
        public List<TreeNode> GetAllArchivTreeNodes(bool filterUnallowed)
        {
            return m_DB.GetAllArchivTreeNodes(filterUnallowed);
        }
    }
}
