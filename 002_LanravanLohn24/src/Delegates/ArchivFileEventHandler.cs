/*
 * Handler signature for events raised with an ArchivFileEventArg payload.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void ArchivFileEventHandler(object sender, ArchivFileEventArg e);
}
