using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
  /// <summary>
  /// Context for UserGroupFileType database interaction.
  /// </summary>
  public class UserGroupFileTypeContext : IUserGroupFileTypeContext
  {
    /// <summary>
    /// Built once per type and shared by every instance; rows come back ordered by user group
    /// number so entries for the same group stay together.
    /// </summary>
    static IQuery _getusergroupxfiletypes = Select.From<usergroupxfiletype>().OrderAscendingBy.Column(usergroupxfiletype.Columns.USERGROUPNUM).EndQuery;

    private DatabaseContext _context;

    internal UserGroupFileTypeContext(DatabaseContext context)
    {
      _context = context;
    }

    /// <summary>
    /// Create an UserGroupFileTypeContext
    /// </summary>
    /// <param name="dataSourceName">The DataSourceName to use to connect to the database.</param>
    public static IUserGroupFileTypeContext Create(string dataSourceName)
    {
      // Each call opens a new DatabaseContext for the named data source, so instances created this
      // way share no context.
      return Create(new DatabaseContext(dataSourceName));
    }

    /// <summary>
    /// Create an UserGroupFileTypeContext
    /// </summary>
    /// <param name="context">The database context to use to connect to the database.</param>
    public static IUserGroupFileTypeContext Create(DatabaseContext context)
    {
      return new UserGroupFileTypeContext(context);
    }

    /// <summary>
    /// Retrieve the UserGroupFileType information from the database.
    /// </summary>
    public IEnumerable<usergroupxfiletype> GetAllowedFileTypes()
    {
      // The mapping is lazy: the query result is turned into data objects only as the caller
      // enumerates.
      return _context.Execute(_getusergroupxfiletypes).Select((x) => x.GetDataObject<usergroupxfiletype>());
    }
  }
}
