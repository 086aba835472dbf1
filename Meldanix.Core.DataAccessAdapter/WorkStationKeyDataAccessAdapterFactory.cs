/*
 * Creates workstation key adapters from a Session or from a data source name. The one-argument
 * overloads create a default context from that name, using the session's DataSourceName for the
 * session overload. They then forward to the two-argument overloads, which take a supplied context
 * and construct the adapter directly.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.WorkstationKey.Data;

namespace Meldanix.Core.DataAccessAdapter
{
  public class WorkStationKeyDataAccessAdapterFactory : IWorkStationKeyDataAccessFactory
  {
    public IWorkStationKeyDataAccess Create(Session session)
    {
      return Create(session, WorkStationKeyDataAccessContext.Create(session.DataSourceName));
    }

    public IWorkStationKeyDataAccess Create(Session session, IWorkStationKeyDataAccessContext context)
    {
      return new WorkStationKeyDataAccessAdapter(session, context);
    }

    public IWorkStationKeyDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, WorkStationKeyDataAccessContext.Create(dataSourceName));
    }

    public IWorkStationKeyDataAccess Create(string dataSourceName, IWorkStationKeyDataAccessContext context)
    {
      return new WorkStationKeyDataAccessAdapter(dataSourceName, context);
    }
  }
}
