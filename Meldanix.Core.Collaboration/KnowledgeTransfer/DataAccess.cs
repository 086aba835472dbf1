namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Data;
  using System.Linq;
  using System.Net.Mail;
  using System.Resources;
  using System.Text;
  using System.Text.RegularExpressions;
  using Meldanix.Core.Distribution;
  using Meldanix.Data;
  using Meldanix.Data.Legacy;
  using Meldanix.Logging;
  using FenteLor;
  using Meldanix.Types;
  using LogLevel = Microsoft.Extensions.Logging.LogLevel;

  /// <summary>
  /// Used for accessing all reading related data.
  /// </summary>
  internal class DataAccess : Meldanix.Data.Legacy.DataAccessBase
  {
    #region Private Fields

    private Session _session;
    private string _dataSourceName;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the DataAccess class.
    /// </summary>
    /// <param name="session">A valid Session.</param>
    public DataAccess(Session session) : base(session.DataSourceName)
    {
      _session = session;
      _dataSourceName = _session.DataSourceName;
    }

    /// <summary>
    /// Initializes a new instance of the DataAccess class.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source to use.</param>
    internal DataAccess(string dataSourceName) : base(dataSourceName)
    {
      // An instance built this way has no session. Methods that read _session, such as the read
      // lists, NewDocument and Notify, need the Session constructor.
      _session = null;
      _dataSourceName = dataSourceName;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Attaches the session object to the object being attached.
    /// </summary>
    /// <param name="obj"> The attaching object.</param>
    protected internal override void OnSessionAttach(
      Meldanix.Data.Legacy.ISessionState obj)
    {
      // The attached object receives this instance's session, which may be null for
      // data-source-name instances.
      obj.SessionObject = _session;
    }

    /// <summary>
    /// Retrieves all reading groups.
    /// </summary>
    /// <returns>A list of reading groups.</returns>
    public ReadingGroupList GetReadingGroups()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all reading groups.");
      return NewDataOperation().SelectList<ReadingGroupList>();
    }

    /// <summary>
    /// Retrieves the OnBase users that act as Reading Group Administrators.
    /// </summary>
    /// <returns>A list of admin users.</returns>
    public AdminUserList GetAdminUsers()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all admin users.");
      return NewDataOperation().SelectList<AdminUserList>();
    }

    /// <summary>
    /// Retrieves the approval group based on group id.
    /// </summary>
    /// <returns>An approval group.</returns>
    public ApprovalGroup GetApprovalGroupByID(long approvalGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving approval group #" + approvalGroupID.ToString());
      WhereClause wc = new WhereClause();
      wc.Add(rgapprovalgroup.Columns.APPROVALGROUPNUM, approvalGroupID);
      return (ApprovalGroup)NewDataOperation().Select<ApprovalGroup>(wc);
    }

    /// <summary>
    /// Retrieves all approval groups from the data source
    /// </summary>
    /// <returns>A list of approval groups.</returns>
    public ApprovalGroupList GetApprovalGroupsForReportingDashboards()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all approval groups");
      return NewDataOperation().SelectList<ApprovalGroupList>();
    }

    /// <summary>
    /// Retrieves all approval groups for a specific reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of approval groups.</returns>
    public ApprovalGroupList GetApprovalGroups(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving approval groups for reading group #" + readingGroupID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgapprovalgroup.Columns.READINGGROUPNUM, readingGroupID);
      OrderClause orderClause = new OrderClause();
      // Results are sorted by approval group name ascending, so callers receive a stable display
      // order.
      orderClause.Add(rgapprovalgroup.Columns.APPROVALGROUPNAME, Meldanix.Data.Legacy.OrderType.Ascending);
      return NewDataOperation().SelectList<ApprovalGroupList>(whereClause, orderClause);
    }

    /// <summary>
    /// Retrieves all users that are in an approval group.
    /// </summary>
    /// <param name="approvalGroupID">An approval group ID.</param>
    /// <returns>A list of ApprovalGroupUser objects.</returns>
    public ApprovalGroupUserList GetApprovalUsersForGroup(long approvalGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all approval users for approval group #" + approvalGroupID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgagusers.Columns.APPROVALGROUPNUM, approvalGroupID);
      // Only Active members of the approval group are returned.
      whereClause.Add(rgagusers.Columns.STATUS, Convert.ToInt64((int)ApprovalGroupUser.UserStatusType.Active));
      return NewDataOperation().SelectList<ApprovalGroupUserList>(whereClause);
    }

    /// <summary>
    /// Retrieves the active approval users for an OnBase user.
    /// </summary>
    /// <param name="obusernum">The OnBase User ID.</param>
    /// <param name="approvalGroupID">The approval group the user approves documents for (or -1 for all)</param>
    /// <returns>A list of ApprovalGroupUser objects.</returns>
    public ApprovalGroupUserList GetApprovalUsersForOBUser(long obusernum, long approvalGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving approval users for OB user#" + obusernum.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgagusers.Columns.USERNUM, obusernum);
      // Only a positive ID narrows the result to one approval group. -1, 0 or any negative value
      // returns the user's active memberships in every approval group.
      if (approvalGroupID > 0)
      {
        whereClause.Add(rgagusers.Columns.APPROVALGROUPNUM, approvalGroupID);
      }
      // Only Active approval users are returned, so inactive memberships are ignored even when the
      // group ID matches.
      whereClause.Add(rgagusers.Columns.STATUS, Convert.ToInt64((int)ApprovalGroupUser.UserStatusType.Active));
      return NewDataOperation().SelectList<ApprovalGroupUserList>(whereClause);
    }

    /// <summary>
    /// Retrieves All approval users from Reading Documents
    /// </summary>
    /// <returns> A list of ApprovalGroupUser objects.</returns>
    public ApprovalGroupUserList GetApprovalGroupUsers()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all approval users.");
      WhereClause whereClause = new WhereClause();
      // All approval groups are covered, but only Active approval users.
      whereClause.Add(rgagusers.Columns.STATUS, Convert.ToInt64((int)ApprovalGroupUser.UserStatusType.Active));
      return NewDataOperation().SelectList<ApprovalGroupUserList>(whereClause);
    }

    /// <summary>
    /// Retrieves a document by its document number.
    /// </summary>
    /// <param name="documentID">The document number to retrieve.</param>
    /// <returns>A document object.</returns>
    public Document GetDocumentByID(long documentID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving document #" + documentID.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMNAME]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMTYPENUM]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMDATE]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.DATESTORED]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.USERNUM]);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      // The itemdata status check drops rows whose underlying item is no longer available, even
      // when the reading record itself is active.
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.RGDOCUMENTNUM], documentID);
      JoinWhereClause statusSubclause = new JoinWhereClause();
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      // exclude Reading Group Documents
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.TSTESTNUM], -1, Connector.OR);
      // The status rules sit in their own subclause so the OR stays inside it. Adding them
      // straight to whereClause would let the OR bypass the availability and ID filters.
      whereClause.Add(statusSubclause);
      return NewDataOperation().Select<Document>(join, whereClause);
    }

    /// <summary>
    /// Retrieves the documents for an OnBase document number and revision number.
    /// </summary>
    /// <param name="obDocID">The OnBase document number to retrieve.</param>
    /// <param name="revision">The OnBase document revision to retrieve.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsByOBinfo(long obDocID, long revision)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all documents for OB item#" + obDocID.ToString()
        + " & revision#" + revision.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.ITEMNUM], obDocID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCREVNUM], revision);
      return NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Retrieves all documents belonging to a reading group that are ready for a test to be performed.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetGroupDocumentsForTestAssignment(long readingGroupID)
    {
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMNAME]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMTYPENUM]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMDATE]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.DATESTORED]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.USERNUM]);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      // exclude NOT_YET_APPROVED documents
      JoinWhereClause decisionStatusSubclause = new JoinWhereClause();
      decisionStatusSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
      decisionStatusSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);
      whereClause.Add(decisionStatusSubclause);
      // exclude Reading Group Documents
      JoinWhereClause statusSubclause = new JoinWhereClause();
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      // As in GetDocumentByID, the OR is kept inside its own subclause so it cannot loosen the
      // reading group and decision filters.
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.TSTESTNUM], -1, Connector.OR);
      whereClause.Add(statusSubclause);
      return (DocumentList)NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Performs a check to see if the specified document is in the specified reading group
    /// </summary>
    /// <returns>A boolean based on the document's presence within the group</returns>
    public bool HasDocument(long readingGroupID, long documentID, long revisionID)
    {
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      // Unlike the other queries, the join here does not filter on itemdata status. A match counts
      // even when the underlying item is no longer available.
      Join join = new Join(rgdocumentTable, itemdataTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.ITEMNUM], documentID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCREVNUM], revisionID);
      // The status is compared with the literal 0 rather than the enum used elsewhere, so changing
      // the enum values would not change this check.
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], 0);
      // Only the count is fetched. Any matching row for this group, item and revision gives true,
      // and duplicate rows also give true.
      return NewDataOperation().SelectCount(join, whereClause) > 0;
    }

    /// <summary>
    /// Retrieves all active documents that belong to a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetActiveDocumentsForGroup(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents for reading group #" + readingGroupID.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMNAME]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMTYPENUM]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMDATE]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.DATESTORED]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.USERNUM]);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      return NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Retrieves all documents that belong to a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetAllDocumentsForGroup(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents for reading group #" + readingGroupID.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMNAME]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMTYPENUM]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMDATE]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.DATESTORED]);
      join.AddSelectColumn(itemdataTable[itemdata.Columns.USERNUM]);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      JoinWhereClause statusSubclause = new JoinWhereClause();
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      // exclude Reading Group Documents
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.TSTESTNUM], -1, Connector.OR);
      whereClause.Add(statusSubclause);
      return NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Retrieves all documents ready to be approved for a specific reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsForApproval(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents for reading group #" + readingGroupID.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      JoinWhereClause decisionSubclause = new JoinWhereClause();
      // Pending and in-progress decisions are both listed. A document that an approver has started
      // but not finished therefore stays in the approval list.
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalPending));
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovingInProgress), Connector.OR);
      whereClause.Add(decisionSubclause);
      // The status rules again sit in their own subclause so that the OR with test number -1 does
      // not loosen the group and decision filters.
      JoinWhereClause statusSubclause = new JoinWhereClause();
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      // exclude Reading Group Documents
      statusSubclause.Add(rgdocumentTable[rgdocument.Columns.TSTESTNUM], -1, Connector.OR);
      whereClause.Add(statusSubclause);
      return NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Retrieves all documents awaiting test for a specific reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsAwaitingTest(long readingGroupID)
    {
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      // Only rows with test number -1 are returned. This query has no document status or itemdata
      // status filter, so inactive rows with that test number are included.
      whereClause.Add(rgdocumentTable[rgdocument.Columns.TSTESTNUM], -1);
      return NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Retrieves documents pending approval for a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsToApproveForGroup(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents pending approval for reading group #" + readingGroupID.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      Join join = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      join.AddSelectColumns(rgdocumentTable.Columns);
      join.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      // Unlike GetDocumentsForApproval, this requires Active status outright, with no test-number
      // alternative.
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      JoinWhereClause decisionSubclause = new JoinWhereClause();
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalPending));
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovingInProgress), Connector.OR);
      whereClause.Add(decisionSubclause);
      return NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Retrieves all documents ready to read for a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsToReadForGroup(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents ready to view for reading group #" + readingGroupID.ToString());
      // The user comes from the session, so this method needs an instance built from a Session.
      // With the data-source-name constructor _session is null and this line throws.
      long userNum = _session.User.ID;

      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable rgdocumentxuserTable = new JoinTable(typeof(rgdocumentxuser));

      Join itemJoin = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      itemJoin.AddSelectColumns(rgdocumentTable.Columns);
      itemJoin.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);

      // The second join pairs each document row with its per-user association rows on both item
      // number and revision. A row for an older revision of the same item therefore never matches
      // a newer document row.
      Join join = new Join(itemJoin, rgdocumentxuserTable, JoinType.Normal);
      join.Condition.Add(rgdocumentTable[rgdocument.Columns.ITEMNUM], rgdocumentxuserTable[rgdocumentxuser.Columns.ITEMNUM]);
      join.Condition.Add(rgdocumentTable[rgdocument.Columns.DOCREVNUM], rgdocumentxuserTable[rgdocumentxuser.Columns.DOCREVNUM]);
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      // Restricting the association rows to the current user turns the group's document list into
      // this user's assigned list. A document with no association row for the user is left out
      // even when it is in the group.
      whereClause.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.USERNUM], userNum);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      // Documents whose available date is later than the data source clock are hidden until that
      // time passes. The clock is read from the data source rather than the local machine, so
      // client clock drift does not change which documents appear.
      whereClause.Add(rgdocumentTable[rgdocument.Columns.AVAILABLEDATE], DataSource.GetDataSourceTime(_session.DataSourceName), Operator.LESS_THAN_OR_EQUAL);

      // Only documents that either need no approval or are already approved are readable. Pending
      // and in-progress approvals stay out of the reader's list.
      JoinWhereClause decisionSubclause = new JoinWhereClause();
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);
      whereClause.Add(decisionSubclause);

      return NewDataOperation().SelectList<DocumentList>(join, whereClause);
    }

    /// <summary>
    /// Retrieves all documents ready to read for a reading group. This method does exact and equal date searches.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsToReadForGroupReportingDashboards(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents ready to view for reading group #" + readingGroupID.ToString());

      // This variant has no per-user association join, so it lists the group's readable documents
      // for every user. It also never reads _session.User, but it still needs a session for the
      // data source time.
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));

      Join itemJoin = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      itemJoin.AddSelectColumns(rgdocumentTable.Columns);
      itemJoin.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);

      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      // The available date cutoff uses the data source time, the same as the per-user list.
      whereClause.Add(rgdocumentTable[rgdocument.Columns.AVAILABLEDATE], DataSource.GetDataSourceTime(_session.DataSourceName), Operator.LESS_THAN_OR_EQUAL);

      JoinWhereClause decisionSubclause = new JoinWhereClause();
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);
      whereClause.Add(decisionSubclause);

      return NewDataOperation().SelectList<DocumentList>(itemJoin, whereClause);
    }

    /// <summary>
    /// Retrieves all documents to be assigned to readers of a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DKTDocumentList GetDKTDocumentsToBeAssigned(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents for reading group #" + readingGroupID.ToString());
      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));

      Join itemJoin = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      itemJoin.AddSelectColumns(rgdocumentTable.Columns);
      itemJoin.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);

      // Unlike the read lists, there is no available date cutoff here. Documents whose available
      // date is later than now are still returned for assignment.
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));

      JoinWhereClause decisionSubclause = new JoinWhereClause();
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);
      whereClause.Add(decisionSubclause);

      return NewDataOperation().SelectList<DKTDocumentList>(itemJoin, whereClause);
    }

    /// <summary>
    /// Retrieves all documents ready to read for a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsToReadForGroupRaw(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents for reading group #" + readingGroupID.ToString());

      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));

      Join itemJoin = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      itemJoin.AddSelectColumns(rgdocumentTable.Columns);
      itemJoin.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);

      // This has no available date cutoff and no user join. It returns every active, readable
      // document of the group regardless of assignment or timing.
      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupID);
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));

      JoinWhereClause decisionSubclause = new JoinWhereClause();
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
      decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);
      whereClause.Add(decisionSubclause);

      return NewDataOperation().SelectList<DocumentList>(itemJoin, whereClause);
    }

    /// <summary>
    /// Retrieves all active documents posted by an admin user.
    /// </summary>
    /// <param name="adminUserID">An admin user ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsPostedBy(long adminUserID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents posted by admin user #" + adminUserID.ToString());

      JoinTable itemdataTable = new JoinTable(typeof(itemdata));
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));

      Join itemJoin = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
      itemJoin.AddSelectColumns(rgdocumentTable.Columns);
      itemJoin.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);

      JoinWhereClause whereClause = new JoinWhereClause();
      // Only items still available and reading records still Active are returned for the
      // submitting user.
      whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      whereClause.Add(rgdocumentTable[rgdocument.Columns.SUBMITUSERNUM], adminUserID);

      return NewDataOperation().SelectList<DocumentList>(itemJoin, whereClause);
    }

    /// <summary>
    /// Creates a new empty <see cref="Document"/> that is populated with
    /// initial defaults and can be saved to the database.
    /// </summary>
    /// <returns>A new incomplete <see cref="Document"/>.</returns>
    public Document NewDocument()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Create a new document");
      Document document = new Document();

      // Each call draws a new legacy key from the generator, even if the document is never saved.
      // Unused numbers can therefore leave gaps.
      return new Document()
      {
        ID = KeyGenerator.GenerateLegacyKey(this.DataSourceName, LegacyKeys.DOCUMENTNUM),
        DateActivated = DataSource.GetDataSourceTime(_session.DataSourceName),
        DateDeactivated = Meldanix.BelviZaEmptyTime.Value,
        DecisionDate = Meldanix.BelviZaEmptyTime.Value,
        DeadlineDate = Meldanix.BelviZaEmptyTime.Value,
        SessionObject = _session
      };
    }

    /// <summary>
    /// Retrieves one row from the document user association table.
    /// </summary>
    /// <param name="obDocID">The OnBase document number to retrieve.</param>
    /// <param name="revisionNum">The OnBase document revision to retrieve.</param>
    /// <param name="obUserID">The OnBase user number to retrieve.</param>
    /// <returns>a document user association object.</returns>
    public DocumentUserAssociation GetAcknowledgedDocument(long obDocID, long revisionNum, long obUserID)
    {
      WhereClause whereClause = new WhereClause();
      // The item, revision and user together select one association row. The result is cast from
      // Select.
      whereClause.Add(rgdocumentxuser.Columns.ITEMNUM, obDocID);
      whereClause.Add(rgdocumentxuser.Columns.DOCREVNUM, revisionNum);
      whereClause.Add(rgdocumentxuser.Columns.USERNUM, obUserID);
      return (DocumentUserAssociation)NewDataOperation().Select<DocumentUserAssociation>(whereClause);
    }

    /// <summary>
    /// Retrieves all active documents that belong to a list of reading group.
    /// </summary>
    /// <param name="readingGroups">A list of readingGroups to get documents for.</param>
    /// <param name="userID">A user id.</param>
    /// <param name="maxDocCount">The max number of documents to return.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetDocumentsForReadingGroupList(ReadingGroupList readingGroups, long userID, long maxDocCount = -1)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving documents for a list of reading groups");

      // An empty group list returns an empty DocumentList without a query. This also avoids
      // building an OR group that has no terms.
      if (readingGroups.Count > 0)
      {
        JoinTable itemdataTable = new JoinTable(typeof(itemdata));
        JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
        JoinTable rgdocumentxuserTable = new JoinTable(typeof(rgdocumentxuser));

        Join itemJoin = new Join(itemdataTable, rgdocumentTable, JoinType.Normal);
        itemJoin.AddSelectColumns(rgdocumentTable.Columns);
        itemJoin.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMNAME]);
        itemJoin.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMTYPENUM]);
        itemJoin.AddSelectColumn(itemdataTable[itemdata.Columns.ITEMDATE]);
        itemJoin.AddSelectColumn(itemdataTable[itemdata.Columns.DATESTORED]);
        itemJoin.AddSelectColumn(itemdataTable[itemdata.Columns.USERNUM]);
        itemJoin.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);

        Join join = new Join(itemJoin, rgdocumentxuserTable, JoinType.Normal);
        join.Condition.Add(rgdocumentTable[rgdocument.Columns.ITEMNUM], rgdocumentxuserTable[rgdocumentxuser.Columns.ITEMNUM]);
        join.Condition.Add(rgdocumentTable[rgdocument.Columns.DOCREVNUM], rgdocumentxuserTable[rgdocumentxuser.Columns.DOCREVNUM]);
        JoinWhereClause whereClause = new JoinWhereClause();
        whereClause.Add(itemdataTable[itemdata.Columns.STATUS], Convert.ToInt64(DocumentStatus.Available));
        // Only documents assigned to userID through an association row on the same item and
        // revision are returned.
        whereClause.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.USERNUM], userID);
        whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
        // As in the single-group read list, documents become visible only once their available
        // date is at or before the data source time.
        whereClause.Add(rgdocumentTable[rgdocument.Columns.AVAILABLEDATE], DataSource.GetDataSourceTime(_session.DataSourceName), Operator.LESS_THAN_OR_EQUAL);

        JoinWhereClause decisionSubclause = new JoinWhereClause();
        decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
        decisionSubclause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);
        whereClause.Add(decisionSubclause);

        // Each group ID is OR-ed inside its own subclause, so the whole set is AND-ed once with
        // the other filters. With groups 4 and 9 the filter reads "(group = 4 OR group = 9)"
        // rather than loosening the status and user conditions.
        JoinWhereClause groupClause = new JoinWhereClause();
        foreach (ReadingGroup readingGroup in readingGroups)
        {
          groupClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroup.ID, Connector.OR);
        }
        whereClause.Add(groupClause);

        // The operation is compiled here so the row limit can be passed with it. The default
        // maxDocCount of -1 is handed through unchanged to SelectList.
        CompiledOperation op =
          CompiledOperation.SelectGenericList(
            this.Database,
            join,
            whereClause,
            null,
            false);


        return NewDataOperation().SelectList<DocumentList>(op, maxDocCount);
      }

      return new DocumentList();
    }

    /// <summary>
    /// Retrieves all approvals for a group's documents.
    /// </summary>
    /// <param name="approvalGroupID">An approval group ID.</param>
    /// <returns>A list of document approvals.</returns>
    public DocumentApprovalList GetDocumentApprovalsForGroup(long approvalGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving approvals for approval group #" + approvalGroupID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgdocapproval.Columns.APPROVALGROUPNUM, approvalGroupID);
      return NewDataOperation().SelectList<DocumentApprovalList>(whereClause);
    }

    /// <summary>
    /// Retrieves all approvals for the approval groups' documents using the approval group IDs.
    /// </summary>
    /// <param name="approvalGroupIDs">An enumeration of approval group IDs.</param>
    /// <returns>A list of document approvals.</returns>
    public DocumentApprovalList GetDocumentApprovalsForGroups(IEnumerable<long> approvalGroupIDs)
    {
      // A null or empty ID set returns null, not an empty list, so callers must check for null. No
      // query runs in that case.
      if (approvalGroupIDs == null || !approvalGroupIDs.HasItems())
      {
        return null;
      }

      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving approvals for approval groups #" + String.Join(", ", approvalGroupIDs));
      WhereClause whereClause = new WhereClause();
      // Every ID is added with OR, so the result holds approvals from any of the given groups.
      // Duplicate IDs only repeat a term and do not duplicate rows.
      foreach (long approvalGroupID in approvalGroupIDs)
      {
        whereClause.Add(rgdocapproval.Columns.APPROVALGROUPNUM, approvalGroupID, Connector.OR);
      }
      return NewDataOperation().SelectList<DocumentApprovalList>(whereClause);
    }

    /// <summary>
    /// Retrieves all approvals for a document.
    /// </summary>
    /// <param name="documentID">A document ID.</param>
    /// <returns>A list of document approvals.</returns>
    public DocumentApprovalList GetDocumentApprovalsForDocument(long documentID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving approvals for document #" + documentID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgdocapproval.Columns.RGDOCUMENTNUM, documentID);
      return NewDataOperation().SelectList<DocumentApprovalList>(whereClause);
    }

    /// <summary>
    /// Retrieves all document types.
    /// </summary>
    /// <returns>A list of document types.</returns>
    public DocumentTypeList GetDocumentTypes()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all document types");
      return NewDataOperation().SelectList<DocumentTypeList>();
    }

    /// <summary>
    /// Retrieves all document user associations.
    /// </summary>
    /// <returns>All document user associations.</returns>
    public DocumentUserAssociationList GetDocumentUserAssociations()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all document user associations");
      return NewDataOperation().SelectList<DocumentUserAssociationList>();
    }

    /// <summary>
    /// Retrieves all associations for a document.
    /// </summary>
    /// <param name="doc">A document.</param>
    /// <returns>A list of document associations.</returns>
    public DocumentUserAssociationList GetAssociationsFromDocument(Document doc)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving document user associations for document #" + doc.ID.ToString());
      WhereClause whereClause = new WhereClause();
      // Associations are keyed by OnBase item and revision, not by the reading document ID, so all
      // reading records of that revision share them.
      whereClause.Add(rgdocumentxuser.Columns.ITEMNUM, doc.OnbaseDocumentID);
      whereClause.Add(rgdocumentxuser.Columns.DOCREVNUM, doc.DocumentRevision);
      return NewDataOperation().SelectList<DocumentUserAssociationList>(whereClause);
    }

    /// <summary>
    /// Retrieves all associations for a user.
    /// </summary>
    /// <param name="obUserID">An OB user ID.</param>
    /// <returns>A list of document user associations.</returns>
    public DocumentUserAssociationList GetAssociationsFromUser(long obUserID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving document user associations for user #" + obUserID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgdocumentxuser.Columns.USERNUM, obUserID);
      return NewDataOperation().SelectList<DocumentUserAssociationList>(whereClause);
    }

    /// <summary>
    /// Retrieves all active documents that belong to any reading group that the user is a member of.
    /// </summary>
    /// <param name="obUserID">An OB user ID.</param>
    /// <param name="readingGroupFilterID">A reading group ID to filter on, or 0 for all.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetUserAdminDocumentList(long obUserID, long readingGroupFilterID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving user administration documents for user #" + obUserID.ToString() + " and reading group filter " + readingGroupFilterID.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable rgdocumentxuserTable = new JoinTable(typeof(rgdocumentxuser));
      JoinTable itemTable = new JoinTable(typeof(itemdata));

      // The association table drives this join, so a document appears once for each association
      // row the user has on that item and revision.
      Join rgdocxuserJoin = new Join(rgdocumentxuserTable, rgdocumentTable, JoinType.Normal);
      rgdocxuserJoin.AddSelectColumns(rgdocumentTable.Columns);
      rgdocxuserJoin.Condition.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      rgdocxuserJoin.Condition.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.DOCREVNUM], rgdocumentTable[rgdocument.Columns.DOCREVNUM]);

      Join itemJoin = new Join(rgdocxuserJoin, itemTable, JoinType.Normal);
      itemJoin.AddSelectColumn(itemTable[itemdata.Columns.ITEMNAME]);
      itemJoin.AddSelectColumn(itemTable[itemdata.Columns.ITEMTYPENUM]);
      itemJoin.AddSelectColumn(itemTable[itemdata.Columns.ITEMDATE]);
      itemJoin.AddSelectColumn(itemTable[itemdata.Columns.DATESTORED]);
      itemJoin.AddSelectColumn(itemTable[itemdata.Columns.USERNUM]);
      itemJoin.Condition.Add(itemTable[itemdata.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);

      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.USERNUM], obUserID);
      // Active documents, or rows with test number -1, are included. The OR is kept inside its own
      // subclause so it does not loosen the user filter.
      JoinWhereClause docOrTestClause = new JoinWhereClause();
      docOrTestClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      docOrTestClause.Add(rgdocumentTable[rgdocument.Columns.TSTESTNUM], -1, Connector.OR);
      whereClause.Add(docOrTestClause);

      JoinWhereClause approvedDocumentsClause = new JoinWhereClause();
      approvedDocumentsClause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
      approvedDocumentsClause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);

      whereClause.Add(approvedDocumentsClause);

      // A filter of 0 or less means all reading groups.
      if (readingGroupFilterID > 0)
      {
        whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupFilterID);
      }

      return NewDataOperation().SelectList<DocumentList>(itemJoin, whereClause);
    }

    /// <summary>
    /// Gets the delinquent documents based on the provided reading group filter and user list.
    /// </summary>
    /// <param name="readingGroupFilterID">The reading group filter identifier.</param>
    /// <param name="selectedUsers">The list of selected users.</param>
    /// <param name="selectedDocs">The list of selected documents.</param>
    /// <returns>The unread document user associations past their deadline, or null if no users are given.</returns>
    public DocumentUserAssociationList GetDelinquentDocuments(long readingGroupFilterID, UserList selectedUsers, DocumentList selectedDocs)
    {
      // With no users given the method returns null rather than an empty list. This avoids an
      // empty OR clause over user numbers.
      if (selectedUsers == null || selectedUsers.Count == 0)
      {
        return null;
      }
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving user administration documents for " + selectedUsers.Count.ToString() + " users and reading group filter " + readingGroupFilterID.ToString());
      JoinTable rgdocumentTable = new JoinTable(typeof(rgdocument));
      JoinTable rgdocumentxuserTable = new JoinTable(typeof(rgdocumentxuser));

      Join rgdocxuserJoin = new Join(rgdocumentTable, rgdocumentxuserTable, JoinType.Normal);
      rgdocxuserJoin.AddSelectColumns(rgdocumentxuserTable.Columns);
      rgdocxuserJoin.Condition.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.ITEMNUM], rgdocumentTable[rgdocument.Columns.ITEMNUM]);
      rgdocxuserJoin.Condition.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.DOCREVNUM], rgdocumentTable[rgdocument.Columns.DOCREVNUM]);

      JoinWhereClause whereClause = new JoinWhereClause();
      whereClause.Add(rgdocumentTable[rgdocument.Columns.DOCUMENTSTATUS], Convert.ToInt64(Document.DocumentStatusType.Active));
      JoinWhereClause approvedDocumentsClause = new JoinWhereClause();
      approvedDocumentsClause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.ApprovalNotRequired));
      approvedDocumentsClause.Add(rgdocumentTable[rgdocument.Columns.DECISIONSTATUS], Convert.ToInt64(Document.DecisionStatusType.Approved), Connector.OR);
      whereClause.Add(approvedDocumentsClause);
      //Where a deadline date is set
      JoinWhereClause isBeforeDeadlineDate = new JoinWhereClause();
      // Comparing against BelviZaEmptyTime excludes documents that have no deadline. Without it, an
      // empty deadline could compare as already past and every unread document would show as
      // delinquent.
      isBeforeDeadlineDate.Add(rgdocumentTable[rgdocument.Columns.DEADLINEDATE], Meldanix.BelviZaEmptyTime.Value, Operator.NOT_EQUAL, Connector.AND);
      isBeforeDeadlineDate.Add(rgdocumentTable[rgdocument.Columns.DEADLINEDATE], DataSource.GetDataSourceTime(_session.DataSourceName), Operator.LESS_THAN_OR_EQUAL);
      isBeforeDeadlineDate.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.DATEVIEWED], Meldanix.BelviZaEmptyTime.Value, Connector.AND);
      whereClause.Add(isBeforeDeadlineDate);

      // A filter of 0 or less applies no reading group restriction.
      if (readingGroupFilterID > 0)
      {
        whereClause.Add(rgdocumentTable[rgdocument.Columns.READINGGROUPNUM], readingGroupFilterID);
      }

      // Users are OR-ed in their own subclause, so the result is the union of the selected users'
      // overdue rows.
      JoinWhereClause userClause = new JoinWhereClause();
      foreach (User user in selectedUsers)
      {
        userClause.Add(rgdocumentxuserTable[rgdocumentxuser.Columns.USERNUM], user.UserID, Connector.OR);
      }
      whereClause.Add(userClause);
      // A null or empty document list means no document restriction, not an empty result.
      if (selectedDocs != null && selectedDocs.Count > 0)
      {
        JoinWhereClause docList = new JoinWhereClause();
        foreach (Document doc in selectedDocs)
        {
          // Each document contributes an (item AND revision) pair, and the pairs are OR-ed
          // together. This matches exact revisions rather than any revision of a listed item.
          JoinWhereClause document = new JoinWhereClause();
          document.Add(rgdocumentxuserTable[rgdocument.Columns.ITEMNUM], doc.OnbaseDocumentID, Connector.AND);
          document.Add(rgdocumentxuserTable[rgdocument.Columns.DOCREVNUM], doc.DocumentRevision);
          docList.Add(document, Connector.OR);
        }

        whereClause.Add(docList);
      }

      // The select columns come from the association table only, so the result is association rows
      // rather than document rows.
      return NewDataOperation().SelectList<DocumentUserAssociationList>(rgdocxuserJoin, whereClause);
    }

    /// <summary>
    /// Retrieves association of document user to specific user.
    /// </summary>
    /// <param name="doc">A document.</param>
    /// <param name="obUserID">An OnBase user ID.</param>
    /// <returns>A document user association.</returns>
    public DocumentUserAssociation GetAssociationForDocAndUser(Document doc, long obUserID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving document user association for document #" + doc.ID.ToString() + " and OB usernum " + obUserID.ToString());
      WhereClause whereClause = new WhereClause();
      // The lookup uses item, revision and user. The reading document ID is only used in the log
      // text.
      whereClause.Add(rgdocumentxuser.Columns.ITEMNUM, doc.OnbaseDocumentID);
      whereClause.Add(rgdocumentxuser.Columns.DOCREVNUM, doc.DocumentRevision);
      whereClause.Add(rgdocumentxuser.Columns.USERNUM, obUserID);
      return (DocumentUserAssociation)NewDataOperation().Select<DocumentUserAssociation>(whereClause);
    }

    /// <summary>
    /// Retrieves the other active revisions of a document within a reading group.
    /// </summary>
    /// <param name="docID">A document ID.</param>
    /// <param name="revisionNum">The revision number to exclude.</param>
    /// <param name="readingGroupNum">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetOtherRevisionsOfDocument(long docID, long revisionNum, long readingGroupNum)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving previous versions of a document");
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgdocument.Columns.DOCUMENTSTATUS, Convert.ToInt64(Document.DocumentStatusType.Active));
      // Every active revision of the item in the group except the given one is returned. An empty
      // list means the given revision is the only active one.
      whereClause.Add(rgdocument.Columns.DOCREVNUM, revisionNum, Operator.NOT_EQUAL);
      whereClause.Add(rgdocument.Columns.READINGGROUPNUM, readingGroupNum);
      whereClause.Add(rgdocument.Columns.ITEMNUM, docID);
      return NewDataOperation().SelectList<DocumentList>(whereClause);
    }

    /// <summary>
    /// Retrieves all active revisions of a document.
    /// </summary>
    /// <param name="docID">A document ID.</param>
    /// <param name="readingGroupNum">A reading group ID, or 0 for all.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetAllRevisionsOfDocument(long docID, long readingGroupNum)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving previous versions of a document");
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgdocument.Columns.DOCUMENTSTATUS, Convert.ToInt64(Document.DocumentStatusType.Active));
      // Only a positive reading group number narrows the result. With 0 the method returns the
      // item's active revisions across all groups.
      if (readingGroupNum > 0)
      {
        whereClause.Add(rgdocument.Columns.READINGGROUPNUM, readingGroupNum);
      }
      whereClause.Add(rgdocument.Columns.ITEMNUM, docID);
      return NewDataOperation().SelectList<DocumentList>(whereClause);
    }

    /// <summary>
    /// Retrieves a document using the ID and revision.
    /// </summary>
    /// <param name="docID">A document ID.</param>
    /// <param name="revisionNum">A revision number.</param>
    /// <param name="readingGroupNum">A reading group ID.</param>
    /// <returns>A list of document objects.</returns>
    public DocumentList GetRevisionOfDocument(long docID, long revisionNum, long readingGroupNum)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving previous versions of a document");
      WhereClause whereClause = new WhereClause();
      // This query has no document status filter, so inactive rows of that revision are returned
      // too. Because it returns a list, one revision can yield several rows from different groups.
      whereClause.Add(rgdocument.Columns.DOCREVNUM, revisionNum);
      if (readingGroupNum > 0)
      {
        whereClause.Add(rgdocument.Columns.READINGGROUPNUM, readingGroupNum);
      }
      whereClause.Add(rgdocument.Columns.ITEMNUM, docID);
      return NewDataOperation().SelectList<DocumentList>(whereClause);
    }

    /// <summary>
    /// Retrieves all OnBase user group memberships.
    /// </summary>
    /// <returns>All OnBase user group memberships</returns>
    public OBUserGroupMembershipList GetOBUserGroupMemberships()
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving all OnBase user group memberships");
      return NewDataOperation().SelectList<OBUserGroupMembershipList>();
    }

    /// <summary>
    /// Retrieves all OnBase user group memberships for a user.
    /// </summary>
    /// <param name="obUserID">A OnBase user ID.</param>
    /// <returns>All OnBase user group memberships of a user</returns>
    public OBUserGroupMembershipList GetOBUserGroupMemberships(long obUserID)
    {
      OBUserGroupMembershipList result = new OBUserGroupMembershipList();
      // The filtering happens in memory over the cached membership list for the data source, not
      // through a query. The result reflects the cache contents.
      foreach (OBUserGroupMembership item in CollaborationGlobals.GetOBUserGroupMemberships(_session.DataSourceName))
      {
        if (item.UserID == obUserID)
        {
          result.Add(item);
        }
      }

      return result;
    }

    /// <summary>
    /// Retrieves all OnBase user group memberships of active users for a list of user groups.
    /// </summary>
    /// <param name="userGroups">A list of user groups.</param>
    /// <returns>All matching OnBase user group memberships</returns>
    public OBUserGroupMembershipList GetOBUserGroupMemberships(UserGroupList userGroups)
    {
      OBUserGroupMembershipList result = new OBUserGroupMembershipList();

      // Memberships of users who are not in the cached active-user list are dropped, so inactive
      // users never appear in the result.
      UserInfoList activeUsers = UserInfoList.GetCachedUserInfo(_session.DataSourceName).ActiveUsers;
      foreach (OBUserGroupMembership item in CollaborationGlobals.GetOBUserGroupMemberships(_session.DataSourceName))
      {
        foreach (UserGroup userGroup in userGroups)
        {
          if (item.UserGroupID == userGroup.UserGroupID && activeUsers.Find(item.UserID) != null)
          {
            result.Add(item);
            // The break stops the inner loop after the first matching group. Each membership is
            // then added at most once, even when userGroups lists the same group twice.
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns true if user is in a reading group, otherwise false.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <param name="userID">A user ID.</param>
    /// <returns>true if the user is in the reading group, otherwise false.</returns>
    public bool CheckGroupHasUser(long readingGroupID, long userID)
    {
      bool groupHasUser = false;
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgusers.Columns.READINGGROUPNUM, readingGroupID);
      // Only Active membership rows count. An Excluded row for the same user gives false.
      whereClause.Add(rgusers.Columns.STATUS, Convert.ToInt64(User.UserStatusType.Active));
      whereClause.Add(rgusers.Columns.USERNUM, userID);
      // Any matching row makes the result true, and duplicate rows change nothing.
      if (NewDataOperation().SelectCount<User>(whereClause) > 0)
      {
        groupHasUser = true;
      }

      return groupHasUser;
    }

    /// <summary>
    /// Retrieves all users that belong to a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>An enumeration of users.</returns>
    public UserList GetUsersForGroup(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving users for reading group #" + readingGroupID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgusers.Columns.READINGGROUPNUM, readingGroupID);
      whereClause.Add(rgusers.Columns.STATUS, Convert.ToInt64(User.UserStatusType.Active));
      return NewDataOperation().SelectList<UserList>(whereClause);
    }

    /// <summary>
    /// Retrieves all users excluded from a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>An enumeration of users.</returns>
    public UserList GetExcludedUsersForGroup(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving excluded users for reading group #" + readingGroupID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgusers.Columns.READINGGROUPNUM, readingGroupID);
      // The Excluded status is queried separately from Active, so one user can have rows in both
      // lists for different groups but never both states in one row.
      whereClause.Add(rgusers.Columns.STATUS, Convert.ToInt64(User.UserStatusType.Excluded));
      return NewDataOperation().SelectList<UserList>(whereClause);
    }

    /// <summary>
    /// Retrieves all users that are tied to an OnBase user account.
    /// </summary>
    /// <param name="obUserID">An OnBase user ID.</param>
    /// <returns>An enumeration of users.</returns>
    public UserList GetUsersForOBUser(long obUserID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving users for OnBase user account#" + obUserID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgusers.Columns.USERNUM, obUserID);
      whereClause.Add(rgusers.Columns.STATUS, Convert.ToInt64(User.UserStatusType.Active));
      return NewDataOperation().SelectList<UserList>(whereClause);
    }

    /// <summary>
    /// Retrieves all user groups that belong to a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <returns>An enumeration of user groups.</returns>
    public UserGroupList GetUserGroupsForGroup(long readingGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving user groups for reading group #" + readingGroupID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgusergroup.Columns.READINGGROUPNUM, readingGroupID);
      whereClause.Add(rgusergroup.Columns.STATUS, Convert.ToInt64(UserGroup.UserGroupStatusType.Active));
      return NewDataOperation().SelectList<UserGroupList>(whereClause);
    }

    /// <summary>
    /// Retrieves all user groups that contain a user.
    /// </summary>
    /// <param name="obUserID">An OnBase user ID.</param>
    /// <returns>An enumeration of user groups.</returns>
    public UserGroupList GetUserGroupsForOBUser(long obUserID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving user groups for OnBase user account#" + obUserID.ToString());

      // The user's OnBase group memberships come from the cache and then select reading-group user
      // groups by their group number.
      OBUserGroupMembershipList obUserGroupMemberships = GetOBUserGroupMemberships(obUserID);
      // With no memberships, an empty list is returned without a query. This avoids an empty OR
      // group.
      if (obUserGroupMemberships.Count > 0)
      {
        WhereClause whereClause = new WhereClause();
        whereClause.Add(rgusergroup.Columns.STATUS, Convert.ToInt64(UserGroup.UserGroupStatusType.Active));
        // The group numbers are OR-ed in a nested clause, so the Active status condition applies
        // to every alternative.
        WhereClause userGroupClause = new WhereClause();
        foreach (OBUserGroupMembership obUserGroupMembership in obUserGroupMemberships)
        {
          userGroupClause.Add(rgusergroup.Columns.USERGROUPNUM, obUserGroupMembership.UserGroupID, Connector.OR);
        }
        whereClause.Add(userGroupClause);

        return NewDataOperation().SelectList<UserGroupList>(whereClause);
      }

      return new UserGroupList();
    }

    /// <summary>
    /// Retrieves all user groups that belong to an OnBase user group.
    /// </summary>
    /// <param name="obUserGroupID">An OnBase user group ID.</param>
    /// <returns>An enumeration of user groups.</returns>
    public UserGroupList GetUserGroupsForOBUserGroup(long obUserGroupID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving user groups for OnBase user group#" + obUserGroupID.ToString());
      WhereClause whereClause = new WhereClause();
      whereClause.Add(rgusergroup.Columns.USERGROUPNUM, obUserGroupID);
      whereClause.Add(rgusergroup.Columns.STATUS, Convert.ToInt64(UserGroup.UserGroupStatusType.Active));
      return NewDataOperation().SelectList<UserGroupList>(whereClause);
    }

    /// <summary>
    /// Retrieves the custom message template for a reading group.
    /// </summary>
    /// <param name="readingGroupID">A reading group ID.</param>
    /// <param name="notificationType">A notification type.</param>
    /// <returns>A custom message template object.</returns>
    public CustomMessageTemplate GetCustomMessageTemplate(long readingGroupID, long notificationType)
    {
      WhereClause whereClause = new WhereClause();
      // The template is selected by reading group and message type together.
      whereClause.Add(rgmessagetempl.Columns.READINGGROUPNUM, readingGroupID);
      whereClause.Add(rgmessagetempl.Columns.RGMESSAGETYPE, notificationType);
      return (CustomMessageTemplate)NewDataOperation().Select<CustomMessageTemplate>(whereClause);
    }

    /// <summary>
    /// Retrieves a DKT pop-up URL.
    /// </summary>
    /// <param name="urlNum">A URL num.</param>
    /// <returns>A DKT pop-up URL object.</returns>
    public DKTPopUrl GetDKTPopUrl(long urlNum)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add(docpopurl.Columns.DOCPOPURLNUM, urlNum);
      return (DKTPopUrl)NewDataOperation().Select<DKTPopUrl>(whereClause);
    }

    /// <summary>
    /// Notifies a user that they have been added to the reading group.
    /// </summary>
    /// <param name="userID">A user ID.</param>
    /// <param name="readingGrp">The reading group.</param>
    public void Notify(long userID, ReadingGroup readingGrp)
    {
      // When the group has mail notification turned off, nothing is built or queued.
      if (readingGrp.NotifyByMail)
      {
        StringCollection sendTo = new StringCollection();

        string emailAddress = UserInfoList.GetCachedUserInfo(_session.DataSourceName).Find(userID).EmailAddress;
        // An empty address is not added, and with no recipients no request is queued. The subject
        // and body are still built first.
        if (emailAddress.Length > 0)
        {
          sendTo.Add(emailAddress);
        }

        // The subject and the first body line use the same localized text followed by the
        // localized group name.
        string subject = string.Format("{0} {1}", Meldanix.Localization.Strings.GetString("STR_RC_NEWUSERADDEDTOREADINGGROUP"), readingGrp.NameLocalized);

        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0} {1}",
            Meldanix.Localization.Strings.GetString("STR_RC_NEWUSERADDEDTOREADINGGROUP"),
            readingGrp.NameLocalized);
        sb.AppendLine();
        sb.AppendLine();
        string usagePolicy = readingGrp.UsagePolicy;
        // With an empty usage policy the body shows a localized "not configured" text instead of
        // an empty value after the label.
        if (usagePolicy.Length > 0)
        {
          sb.AppendFormat("{0}: {1}",
            Meldanix.Localization.Strings.GetString("STR_RC_USAGEPOLICY"),
            usagePolicy);
        }
        else
        {
          sb.AppendFormat("{0}: {1}",
            Meldanix.Localization.Strings.GetString("STR_RC_USAGEPOLICY"),
            Meldanix.Localization.Strings.GetString("STR_RC_NOUSAGEPOLICYCONFIGURED"));
        }
        sb.AppendLine();
        sb.Append(Meldanix.Localization.Strings.GetString("STR_RC_PLEASEDONOTREPLY"));

        // The mail is only queued here for later sending, so send failures do not surface in this
        // method.
        if (sendTo.Count > 0)
        {
          // The empty first argument is passed as is to the request.
          EmailRequest request = new EmailRequest(string.Empty, sendTo, subject, sb.ToString(), null, MailPriority.Normal);
          EmailRequest.Enqueue(_session, request);
        }
      }
    }

    /// <summary>
    /// Retrieves document rejection reason for document and user association.
    /// </summary>
    /// <param name="doc">A document.</param>
    /// <param name="obUserID">An OnBase user ID.</param>
    /// <returns>A rejection reason.</returns>
    public ReadingDocumentRejection GetRejectionReasonforDocAndUser(Document doc, long obUserID)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace,
        "Retrieving rejection reason for document #" + doc.ID.ToString() + " and OB usernum " + obUserID.ToString());
      WhereClause whereClause = new WhereClause();
      // Rejections are keyed by item, revision and user in the same way as the associations.
      whereClause.Add(rgdocxuserext.Columns.ITEMNUM, doc.OnbaseDocumentID);
      whereClause.Add(rgdocxuserext.Columns.DOCREVNUM, doc.DocumentRevision);
      whereClause.Add(rgdocxuserext.Columns.USERNUM, obUserID);
      return (ReadingDocumentRejection)NewDataOperation().Select<ReadingDocumentRejection>(whereClause);
    }

    #endregion Methods
  }

}
