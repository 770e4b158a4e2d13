/*
 * Handler for changes to a task's progress maximum, with EventArgs<int>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void TaskProgressMaximumChangedEventHandler(object sender, EventArgs<int> e);
}
