using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
  /// <summary>
  /// Context for VbScript database interaction.
  /// </summary>
  public class VbScriptContext : IVbScriptContext
  {
    static IQuery _getAllScript = Select.From<vbscripttable>().EndQuery;
    /// <summary>
    /// Joins scripts to hooks by script number and hooks to user group membership, so a script
    /// appears once for each group of the user that hooks it; results are sorted by script name.
    /// </summary>
    static IQuery _getVBScriptsForUserQuery = Select.From<vbscripttable>().InnerJoin<vbscripthooks>().On.Column(vbscripttable.Columns.VBSCRIPTNUM).Equals.Column(vbscripthooks.Columns.VBSCRIPTNUM).InnerJoin<userxusergroup>().On.Column(vbscripthooks.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.OrderAscendingBy.Column(vbscripttable.Columns.VBSCRIPTNAME).EndQuery;
    private DatabaseContext _context;

    internal VbScriptContext(DatabaseContext context)
    {
      _context = context;
    }

    /// <summary>
    /// Create a VbScriptContext
    /// </summary>
    /// <param name="dataSourceName">The DataSourceName used to connect to the database.</param>
    /// <returns>The VbScriptContext.</returns>
    public static IVbScriptContext Create(string dataSourceName)
    {
      // Opens a separate DatabaseContext for the named data source.
      return Create(new DatabaseContext(dataSourceName));
    }

    /// <summary>
    /// Create a VbScriptContext
    /// </summary>
    /// <param name="context">The Database context to use to connect to the database</param>
    /// <returns>The VbScriptContext.</returns>
    public static IVbScriptContext Create(DatabaseContext context)
    {
      return new VbScriptContext(context);
    }

    /// <summary>
    /// Retrieve the VbScripts information from the database.
    /// </summary>
    public IEnumerable<vbscripttable> GetMiroRio()
    {
      // Reads every script with no filter; the mapping runs as the caller enumerates.
      return _context.Execute(_getAllScript).Select((x) => x.GetDataObject<vbscripttable>());
    }

    /// <summary>
    /// Retrieve the VbScripts information for given user from the database.
    /// </summary>
    public IEnumerable<AggregateDataObject> GetAllVBScriptsForUser(long userID)
    {
      // Returns the raw joined rows, not mapped script objects, so callers can read columns from
      // all three tables.
      return _context.Execute(_getVBScriptsForUserQuery, userID);
    }
  }
}
