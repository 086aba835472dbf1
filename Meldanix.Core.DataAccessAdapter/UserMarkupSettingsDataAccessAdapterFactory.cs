/*
 * Creates markup-settings adapters for a session, building a default context from the session's
 * data source name unless one is supplied.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
  public class UserMarkupSettingsDataAccessAdapterFactory : IUserMarkupSettingsDataAccessFactory
  {
    public IUserMarkupSettingsDataAccess Create(Session session)
    {
      return Create(session, UserMarkupSettingsContext.Create(session.DataSourceName));
    }
    public IUserMarkupSettingsDataAccess Create(Session session, IUserMarkupSettingsContext context)
    {
      return new UserMarkupSettingsDataAccessAdapter(session, context);
    }
  }
}
