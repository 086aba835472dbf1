using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
  /// <summary>
  /// Context for WOPI database interaction.
  /// </summary>
  public class WOPIContext : IWOPIContext
  {
    private DatabaseContext _context;

    /// <summary>
    /// Placeholders bind in order: item number, then user number.
    /// </summary>
    private static readonly IQuery _getEditSessionInstanceQuery = Select.From<editsession>()
                                                           .Where
                                                           .Column(editsession.Columns.ITEMNUM).Equals.Value
                                                           .And
                                                           .Column(editsession.Columns.USERNUM).Equals.Value
                                                           .EndQuery;
    private static readonly IQuery _getEditSessionDocQuery = Select.From<editsession>()
                                                          .Where
                                                          .Column(editsession.Columns.ITEMNUM).Equals.Value
                                                          .EndQuery;
    private static readonly IQuery _getEditSessionGuidInstanceQuery = Select.From<editsession>()
                                                           .Where
                                                           .Column(editsession.Columns.GUID).Equals.Value
                                                        .EndQuery;
    private static readonly IQuery _getEditSessionTokenInstanceQuery = Select.From<editsession>()
                                                                      .Where
                                                                      .Column(editsession.Columns.ACCESSTOKEN).Equals.Value
                                                                   .EndQuery;
    private static readonly IQuery _getEditSessionQuery = Select.From<editsession>().EndQuery;
    /// <summary>
    /// Lists persistent edit session rows for one document.
    /// </summary>
    private static readonly IQuery _getUserXEditSessionQuery = Select.From<userxeditsession>()
                                                               .Where
                                                               .Column(userxeditsession.Columns.ITEMNUM).Equals.Value.EndQuery;

    private static IQuery _getWOPISettings = Select.From<wopisettings>().EndQuery;
    /// <summary>
    /// Looks up a checkout row by its lock guid.
    /// </summary>
    private static IQuery _getPersistentCheckoutItemByLockGuidQuery = Select.From<checkouttable>().Where.Column(checkouttable.Columns.GUID).Equals.Value.EndQuery;


    private static readonly IModifierQuery _removeEditSessionByGuid = Delete<editsession>
                                                   .Where
                                                   .Column(editsession.Columns.GUID).Equals.Value
                                                   .EndQuery;
    private static readonly IModifierQuery _removeEditSessionByToken = Delete<editsession>
                                                   .Where
                                                   .Column(editsession.Columns.ACCESSTOKEN).Equals.Value
                                                   .EndQuery;
    /// <summary>
    /// Placeholders bind in order: item number, then user number.
    /// </summary>
    private static readonly IModifierQuery _removeEditSessionByItemNumAndUserNum = Delete<editsession>
                                                    .Where
                                                    .Column(editsession.Columns.ITEMNUM).Equals.Value
                                                    .And
                                                    .Column(editsession.Columns.USERNUM).Equals.Value
                                                    .EndQuery;
    /// <summary>
    /// Deletes every persistent session row for the document, whatever user or token.
    /// </summary>
    private static readonly IModifierQuery _removeUserXEditSessions = Delete<userxeditsession>
                                                .Where
                                                .Column(userxeditsession.Columns.ITEMNUM).Equals.Value
                                                .EndQuery;
    /// <summary>
    /// Narrowest delete: item number, user number and access token must all match, bound in that
    /// order.
    /// </summary>
    private static readonly IModifierQuery _removeUserXEditSession = Delete<userxeditsession>
                                                .Where
                                                .Column(userxeditsession.Columns.ITEMNUM).Equals.Value
                                                .And
                                                .Column(userxeditsession.Columns.USERNUM).Equals.Value
                                                .And
                                                .Column(userxeditsession.Columns.ACCESSTOKEN).Equals.Value
                                                .EndQuery;

    internal WOPIContext(DatabaseContext context)
    {
      _context = context;
    }

    /// <summary>
    /// Create a WOPIContext
    /// </summary>
    /// <param name="dataSourceName">The DataSourceName to use to connect to the database.</param>
    public static IWOPIContext Create(string dataSourceName)
    {
      // Opens a separate DatabaseContext for the named data source.
      return Create(new DatabaseContext(dataSourceName));
    }

    /// <summary>
    /// Create a WOPIContext
    /// </summary>
    /// <param name="context">The database context to use to connect to the database.</param>
    public static IWOPIContext Create(DatabaseContext context)
    {
      return new WOPIContext(context);
    }

    /// <summary>
    /// Retrieve the WOPISettings information from the database.
    /// </summary>
    public wopisettings GetWopiSettings()
    {
      // Only the first settings row is used; returns null when the table is empty.
      return _context.Execute(_getWOPISettings).Select(d => d.GetDataObject<wopisettings>()).FirstOrDefault();
    }

    /// <summary>
    /// Retrieves the edit session for a given user and document id.
    /// </summary>
    /// <param name="itemnum">Item number for document.</param>
    /// <param name="usernum">User number for user.</param>
    /// <returns>Will return an edit session for the given doc and user or null if no session exists.</returns>
    public editsession GetEditSessionByItemNumAndUserNum(long itemnum, long usernum)
    {
      // Returns null when the user has no session on the document; if several match, only the
      // first is returned.
      return _context.Execute(_getEditSessionInstanceQuery, itemnum, usernum).Select(x => x.GetDataObject<editsession>()).FirstOrDefault();
    }

    /// <summary>
    /// Retrieves the edit session for given guid.
    /// </summary>
    /// <param name="lockGuid">Lock guid for session.</param>
    /// <returns>Will return an edit session or null if no session exists.</returns>
    public editsession GetEditSessionByLockGuid(string lockGuid)
    {
      // Null when no session has this lock guid.
      return _context.Execute(_getEditSessionGuidInstanceQuery, lockGuid).Select(x => x.GetDataObject<editsession>()).FirstOrDefault();
    }

    /// <summary>
    /// Retrieves the edit session for given access Token.
    /// </summary>
    /// <param name="accessToken">The access Token for this session.</param>
    /// <returns>Will return an edit session or null if no session exists.</returns>
    public editsession GetEditSessionByAccessToken(string accessToken)
    {
      // Null when no session holds this access token.
      return _context.Execute(_getEditSessionTokenInstanceQuery, accessToken).Select(x => x.GetDataObject<editsession>()).FirstOrDefault();
    }

    /// <summary>
    /// Retrieves the edit session for a given document id.
    /// </summary>
    /// <param name="itemnum">Item number for document.</param>
    /// <returns>Will return an edit session for the given doc or null if no session exists.</returns>
    public editsession GetEditSessionByItemNum(long itemnum)
    {
      // Filters on the document only, so with several users' sessions on one document an arbitrary
      // first one is returned.
      return _context.Execute(_getEditSessionDocQuery, itemnum).Select(x => x.GetDataObject<editsession>()).FirstOrDefault();
    }

    /// <summary>
    /// Retrieves an enumerable of all edit sessions.
    /// </summary>
    /// <returns>An enumerable of all edit sessions.</returns>
    public IEnumerable<editsession> GetEditSessionList()
    {
      // Reads every edit session unfiltered; mapping is deferred until enumeration.
      return _context.Execute(_getEditSessionQuery).Select((x) => x.GetDataObject<editsession>());
    }

    /// <summary>
    /// Remove an edit session with given guid.
    /// </summary>
    /// <param name="guid">guid of the edit session to remove</param>
    public long RemoveEditSessionByGuid(string guid)
    {
      // Returns the number of rows deleted; zero means no session had this guid.
      return _context.Execute(_removeEditSessionByGuid, guid);
    }

    /// <summary>
    /// Remove an edit session that has the given access token.
    /// </summary>
    /// <param name="accessToken">Access token</param>
    public long RemoveEditSessionByAccessToken(string accessToken)
    {
      return _context.Execute(_removeEditSessionByToken, accessToken);
    }

    /// <summary>
    /// Remove an edit session that has the given item number and user number
    /// </summary>
    /// <param name="itemNum">item number of edit sessions to remove</param>
    /// <param name="userId">User number of edit sessions to remove</param>
    public long RemoveEditSessionByItemNumAndUserNum(long itemNum, long userId)
    {
      // Argument order must match the query: item number, then user number.
      return _context.Execute(_removeEditSessionByItemNumAndUserNum, itemNum, userId);
    }

    /// <summary>
    /// Saves the edit session
    /// </summary>
    /// <returns>true if succesful; otherwise, false</returns>
    public bool SaveEditSession(editsession editSession)
    {
      // Inserts a new row; it does not check for an existing session on the same document and
      // user.
      return _context.Insert(editSession);
    }
    /// <summary>
    /// Updates a session with the given guid
    /// </summary>
    /// <param name="editSession">edit session to alter</param>
    /// <param name="guid">guid of session to alter</param>
    /// <returns>item affected</returns>
    public long UpdateEditSessionByGuid(editsession editSession, string guid)
    {
      // Built per call because the SET values come from the passed object; the row is selected by
      // the guid argument, not the object's own guid.
      var query = Update<editsession>.Set.DataObject(editSession).Where.Column(editsession.Columns.GUID).Equals.Value.EndQuery;
      return _context.Execute(query, guid);
    }
    /// <summary>
    /// Updates a session with the given access token
    /// </summary>
    /// <param name="editSession">edit session to alter</param>
    /// <param name="accessToken">access tokens of session to alter</param>
    /// <returns>item affected</returns>
    public long UpdateEditSessionByToken(editsession editSession, string accessToken)
    {
      // The row is selected by the access token argument, so a changed token in the object is
      // written over the old one.
      var query = Update<editsession>.Set.DataObject(editSession).Where.Column(editsession.Columns.ACCESSTOKEN).Equals.Value.EndQuery;
      return _context.Execute(query, accessToken);
    }

    /// <summary>
    /// Gets all of the persistent edit sessions that a given document number has.
    /// </summary>
    /// <param name="itemnum">The document number.</param>
    /// <returns>An enumerable of all the relevent persistent edit sessions</returns>
    public IEnumerable<userxeditsession> GetUserXEditSessionsByItemNum(long itemnum)
    {
      return _context.Execute(_getUserXEditSessionQuery, itemnum).Select((x) => x.GetDataObject<userxeditsession>());
    }

    /// <summary>
    /// Saves the persistent edit session.
    /// </summary>
    /// <param name="userXEditsession">The object to save.</param>
    /// <returns>True if succesful; otherwise, false</returns>
    public bool SaveUserXEditsession(userxeditsession userXEditsession)
    {
      // Inserts without checking for an existing persistent session.
      return _context.Insert(userXEditsession);
    }

    /// <summary>
    /// Removes a persistent edit session by item num.
    /// </summary>
    /// <param name="itemNum">The document number.</param>
    public long RemoveUserXEditSessionByItemNum(long itemNum)
    {
      // Returns the number of rows removed, possibly several for one document.
      return _context.Execute(_removeUserXEditSessions, itemNum);
    }

    /// <summary>
    /// Removes a persistent edit session by item num, user num, and access token.
    /// </summary>
    public long RemoveUserXEditSessionByItemNumUserNumAndToken(long itemNum, long userNum, string accessToken)
    {
      return _context.Execute(_removeUserXEditSession, itemNum, userNum, accessToken);
    }

    /// <summary>
    /// Updates an edit session using the document number and user number.
    /// </summary>
    public long UpdateEditSessionByItemNumAndUserNum(editsession editSession, long itemNum, long userNum)
    {
      // Rows are chosen by the item and user number arguments, not by fields in the passed object.
      var query = Update<editsession>.Set.DataObject(editSession).Where.Column(editsession.Columns.ITEMNUM).Equals.Value.And.Column(editsession.Columns.USERNUM).Equals.Value.EndQuery;
      return _context.Execute(query, itemNum, userNum);
    }

    /// <summary>
    /// Deletes the checkout row that matches the given object, which releases that lock.
    /// </summary>
    public long RemoveCheckOutTable(checkouttable checkoutTable)
    {
      return _context.Delete(checkoutTable);
    }

    public checkouttable GetCheckoutItemByLockGuid(string guid)
    {
      // Returns null when no checkout row has this lock guid.
      return _context.Execute(_getPersistentCheckoutItemByLockGuidQuery, guid).Select(x => x.GetDataObject<checkouttable>()).FirstOrDefault();
    }
  }
}
