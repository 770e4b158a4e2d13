/*
 * Handler signature for file deletion events, receiving the sender and a FileDeleteEventArg.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void FileDeleteEventHandler(object sender, FileDeleteEventArg e);
}
