using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
  /// <summary>
  /// Context for UserMarkupSettings database interaction.
  /// </summary>
  public class UserMarkupSettingsContext : IUserMarkupSettingsContext
  {
    /// <summary>
    /// The single Value placeholder is bound to the user number passed to Execute.
    /// </summary>
    static IQuery _getSettingsForUser = Select.From<usermarkupsettings>().Where.Column(usermarkupsettings.Columns.USERNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Placeholders bind in order: user number first, then markup type, matching the argument order
    /// in the calls below.
    /// </summary>
    static IQuery _getCountForUserAndMarkup = Select.Columns(FunctionExtensions.SQLCountOf(usermarkupsettings.Columns.USERNUM)).From<usermarkupsettings>().Where.Column(usermarkupsettings.Columns.USERNUM).Equals.Value.And.Column(usermarkupsettings.Columns.MARKUPTYPE).Equals.Value.EndQuery;
    /// <summary>
    /// Same filter as the count query; callers must pass user number before markup type even though
    /// the public methods take markup type first.
    /// </summary>
    static IQuery _getSettingsForUserAndMarkup = Select.From<usermarkupsettings>().Where.Column(usermarkupsettings.Columns.USERNUM).Equals.Value.And.Column(usermarkupsettings.Columns.MARKUPTYPE).Equals.Value.EndQuery;
    private DatabaseContext _context;

    internal UserMarkupSettingsContext(DatabaseContext context)
    {
      _context = context;
    }

    /// <summary>
    /// Create a UserMarkupSettings Context
    /// </summary>
    /// <param name="dataSourceName">The DataSourceName used to connect to the database.</param>
    /// <returns>The UserMarkupSettingsContext.</returns>
    public static IUserMarkupSettingsContext Create(string dataSourceName)
    {
      return Create(new DatabaseContext(dataSourceName));
    }

    /// <summary>
    /// Create a UserMarkupSettings Context
    /// </summary>
    /// <param name="context">The Database context to use to connect to the database</param>
    /// <returns>The UserMarkupSettingsContext.</returns>
    public static IUserMarkupSettingsContext Create(DatabaseContext context)
    {
      return new UserMarkupSettingsContext(context);
    }

    /// <summary>
    /// Retrieve the UserMarkupSettings information from the database.
    /// </summary>
    /// <returns>The UserMarkupSettings.</returns>
    public IEnumerable<usermarkupsettings> GetMarkupSettings(long userId)
    {
      // Returns every markup setting row for the user; an unknown user gives an empty sequence,
      // not null.
      return _context.Execute(_getSettingsForUser, userId).Select((x) => x.GetDataObject<usermarkupsettings>());
    }

    /// <summary>
    /// Retrieve the specific UserMarkupSettings from the database.
    /// </summary>
    /// <param name="markupType">The markup mode.</param>
    /// <param name="userId">The user number.</param>
    public usermarkupsettings GetMarkupSettings(long markupType, long userId)
    {
      // Arguments are swapped relative to the method signature so they line up with the query
      // placeholders. Returns null when no row matches; if several match, only the first is used.
      return _context.Execute(_getSettingsForUserAndMarkup, userId, markupType).FirstOrDefault()?.GetDataObject<usermarkupsettings>();
    }

    /// <summary>
    /// Find the specific markup count for a user.
    /// </summary>
    public long GetCountForUserAndMarkup(long markupType, long userId)
    {
      // FirstOrDefault is followed by a plain member call, so an empty result would fail here
      // rather than yield zero; a count query normally returns one row.
      var _result = _context.Execute(_getCountForUserAndMarkup, userId, markupType).FirstOrDefault().GetSqlCount(usermarkupsettings.Columns.USERNUM);
      return (long)_result;
    }

    /// <summary>
    /// Insert a new UserMarkupSettings into the database.
    /// </summary>
    /// <param name="userMarkupSettings">UserMarkupSettings to add to the database.</param>
    public bool Insert(usermarkupsettings userMarkupSettings)
    {
      // Inserts a new row; it does not check whether a row for the same user and markup type
      // already exists.
      return _context.Insert(userMarkupSettings);
    }

    /// <summary>
    /// Alter an existing UserMarkupSettings in the database.
    /// </summary>
    /// <param name="userMarkupSettings">UserMarkupSettings to update in the database.</param>
    public long Update(usermarkupsettings userMarkupSettings)
    {
      // Built per call because the SET values come from this object; the WHERE uses its own user
      // number and markup type, so those two fields select the row.
      var query = Update<usermarkupsettings>.Set.DataObject(userMarkupSettings).Where.Column(usermarkupsettings.Columns.USERNUM).Equals.Value.And.Column(usermarkupsettings.Columns.MARKUPTYPE).Equals.Value.EndQuery;
      // Returns the number of rows changed; zero means no row existed for that user and markup
      // type.
      return _context.Execute(query, userMarkupSettings.usernum, userMarkupSettings.markuptype);
    }
  }
}
