/*
 * Handler for subtask progress changes, with an argument typed EventArgs<int>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void SubTaskProgressChangedEventHandler(object sender, EventArgs<int> e);
}
