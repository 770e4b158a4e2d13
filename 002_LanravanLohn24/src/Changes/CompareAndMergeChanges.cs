namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Outcome of comparing a change with the changes already there; NoMatch (0, the value of
    /// ChangeStatus.New) means the change stands on its own.
    /// </summary>
    public static class CompareAndMergeChanges
    {
        public enum Result
        {
            NoMatch
        }
    }
}
