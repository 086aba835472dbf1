using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure {
  /// <summary>
  /// The class for the CAD Context
  /// </summary>
  public class CADScopeContext : ICADScopeContext {
    /// <summary>
    /// Data access for CAD scopes and the stored paths of the files recorded under them.
    /// </summary>
    DatabaseContext _context;

    /// <summary>
    /// Initializes a new instance of the <see cref="CADScopeContext"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
      internal CADScopeContext(DatabaseContext context) {
      _context = context;
    }

    /// <summary>
    /// Creates the specified data source name.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <returns>Context</returns>
    public static ICADScopeContext Create(string dataSourceName) {
      return Create(new DatabaseContext(dataSourceName));
    }

    /// <summary>
    /// Creates the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <returns>Context</returns>
    public static ICADScopeContext Create(DatabaseContext context) {
      return new CADScopeContext(context);
    }

    /// <summary>
    /// Adds the CAD scope.
    /// </summary>
    /// <param name="cadScope">The cad scope.</param>
    /// <returns>If the query succeeded.</returns>
    public bool AddCADScope(cadscope cadScope) {
      return _context.Insert(cadScope, false);
    }

    /// <summary>
    /// Gets all CAD scopes.
    /// </summary>
    /// <returns>The CAD Scopes</returns>
    public IEnumerable<cadscope> GetAllCADScopes() {
      // Passes 0 as the lower bound for the all-scopes query, so only scopes with an id of zero or
      // more are returned, ordered by id.
      return _context.Execute(allQuery, 0)
                  .Select(x => x.GetDataObject<cadscope>());
    }

    /// <summary>
    /// Gets the CAD scope by id.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns>The CAD scope</returns>
    public cadscope GetCADScopeById(long id) {
      // Returns null when no scope has this id.
      return _context.Execute(idQuery, id)
                  .Select(x => x.GetDataObject<cadscope>())
                  .FirstOrDefault();
    }

    /// <summary>
    /// Gets the CAD scopeby name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The CAD Scope</returns>
    public cadscope GetCADScopeByName(string name) {
      // Returns the first match, or null when none matches; nothing here stops several scopes from
      // sharing a name.
      return _context.Execute(nameQuery, name)
                  .Select(x => x.GetDataObject<cadscope>())
                  .FirstOrDefault();
    }

    /// <summary>
    /// Gets the paths by scope id.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns>The paths.</returns>
    public IEnumerable<originalfilename> GetPathsByScopeId(long id) {
      // Each returned object carries only the stripped path column, with other fields left unset,
      // and each distinct path appears once.
      return _context.Execute(_getPathsByID, id)
                  .Select(x => x.GetDataObject<originalfilename>());
    }

    #region Queries

    /// <summary>
    /// The id query for selecting a CADScope
    /// </summary>
    private static IQuery idQuery =
      Select.From<cadscope>()
        .Where.Column(cadscope.Columns.CADSCOPENUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// The name query for selecting a CADScope
    /// </summary>
    private static IQuery nameQuery =
      Select.From<cadscope>()
        .Where.Column(cadscope.Columns.CADSCOPENAME).Equals.Value
      .EndQuery;

    /// <summary>
    /// The all query for selecting a CADScope
    /// </summary>
    private static IQuery allQuery =
      Select.From<cadscope>()
        .Where.Column(cadscope.Columns.CADSCOPENUM).GreaterThanEquals.Value
          .OrderAscendingBy.Column(cadscope.Columns.CADSCOPENUM)
      .EndQuery;

    /// <summary>
    /// The get paths by id
    /// </summary>
    private static IQuery _getPathsByID =
      Select.Distinct.Columns(originalfilename.Columns.STRIPPEDPATH)
        .From<originalfilename>()
          .Where.Column(originalfilename.Columns.CADSCOPENUM).Equals.Value
      .EndQuery;

    #endregion
  }
}
