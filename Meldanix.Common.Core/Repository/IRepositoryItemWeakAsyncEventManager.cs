namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// Marks the per-event managers that a repository item keeps by event type, whatever their
    /// event arguments.
    /// </summary>
    public interface IRepositoryItemWeakAsyncEventManager
    {
    }
}
