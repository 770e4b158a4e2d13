/*
 * Handler signature for employee data type changes, passing an EmployeeDataTypeEventArg.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void EmployeeDataTypeChangedEventHandler(object sender, EmployeeDataTypeEventArg e);
}
