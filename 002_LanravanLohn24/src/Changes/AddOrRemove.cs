/*
 * Two-valued flag saying whether a change adds or removes something.
 */
namespace Lanravan.Lohn24.Changes
{
    public enum AddOrRemove
    {
        Add,
        Remove
    }
}
