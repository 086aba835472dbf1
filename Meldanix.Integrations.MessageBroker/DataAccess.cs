/*
 * Runs the data side of a message broker queue. It queues outgoing messages with their payload
 * blobs, hands batches of them to sending clients, and moves each message through its status
 * changes. It also records faults, then archives, deletes and purges old messages. Most reads and
 * writes use static prebuilt queries, and every call site passes values to Execute in the order of
 * the Value placeholders. Stalled, archivable and clean-up rows are found through dynamic queries
 * built per project from OR-joined scoped blocks. Status updates are guarded by the status the
 * caller last read, so a row another worker already changed is skipped and the call reports zero
 * rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Meldanix.Core;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Integrations.Server;
using FenteLor;
using static FenteLor.eismbsendqueue.Columns;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Logging;
using DynamicQuery = Meldanix.Data.DynamicQuery.DynamicQuery;
using Where = Meldanix.Data.DynamicQuery.Where;
using Order = Meldanix.Data.DynamicQuery.Order;
using System.Text;
using System.Reflection;
using System.Linq;
using Guard = Meldanix.Common.Guard;
using OrderType = Meldanix.Data.Legacy.OrderType;
using ParameterInfo = Meldanix.Data.ParameterInfo;

namespace Meldanix.Integrations.MessageBroker
{
    /// <summary>
    /// Contains SQL queries that will be used for MessageBroker.
    /// </summary>
    public class DataAccess : DataAccessBase
    {
        /// <summary>
        /// Written into REQUESTBLOBNUM and RESPONSEBLOBNUM of archive rows by UpdateRequestBlobNum
        /// and UpdateResponseBlobNum. This detaches an archived message from its payload blobs
        /// without deleting the blob rows.
        /// </summary>
        private const int UPDATE_BLOB_NUM_TO_ZERO = 0;
        /// <summary>
        /// Supplies provider-specific SQL text for the batch claim update in
        /// GetUnsentMessageInstances. It is set once in the constructor from the database provider.
        /// </summary>
        private IEISMBDatabaseHardCodedQuery _hardSQLCodedQueryManager;

        /// <summary>
        /// Name of the user that CreateMessageBrokerTask looks up. Scheduler rows it creates are
        /// attributed to this user, and the method throws when the data source has no such user.
        /// </summary>
        private const string INTERNAL_SYSTEM_USER = "INTERNAL SYSTEM";
        /// <summary>
        /// Batch number given to each newly created client row. TryGetNewBatchNum raises it by one
        /// per claim, so a new client's first claimed batch is 101.
        /// </summary>
        private const long DEFAULTBATCHNUM = 100L;

        #region SQL - These must go away!!!
        #region Selects
        /// <summary>
        /// Filters scheduler tasks by type through an IN list. GetMessageBrokerTasks binds the
        /// three broker task types as one InClauseList.
        /// </summary>
        private static IQuery _getMessageBrokerTasks = Select.From<FenteLor.schedulertask>().Where.Column(FenteLor.schedulertask.Columns.SCHEDTASKTYPE)
            .In.Values.EndQuery;

        /// <summary>
        /// Single-row lookup of a queue message by message number. Its archive counterpart below
        /// looks up the same number in the archive table instead.
        /// </summary>
        private static IQuery _getMessageByIDQuery = Select.From<eismbsendqueue>().Where
                                                    .Column(eismbsendqueue.Columns.EISMSGNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Archive-table lookup by message number, used once TryArchiveMessage has copied a message
        /// out of the queue.
        /// </summary>
        private static IQuery _getArchivedMessageByIDQuery = Select.From<eismbsendarchive>().Where
                                                    .Column(eismbsendarchive.Columns.EISMSGNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Lists every fault row recorded for a message with no ordering. GetErrorsByMessageId uses
        /// a variant ordered by descending fault number.
        /// </summary>
        private static IQuery _getMessageFaultsByMsgIDQuery = Select.From<eismbfault>().Where
                                                    .Column(eismbfault.Columns.EISMSGNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Returns status with its count for queue rows whose QUEUEDTS lies in an inclusive range.
        /// Values bind as start date, then end date.
        /// </summary>
        private static IQuery _messageCountQuery = Select.Columns(STATUS, STATUS.SQLCountOf()).From<eismbsendqueue>()
                                                            .Where
                                                            .Column(QUEUEDTS).GreaterThanEquals.Value
                                                            .And.Column(QUEUEDTS).LessThanEquals.Value
                                                   .EndQuery;

        /// <summary>
        /// Same status count narrowed to one message type. Values bind as type number, start date,
        /// end date.
        /// </summary>
        private static IQuery _messageCountQueryWithType = Select.Columns(STATUS, STATUS.SQLCountOf()).From<eismbsendqueue>()
                                                            .Where
                                                            .Column(FenteLor.eismbsendqueue.Columns.EISMSGTYPENUM).Equals.Value
                                                            .And.Column(QUEUEDTS).GreaterThanEquals.Value
                                                            .And.Column(QUEUEDTS).LessThanEquals.Value
                                                   .EndQuery;

        /// <summary>
        /// Reads only status, number, type and queue time for rows with one status inside an
        /// inclusive queue-time window, newest message number first. getMessageIdsByStatus pages
        /// through the result in memory afterwards.
        /// </summary>
        private static IQuery _getMessagesWithStatusQuery = Select.Columns(STATUS, EISMSGNUM, EISMSGTYPENUM, QUEUEDTS).From<eismbsendqueue>()
                                                            .Where
                                                            .Column(STATUS).Equals.Value
                                                            .And.Column(FenteLor.eismbsendqueue.Columns.QUEUEDTS).GreaterThanEquals.Value
                                                            .And.Column(FenteLor.eismbsendqueue.Columns.QUEUEDTS).LessThanEquals.Value
                                                            .OrderDescendingBy.Column(EISMSGNUM)
                                                   .EndQuery;

        /// <summary>
        /// Full-row variant that also filters by message type. Values bind as status, type, start,
        /// end, in placeholder order, with newest message number first.
        /// </summary>
        private static IQuery _getMessagesWithStatusAndMessageTypeQuery = Select.From<eismbsendqueue>()
                                                            .Where
                                                            .Column(STATUS).Equals.Value
                                                            .And.Column(FenteLor.eismbsendqueue.Columns.EISMSGTYPENUM).Equals.Value
                                                            .And.Column(FenteLor.eismbsendqueue.Columns.QUEUEDTS).GreaterThanEquals.Value
                                                            .And.Column(FenteLor.eismbsendqueue.Columns.QUEUEDTS).LessThanEquals.Value
                                                            .OrderDescendingBy.Column(EISMSGNUM)
                                                   .EndQuery;

        private static IQuery _getTimestampsByMsgIDQuery = Select.From<eismbsendqueue>().Where
                                                      .Column(EISMSGNUM).Equals.Value.EndQuery;

        private static IQuery _getDetailsByMsgIdQuery = Select.From<eismbsendqueue>()
                .Where.Column(EISMSGNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts queue rows whose type is in a supplied list. CheckMessageInstanceExists treats a
        /// count above zero as existing instances.
        /// </summary>
        private static IQuery _getMessageInstanceCountByMsgIdListQuery = Select.Columns(EISMSGNUM.SQLCountOf()).From<eismbsendqueue>()
            .Where.Column(EISMSGTYPENUM).In.Values.EndQuery;

        /// <summary>
        /// Faults for one message ordered by descending fault number, so the highest-numbered fault
        /// comes first.
        /// </summary>
        private static IQuery _getErrorsByMsgIdQuery = Select.From<eismbfault>()
                                                        .Where.Column(eismbfault.Columns.EISMSGNUM).Equals.Value
                                                        .OrderDescendingBy.Column(eismbfault.Columns.EISFAULTNUM)
                                                      .EndQuery;

        /// <summary>
        /// Unfiltered read of every message type row, used by GetMessageTypes.
        /// </summary>
        private static IQuery _getAllMessageTypesQuery = Select.From<eismbmsgtype>().EndQuery;
        #endregion

        #region Modifiers
        /// <summary>
        /// Compare-and-set status change whose values bind as new status, message number, then the
        /// status the caller expects. If another worker already moved the row, nothing matches and
        /// the count is zero.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _setMessageStatusFailedQuery = Meldanix.Data.Update<eismbsendqueue>
                                                   .Set.Column(STATUS).Equals.Value
                                                   .Where.Column(EISMSGNUM).Equals.Value.And
                                                   .Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                             .EndQuery;

        /// <summary>
        /// Links a response blob to a queue row, binding blob number, message number and status.
        /// The status guard writes the link only while the row is still in the state the caller
        /// just set.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _setResponseBlobQuery = Meldanix.Data.Update<eismbsendqueue>
                                                   .Set.Column(FenteLor.eismbsendqueue.Columns.RESPONSEBLOBNUM).Equals.Value
                                                   .Where.Column(EISMSGNUM).Equals.Value.And
                                                   .Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                             .EndQuery;

        /// <summary>
        /// Same shape as the failed-status update. UpdateMessageStatusToErrorProcessingFailure uses
        /// it to move a message to ProcessingFailure only from the status it names.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _changeMessageStatusQuery = Meldanix.Data.Update<eismbsendqueue>
                                                   .Set.Column(STATUS).Equals.Value
                                                   .Where.Column(EISMSGNUM).Equals.Value.And
                                                   .Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                             .EndQuery;

        /// <summary>
        /// Sets status and RESPONSETS together. Values bind as new status, response time, message
        /// number, expected old status.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _setMessageStatusPendingCompletionQuery = Meldanix.Data.Update<eismbsendqueue>
                                                    .Set.Column(STATUS).Equals.Value
                                                        .Column(RESPONSETS).Equals.Value
                                                  .Where.Column(EISMSGNUM).Equals.Value.And
                                                  .Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                              .EndQuery;

        /// <summary>
        /// Sets status and COMPLETEDTS together, guarded on the expected old status.
        /// UpdateMessageStatusToCompleted passes the instance's in-memory status as that guard.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _setMessageStatusCompletedQuery = Meldanix.Data.Update<eismbsendqueue>
                                                    .Set.Column(STATUS).Equals.Value
                                                        .Column(COMPLETEDTS).Equals.Value
                                                  .Where.Column(EISMSGNUM).Equals.Value.And
                                                  .Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                              .EndQuery;

        /// <summary>
        /// Schedules a retry by binding new status, next retry time and new retry count, then
        /// message number, expected old retry count and expected old status. Because it guards on
        /// both the count and the status, two workers cannot each add a retry from the same
        /// starting count.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _setMessageStatusRetrySendQuery = Meldanix.Data.Update<eismbsendqueue>
                                                     .Set.Column(STATUS).Equals.Value
                                                         .Column(NEXTRETRYTS).Equals.Value
                                                         .Column(RETRYCOUNT).Equals.Value
                                                    .Where.Column(EISMSGNUM).Equals.Value.And
                                                    .Column(RETRYCOUNT).Equals.Value.And
                                                    .Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                              .EndQuery;

        /// <summary>
        /// Claims one message for a client. It binds status, sent time, client, batch and user,
        /// then the message number and the expected old status, seven values in all.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _setMessageStatusInProgressQuery = Meldanix.Data.Update<eismbsendqueue>
                                                     .Set.Column(STATUS).Equals.Value
                                                         .Column(SENTTS).Equals.Value
                                                         .Column(EISCLIENTNUM).Equals.Value
                                                         .Column(FenteLor.eismbsendqueue.Columns.BATCHNUM).Equals.Value
                                                         .Column(USERNUM).Equals.Value
                                                    .Where.Column(EISMSGNUM).Equals.Value.And
                                                    .Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                              .EndQuery;
        #endregion
        #endregion SQL - These must go away!!!

        #region SQL - To delete

        /// <summary>
        /// Reads one client row by client number. TryGetNewBatchNum uses it to learn the client's
        /// current batch number.
        /// </summary>
        private static IQuery _eismbClientQuery = Select.From<eismbclient>()
                                                 .Where.Column(eismbclient.Columns.EISCLIENTNUM).Equals.Value
                                            .EndQuery;

        /// <summary>
        /// Joins every gateway op item to the message types that share its operation number, with
        /// no filter. By join semantics, an op item appears once for each message type that refers
        /// to its operation.
        /// </summary>
        private static IQuery _getOpItemsbyMsgTypeOperationIDList = Select.From<eisgwopitem>().InnerJoin<eismbmsgtype>().On
                .Column(FenteLor.eisgwopitem.Columns.EISGWOPERATIONNUM).Equals.Column(FenteLor.eismbmsgtype.Columns.EISGWOPERATIONNUM)
                                                        .EndQuery;


        private static IModifierQuery<eismbclient> _setMessageClientBatchNumQuery = Meldanix.Data.Update<eismbclient>
                                                     .Set.Column(eismbclient.Columns.BATCHNUM).Equals.Value
                                                    .Where.Column(eismbclient.Columns.EISCLIENTNUM).Equals.Value
                                              .EndQuery;

        /// <summary>
        /// Fetches the messages a client claimed in a given batch. The message number must be
        /// non-zero, and values bind as type, client, batch, then two statuses, either of which may
        /// match.
        /// </summary>
        private static IQuery _getMessageByMsgTypeIDAndClientNumQuery = Select.From<eismbsendqueue>().Where
                                    .Column(eismbsendqueue.Columns.EISMSGNUM).NotEquals.ConstantValue(0)
                                    .And.Column(eismbsendqueue.Columns.EISMSGTYPENUM).Equals.Value
                                    .And.Column(eismbsendqueue.Columns.EISCLIENTNUM).Equals.Value
                                    .And.Column(eismbsendqueue.Columns.BATCHNUM).Equals.Value
                                    .And.BeginScope.Column(eismbsendqueue.Columns.STATUS).Equals.Value
                                    .Or.Column(eismbsendqueue.Columns.STATUS).Equals.Value
                                    .EndScope.EndQuery;

        /// <summary>
        /// Existence probe limited to one row. A message qualifies if it is UnSent and unclaimed
        /// (client number 0), or RetrySend with a retry count within the allowance and a next retry
        /// time already reached. Values bind as type, UnSent, RetrySend, allowed retries, current
        /// time.
        /// </summary>
        private static IQuery _checkMessagesAvailableQuery = Select.From<eismbsendqueue>().Where
                                    .Column(eismbsendqueue.Columns.EISMSGTYPENUM).Equals.Value.And
                                    .BeginScope.BeginScope.Column(eismbsendqueue.Columns.STATUS).Equals.Value
                                                    .And.Column(eismbsendqueue.Columns.EISCLIENTNUM).Equals.ConstantValue(0).EndScope
                                .Or.BeginScope.Column(eismbsendqueue.Columns.STATUS).Equals.Value
                                                    .And.Column(eismbsendqueue.Columns.RETRYCOUNT).LessThanEquals.Value
                                                    .And.Column(eismbsendqueue.Columns.NEXTRETRYTS).LessThanEquals.Value.EndScope.EndScope.And.MAXROWCOUNT(1)
                                    .EndQuery;

        /// <summary>
        /// Optimistic batch advance that binds the new batch number, log date, the batch number
        /// previously read, and the client number. Zero rows means the stored batch number changed
        /// after it was read.
        /// </summary>
        private static IModifierQuery<eismbclient> _incrementBatchNum = Meldanix.Data.Update<eismbclient>
                                                     .Set.Column(eismbclient.Columns.BATCHNUM).Equals.Value
                                                     .Column(eismbclient.Columns.LOGDATE).Equals.Value
                                                    .Where.Column(eismbclient.Columns.BATCHNUM).Equals.Value.And
                                                    .Column(eismbclient.Columns.EISCLIENTNUM).Equals.Value
                                              .EndQuery;

        /// <summary>
        /// Stamps a client's LOGDATE. Values bind as time, then client number.
        /// </summary>
        private static IModifierQuery<eismbclient> _updateClientLogDate = Meldanix.Data.Update<eismbclient>
                                                     .Set.Column(eismbclient.Columns.LOGDATE).Equals.Value
                                                    .Where.Column(eismbclient.Columns.EISCLIENTNUM).Equals.Value
                                              .EndQuery;

        private static IQuery _getOneUnSentRowForMsgtypeNum = Select.From<eismbsendqueue>()
                                                            .Where.Column(FenteLor.eismbsendqueue.Columns.EISMSGTYPENUM).Equals.Value.And
                                                            .BeginScope.Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value
                                                                .Or.Column(FenteLor.eismbsendqueue.Columns.STATUS).Equals.Value.EndScope
                                                            .EndQuery;


        /// <summary>
        /// Reads only the item name for a document handle. GetDocumentNameFromID turns a missing
        /// row into an empty string.
        /// </summary>
        private static IQuery _getDocumentNameByIDQuery = Select.Columns(FenteLor.itemdata.Columns.ITEMNAME).From<FenteLor.itemdata>()
                                            .Where.Column(FenteLor.itemdata.Columns.ITEMNUM).Equals.Value
                                            .EndQuery;
        /// <summary>
        /// Reads only the object name for an object ID. GetWVObjectNameFromID turns a missing row
        /// into an empty string.
        /// </summary>
        private static IQuery _getWVObjectNameByIDQuery = Select.Columns(FenteLor.rmobject.Columns.RMOBJECTNAME).From<FenteLor.rmobject>()
                                            .Where.Column(FenteLor.rmobject.Columns.OBJECTID).Equals.Value
                                            .EndQuery;


        /* Message Instance Archiving Stored Procs */

        private static IModifierQuery<eismbsendqueue> _setMessageStatusPendingDeleteQuery = Meldanix.Data.Update<eismbsendqueue>
                                                    .Set.Column(STATUS).Equals.Value
                                                  .Where.Column(EISMSGNUM).Equals.Value
                                              .EndQuery;

        /// <summary>
        /// Removes every queue row in the given status. DeleteAllPendingDeleteMessages passes
        /// PendingDelete, the status TryArchiveMessage sets after copying a message to the archive.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _removePendingDeleteMessagesQuery = Meldanix.Data.Delete<eismbsendqueue>
                                            .Where.Column(STATUS).Equals.Value
                                        .EndQuery;

        /// <summary>
        /// Sets EISMSGNUM to its own value on one archive row, so no data changes.
        /// InsertMessageToArchive uses the affected count to test whether that message is already
        /// archived.
        /// </summary>
        private static IModifierQuery<eismbsendarchive> _updateMessageNumInSendArchive = Meldanix.Data.Update<eismbsendarchive>
                                                            .Set.Column(eismbsendarchive.Columns.EISMSGNUM).Equals.Value
                                                          .Where.Column(eismbsendarchive.Columns.EISMSGNUM).Equals.Value
                                                      .EndQuery;




        /// <summary>
        /// Deletes the blob rows referenced by any fault of the given message through an IN
        /// subquery. It must run before the fault rows are deleted, because the subquery finds the
        /// blobs through those rows.
        /// </summary>
        private static IModifierQuery<eismbblobdata> _deleteFaultBlob = Meldanix.Data.Delete<eismbblobdata>
                                             .Where.Column(eismbblobdata.Columns.OBBLOBNUM).InQuery(Select.Columns(eismbfault.Columns.OBBLOBNUM).From<eismbfault>()
                                                                                    .Where.Column(eismbfault.Columns.EISMSGNUM).Equals.Value
                                                                             .EndQuery)
                                    .EndQuery;

        /// <summary>
        /// Deletes every fault row of a message. The blobs they referenced stay in place unless
        /// DeleteFaultBlob ran first.
        /// </summary>
        private static IModifierQuery<eismbfault> _deleteFaultMsgs = Meldanix.Data.Delete<eismbfault>.
                                        Where.Column(eismbfault.Columns.EISMSGNUM).Equals.Value
                                    .EndQuery;

        /// <summary>
        /// Overwrites an archive row's request blob reference. Callers pass zero through
        /// UPDATE_BLOB_NUM_TO_ZERO.
        /// </summary>
        private static IModifierQuery<eismbsendarchive> _setRequestBlobNum = Meldanix.Data.Update<eismbsendarchive>
                                                .Set.Column(eismbsendarchive.Columns.REQUESTBLOBNUM).Equals.Value
                                                    .Where.Column(eismbsendarchive.Columns.EISMSGNUM).Equals.Value
                                                .EndQuery;

        private static IModifierQuery<eismbsendarchive> _setResponseBlobNum = Meldanix.Data.Update<eismbsendarchive>
                                                .Set.Column(eismbsendarchive.Columns.RESPONSEBLOBNUM).Equals.Value
                                                    .Where.Column(eismbsendarchive.Columns.EISMSGNUM).Equals.Value
                                                .EndQuery;
        /// <summary>
        /// Deletes one blob by number. A number with no matching row affects zero rows.
        /// </summary>
        private static IModifierQuery<eismbblobdata> _deleteBlobData = Meldanix.Data.Delete<eismbblobdata>.
                                        Where.Column(eismbblobdata.Columns.OBBLOBNUM).Equals.Value
                                    .EndQuery;

        /// <summary>
        /// Sets an archive row's status with no guard on the previous status.
        /// UpdateMessageStatusToPendingPurge and UpdateMessageStatusToDeleted use it.
        /// </summary>
        private static IModifierQuery<eismbsendarchive> _setMessageStatus = Meldanix.Data.Update<eismbsendarchive>
                                                    .Set.Column(eismbsendarchive.Columns.STATUS).Equals.Value
                                                  .Where.Column(eismbsendarchive.Columns.EISMSGNUM).Equals.Value
                                              .EndQuery;

        /// <summary>
        /// Unguarded queue status change used by cancelMessage, so a cancel applies whatever status
        /// the row currently has.
        /// </summary>
        private static IModifierQuery<eismbsendqueue> _changeMessageStatusInQueue = Meldanix.Data.Update<eismbsendqueue>
                                                   .Set.Column(STATUS).Equals.Value
                                                   .Where.Column(EISMSGNUM).Equals.Value
                                             .EndQuery;

        /// <summary>
        /// Deletes every archive row in the given status. PurgeAllPendingPurgeMessages passes
        /// PendingPurge.
        /// </summary>
        private static IModifierQuery<eismbsendarchive> _purgeMessagesQuery = Meldanix.Data.Delete<eismbsendarchive>
                                            .Where.Column(eismbsendarchive.Columns.STATUS).Equals.Value
                                        .EndQuery;
        #endregion SQL - To delete

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        private string _dataSourceName = "";
        /// <summary>
        /// Delegates to the name-based constructor with the session's data source name, so this
        /// instance reads and writes the same data source as the session.
        /// </summary>
        public DataAccess(Session session)
            : this(session.DataSourceName)
        { }

        /// <summary>
        /// The base class receives the name first, and the name is also kept because blob access
        /// and data source time calls look it up by name. The provider-specific query manager is
        /// created here so GetUnsentMessageInstances can use it without further setup.
        /// </summary>
        public DataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            _dataSourceName = dataSourceName;
            CreateHardcodedSQLQueryManager();
        }

        #region Message Maintainence
        /// <summary>
        /// Loads projects, message types, gateway operations, op items and type mappings as whole
        /// lists and links them in memory. Each table is read once per call. The guard throws,
        /// stopping the whole load, when a message type's operation is not in the operation list.
        /// </summary>
        public MessageProjectList GetMessageProjects()
        {
            var dataOperation = NewDataOperation();
            var projectList = dataOperation.SelectList<MessageProjectList>();

            var msgTypeList = dataOperation.SelectList<MessageTypeList>();
            var gwOpList = dataOperation.SelectList<EISGatewayOperationList>();
            var opItemList = GetOpItemList();
            var mapList = dataOperation.SelectList<MessageTypeMappingList>();

            foreach (var mType in msgTypeList)
            {
                // The guard rejects a null result from the operation lookup for this type's
                // OperationID.
                var gwOp = gwOpList.Find(mType.OperationID);
                Guard.VerifyArgumentNotNull(gwOp, "msgType.Operation");

                // Create a new final Opitemlist
                var gwOpItems = new EISGatewayOpItemList();

                // Loop thru all possible opIds and if the parent num matches, add it in final opItemList
                foreach (var opItem in opItemList)
                {
                    // Every op item is checked against each type's operation, so the cost grows
                    // with types times op items. An operation shared by several types gets its op
                    // item list set again for each of them.
                    if (opItem.OperationNum == gwOp.ID)
                    {
                        gwOpItems.Add(opItem);
                    }
                }

                gwOp.SetOpItems(gwOpItems);
                mType.SetOperation(gwOp);

                // Create a new final Mapping LIst
                var newMaplist = new MessageTypeMappingList();

                // Loop thru all possible Type Ids and if the parent num matches, add it in final Mapping list
                foreach (var maping in mapList)
                {
                    // Mappings are matched to their message type by ID. A type with no mapping
                    // rows gets an empty mapping list rather than none.
                    if (maping.MessageTypeID == mType.ID)
                    {
                        newMaplist.Add(maping);
                    }
                }

                mType.SetMappings(newMaplist);
            }

            // A message type is attached to the project whose ID equals its ProjectID and takes
            // that project's namespace. Types whose project is not in the list stay unattached.
            foreach (var project in projectList)
            {
                var msgList = new MessageTypeList();
                foreach (var mType in msgTypeList)
                {
                    if (mType.ProjectID == project.ID)
                    {
                        mType.SetProjectNamespace(project.Namespace);
                        msgList.Add(mType);
                    }
                }

                project.SetMessageTypes(msgList);
            }

            return projectList;
        }

        /// <summary>
        /// Builds a map from message type number to the user group numbers linked to it. Types with
        /// no links get no key, and a type-group pair stored twice appears twice in its list.
        /// </summary>
        public Dictionary<long, List<long>> GetMessageTypeGroups()
        {
            var msgTypeGroups = new Dictionary<long, List<long>>();

            var msgTypeXgroupList = NewDataOperation().SelectList<DataObjectList<eismbmsgtypexusergroup>>();
            foreach (var msgTypeXgroup in msgTypeXgroupList)
            {
                // Create the entry in the dictionary, if one doesn't exist yet
                List<long> eisGroupNums = null;
                // TryGetValue returns the existing list to append to; otherwise a new list holding
                // this first group is stored under the type.
                if (msgTypeGroups.TryGetValue(msgTypeXgroup.eismsgtypenum, out eisGroupNums))
                {
                    eisGroupNums.Add(msgTypeXgroup.usergroupnum);

                }
                else
                {
                    eisGroupNums = new List<long>();
                    eisGroupNums.Add(msgTypeXgroup.usergroupnum);

                    msgTypeGroups.Add(msgTypeXgroup.eismsgtypenum, eisGroupNums);
                }
            }

            return msgTypeGroups;
        }

        public eismbsettings GetSettings()
        {
            return NewDataOperation().Select<eismbsettings>();
        }

        public MessageInstance GetMessageInstance(long messageID)
        {
            return _getMessageByIDQuery.ExecuteAs<MessageInstance>(NewDataOperation(), messageID);
        }

        /// <summary>
        /// Filters on the mapping number through the legacy WhereClause equality filter rather than
        /// a prebuilt query.
        /// </summary>
        public MessageTypeMapping GetMessageTypeMapping(long mapID)
        {
            var operation = NewDataOperation();
            var wc = new Meldanix.Data.Legacy.WhereClause();
            wc.Add(FenteLor.eismbmsgtypemapping.Columns.EISMBMSGTYPMAPNUM, mapID);
            return operation.Select<MessageTypeMapping>(wc);
        }

        public ArchivedMessage GetArchivedMessage(long messageID)
        {
            return _getArchivedMessageByIDQuery.ExecuteAs<ArchivedMessage>(NewDataOperation(), messageID);
        }

        /// <summary>
        /// Wraps the op item part of each joined row in an EISGatewayOpItem. The joined message
        /// type columns are not kept.
        /// </summary>
        public EISGatewayOpItemList GetOpItemList()
        {
            var entries = _getOpItemsbyMsgTypeOperationIDList.ExecuteList(NewDataOperation());

            EISGatewayOpItemList opItemList = new EISGatewayOpItemList();

            foreach (var entry in entries)
            {
                opItemList.Add(new EISGatewayOpItem(entry.GetDataObject<eisgwopitem>()));
            }

            return opItemList;
        }

        /// <summary>
        /// Queues a new message as UnSent and unclaimed (client and batch 0), stamped with the data
        /// source time. The payload blob and the queue row are written inside one transaction
        /// scope. Returns the new message number, or 0 when the insert reports failure.
        /// </summary>
        public long PublishMessage(Session session, long msgTypeID, EISCategory objectType, long objectID, Stream messageStream, Boolean bSerializeLater = false, bool bOneWayMsg = false)
        {
            var queueEntry = new eismbsendqueue();
            queueEntry.eismsgtypenum = msgTypeID;
            queueEntry.obobjecttype = (long)objectType;
            queueEntry.obobjectid = objectID;
            queueEntry.status = (long)MessageInstance.MessageStatus.UnSent;

            // Queue time comes from the data source clock, the same clock
            // GetStalledMessageInstances computes its UnSent cutoff from.
            queueEntry.queuedts = DataSource.GetDataSourceTime(_dataSourceName);
            queueEntry.eisclientnum = 0;
            queueEntry.batchnum = 0;

            // Bit value 1 in flags marks a one-way message, and the OR keeps any bits already set
            // on the new row.
            if (bOneWayMsg)
            {
                queueEntry.flags = queueEntry.flags | 1L;
            }
            long rVal = 0;

            DataOperation op = NewDataOperation();
            using (TransactionScope ts = ObtainTransactionScope())
            {
                long blobnum = 0;
                // When serialization is deferred, no blob is stored, REQUESTBLOBNUM stays 0 and
                // the passed stream is not read.
                if (bSerializeLater == false)
                {
                    blobnum = BlobAccess<FenteLor.eismbblobdata>.InsertBlob(session.DataSourceName, messageStream);
                }
                queueEntry.requestblobnum = blobnum;

                bool bInserted = op.Insert(queueEntry);
                ts.Commit();

                if (bInserted)
                {
                    // The new message number is read back from the entry after Insert has run and
                    // the commit has completed.
                    rVal = queueEntry.eismsgnum;
                }
            }
            return rVal;

        }

        /// <summary>
        /// Counts messages per status for rows queued between the two dates, both inclusive. A
        /// missing start falls back to the empty-time value and a missing end to the local clock,
        /// so with no arguments every row queued up to now is counted. Keys are status enum names,
        /// and a stored status with no enum member appears as its number in text.
        /// </summary>
        public Dictionary<string, long> GetMessageCountByStatus(DateTime? startDate = null, DateTime? endDate = null)
        {
            Dictionary<string, long> returnList = new Dictionary<string, long>();

            if (!startDate.HasValue)
            {
                startDate = BelviZaEmptyTime.Value;
            }

            if (!endDate.HasValue)
            {
                endDate = DateTime.Now;
            }

            var messages = _messageCountQuery.ExecuteList(NewDataOperation(), startDate, endDate);
            foreach (var message in messages)
            {
                // The status arrives as a long and is narrowed with Convert.ToInt32 before the
                // enum cast. A value outside int range throws OverflowException here.
                MessageInstance.MessageStatus status = (MessageInstance.MessageStatus)Convert.ToInt32(message.GetDataObject<eismbsendqueue>().status);
                returnList.Add(status.ToString(), Convert.ToInt64(message.GetSqlCount(eismbsendqueue.Columns.STATUS)));
            }

            return returnList;
        }

        /// <summary>
        /// Same as the overload above but limited to one message type, which binds ahead of the two
        /// dates.
        /// </summary>
        public Dictionary<string, long> GetMessageCountByStatus(long messageTypeNum, DateTime? startDate = null, DateTime? endDate = null)
        {
            Dictionary<string, long> returnList = new Dictionary<string, long>();

            if (!startDate.HasValue)
            {
                startDate = BelviZaEmptyTime.Value;
            }

            if (!endDate.HasValue)
            {
                endDate = DateTime.Now;
            }

            var messages = _messageCountQueryWithType.ExecuteList(NewDataOperation(), messageTypeNum, startDate, endDate);
            foreach (var message in messages)
            {
                MessageInstance.MessageStatus status = (MessageInstance.MessageStatus)Convert.ToInt32(message.GetDataObject<eismbsendqueue>().status);
                returnList.Add(status.ToString(), Convert.ToInt64(message.GetSqlCount(eismbsendqueue.Columns.STATUS)));
            }

            return returnList;
        }

        /// <summary>
        /// Returns one page of messages with the given status, in the query's newest-first order.
        /// It copies at most count × pageNumber rows and then slices the last page out of that
        /// prefix. For example, with count 10, page 2 and 25 matches, 20 rows are copied and the
        /// slice starts at 10 with length min(20, 20 − 10) = 10, giving rows 10 to 19.
        /// </summary>
        public List<MessageInstance> getMessageIdsByStatus(MessageInstance.MessageStatus status, int count, int pageNumber, string orderByField, bool ascending, DateTime? startTime = null, DateTime? endTime = null)
        {
            List<long> listMessageIds = new List<long>();

            if (!startTime.HasValue)
            {
                startTime = BelviZaEmptyTime.Value;
            }

            if (!endTime.HasValue)
            {
                endTime = DateTime.Now;
            }

            MessageInstanceList messageIds = _getMessagesWithStatusQuery.ExecuteListAs<MessageInstanceList>(NewDataOperation(), status, startTime, endTime);

            List<MessageInstance> messageList = new List<MessageInstance>();

            // Stops at the end of the requested page or the end of the results, whichever comes
            // first, so rows beyond the page are never copied.
            for (int i = 0; i < (count * pageNumber) && i < messageIds.Count; i++)
            {
                messageList.Add(messageIds[i]);
            }

            int inx, len;

            // A page number of 0 or less gives a negative start, which is clamped to 0.
            if (count * (pageNumber - 1) < 0)
            {
                inx = 0;
            }
            else
            {
                inx = count * (pageNumber - 1);
            }
            // When count × pageNumber is 0 or less the page is empty. For example, count 10 with
            // page 0 gives −1 here, so the length is 0.
            if (count * pageNumber - 1 < 0)
            {
                len = 0;
            }
            else
            {
                len = Math.Min((count * pageNumber), messageList.Count - count * (pageNumber - 1));
            }


            // The start is capped at the copied length and the length is floored at 0, so a page
            // past the end returns an empty list instead of throwing. For example, count 10, page
            // 5 and 25 matches cap the start from 40 to 25, and the length min(50, −15) is floored
            // to 0.
            return messageList.GetRange(Math.Min(inx, messageList.Count), Math.Max(0, len));
        }

        /// <summary>
        /// Type-filtered variant of the paging method above. The same slicing arithmetic applies to
        /// the rows that match both the status and the type.
        /// </summary>
        public List<MessageInstance> getMessageIdsByStatus(MessageInstance.MessageStatus status, long messageTypeNum, int count, int pageNumber, string orderByField, bool ascending, DateTime? startTime = null, DateTime? endTime = null)
        {


            if (!startTime.HasValue)
            {
                startTime = BelviZaEmptyTime.Value;
            }

            if (!endTime.HasValue)
            {
                endTime = DateTime.Now;
            }

            MessageInstanceList messageIds = _getMessagesWithStatusAndMessageTypeQuery.ExecuteListAs<MessageInstanceList>(NewDataOperation(), status, messageTypeNum, startTime, endTime);

            List<MessageInstance> messageList = new List<MessageInstance>();

            for (int i = 0; i < (count * pageNumber) && i < messageIds.Count; i++)
            {
                messageList.Add(messageIds[i]);
            }

            int inx, len;

            if (count * (pageNumber - 1) < 0)
            {
                inx = 0;
            }
            else
            {
                inx = count * (pageNumber - 1);
            }
            if (count * pageNumber - 1 < 0)
            {
                len = 0;
            }
            else
            {
                len = Math.Min((count * pageNumber), messageList.Count - count * (pageNumber - 1));
            }
            return messageList.GetRange(Math.Min(inx, messageList.Count), Math.Max(0, len));
        }

        /// <summary>
        /// Returns the message only if it still has the given status. The status is compared as its
        /// int value.
        /// </summary>
        public MessageInstance searchForMessageId(long msgId, MessageInstance.MessageStatus status)
        {
            WhereClause wc = new WhereClause();
            wc.Add(FenteLor.eismbsendqueue.Columns.EISMSGNUM, msgId);
            wc.Add(FenteLor.eismbsendqueue.Columns.STATUS, (int)status);
            return NewDataOperation().Select<MessageInstance>(wc);
        }

        /// <summary>
        /// Reads the full queue row by message number and returns only its type number.
        /// </summary>
        public long getMessageTypeNumById(long msgId)
        {
            WhereClause wc = new WhereClause();
            wc.Add(FenteLor.eismbsendqueue.Columns.EISMSGNUM, msgId);
            eismbsendqueue msgQueue = NewDataOperation().Select<eismbsendqueue>(wc);
            return msgQueue.eismsgtypenum;
        }

        public MessageInstance getMessageDetailsById(long msgId)
        {
            return _getDetailsByMsgIdQuery.ExecuteAs<MessageInstance>(NewDataOperation(), msgId);
        }

        /// <summary>
        /// Makes two lookups: first the message's type number from the queue, then that type's row,
        /// whose formattype is returned.
        /// </summary>
        public long getMessageFormat(long msgId)
        {
            long msgType = getMessageTypeNumById(msgId);
            WhereClause wc = new WhereClause();
            wc.Add(FenteLor.eismbmsgtype.Columns.EISMSGTYPENUM, msgType);
            var msgXForm = NewDataOperation().Select<FenteLor.eismbmsgtype>(wc);
            return msgXForm.formattype;
        }

        public MessageFaultList GetErrorsByMessageId(long msgId)
        {
            return _getErrorsByMsgIdQuery.ExecuteListAs<MessageFaultList>(NewDataOperation(), msgId);
        }

        /// <summary>
        /// Update the status of a message before completion.
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        public bool cancelMessage(long msgId)
        {
            bool bRetVal = false;
            try
            {
                // Sets Cancelled without checking the current status. Any count of zero or more
                // counts as success, so a message number with no row still returns true. Only an
                // exception, whose message is written to the error viewer, returns false.
                long cRowAffected = _changeMessageStatusInQueue.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.Cancelled, msgId);
                if (cRowAffected >= 0)
                {
                    bRetVal = true;
                }
                else
                {
                    bRetVal = false;
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(e.Message);
                bRetVal = false;
            }
            return bRetVal;
        }

        public MessageTypeList GetMessageTypes()
        {
            return _getAllMessageTypesQuery.ExecuteListAs<MessageTypeList>(NewDataOperation());
        }

        /// <summary>
        /// Returns back an integer representing the number of message instances that the given type has 
        /// associated with it.
        /// </summary>
        /// <param name="messageTypeNum"></param>
        /// <returns></returns>
        public long GetMessageCountsByType(long messageTypeNum)
        {
            // Counts queue rows of this type through the legacy SelectCount, with the message type
            // number as the only filter.
            var wc = new WhereClause();
            wc.Add(EISMSGTYPENUM, messageTypeNum);
            var operation = NewDataOperation();
            return operation.SelectCount<MessageInstance>(wc);

        }

        /// <summary>
        /// Always replaces the out parameter with a new clause holding only this one column. Any
        /// clause the caller held before is not extended.
        /// </summary>
        public void addColumnToOrderClause(string columnName, bool ascending, out OrderClause clauseToModify)
        {
            clauseToModify = new OrderClause();

            if (ascending)
            {
                clauseToModify.Add(columnName, OrderType.Ascending);
            }
            else
            {
                clauseToModify.Add(columnName, OrderType.Descending);
            }
        }

        /// <summary>
        /// Opens the blob from this instance's data source. The caller owns the returned stream and
        /// is responsible for disposing it, as GetBlobDataAsString does.
        /// </summary>
        public Stream GetBlobDataAsStream(long blobnum)
        {
            return BlobAccess<eismbblobdata>.ReadBlob(_dataSourceName, blobnum);
        }

        public string GetBlobDataAsString(long blobnum)
        {
            string messageContent = String.Empty;
            using (var blobStream = GetBlobDataAsStream(blobnum))
            {
                // StreamReader decodes as UTF-8 unless the blob starts with a byte order mark that
                // names another encoding.
                using (var reader = new StreamReader(blobStream))
                {
                    messageContent = reader.ReadToEnd();
                }
            }
            return messageContent;
        }

        /// <summary>
        /// Returns false for an empty list without querying. Otherwise it returns true when at
        /// least one queue row has one of the listed types.
        /// </summary>
        public bool CheckMessageInstanceExists(List<long> msgTypeList)
        {
            long msgCount = 0;
            if (msgTypeList.Count > 0)
            {
                // The list fills the IN placeholder as an InClauseList, and the single count
                // column is read back through GetSqlCount.
                msgCount = _getMessageInstanceCountByMsgIdListQuery.Execute(NewDataOperation(), new InClauseList((ICollection)msgTypeList)).GetSqlCount(EISMSGNUM).Value;
            }


            return msgCount > 0;
        }

        // Just checks to see if there are any messages available to be sent out for the passed in MessageTypeNum
        private bool areMessagesAvailable(long eismsgTypeNum, long allowedretryCount)
        {
            bool returnValue = false;

            // The data source time binds last, so RetrySend rows count as available only once
            // their NEXTRETRYTS has been reached.
            if (_checkMessagesAvailableQuery.ExecuteAs<MessageInstance>(NewDataOperation(), 
                eismsgTypeNum, 
                (long)MessageInstance.MessageStatus.UnSent, 
                (long)MessageInstance.MessageStatus.RetrySend, 
                allowedretryCount, 
                DataSource.GetDataSourceTime(_dataSourceName))
                != null)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Claims up to count messages of one type for a client and returns them. It first checks
        /// that any are available, then advances the client's batch number; only if both succeed
        /// does the provider-specific update mark rows InProgress with this client, batch and user.
        /// The claimed rows are then read back and sorted by ID. Returns null, not an empty list,
        /// when nothing is available, the batch advance fails or no row was updated.
        /// </summary>
        public MessageInstanceList GetUnsentMessageInstances(Session session, long messageTypeID, long clientID, int count, long allowedRetryCount)
        {
            long fNewBatchNum = 0;
            MessageInstanceList messages = null;

            // The && skips advancing the batch number when the availability check finds nothing.
            if (areMessagesAvailable(messageTypeID, allowedRetryCount) && TryGetNewBatchNum(clientID, out fNewBatchNum))
            {
                // Parameter order must match the placeholders in the SQL from
                // GetUpdateStatusByBatchQuerySQL. The set values come first (status, time, client,
                // batch, user), then filter values identical to those the availability probe
                // binds.
                var queryBeingPrepared = new CompiledOperation(_hardSQLCodedQueryManager.GetUpdateStatusByBatchQuerySQL(count),
                    new[]
                    {
                       new ParameterInfo(DataType.Number, value: (long)MessageInstance.MessageStatus.InProgress),
                       new ParameterInfo(DataType.Date, value: DataSource.GetDataSourceTime(_dataSourceName)),
                       new ParameterInfo(DataType.Number, value: clientID),
                       new ParameterInfo(DataType.Number, value: fNewBatchNum),
                       new ParameterInfo(DataType.Number, value: session.User.ID),
                       new ParameterInfo(DataType.Number, value: messageTypeID),
                       new ParameterInfo(DataType.Number, value: (long)MessageInstance.MessageStatus.UnSent),
                       new ParameterInfo(DataType.Number, value: (long)MessageInstance.MessageStatus.RetrySend),
                       new ParameterInfo(DataType.Number, value: allowedRetryCount),
                       new ParameterInfo(DataType.Date, value: DataSource.GetDataSourceTime(_dataSourceName))
                    });

                var rowsAffected = NewDataOperation().ExecuteNonQuery(queryBeingPrepared);

                if (rowsAffected > 0)
                {
                    // Rows of this batch that have already moved on to PendingCompletion are
                    // returned along with the InProgress ones.
                    messages = _getMessageByMsgTypeIDAndClientNumQuery.ExecuteListAs<MessageInstanceList>(NewDataOperation(),
                        messageTypeID, clientID, fNewBatchNum, (long)MessageInstance.MessageStatus.InProgress, (long)MessageInstance.MessageStatus.PendingCompletion);

                    messages.SortByID();
                }
            }

            return messages;
        }

        /// <summary>
        /// Claims one specific message for a client under a fresh batch number. The update matches
        /// only while the row still has the status held in msgInstance, so the method returns false
        /// if another client claimed it first. A failed batch advance also returns false without
        /// touching the message.
        /// </summary>
        public bool DequeueMessageInstance(Session session, MessageInstance msgInstance, long clientID)
        {
            bool fDequeueSuccess = false;

            long fNewBatchNum = 0;
            if (TryGetNewBatchNum(clientID, out fNewBatchNum))
            {
                // Update the row in the Sendqueue ONLY if the status has remained the same
                if (_setMessageStatusInProgressQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.InProgress, DataSource.GetDataSourceTime(_dataSourceName),
                        clientID, fNewBatchNum, session.User.ID, msgInstance.ID, msgInstance.Status) > 0)
                {
                    fDequeueSuccess = true;
                }
            }

            return fDequeueSuccess;
        }

        /// <summary>
        /// Records the data source time as the client's last log date.
        /// </summary>
        public void UpdateClientLogDate(long clientID)
        {
            _updateClientLogDate.Execute(NewDataOperation(), DataSource.GetDataSourceTime(_dataSourceName),
                                            clientID);
        }

        #region Message Queue Clean-up
        /// <summary>
        /// Finds queue rows stuck too long in one state, using each project's timeouts: UnSent is
        /// measured from QUEUEDTS, InProgress from SENTTS and PendingCompletion from RESPONSETS.
        /// Each positive timeout adds a scoped block of status, type list and cutoff, and the
        /// blocks are joined by OR. For example, a 300-second UnSent timeout at data source time
        /// 12:00:00 treats unsent rows queued before 11:55:00 as stalled. Returns an empty list
        /// without querying when no project contributes a type.
        /// </summary>
        public MessageInstanceList GetStalledMessageInstances(MessageProjectList messageProjects, long topNum = 0, IEnumerable<long> skipMessageTypeNums = null)
        {
            var nowUTC = DataSource.GetDataSourceTime(_dataSourceName);
            MessageInstanceList returnedList = new MessageInstanceList();

            bool fDone = true;

            DynamicQuery dQuery = new DynamicQuery();
            dQuery.Add(Meldanix.Data.DynamicQuery.Select.From<eismbsendqueue>().End);

            // A positive topNum caps the number of result rows; zero or less applies no cap.
            if (topNum > 0)
            {
                dQuery.Add(Where.MAXROWCOUNT((int)topNum).End);
            }

            foreach (var project in messageProjects)
            {
                if (project.MessageTypes.Count > 0)
                {
                    // NOTE: While in my implementation UnSentMsgTimeoutSecs, InProgressMsgTimeoutSecs,
                    //       PendingCompleteMsgTimeoutSecs can be undefined, they should be defined for all
                    //       Msg Projects in the current release.
                    if (project.UnSentMsgTimeoutSecs > 0 ||
                        project.InProgressMsgTimeoutSecs > 0 ||
                        project.PendingCompleteMsgTimeoutSecs > 0)
                    {
                        var msgTypesForThisProject = new List<long>();
                        foreach (var messageType in project.MessageTypes)
                        {
                            // Types listed in skipMessageTypeNums are left out, and a null skip
                            // list keeps every type. Any scans the skip sequence once per type.
                            if (skipMessageTypeNums == null || !skipMessageTypeNums.Any(mtID => mtID == messageType.ID))
                            {
                                // Add it to the list of MessageTypeNums for THIS project
                                msgTypesForThisProject.Add(messageType.ID);
                            }
                        }

                        // A project whose types are all skipped adds no clause and does not by
                        // itself cause the query to run.
                        if (msgTypesForThisProject.Count != 0)
                        {
                            fDone = false;

                            if (project.UnSentMsgTimeoutSecs > 0)
                            {
                                // BeginScope here and EndScope on the cutoff clause bracket
                                // status, type list and cutoff as one group. The OR connector
                                // therefore joins whole groups rather than single conditions.
                                var unSentStatusWhere = Where.BeginScope.Column(eismbsendqueue.Columns.STATUS).Equals.ConstantValue(MessageInstance.MessageStatus.UnSent).End;
                                var typeInWhere = Where.Column(EISMSGTYPENUM).In.Values.End;
                                typeInWhere.AddParameters(new InClauseList((ICollection)msgTypesForThisProject));
                                var statusTimeoutWhere = Where.Column(eismbsendqueue.Columns.QUEUEDTS).LessThan.Value.EndScope.End;
                                // The cutoff is an absolute time computed once per call, and only
                                // rows whose QUEUEDTS is strictly earlier match.
                                statusTimeoutWhere.AddParameters(nowUTC.Subtract(TimeSpan.FromSeconds(project.UnSentMsgTimeoutSecs)));

                                dQuery.Add(unSentStatusWhere, Connector.OR);
                                dQuery.Add(typeInWhere, Connector.AND);
                                dQuery.Add(statusTimeoutWhere, Connector.AND);
                            }

                            if (project.InProgressMsgTimeoutSecs > 0)
                            {
                                var inProgressStatusWhere = Where.BeginScope.Column(eismbsendqueue.Columns.STATUS).Equals.ConstantValue(MessageInstance.MessageStatus.InProgress).End;
                                var typeInWhere = Where.Column(EISMSGTYPENUM).In.Values.End;
                                typeInWhere.AddParameters(new InClauseList((ICollection)msgTypesForThisProject));
                                // InProgress age is measured from SENTTS, which the single-message
                                // claim sets when a client dequeues the message.
                                var statusTimeoutWhere = Where.Column(eismbsendqueue.Columns.SENTTS).LessThan.Value.EndScope.End;
                                statusTimeoutWhere.AddParameters(nowUTC.Subtract(TimeSpan.FromSeconds(project.InProgressMsgTimeoutSecs)));

                                dQuery.Add(inProgressStatusWhere, Connector.OR);
                                dQuery.Add(typeInWhere, Connector.AND);
                                dQuery.Add(statusTimeoutWhere, Connector.AND);
                            }

                            if (project.PendingCompleteMsgTimeoutSecs > 0)
                            {
                                var pendCompStatusWhere = Where.BeginScope.Column(eismbsendqueue.Columns.STATUS).Equals.ConstantValue(MessageInstance.MessageStatus.PendingCompletion).End;
                                var typeInWhere = Where.Column(EISMSGTYPENUM).In.Values.End;
                                typeInWhere.AddParameters(new InClauseList((ICollection)msgTypesForThisProject));
                                // PendingCompletion age is measured from RESPONSETS, which
                                // UpdateMessageStatusToPendingCompletion sets.
                                var statusTimeoutWhere = Where.Column(eismbsendqueue.Columns.RESPONSETS).LessThan.Value.EndScope.End;
                                statusTimeoutWhere.AddParameters(nowUTC.Subtract(TimeSpan.FromSeconds(project.PendingCompleteMsgTimeoutSecs)));

                                dQuery.Add(pendCompStatusWhere, Connector.OR);
                                dQuery.Add(typeInWhere, Connector.AND);
                                dQuery.Add(statusTimeoutWhere, Connector.AND);
                            }
                        }
                    }
                }
            }

            if (fDone == false)
            {
                // Results are ordered by ascending message number before the list is built.
                dQuery.Add(Order.AscendingBy.Column(EISMSGNUM).End);

                var msgInstanceEntries = dQuery.Compile().ExecuteList(NewDataOperation());

                foreach (var msgInstanceEntry in msgInstanceEntries)
                {
                    var messageInstance = msgInstanceEntry.GetDataObject<eismbsendqueue>().As<eismbsendqueue, MessageInstance>();
                    returnedList.Add(messageInstance);
                }
            }

            return returnedList;
        }

        /* Message Send Related */

        public bool TryGetNewBatchNum(long clientID, out long batchnum)
        {
            bool fSuccess = false;

            // Reads the client's current batch number, proposes that value plus one, and writes it
            // only if the stored value is still the one read. For example, a stored 100 gives
            // batchnum 101; if another caller already wrote 101, the update matches no row and the
            // method returns false. batchnum is set even when the method returns false, so callers
            // must check the result before using it.
            eismbclient msgClient = _eismbClientQuery.Execute<eismbclient>(NewDataOperation(), clientID);
            batchnum = msgClient.batchnum + 1;
            if (_incrementBatchNum.Execute(NewDataOperation(), batchnum, DataSource.GetDataSourceTime(_dataSourceName), msgClient.batchnum, clientID) != 0)
            {
                fSuccess = true;
            }
            return fSuccess;
        }

        /// <summary>
        /// Inserts a client row with batch number DEFAULTBATCHNUM, flags 0 and the data source time
        /// as log date, and returns it as a MessageClient. A failed insert throws instead of
        /// returning null.
        /// </summary>
        public MessageClient CreateNewMessageClient(string ipAddress, string machineName, string externalClientName)
        {
            DataOperation operation = NewDataOperation();

            eismbclient newClientRecord = new eismbclient() { IsNew = true };
            newClientRecord.ipaddress = ipAddress;
            newClientRecord.batchnum = DEFAULTBATCHNUM;
            newClientRecord.machinename = machineName;
            newClientRecord.externalclientname = externalClientName;
            newClientRecord.flags = 0;
            newClientRecord.logdate = DataSource.GetDataSourceTime(_dataSourceName);

            if (operation.Insert(newClientRecord))
            {
                return (new MessageClient(newClientRecord));
            }
            else
            {
                throw new Exception("Problem creating a row in EISMBCLIENT table");
            }
        }

        /* Message Instance Operation Methods */

        internal long UpdateMessageStatusToCompleted(MessageInstance msgInstance)
        {
            // The instance's in-memory status is the guard, so the update misses if the row
            // changed after the instance was read. The return value is the number of rows updated.
            return _setMessageStatusCompletedQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.Completed, DataSource.GetDataSourceTime(_dataSourceName), msgInstance.ID, msgInstance.Status);
        }

        /// <summary>
        /// First moves the message to PendingCompletion, guarded on its current status. Only if
        /// that update matched does it store the response text as a blob and link it, both inside
        /// one transaction scope. It returns the status update's count when no blob is stored,
        /// otherwise the count from linking the blob.
        /// </summary>
        internal long UpdateMessageStatusToPendingCompletion(MessageInstance msgInstance, string responseMessage)
        {
            var rowsAffected = -1L;
            var blobNum = 0L;
            rowsAffected = _setMessageStatusPendingCompletionQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.PendingCompletion,
                DataSource.GetDataSourceTime(_dataSourceName), msgInstance.ID, msgInstance.Status);

            if (rowsAffected > 0)
            {
                using (var ts = ObtainTransactionScope())
                {
                    if (!String.IsNullOrEmpty(responseMessage))
                    {
                        // Any non-empty response text becomes a blob. Null or empty text leaves
                        // blobNum at 0, and the link step is skipped.
                        using (var stream = responseMessage.GenerateStreamFromString(true))
                        {
                            blobNum = BlobAccess<eismbblobdata>.InsertBlob(_dataSourceName, stream);
                        }
                    }

                    if (blobNum > 0)
                    {
                        // The link is guarded on PendingCompletion, the status just set, so it
                        // matches nothing if the row moved on in between.
                        rowsAffected = _setResponseBlobQuery.Execute(NewDataOperation(), blobNum, msgInstance.ID, (long)MessageInstance.MessageStatus.PendingCompletion);
                    }
                    ts.Commit();
                }
            }
            return rowsAffected;
        }

        /// <summary>
        /// Moves the message to FailedSend, guarded on its current status. If that update matched,
        /// the response text is stored as a blob and a SystemError fault row is created with the
        /// same blob number (0 when there was no text). fault stays null when the status update
        /// matched nothing.
        /// </summary>
        internal long UpdateMessageStatusToFailedSend(MessageInstance msgInstance, string responseMessage, string shortErrorStr, out eismbfault fault)
        {
            var rowsAffected = -1L;
            var blobNum = 0L;
            fault = null;
            rowsAffected = _setMessageStatusFailedQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.FailedSend, msgInstance.ID, msgInstance.Status);
            if (rowsAffected > 0)
            {
                using (var ts = ObtainTransactionScope())
                {
                    if (!String.IsNullOrEmpty(responseMessage))
                    {
                        using (var stream = responseMessage.GenerateStreamFromString(true))
                        {
                            blobNum = BlobAccess<eismbblobdata>.InsertBlob(_dataSourceName, stream);
                        }
                    }

                    // The fault row references the same blob number that the queue row's
                    // RESPONSEBLOBNUM receives next, so both share one blob.
                    fault = CreateFault(msgInstance.ID, MessageFault.Flags.SystemError, shortErrorStr, blobNum);
                    if (blobNum > 0)
                    {
                        rowsAffected = _setResponseBlobQuery.Execute(NewDataOperation(), blobNum, msgInstance.ID, (long)MessageInstance.MessageStatus.FailedSend);
                    }
                    ts.Commit();
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// Runs the same sequence as the FailedSend method but records FailedData status and a
        /// DataError fault, with every guard on FailedData.
        /// </summary>
        internal long UpdateMessageStatusToFailedData(MessageInstance msgInstance, string responseMessage, string shortErrorStr, out eismbfault fault)
        {
            var blobnum = 0L;
            var rowsAffected = -1L;
            fault = null;
            rowsAffected = _setMessageStatusFailedQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.FailedData, msgInstance.ID, msgInstance.Status);
            if (rowsAffected > 0)
            {
                using (var ts = ObtainTransactionScope())
                {
                    if (!String.IsNullOrEmpty(responseMessage))
                    {
                        using (var stream = responseMessage.GenerateStreamFromString(true))
                        {
                            blobnum = BlobAccess<eismbblobdata>.InsertBlob(_dataSourceName, stream);
                        }
                    }

                    fault = CreateFault(msgInstance.ID, MessageFault.Flags.DataError, shortErrorStr, blobnum);
                    if (blobnum > 0)
                    {
                        rowsAffected = _setResponseBlobQuery.Execute(NewDataOperation(), blobnum, msgInstance.ID, (long)MessageInstance.MessageStatus.FailedData);
                    }
                    ts.Commit();
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// Moves a message to ProcessingFailure only from oldStatus. Any exception is swallowed and
        /// reported as 0 rows, the same result as a status mismatch.
        /// </summary>
        internal long UpdateMessageStatusToErrorProcessingFailure(MessageInstance msgInstance, MessageInstance.MessageStatus oldStatus)
        {
            long cRowAffected = 0;

            try
            {
                cRowAffected = _changeMessageStatusQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.ProcessingFailure, msgInstance.ID, (long)oldStatus);
            }
            catch
            {
            }

            return cRowAffected;
        }

        /// <summary>
        /// Schedules another attempt: the retry count becomes NumberOfRetries + 1 and the next
        /// retry time is the data source time plus the timeout. For example, 2 prior retries and a
        /// 60-second timeout at 12:00:00 give count 3 and next retry 12:01:00. This applies only
        /// while the row still shows 2 retries and the expected status.
        /// </summary>
        internal long UpdateMessageStatusToRetrySend(MessageInstance msgInstance, long timeOutInSeconds)
        {
            var retryCount = msgInstance.NumberOfRetries + 1;
            var nextRetryTime = DataSource.GetDataSourceTime(_dataSourceName).AddSeconds(timeOutInSeconds);

            return _setMessageStatusRetrySendQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.RetrySend,
                nextRetryTime, retryCount, msgInstance.ID, msgInstance.NumberOfRetries, msgInstance.Status);
        }

        #endregion Message Queue Clean-up

        /* Additional messaging client methods */

        public MessageClientList GetMessageClients()
        {
            return NewDataOperation().SelectList<MessageClientList>();
        }

        /// <summary>
        /// Looks a client up by client number through the legacy filtered select.
        /// </summary>
        public MessageClient GetMessageClientByID(long id)
        {
            var operation = NewDataOperation();
            var wc = new Meldanix.Data.Legacy.WhereClause();
            wc.Add(FenteLor.eismbclient.Columns.EISCLIENTNUM, id);
            return operation.Select<MessageClient>(wc);
        }

        public MessageFaultList GetMessageFaults(long messageID)
        {
            return _getMessageFaultsByMsgIDQuery.ExecuteListAs<MessageFaultList>(NewDataOperation(), messageID);
        }

        /// <summary>
        /// Inserts a fault row stamped with the data source time, with errType stored in flags and
        /// an optional existing blob number that the message's response may also reference. The
        /// insert result is not checked, and the fault object is returned either way.
        /// </summary>
        public eismbfault CreateFault(long msgID, MessageFault.Flags errType, string shortErrorStr, long sharedblobnum = 0)
        {
            DataOperation op = NewDataOperation();
            eismbfault fault = new eismbfault();
            fault.eismsgnum = msgID;
            fault.errormsg = shortErrorStr;
            fault.logdate = DataSource.GetDataSourceTime(_dataSourceName);
            fault.flags = (long)errType;
            fault.obblobnum = sharedblobnum;

            op.Insert(fault);
            return fault;
        }

        /// <summary>
        /// Stores longErrorStr as a new blob and inserts the fault that points to it, both in one
        /// transaction scope. A null, empty or whitespace-only longErrorStr throws before anything
        /// is written. Returns null when the fault insert reports failure.
        /// </summary>
        public eismbfault CreateFault(long msgID, MessageFault.Flags errType, string shortErrorStr, string longErrorStr)
        {
            DataOperation op = NewDataOperation();
            bool fFaultCreated = false;

            eismbfault fault = new eismbfault();
            fault.eismsgnum = msgID;
            fault.errormsg = shortErrorStr;
            fault.logdate = DataSource.GetDataSourceTime(_dataSourceName);
            fault.flags = (long)errType;

            if (String.IsNullOrWhiteSpace(longErrorStr))
            {
                throw new Exception("Invalid long error string passed.");
            }

            using (TransactionScope ts = ObtainTransactionScope())
            {
                // The text is stored as UTF-16 little-endian bytes through Encoding.Unicode.
                using (MemoryStream blobStream = new MemoryStream(Encoding.Unicode.GetBytes(longErrorStr)))
                {
                    fault.obblobnum = BlobAccess<eismbblobdata>.InsertBlob(_dataSourceName, blobStream);
                }
                fFaultCreated = op.Insert(fault);
                ts.Commit();
            }

            if (fFaultCreated == false)
            {
                return null;
            }

            return fault;
        }

        /// <summary>
        /// Returns the item name for a document handle, or an empty string when no item row is
        /// found.
        /// </summary>
        public string GetDocumentNameFromID(long docHandle)
        {
            var documentName = String.Empty;

            var result = _getDocumentNameByIDQuery.Execute<itemdata>(NewDataOperation(), docHandle);
            if (result != null)
            {
                documentName = result.itemname;
            }

            return documentName;
        }

        /// <summary>
        /// Returns the object name for an object ID, or an empty string when no object row is
        /// found.
        /// </summary>
        public string GetWVObjectNameFromID(long objectID)
        {
            var objectName = String.Empty;

            var result = _getWVObjectNameByIDQuery.Execute<FenteLor.rmobject>(NewDataOperation(), objectID);
            if (result != null)
            {
                objectName = result.rmobjectname;
            }

            return objectName;
        }

        #region Message Archiving Methods
        /// <summary>
        /// Selects queue messages ready for archiving: Completed or Cancelled rows of each
        /// project's types whose COMPLETEDTS is older than the project's archive age. A project
        /// with a negative ArchiveAfterNumSecs is excluded, and one with exactly 0 uses
        /// MinArchiveAfterNumSecs. For example, 0 with a minimum of 3600 at data source time 12:00
        /// selects rows completed before 11:00.
        /// </summary>
        public MessageInstanceList GetMessagesToArchive(MessageProjectList messageProjects, long topNum = 0)
        {
            DateTime nowUTC = DataSource.GetDataSourceTime(_dataSourceName);
            MessageInstanceList returnedList = new MessageInstanceList();

            bool fDone = true;

            DynamicQuery dQuery = new DynamicQuery();
            dQuery.Add(Meldanix.Data.DynamicQuery.Select.From<eismbsendqueue>().End);

            if (topNum > 0)
            {
                dQuery.Add(Where.MAXROWCOUNT((int)topNum).End);
            }

            foreach (var project in messageProjects)
            {
                if (project.MessageTypes.Count > 0 && project.ArchiveAfterNumSecs >= 0)
                {
                    fDone = false;
                    List<long> msgTypesForThisProject = new List<long>();
                    foreach (var messageType in project.MessageTypes)
                    {
                        // Add it to the list of MessageTypeNums for THIS project
                        msgTypesForThisProject.Add(messageType.ID);
                    }

                    var statusInList = new List<long>() { (long)MessageInstance.MessageStatus.Completed,
                                                          (long)MessageInstance.MessageStatus.Cancelled };

                    // The two statuses are written into the query as constants, while the type
                    // list below is bound as parameters.
                    var statusWhere = Where.BeginScope.Column(STATUS).In.ConstantValues(new InClauseList((ICollection)statusInList)).End;

                    var typeWhere = Where.Column(EISMSGTYPENUM).In.Values.End;
                    typeWhere.AddParameters(new InClauseList((ICollection)msgTypesForThisProject));

                    var statusTimeoutWhere = Where.Column(COMPLETEDTS).LessThan.Value.EndScope.End;
                    // A positive ArchiveAfterNumSecs is used as is. For example, 7200 puts the
                    // cutoff two hours before the current data source time.
                    statusTimeoutWhere.AddParameters(nowUTC.Subtract(TimeSpan.FromSeconds(project.ArchiveAfterNumSecs > 0 ? project.ArchiveAfterNumSecs : project.MinArchiveAfterNumSecs)));

                    dQuery.Add(statusWhere, Connector.OR);
                    dQuery.Add(typeWhere, Connector.AND);
                    dQuery.Add(statusTimeoutWhere, Connector.AND);
                }
            }

            if (fDone == false)
            {
                dQuery.Add(Order.AscendingBy.Column(EISMSGNUM).End);

                var msgInstanceEntries = dQuery.Compile().ExecuteList(NewDataOperation());

                foreach (var msgInstanceEntry in msgInstanceEntries)
                {
                    returnedList.Add(msgInstanceEntry.GetDataObject<eismbsendqueue>().As<eismbsendqueue, MessageInstance>());
                }
            }

            return returnedList;
        }

        /// <summary>
        /// Copies the message into the archive and marks the queue row PendingDelete inside one
        /// transaction scope. TryDeleteArchivedMessages removes the queue row later. Returns true
        /// whenever no exception occurs, including for a null message or a failed copy; only an
        /// exception, whose text goes to response, yields false.
        /// </summary>
        public bool TryArchiveMessage(MessageInstance message, out string response)
        {
            bool fRetVal = false;
            response = null;

            try
            {
                if (message != null)
                {
                    ArchivedMessage archivedMsg = new ArchivedMessage();
                    if (archivedMsg.CopyFromMessage(message))
                    {
                        using (TransactionScope ts = ObtainTransactionScope())
                        {
                            if (InsertMessageToArchive(archivedMsg))
                            {
                                // Zero rows updated means no queue row with this number was found,
                                // so the archive insert is rolled back together with it.
                                if (UpdateMessageStatusToPendingDelete(message) == 0)
                                {
                                    // rollback everything, but the ts object scope will handle all rollbacks
                                    // in dispose of the TransactionScope object if not called on a completed
                                    // transaction
                                    ts.Rollback();
                                }
                            }
                            else
                            {
                                ts.Rollback();
                            }
                            ts.Commit();
                        }
                    }
                }
                fRetVal = true;
            }
            catch (Exception e)
            {
                response = e.ToString();
            }

            return fRetVal;
        }

        /// <summary>
        /// Deletes every PendingDelete queue row and returns true only if at least one row was
        /// removed. On an exception it returns false and puts the exception text in response.
        /// </summary>
        public bool TryDeleteArchivedMessages(out string response)
        {
            long rowsAffected = 0;
            response = null;

            try
            {
                rowsAffected = DeleteAllPendingDeleteMessages();
            }
            catch (Exception e)
            {
                response = e.ToString();
                rowsAffected = 0;
            }

            return (rowsAffected > 0);
        }

        /// <summary>
        /// The self-assigning update is a probe: a non-zero count means this message number already
        /// exists in the archive. In that case no second copy is inserted and the method returns
        /// false.
        /// </summary>
        private bool InsertMessageToArchive(ArchivedMessage newRecord)
        {
            bool fRetVal = false;

            if (_updateMessageNumInSendArchive.Execute(NewDataOperation(), newRecord.ID, newRecord.ID) == 0)
            {
                fRetVal = NewDataOperation().Insert(newRecord);
            }

            return fRetVal;
        }

        private long UpdateMessageStatusToPendingDelete(MessageInstance msgInstance)
        {
            return _setMessageStatusPendingDeleteQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.PendingDelete, msgInstance.ID);
        }

        private long DeleteAllPendingDeleteMessages()
        {
            return _removePendingDeleteMessagesQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.PendingDelete);
        }

        /// <summary>
        /// Selects archived messages due for purging or deletion per project, judged by COMPLETEDTS
        /// age. A non-zero PurgeAfterNumSecs selects rows not yet PendingPurge that are older than
        /// that age. A non-zero DeleteAfterNumSecs also excludes Deleted rows and falls back to
        /// MinDeleteAfterNumSecs when the setting is negative. For example, −1 with a minimum of
        /// 86400 selects rows completed over a day ago.
        /// </summary>
        public ArchivedMessageList GetMessagesToCleanUp(MessageProjectList messageProjects, long topNum = 0)
        {
            DateTime nowUTC = DataSource.GetDataSourceTime(_dataSourceName);
            ArchivedMessageList returnedList = new ArchivedMessageList();

            bool fDone = true;

            DynamicQuery dQuery = new DynamicQuery();
            dQuery.Add(Meldanix.Data.DynamicQuery.Select.From<eismbsendarchive>().End);

            if (topNum > 0)
            {
                dQuery.Add(Where.MAXROWCOUNT((int)topNum).End);
            }

            foreach (var project in messageProjects)
            {
                if (project.MessageTypes.Count > 0)
                {
                    // A project with both settings at zero adds no clause. If every project is
                    // like that, no query runs and the list is empty.
                    if (project.DeleteAfterNumSecs != 0 || project.PurgeAfterNumSecs != 0)
                    {
                        fDone = false;

                        // create string of Msgtypenumbers using Messagetype list object
                        var msgTypesForThisProject = new List<long>();
                        foreach (var messageType in project.MessageTypes)
                        {
                            msgTypesForThisProject.Add(messageType.ID);
                        }

                        if (project.PurgeAfterNumSecs != 0)
                        {
                            var statusWhereClause = Where.BeginScope.Column(eismbsendarchive.Columns.STATUS).NotEquals.ConstantValue(MessageInstance.MessageStatus.PendingPurge).End;
                            var typeWhereClause = Where.Column(eismbsendarchive.Columns.EISMSGTYPENUM).In.Values.End;
                            typeWhereClause.AddParameters(new InClauseList((ICollection)msgTypesForThisProject));
                            var statusTimeOutWhereClause = Where.Column(eismbsendarchive.Columns.COMPLETEDTS).LessThan.Value.EndScope.End;
                            statusTimeOutWhereClause.AddParameters(nowUTC.Subtract(TimeSpan.FromSeconds(project.PurgeAfterNumSecs)));

                            dQuery.Add(statusWhereClause, Connector.OR);
                            dQuery.Add(typeWhereClause, Connector.AND);
                            dQuery.Add(statusTimeOutWhereClause, Connector.AND);
                        }

                        if (project.DeleteAfterNumSecs != 0)
                        {
                            var statusWhereClause = Where.BeginScope.Column(eismbsendarchive.Columns.STATUS).NotEquals.ConstantValue(MessageInstance.MessageStatus.PendingPurge).End;
                            var statusWhereClause2 = Where.Column(eismbsendarchive.Columns.STATUS).NotEquals.ConstantValue(MessageInstance.MessageStatus.Deleted).End;
                            var typeWhereClause = Where.Column(eismbsendarchive.Columns.EISMSGTYPENUM).In.Values.End;
                            typeWhereClause.AddParameters(new InClauseList((ICollection)msgTypesForThisProject));
                            var statusTimeOutWhereClause = Where.Column(eismbsendarchive.Columns.COMPLETEDTS).LessThan.Value.EndScope.End;
                            statusTimeOutWhereClause.AddParameters(
                                nowUTC.Subtract(TimeSpan.FromSeconds(project.DeleteAfterNumSecs > 0 ? project.DeleteAfterNumSecs : project.MinDeleteAfterNumSecs)));

                            dQuery.Add(statusWhereClause, Connector.OR);
                            dQuery.Add(statusWhereClause2, Connector.AND);
                            dQuery.Add(typeWhereClause, Connector.AND);
                            dQuery.Add(statusTimeOutWhereClause, Connector.AND);
                        }
                    }
                }
            }

            if (fDone == false)
            {
                dQuery.Add(Order.AscendingBy.Column(eismbsendarchive.Columns.EISMSGNUM).End);

                var msgInstanceEntries = dQuery.Compile().ExecuteList(NewDataOperation());

                foreach (var msgInstanceEntry in msgInstanceEntries)
                {
                    var msgInstance = msgInstanceEntry.GetDataObject<eismbsendarchive>().As<eismbsendarchive, ArchivedMessage>();
                    returnedList.Add(msgInstance);
                }
            }

            return returnedList;
        }

        /// <summary>
        /// Removes the blobs referenced by the message's faults. Call it before DeleteFaultMsgs,
        /// since the subquery finds the blobs through the fault rows.
        /// </summary>
        public long DeleteFaultBlob(long eisMsgNum)
        {
            return _deleteFaultBlob.Execute(NewDataOperation(), eisMsgNum);
        }


        /// <summary>
        /// Removes the message's fault rows and returns how many were deleted.
        /// </summary>
        public long DeleteFaultMsgs(long eisMsgNum)
        {
            return _deleteFaultMsgs.Execute(NewDataOperation(), eisMsgNum);
        }

        public long DeleteBlobData(long blobNum)
        {
            return _deleteBlobData.Execute(NewDataOperation(), blobNum);
        }

        /// <summary>
        /// Marks an archive row PendingPurge whatever its current status.
        /// PurgeAllPendingPurgeMessages later deletes all such rows.
        /// </summary>
        public long UpdateMessageStatusToPendingPurge(ArchivedMessage msgInstance)
        {
            return _setMessageStatus.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.PendingPurge, msgInstance.ID);
        }

        /// <summary>
        /// Marks an archive row Deleted, which keeps it out of GetMessagesToCleanUp's delete
        /// selection.
        /// </summary>
        public long UpdateMessageStatusToDeleted(ArchivedMessage msgInstance)
        {
            return _setMessageStatus.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.Deleted, msgInstance.ID);
        }

        /* Drop data */
        public long UpdateRequestBlobNum(long eisMsgNum)
        {
            // Clears the archive row's request blob reference to 0. The blob row itself stays
            // until DeleteBlobData removes it.
            return _setRequestBlobNum.Execute(NewDataOperation(), UPDATE_BLOB_NUM_TO_ZERO, eisMsgNum);
        }

        public long UpdateResponseBlobNum(long eisMsgNum)
        {
            // Clears the archive row's response blob reference to 0, leaving the blob row in
            // place.
            return _setResponseBlobNum.Execute(NewDataOperation(), UPDATE_BLOB_NUM_TO_ZERO, eisMsgNum);
        }

        /// <summary>
        /// Deletes every archive row in PendingPurge status and returns the count removed.
        /// </summary>
        public long PurgeAllPendingPurgeMessages()
        {
            return _purgeMessagesQuery.Execute(NewDataOperation(), (long)MessageInstance.MessageStatus.PendingPurge);
        }

        private void CreateHardcodedSQLQueryManager()
        {
            // The factory picks the SQL variant from the database provider named in
            // Database.Properties.
            _hardSQLCodedQueryManager = EISMBDatabaseHardCodedQueryFactory.CreateInstance(Database.Properties.DatabaseProvider);
        }

        /// <summary>
        /// Returns the scheduler tasks of the three broker task types: load balance, queue
        /// management and archive.
        /// </summary>
        internal IEnumerable<FenteLor.schedulertask> GetMessageBrokerTasks()
        {
            var operation = NewDataOperation();

            var taskTypes = new long[] { (long)SchedulerTaskType.MessageBrokerLoadBalanceTask,
                                        (long)SchedulerTaskType.MessageBrokerQueueManagementTask,
                                        (long)SchedulerTaskType.MessageBrokerArchiveTask };

            return _getMessageBrokerTasks.ExecuteList<FenteLor.schedulertask>(operation, new InClauseList((ICollection)taskTypes));
        }

        /// <summary>
        /// Creates a broker scheduler task with a periodic schedule in one transaction scope,
        /// attributed to the internal system user. Each successfully inserted task or schedule gets
        /// an audit log row, and the schedule also gets a periodic item that repeats every
        /// interval. The task-schedule link and the job row are written only when both the task and
        /// the schedule inserts succeeded.
        /// </summary>
        internal void CreateMessageBrokerTask(string taskname, string taskDesc, SchedulerTaskType taskType,
            string scheduleName, string scheduleDesc, long interval)
        {
            var dataSourceName = _dataSourceName;

            User user = User.FromName(dataSourceName, INTERNAL_SYSTEM_USER, UserType.OnBase);

            if (user == null)
                throw new Exception(String.Format("INTERNAL SYSTEM user cannot be found in the datasource '{0}'.", dataSourceName));

            // One database time stamps every created and updated field, while audit and job times
            // are read again for each row.
            var currTime = this.GetUTCDatabaseTime();

            var task = new FenteLor.schedulertask
            {
                schedtaskname = taskname,
                schedtaskdesc = taskDesc,
                schedtasktype = (long)taskType,
                createduser = user.ID,
                createddate = currTime,
                updateduser = user.ID,
                updateddate = currTime,
                schedtaskstatus = (long)SchedulerTaskStatus.Enabled
            };

            var schedule = new FenteLor.schedulerschedule
            {
                schedulename = scheduleName,
                scheduledesc = scheduleDesc,
                createduser = user.ID,
                createddate = currTime,
                updateduser = user.ID,
                updateddate = currTime,
                schedulestatus = (long)SchedulerTaskStatus.Enabled,
            };

            using (var ts = ObtainTransactionScope())
            {
                var operation = NewDataOperation();

                var taskCreated = operation.Insert(task);

                if (taskCreated)
                {
                    var auditLogEntry = new FenteLor.schedulerauditlog
                    {
                        schedtasknum = task.schedtasknum,
                        eventtype = (long)SchedulerEventType.TaskCreated,
                        usernum = user.ID,
                        eventdate = GetUTCDatabaseTime()
                    };

                    operation.Insert(auditLogEntry);
                }

                // The schedule is inserted whether or not the task insert succeeded, and each gets
                // its audit row only on its own success.
                var scheduleCreated = operation.Insert(schedule);

                if (scheduleCreated)
                {
                    var auditLogEntry = new FenteLor.schedulerauditlog
                    {
                        schedulenum = schedule.schedulenum,
                        eventtype = (long)SchedulerEventType.ScheduleCreated,
                        usernum = user.ID,
                        eventdate = GetUTCDatabaseTime()
                    };

                    operation.Insert(auditLogEntry);

                    var scheduleItem = new FenteLor.scheduleitem
                    {
                        schedulenum = schedule.schedulenum,
                        scheduletype = (long)ScheduleType.Periodic,
                        repeatperiod = interval
                    };

                    operation.Insert(scheduleItem);
                }

                if (taskCreated && scheduleCreated)
                {
                    var taskSchedule = new FenteLor.schedulertaskxschedule
                    {
                        schedtasknum = task.schedtasknum,
                        schedulenum = schedule.schedulenum
                    };

                    operation.Insert(taskSchedule);

                    // The job starts with empty latest-execution times and with its next start and
                    // heartbeat at the current database time. workerpoolnum is copied from the
                    // task object after the task's insert.
                    var job = new FenteLor.schedulerjob
                    {
                        schedtasknum = task.schedtasknum,
                        workerpoolnum = task.workerpoolnum,
                        schedulenum = schedule.schedulenum,
                        jobstatus = (long)SchedulerTaskStatus.Enabled,
                        latestexecutionstart = BelviZaEmptyTime.Value,
                        latestexecutionend = BelviZaEmptyTime.Value,
                        nextexecutionstart = GetUTCDatabaseTime(),
                        lastheartbeat = GetUTCDatabaseTime(),
                    };

                    operation.Insert(job);
                }

                ts.Commit();
            }
        }

        #endregion Message Archiving Methods

        #endregion Message Maintainence
    }
}
