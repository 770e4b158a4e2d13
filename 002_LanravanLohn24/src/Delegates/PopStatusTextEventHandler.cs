/*
 * Handler for popping status text, using plain System.EventArgs with no payload.
 */
namespace Lanravan.Lohn24.Delegates
{
    public delegate void PopStatusTextEventHandler(object sender, System.EventArgs e);
}
