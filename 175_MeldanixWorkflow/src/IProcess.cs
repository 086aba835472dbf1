namespace Meldanix.Workflow
{
    /// <summary>
    /// A workflow process (life cycle version) as IManager returns it. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IProcess
    {
    }
}
