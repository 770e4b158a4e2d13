/*
 * Handler signature for month change events, receiving the sender and a MonthEventArg.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void MonthChangedEventHandler(object sender, MonthEventArg e);
}
