/*
 * Builds IScanQueueDocumentTypeDataAccess adapters from either a session or a bare data source
 * name. The short overloads create a context for the data source and a fresh
 * ScanQueueDocumentTypeCache, then delegate to the overloads that take both, which let callers
 * supply their own.
 */
namespace Meldanix.Core.DataAccessAdapter
{
  using Meldanix.Core.Data;
  using Meldanix.Core.Infrastructure;

  public class ScanQueueDocumentTypeDataAccessAdapterFactory : IScanQueueDocumentTypeDataAccessFactory
  {
    public IScanQueueDocumentTypeDataAccess Create(Session session)
    {
      return this.Create(session, ScanQueueDocumentTypeContext.Create(session.DataSourceName), new ScanQueueDocumentTypeCache());
    }

    public IScanQueueDocumentTypeDataAccess Create(Session session, IScanQueueDocumentTypeContext context, ScanQueueDocumentTypeCache scanQueueDocumentTypeCache)
    {
      return new ScanQueueDocumentTypeDataAccessAdapter(session, context, scanQueueDocumentTypeCache);
    }

    /// <summary>
    /// Adapters built from a data source name carry no session.
    /// </summary>
    public IScanQueueDocumentTypeDataAccess Create(string dataSource)
    {
      return this.Create(dataSource, ScanQueueDocumentTypeContext.Create(dataSource), new ScanQueueDocumentTypeCache());
    }

    public IScanQueueDocumentTypeDataAccess Create(string dataSource, IScanQueueDocumentTypeContext context, ScanQueueDocumentTypeCache scanQueueDocumentTypeCache)
    {
      return new ScanQueueDocumentTypeDataAccessAdapter(dataSource, context, scanQueueDocumentTypeCache);
    }
  }
}
