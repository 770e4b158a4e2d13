/*
 * Handler for pushing status text, with an argument typed EventArgs<string>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void PushStatusTextEventHandler(object sender, EventArgs<string> e);
}
