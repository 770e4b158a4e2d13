using System.Drawing;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A row of the change lists that is no change (a header); it is never stored or sent.
    /// </summary>
    public abstract class ChangeDummy : Change
    {
        public override Bitmap IconNonStatic { get { return null; } }

        public override bool CanBeDeletedManually { get { return false; } }

        public override bool CurrentUserHasRight()
        {
            return true;
        }

        public override string ToString()
        {
            return Message ?? "";
        }
    }
}
