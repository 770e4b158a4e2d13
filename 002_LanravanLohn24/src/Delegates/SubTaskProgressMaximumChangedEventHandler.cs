/*
 * Handler for changes to a subtask's progress maximum, typed EventArgs<int>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void SubTaskProgressMaximumChangedEventHandler(object sender, EventArgs<int> e);
}
