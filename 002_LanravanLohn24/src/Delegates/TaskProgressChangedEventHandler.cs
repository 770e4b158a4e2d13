/*
 * Handler for task progress changes, receiving the sender and an EventArgs<int>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void TaskProgressChangedEventHandler(object sender, EventArgs<int> e);
}
