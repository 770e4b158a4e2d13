using System;
using System.Collections.Generic;

namespace Lanravan.Lohn24
{
	/// <summary>
	/// Compares two(sortable) Employees by Salarynumber only
	/// </summary>
	public class EmployeeSalaryNumberComparer : Comparer<Employee>
	{
		/// <summary>
		/// Compares salary numbers numerically when both parse, so "9" sorts before "10"; otherwise
		/// it falls back to plain string order.
		/// </summary>
		public override int Compare(Employee x, Employee y)
		{
			// A null x sorts first even when y is also null.
			if (x == null) return -1;
			if (y == null) return 1;

			try
			{
				return Convert.ToInt64(x.SalaryNumber).CompareTo(Convert.ToInt64(y.SalaryNumber));
			}
			catch (Exception) {}

			return x.SalaryNumber.CompareTo(y.SalaryNumber);
		}
	}

	/// <summary>
	/// Compares two(sortable) Employees by Name and Salarynumber
	/// </summary>
	public class EmployeeNameComparer : Comparer<Employee>
	{
		public override int Compare(Employee x, Employee y)
		{
			if (x == null) return -1;
			if (y == null) return 1;

			if (x.Name == y.Name)
			{
				try
				{
					return Convert.ToInt64(x.SalaryNumber).CompareTo(Convert.ToInt64(y.SalaryNumber));
				}
				catch (Exception) {}

				return x.SalaryNumber.CompareTo(y.SalaryNumber);
			}

			// Names compare with the current culture's string rules.
			return x.Name.CompareTo(y.Name);
		}
	}

	/// <summary>
	/// Compares two(sortable) Employees by Department, Name and Salarynumber
	/// </summary>
	public class EmployeeDepartmentComparer : Comparer<Employee>
	{
		public override int Compare(Employee x, Employee y)
		{
			if (x == null) return -1;
			if (y == null) return 1;

			if (x.Department == y.Department)
			{
				if (x.Name == y.Name)
				{
					try
					{
						return Convert.ToInt64(x.SalaryNumber).CompareTo(Convert.ToInt64(y.SalaryNumber));
					}
					catch (Exception) {}

					return x.SalaryNumber.CompareTo(y.SalaryNumber);
				}

				return x.Name.CompareTo(y.Name);
			}

			// Department order comes first, then name, then salary number.
			if (x.Department == null) return -1;
			if (y.Department == null) return 1;
			return x.Department.CompareTo(y.Department);
		}
	}

	/// <summary>
	/// Compares two(sortable) Employees by Department and Salarynumber
	/// </summary>
	public class EmployeeDepartmentSalaryNumberComparer : Comparer<Employee>
	{
		public override int Compare(Employee x, Employee y)
		{
			if (x == null) return -1;
			if (y == null) return 1;

			if (x.Department == y.Department)
			{
				try
				{
					return Convert.ToInt64(x.SalaryNumber).CompareTo(Convert.ToInt64(y.SalaryNumber));
				}
				catch (Exception) {}

				return x.SalaryNumber.CompareTo(y.SalaryNumber);
			}

			if (x.Department == null) return -1;
			if (y.Department == null) return 1;
			return x.Department.CompareTo(y.Department);
		}
	}

	/// <summary>
	/// Compares two(sortable) Employees by StatusType and Name
	/// </summary>
	public class EmployeeTypeComparer : Comparer<Employee>
	{
		public override int Compare(Employee x, Employee y)
		{
			if (x == null) return -1;
			if (y == null) return 1;

			// Equality and ordering both use Type.Status; equal status falls through to name.
			if (x.Type.Status.CompareTo(y.Type.Status) == 0)
			{
				if (x.Name == y.Name)
				{
					try
					{
						return Convert.ToInt64(x.SalaryNumber).CompareTo(Convert.ToInt64(y.SalaryNumber));
					}
					catch (Exception) {}

					return x.SalaryNumber.CompareTo(y.SalaryNumber);
				}

				return x.Name.CompareTo(y.Name);
			}

			return x.Type.Status.CompareTo(y.Type.Status);
		}
	}

	/// <summary>
	/// Compares two(sortable) Employees by StatusType and Salarynumber
	/// </summary>
	public class EmployeeTypeSalaryNumberComparer : Comparer<Employee>
	{
		public override int Compare(Employee x, Employee y)
		{
			if (x == null) return -1;
			if (y == null) return 1;

			// Equality and ordering both use Type.Status; equal status falls through to the
			// salary number.
			if (x.Type.Status.CompareTo(y.Type.Status) == 0)
			{
				try
				{
					return Convert.ToInt64(x.SalaryNumber).CompareTo(Convert.ToInt64(y.SalaryNumber));
				}
				catch (Exception) {}

				return x.SalaryNumber.CompareTo(y.SalaryNumber);
			}

			return x.Type.Status.CompareTo(y.Type.Status);
		}
	}
}
