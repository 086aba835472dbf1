/*
 * Turns a session into a GIS map configuration data access object. It either builds the context
 * from the session's data source name or uses a context the caller supplies.
 */
using Meldanix.Core.Data;
using Meldanix.Core.GIS.Data;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class GisMapConfigurationDataAccessAdapterFactory : IGisMapConfigurationDataAccessFactory
  {
    public IGisMapConfigurationDataAccess Create(Session session)
    {
      return this.Create(session, Meldanix.Core.Infrastructure.GisMapConfigurationContext.Create(session.DataSourceName));
    }

    public IGisMapConfigurationDataAccess Create(Session session, Meldanix.Core.Infrastructure.IGisMapConfigurationContext context)
    {
      return new GisMapConfigurationDataAccessAdapter(session, context);
    }
  }
}
