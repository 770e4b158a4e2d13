/*
 * Handler signature for file events whose argument is typed EventArgs<string>.
 */
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.Delegates
{
    public delegate void FileEventHandler(object sender, EventArgs<string> e);
}
