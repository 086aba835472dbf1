namespace Meldanix.WorkView
{
    /// <summary>
    /// Creates a contact synchronization manager for a given ISession.
    /// </summary>
    public interface IOutlookSynchronizationManagerFactory
    {
        IOutlookSynchronizationManager CreateOutlookSynchronizationManager(ISession session);
    }
}
