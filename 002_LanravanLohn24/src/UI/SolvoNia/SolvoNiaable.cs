using System.Collections.Generic;

namespace Lanravan.Lohn24.UI.SolvoNia
{
    /// <summary>
    /// Implemented by controls that can open a Solvonia with a menu they build themselves.
    /// </summary>
    public interface SolvoNiaable
    {
        bool acceptsGlobalMouseHandler { get; set; }
        List<SolvoNiaEntry> CreatePanelMenu();
        bool ShowSolvoNia(bool byMouse);
    }
}
