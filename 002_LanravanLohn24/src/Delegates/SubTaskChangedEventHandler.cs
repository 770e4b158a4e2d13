/*
 * Handler for subtask changes, with an argument typed EventArgs<string>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void SubTaskChangedEventHandler(object sender, EventArgs<string> e);
}
