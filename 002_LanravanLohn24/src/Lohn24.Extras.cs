using System.Collections.Generic;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// What the extras section saves: free employees and the client's working times.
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
    }
}
