/*
 * Animation contract for a CurtainForm, with Begin, a per-step Animate given step and totalSteps,
 * and End.
 */
namespace Lanravan.Lohn24.UI
{
    public interface ICurtainAnimation
    {
        void Begin(CurtainForm curtain);
        void Animate(CurtainForm curtain, int step, int totalSteps);
        void End(CurtainForm curtain);
    }
}
