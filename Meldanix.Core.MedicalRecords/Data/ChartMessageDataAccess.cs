/*
 * Reads and writes chart message rows through query objects that are built once as static fields
 * and shared by every instance. Each method starts its own NewDataOperation, so calls do not
 * depend on each other's state. Message status drives most reads: the inbox and outbox queries
 * leave out messages already submitted to the chart, and the unread query matches only messages
 * that have not been read. When the instance is built from a Session, that session is handed to
 * attached objects and to messages built from joined rows.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class ChartMessageDataAccess : DataAccessBase
  {
    /// <summary>
    /// Null when the instance is built from a data source name. In that case OnSessionAttach
    /// attaches nothing and Session returns null.
    /// </summary>
    private Session _session;
    public ChartMessageDataAccess(string datasourceName) : base(datasourceName)
    {    
    }
    public ChartMessageDataAccess(Session session) : base(session.DataSourceName)
    {
      _session = session;
    }

    protected Session Session => _session;

    #region Static Queries

    /// <summary>
    /// Values bind in clause order: recipient, then chart, then the status to exclude. Results are
    /// sorted newest first by send date.
    /// </summary>
    private static IQuery _getMessagesToUserByUserIDAndChartID = Select.From<chtmessage>().Where.Column(chtmessage.Columns.USERNUMTO).Equals.Value.And.Column(chtmessage.Columns.CHTNUM).Equals.Value.And.Column(chtmessage.Columns.MESSAGESTATUS).NotEquals.Value.OrderDescendingBy.Column(chtmessage.Columns.DATESENT).EndQuery;
    private static IQuery _getMessagesToUserByUserIDAndDeficiencyID = Select.From<chtmessage>().Where.Column(chtmessage.Columns.USERNUMTO).Equals.Value.And.Column(chtmessage.Columns.DFCYNUM).Equals.Value.And.Column(chtmessage.Columns.MESSAGESTATUS).NotEquals.Value.OrderDescendingBy.Column(chtmessage.Columns.DATESENT).EndQuery;
    /// <summary>
    /// Joins chart so each row also carries the chart's CHTIDNUMBER, which a plain chtmessage
    /// select lacks. Rows come back as aggregates that hold both tables.
    /// </summary>
    private static IQuery _getMessagesNotOfStatusToUserByIDWithChartNumber = Select.Columns(chart.Columns.CHTIDNUMBER, chtmessage.Columns.All).From<chtmessage>().InnerJoin<chart>().On.Column(chtmessage.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM).Where.Column(chtmessage.Columns.USERNUMTO).Equals.Value.And.Column(chtmessage.Columns.MESSAGESTATUS).NotEquals.Value.OrderDescendingBy.Column(chtmessage.Columns.DATESENT).EndQuery;
    private static IQuery _getMessagesOfStatusToUserByID = Select.From<chtmessage>().Where.Column(chtmessage.Columns.USERNUMTO).Equals.Value.And.Column(chtmessage.Columns.MESSAGESTATUS).Equals.Value.OrderDescendingBy.Column(chtmessage.Columns.DATESENT).EndQuery;
    private static IQuery _getChartMessagesFromUserByUserID = Select.From<chtmessage>().Where.Column(chtmessage.Columns.USERNUMFROM).Equals.Value.And.Column(chtmessage.Columns.MESSAGESTATUS).NotEquals.Value.OrderDescendingBy.Column(chtmessage.Columns.DATESENT).EndQuery;
    private static IQuery _getMessageByID = Select.From<chtmessage>().Where.Column(chtmessage.Columns.CHTMESSAGENUM).Equals.Value.EndQuery;
    private static IQuery _getChartMessagesByDocID = Select.From<chtmessage>().Where.Column(chtmessage.Columns.ITEMNUM).Equals.Value.EndQuery;

    private static IModifierQuery<chtmessage> _deleteMessageByID = Meldanix.Data.Delete<chtmessage>.Where.Column(chtmessage.Columns.CHTMESSAGENUM).Equals.Value.EndQuery;
    private static IModifierQuery<chtmessage> _deleteChartMessagesByDocID = Meldanix.Data.Delete<chtmessage>.Where.Column(chtmessage.Columns.ITEMNUM).Equals.Value.EndQuery;
    /// <summary>
    /// The SET value binds before the WHERE value, so callers pass the new chart number first and
    /// the document number second.
    /// </summary>
    private static IModifierQuery<chtmessage> _updateChartIDForDocumentID = Meldanix.Data.Update<chtmessage>.Set.Column(chtmessage.Columns.CHTNUM).Equals.Value.Where.Column(chtmessage.Columns.ITEMNUM).Equals.Value.EndQuery;

    #endregion


    /// <summary>
    /// Overwrites any DateSent and Status the caller set, so every new message is stamped with
    /// local time and starts as unread.
    /// </summary>
    internal void Insert(ChartMessage message)
    {
      message.DateSent = DateTime.Now;
      message.Status = ChartMessageStatus.HasNotBeenRead;

      NewDataOperation().Insert(message);
    }
    internal void Delete(long messageID)
    {
      // Zero or negative IDs return without running the delete.
      if (messageID > 0)
      {
        _deleteMessageByID.Execute(NewDataOperation(), messageID);
      }
    }
    internal void Update(ChartMessage message)
    {
      NewDataOperation().Update(message);
    }

    public ChartMessageList GetChartMessagesToUserForChart(long userID, long chartID)
    {
      // Leaves out only messages whose status is HasBeenReadAndSubmittedToChart; messages with
      // every other status are returned.
      return _getMessagesToUserByUserIDAndChartID.ExecuteListAs<ChartMessageList>(NewDataOperation(), userID, chartID, (int)ChartMessageStatus.HasBeenReadAndSubmittedToChart);
    }
    public ChartMessageList GetMessagesToUserForDeficiency(long userID, long deficiencyID)
    {
      return _getMessagesToUserByUserIDAndDeficiencyID.ExecuteListAs<ChartMessageList>(NewDataOperation(), userID, deficiencyID, (int)ChartMessageStatus.HasBeenReadAndSubmittedToChart);
    }
    /// <summary>
    /// Unlike the other reads, this builds each message by hand from the joined chtmessage and
    /// chart rows and passes the Session in.
    /// </summary>
    public ChartMessageList GetChartMessagesToUser(long userID)
    {
      var messageList = new ChartMessageList();

      foreach (AggregateDataObject data in _getMessagesNotOfStatusToUserByIDWithChartNumber.ExecuteList(NewDataOperation(), userID, (int)ChartMessageStatus.HasBeenReadAndSubmittedToChart))
      {
        ChartMessage message = new ChartMessage(Session, data.GetDataObject<chtmessage>(), data.GetDataObject<chart>());
        messageList.Add(message);
      }

      return messageList;
    }
    internal ChartMessageList GetUnreadMessagesForCurrentUser(long userID)
    {
      // Matches only HasNotBeenRead, the status that Insert assigns, so a message appears here
      // until its status is updated.
      return _getMessagesOfStatusToUserByID.ExecuteListAs<ChartMessageList>(NewDataOperation(), userID, (int)ChartMessageStatus.HasNotBeenRead);
    }
    public ChartMessageList GetChartMessagesFromUser(long userID)
    {
      // Applies the same status exclusion as the inbox reads, but filters on the sender column.
      return _getChartMessagesFromUserByUserID.ExecuteListAs<ChartMessageList>(NewDataOperation(), userID, (int)ChartMessageStatus.HasBeenReadAndSubmittedToChart);
    }
    public ChartMessageList GetAllMessagesForDocument(long documentID)
    {
      // No status filter is applied, so every message tied to the document is returned, including
      // submitted ones.
      return _getChartMessagesByDocID.ExecuteListAs<ChartMessageList>(NewDataOperation(),documentID);
    }
    public ChartMessage GetChartMessage(long messageID)
    {
      return _getMessageByID.ExecuteAs<ChartMessage>(NewDataOperation(), messageID);
    }
    internal void DeleteAllMessagesForDocument(long documentID)
    {
      _deleteChartMessagesByDocID.Execute(NewDataOperation(), documentID);
    }
    internal void UpdateChartForDocument(long documentID, long chartID)
    {
      // Argument order follows the query: chartID fills SET and documentID fills WHERE. Example:
      // moving document 42 to chart 7 executes with (7, 42).
      _updateChartIDForDocumentID.Execute(NewDataOperation(), chartID, documentID);
    }

    /// <summary>
    /// Passes the stored session to the attaching object only when one was supplied at
    /// construction.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (_session != null)
      {
        obj.SessionObject = _session;
      }
    }
  }
}
