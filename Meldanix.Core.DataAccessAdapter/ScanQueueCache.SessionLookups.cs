/*
 * Wraps session-based scan queue lookups in virtual methods, so a subclass can replace how queue
 * lists and user-workstation queue rows with a sort order are obtained.
 */
namespace Meldanix.Core.DataAccessAdapter
{
  using Meldanix.Core;
  using Meldanix.Core.Batch;
  using Meldanix.Core.Data;
  using Meldanix.Data;
  using Meldanix.Logging.Legacy;

  public class ScanQueueCache
  {
    public virtual ScanQueueList GetScanQueues(Session session)
    {
      return ScanQueue.GetScanQueues(session);
    }

    public virtual ScanQueueXUserWorkstation GetScanQueueXUserWorkstation(long id, Session session, long sortOrder)
    {
      return new ScanQueueXUserWorkstation(id, session, sortOrder);
    }
  }
}
