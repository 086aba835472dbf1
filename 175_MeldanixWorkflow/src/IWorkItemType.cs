namespace Meldanix.Workflow
{
    /// <summary>
    /// An item type that a life cycle allows, as IManager returns it. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IWorkItemType
    {
    }
}
