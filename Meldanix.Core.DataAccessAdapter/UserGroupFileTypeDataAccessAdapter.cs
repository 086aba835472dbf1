/*
 * Reads the allowed user-group file types from a context and converts the raw usergroupxfiletype
 * rows into a UserGroupFileTypeList for one data source.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  internal class UserGroupFileTypeDataAccessAdapter : IUserGroupFileTypeDataAccess
  {
    private string _dataSourceName;
    private Session _session;
    private IUserGroupFileTypeContext _context;

    internal UserGroupFileTypeDataAccessAdapter(Session session, IUserGroupFileTypeContext context)
    {
      _dataSourceName = session.DataSourceName;
      _session = session;
      _context = context;
    }

    /// <summary>
    /// Leaves _session null, so GetAllowedFileTypes passes a null session to ConvertTo when built
    /// this way.
    /// </summary>
    internal UserGroupFileTypeDataAccessAdapter(string dataSource, IUserGroupFileTypeContext context)
    {
      _dataSourceName = dataSource;
      _context = context;
    }

    public UserGroupFileTypeList GetAllowedFileTypes()
    {
      return _context.GetAllowedFileTypes().ConvertTo<usergroupxfiletype, UserGroupFileTypeList>(_dataSourceName, _session);
    }
  }
}
