/*
 * Handler for a panel's finished action, using plain System.EventArgs with no payload.
 */
namespace Lanravan.Lohn24.Delegates
{
    public delegate void PanelFinishedActionEventHandler(object sender, System.EventArgs e);
}
