/*
 * Builds UserGroupFileTypeDataAccessAdapter instances from either a Session or a bare data source
 * name. The one-argument overloads create a default context for that data source and forward to
 * the two-argument overloads, which take a supplied context.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class UserGroupFileTypeDataAccessAdapterFactory : IUserGroupFileTypeDataAccessFactory
  {
    public IUserGroupFileTypeDataAccess Create(Session session)
    {
      return Create(session, UserGroupFileTypeContext.Create(session.DataSourceName));
    }
    public IUserGroupFileTypeDataAccess Create(Session session, IUserGroupFileTypeContext context)
    {
      return new UserGroupFileTypeDataAccessAdapter(session, context);
    }

    /// <summary>
    /// Adapters built from a name hold no session.
    /// </summary>
    public IUserGroupFileTypeDataAccess Create(string dataSource)
    {
      return Create(dataSource, UserGroupFileTypeContext.Create(dataSource));
    }
    public IUserGroupFileTypeDataAccess Create(string dataSource, IUserGroupFileTypeContext context)
    {
      return new UserGroupFileTypeDataAccessAdapter(dataSource, context);
    }
  }
}
