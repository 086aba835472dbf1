namespace Meldanix.Workflow
{
    /// <summary>
    /// The process list of a life cycle, as IManager returns it for a life cycle or a queue. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IProcessList
    {
    }
}
