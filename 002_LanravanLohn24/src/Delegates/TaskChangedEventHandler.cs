/*
 * Handler for task changes, receiving the sender and an EventArgs<string>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void TaskChangedEventHandler(object sender, EventArgs<string> e);
}
