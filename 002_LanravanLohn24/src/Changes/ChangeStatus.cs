namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Where a change stands; Change.Status derives it from the change's dates. The names are the
    /// suffixes of the ChangeStatus* resources.
    /// </summary>
    public enum ChangeStatus
    {
        New,
        Send,
        Received,
        Deleted
    }
}
