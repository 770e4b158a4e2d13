/*
 * Bit-flag actions whose powers of two combine, so Create|Send is 3.
 */
using System;

namespace Lanravan.Lohn24.UI.Archiv
{
    [Flags]
    public enum ChangeAction
    {
        Create = 1,
        Send = 2,
        Receive = 4,
        Delete = 8,
    }
}
