namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The header of a group in the sorted change list: Message is its text (employee, creator,
    /// type or day), SecondMessage an addition such as the employee's salary sum.
    /// </summary>
    public class GroupHeaderDummy : ChangeDummy
    {
        public override ChangeType Type { get { return ChangeType.None; } }

        public string SecondMessage { get; set; }

        public GroupHeaderDummy()
        {
        }
    }
}
