/*
 * Handler signature for change events, receiving the sender and a ChangeEventArg.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void ChangeEventHandler(object sender, ChangeEventArg e);
}
