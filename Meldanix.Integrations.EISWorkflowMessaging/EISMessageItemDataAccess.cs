/*
 * Reads and writes the EIS workflow messaging tables of one data source: message items with their
 * blobs and properties, item types with their transformations, XPaths and mappings, workflow
 * containers, gateway operations, serialization rules, and the scheduler tasks that archive and
 * clean up message items. Most calls open a new DataOperation, and most multi-step writes run
 * inside one TransactionScope that is committed only as the last step. Message items can be stored
 * with a data blob, given a response blob, marked completed once their container leaves the
 * queues, copied to the archive table with their live rows and containers removed, and later
 * picked for cleanup by per-type age limits. Bulk deletes and updates split their id lists with
 * Slice by IDS_PER_SLICE. Session attachment works only after construction from a Session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Integrations.EISWorkflowMessaging.BusinessObjects;
using Meldanix.Integrations.Server;
using Meldanix.Logging.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Select = Meldanix.Data.StaticQuery.Select;
using SchedulerJobStatus = Meldanix.Common.Core.Scheduler.Enumerations.JobStatus;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Data access for message items, containers, gateway settings and message scheduler tasks,
    /// built on DataAccessBase's data operations and transaction scopes.
    /// </summary>
    internal class EISMessageItemDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null when the object is built from a data source name alone; OnSessionAttach then
        /// throws.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Passed to BlobAccess, DataSource and User lookups, which take the name rather than a
        /// DataOperation.
        /// </summary>
        private string _dataSourceName = string.Empty;

        public EISMessageItemDataAccess(string dataSourceName) : base(dataSourceName)
        {
            this._dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Chains to the name constructor, so _dataSourceName comes from session.DataSourceName
        /// before _session is set.
        /// </summary>
        public EISMessageItemDataAccess(Session session)
            : this(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Gives callers a new operation bound to this object's data source.
        /// </summary>
        internal DataOperation GetDataOperation() { return this.NewDataOperation(); }

        /// <summary>
        /// Issues four queries: the item types ordered by name, then every transformation, XPath
        /// and mapping. Each child row is attached to the type whose ID Find returns for its
        /// MessageItemTypeId. A child whose type is not in the list is dropped without error.
        /// </summary>
        internal EISMessageItemTypeList GetMessageItemTypes() 
        {
            OrderClause clause = new OrderClause();
            clause.Add(eismsgitemtype.Columns.EISMSGITEMTYPENAME);
            EISMessageItemTypeList msgItemTypes = NewDataOperation().SelectList<EISMessageItemTypeList>(null, clause);

            foreach(EISMessageItemTransformation tran in NewDataOperation().SelectList<EISMessageItemTransformationList>())
            {
                EISMessageItemType msgItemType = msgItemTypes.Find(tran.MessageItemTypeId);
                if (msgItemType != null)
                {
                    msgItemType.AddTransformation(tran);
                }
            }

            foreach (EISMessageItemXPath xpath in NewDataOperation().SelectList<EISMessageItemXPathList>())
            {
                EISMessageItemType msgItemType = msgItemTypes.Find(xpath.MessageItemTypeId);
                if (msgItemType != null)
                {
                    msgItemType.AddXPath(xpath);
                }
            }

            foreach (EISMessageItemMapping mapping in NewDataOperation().SelectList<EISMessageItemMappingList>())
            {
                EISMessageItemType msgItemType = msgItemTypes.Find(mapping.MessageItemTypeId);
                if (msgItemType != null)
                {
                    msgItemType.AddMapping(mapping);
                }
            }

            return msgItemTypes;
        }

        /// <summary>
        /// Looks up the live message item by its number; the archived copy is read by
        /// GetArchivedMessageItem.
        /// </summary>
        internal EISMessageItem GetMessagedataItem(long id)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eismsgitem.Columns.EISMSGITEMNUM, id);
            return NewDataOperation().Select<EISMessageItem>(whereClause);
        }

        internal ArchivedMessageItem GetArchivedMessageItem(long id)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eismsgitemarchive.Columns.EISMSGITEMNUM, id);
            return NewDataOperation().Select<ArchivedMessageItem>(whereClause);
        }

        /// <summary>
        /// Writes the message blob first because the item row must carry its datablobnum. The
        /// stream is rewound so the whole content is stored even if the caller has already read it.
        /// The properties are stamped with data.eismsgitemnum as it stands after the row insert.
        /// Nothing is kept unless the final Commit is reached.
        /// </summary>
        internal void StoreMessageItem(eismsgitem data, Stream messageStream, IList<EisMessageItemProperty> msgItemProps = null) 
        {
            using (TransactionScope scope = ObtainTransactionScope())
            {
                long datablobnum = 0;
                messageStream.Position = 0;

                datablobnum = BlobAccess<eismsgitemblob>.InsertBlob(_dataSourceName, messageStream);
                data.datablobnum = datablobnum;
                this.NewDataOperation().Insert(data);

                if (msgItemProps != null)
                {
                    StoreMessageItemProperties(msgItemProps, data.eismsgitemnum);
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Overwrites EisMessageItemNum on every property so that they all point at messageItemNum,
        /// then inserts the whole list in one call; an empty list inserts nothing.
        /// </summary>
        internal void StoreMessageItemProperties(IList<EisMessageItemProperty> msgItemProps, long messageItemNum)
        {
            using (TransactionScope scope = ObtainTransactionScope())
            {
                foreach (var prop in msgItemProps)
                {
                    prop.EisMessageItemNum = messageItemNum;
                }

                NewDataOperation().Insert(msgItemProps);

                scope.Commit();
            }
        }

        /// <summary>
        /// Builds an unsaved row in the New status with zero flags and zero retries, stamped with
        /// the database clock rather than the local one. The caller stores it with
        /// StoreMessageItem.
        /// </summary>
        internal eismsgitem CreateMessageItemDBObject(long msgItemTypeID, long usernum, long transformSourceMessageItemID)
        {
            return new eismsgitem
            {
                eismsgitemtypenum = msgItemTypeID,
                trnsfrmsrceismsgitemnum = transformSourceMessageItemID,
                createddate = GetDatabaseTime(),
                usernum = usernum,
                flags = 0,
                retrycount = 0,
                status = (long)EISMessageItem.MessageItemStatus.New
            };
        }

        /// <summary>
        /// Chooses by ResponseBlobNum. Above zero, the existing blob is overwritten in place and 1
        /// is returned, with the item row left as it is. At zero, a new blob is inserted, its
        /// number is copied onto the item, and the result of the row Update is returned. A negative
        /// number matches neither branch, so nothing is written and 0 is returned.
        /// </summary>
        internal long SetMessageItemResponse(EISMessageItem messageItem, Stream messageStream)
        {
            long result = 0;

            using (TransactionScope scope = ObtainTransactionScope())
            {
                long msgItemRespBlobNum = messageItem.ResponseBlobNum;

                // Rewinds so that both branches store the stream from its first byte.
                messageStream.Position = 0;
                if (msgItemRespBlobNum > 0)
                {
                    BlobAccess<eismsgitemblob>.UpdateBlob(_dataSourceName, messageStream, msgItemRespBlobNum);
                    result = 1;
                }
                else if (msgItemRespBlobNum == 0)
                {
                    msgItemRespBlobNum = BlobAccess<eismsgitemblob>.InsertBlob(_dataSourceName, messageStream);
                    messageItem.ResponseBlobNum = msgItemRespBlobNum;
                    result = this.NewDataOperation().Update(messageItem);
                }

                scope.Commit();
            }

            return result;
        }

        internal EISGatewayOnRampOptionsList GetOnRampOptions()
        {
            return NewDataOperation().SelectList<EISGatewayOnRampOptionsList>();
        }

        internal long UpdateMessageItem(EISMessageItem messageItem)
        {
            return NewDataOperation().Update(messageItem);
        }

        internal EISGatewayOperationList GetOperations()
        {
            return NewDataOperation().SelectList<EISGatewayOperationList>();
        }

        /// <summary>
        /// Joins item-type grants to user groups and group members, so one row comes back for each
        /// grant reachable through any of the user's groups; the single parameter is the user
        /// number.
        /// </summary>
        private static readonly IQuery _getMessageDataTypesForUser =
                Select.From<eismsgitemtypexusergrp>()
                    .InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(eismsgitemtypexusergrp.Columns.USERGROUPNUM)
                    .InnerJoin<useraccount>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
                    .Where.Column(useraccount.Columns.USERNUM).Equals.Value.EndQuery;

        internal IEnumerable<AggregateDataObject> GetMessageDataTypesForUser(long userID)
        {
            return _getMessageDataTypesForUser.ExecuteList(NewDataOperation(), userID);
        }

        /// <summary>
        /// Reads from the message blob table; configuration blobs live in eismsgitemcfgblob and are
        /// read by GetConfigurationBlobDataAsStream.
        /// </summary>
        internal Stream GetBlobDataAsStream(long blobnum)
        {
            return BlobAccess<eismsgitemblob>.ReadBlob(_dataSourceName, blobnum);
        }

        internal Stream GetConfigurationBlobDataAsStream(long blobnum)
        {
            return BlobAccess<eismsgitemcfgblob>.ReadBlob(_dataSourceName, blobnum);
        }

        /// <summary>
        /// Reads the whole configuration blob as text; the stream is disposed as soon as it has
        /// been read.
        /// </summary>
        internal string GetConfigBlobDataAsString(long blobnum)
        {
            string msgData = string.Empty;
            using (Stream msgStream = GetConfigurationBlobDataAsStream(blobnum))
            {
                msgData = getStringFromStream(msgStream);
            }

            return msgData;
        }

        internal EisOffRampList GetOffRamps()
        {
            return NewDataOperation().SelectList<EisOffRampList>();
        }

        /// <summary>
        /// Fetches the single off-ramp configuration row whose blob number matches and returns its
        /// obblobdata column.
        /// </summary>
        internal string GetOffRampConfigBlobAsString(long blobnum)
        {
            return _getOffRampConfigBlob.Execute<eisofframpcfgblob>( NewDataOperation(), blobnum).obblobdata;
        }

        /// <summary>
        /// Counts the message items of one item type; CheckMessageInstanceExists reads the count
        /// from the eismsgitemnum column.
        /// </summary>
        private static readonly IQuery _getMessageInstanceCountByMsgItemTypeQuery =
                Select.Columns(FunctionExtensions.SQLCountOf(eismsgitem.Columns.EISMSGITEMNUM))
                    .From<eismsgitem>()
                    .Where.Column(eismsgitem.Columns.EISMSGITEMTYPENUM).Equals.Value.EndQuery;

        /// <summary>
        /// True when at least one live message item of this type exists; archived items are not
        /// counted.
        /// </summary>
        internal bool CheckMessageInstanceExists(long msgItemTypeID)
        {
            return _getMessageInstanceCountByMsgItemTypeQuery.Execute( NewDataOperation(), msgItemTypeID).GetSqlCount(eismsgitem.Columns.EISMSGITEMNUM).Value > 0;
        }

        /// <summary>
        /// Self-joins eismsgitem under the alias nonxmlmsgitem, matching each item to the item it
        /// was transformed from, and keeps pairs whose source item has the given type.
        /// MAXROWCOUNT(1) stops at the first match.
        /// </summary>
        private static readonly IQuery _getMsgInstanceReferenceExistsForMsgItemTypeQuery =
                Select.From<eismsgitem>()
                    .InnerJoin<eismsgitem>("nonxmlmsgitem").On.Column(eismsgitem.Columns.TRNSFRMSRCEISMSGITEMNUM).Equals.Column("nonxmlmsgitem", eismsgitem.Columns.EISMSGITEMNUM)
                    .Where.Column("nonxmlmsgitem", eismsgitem.Columns.EISMSGITEMTYPENUM).Equals.Value
                    .And.MAXROWCOUNT(1).EndQuery;

        /// <summary>
        /// True when some item was produced by transforming an item of msgItemTypeID; the query
        /// returns at most one row.
        /// </summary>
        internal bool CheckMsgInstanceReferenceExists(long msgItemTypeID)
        {
            return _getMsgInstanceReferenceExistsForMsgItemTypeQuery.ExecuteList( NewDataOperation(), msgItemTypeID).Count() > 0;
        }

        internal EISWorkflowContainer GetWorkflowContainer(long containerID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eiswfcontainer.Columns.WFCONTAINERNUM, containerID);
            return NewDataOperation().Select<EISWorkflowContainer>(whereClause);
        }

        private static readonly IQuery _getAllContainerItemsByContainerIDQuery =
                Select.From<eiswfcontainritem>().Where.Column(eiswfcontainritem.Columns.WFCONTAINERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Returns every item row of one container, without order.
        /// </summary>
        internal EISWorkflowContainerItemList GetWorkflowContainerItems(long containerID)
        {
            return _getAllContainerItemsByContainerIDQuery.ExecuteListAs<EISWorkflowContainerItemList>(NewDataOperation(), containerID);
        }

        /// <summary>
        /// Writes the items first and then the container, all in one transaction. New items are
        /// inserted with WorkflowContainerNum set to container.ID; changed items are updated; clean
        /// items are skipped. The container row records CurrentItem.ID, which is read only after
        /// the item writes, and a new container keeps the ID it already had. CurrentItem must be
        /// non-null whenever the container is new or dirty.
        /// </summary>
        internal void StoreContainer(Session session, EISWorkflowContainer container, EISWorkflowContainerItemList containerItemList)
        {
            long containerNum = container.ID;
            using (TransactionScope scope = ObtainTransactionScope())
            {
                foreach (EISWorkflowContainerItem item in containerItemList)
                {
                    if (item.IsNew)
                    {
                        item.WorkflowContainerNum = containerNum;
                        NewDataOperation().Insert(item);
                    }
                    else if (item.IsDirty)
                    {
                        NewDataOperation().Update(item);
                    }
                }

                if (container.IsNew)
                {
                    container.SetID(containerNum);
                    container.WFContainerItemID = container.CurrentItem.ID;
                    NewDataOperation().Insert(container);
                }
                else if (container.IsDirty)
                {
                    container.WFContainerItemID = container.CurrentItem.ID;
                    NewDataOperation().Update(container);
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// Binds the stored session to each data object that is attached; this requires the Session
        /// constructor, because the name-only constructor leaves _session null.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session == null)
                throw new InvalidOperationException("Failed to attach session to data object, session is null");

            obj.SessionObject = _session;
        }

        /// <summary>
        /// Uses StreamReader's default UTF-8 decoding with byte-order-mark detection, and disposing
        /// the reader also closes msgStream.
        /// </summary>
        private static string getStringFromStream(Stream msgStream)
        {
            string msgData = string.Empty;
            using (StreamReader r = new StreamReader(msgStream))
            {
                msgData = r.ReadToEnd();
            }
            return msgData;
        }

        /// <summary>
        /// Same as GetConfigBlobDataAsString, but reads from the message blob table.
        /// </summary>
        internal string GetBlobDataAsString(long blobnum) 
        {
            string msgData = string.Empty;
            using (Stream msgStream = GetBlobDataAsStream(blobnum))
            {
                msgData = getStringFromStream(msgStream);
            }

            return msgData;
        }

        /// <summary>
        /// Its single parameter is an InClauseList of task types.
        /// </summary>
        private static readonly IQuery _getMessageItemTasks =
                Select.From<schedulertask>()
                    .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).In.Values
                    .EndQuery;

        /// <summary>
        /// Returns the existing scheduler tasks of the two message-item types, the archiver and the
        /// cleanup task.
        /// </summary>
        internal IEnumerable<schedulertask> GetMessageItemTasks()
        {
            DataOperation dataOperation = NewDataOperation();
            long[] taskTypes = new[]
            {
                (long)SchedulerTaskType.MessageItemsArchiver,
                (long)SchedulerTaskType.MessageItemCleanup
            };
            return _getMessageItemTasks.ExecuteList<schedulertask>(dataOperation, new InClauseList(taskTypes));
        }

        /// <summary>
        /// Creates a task, a schedule that repeats every interval seconds, and a job, all owned by
        /// the INTERNAL SYSTEM user. The method throws before writing anything if that user is
        /// missing. Every write shares one DataOperation inside one transaction.
        /// </summary>
        internal void CreateMessageItemTask(string taskname, string taskDesc, Meldanix.Common.Core.Scheduler.Enumerations.SchedulerTaskType taskType, string scheduleName, string scheduleDesc, long interval)
        {
            User internalSystemUser = User.FromName(_dataSourceName, INTERNAL_SYSTEM_USER, UserType.OnBase);
            if(internalSystemUser == null)
            {
                throw new Exception(string.Format("{0} user cannot be found in the datasource '{1}'.", INTERNAL_SYSTEM_USER, _dataSourceName));
            }
            // Shared by the task and the schedule so that their created and updated stamps are
            // identical; the audit rows and the job read the clock again later.
            DateTime currentTime = GetUTCDatabaseTime();

            schedulertask task = new schedulertask()
            {
                schedtaskname = taskname,
                schedtaskdesc = taskDesc,
                schedtasktype = (long)taskType,
                createduser = internalSystemUser.ID,
                createddate = currentTime,
                updateduser = internalSystemUser.ID,
                updateddate = currentTime,
                schedtaskstatus = (long)SchedulerTaskStatus.Enabled
            };

            schedulerschedule schedule = new schedulerschedule()
            {
                schedulename = scheduleName,
                scheduledesc = scheduleDesc,
                createduser = internalSystemUser.ID,
                createddate = currentTime,
                updateduser = internalSystemUser.ID,
                updateddate = currentTime,
                schedulestatus = (long)SchedulerTaskStatus.Enabled
            };

            using (TransactionScope scope = ObtainTransactionScope())
            {
                DataOperation dataOperation = NewDataOperation();
                // An audit row and the schedule item are written only for inserts that report
                // success.
                bool isTaskCreated = dataOperation.Insert(task);
                if(isTaskCreated)
                {
                    schedulerauditlog taskAuditLog = new schedulerauditlog()
                    {
                        schedtasknum = task.schedtasknum,
                        eventtype = (long)SchedulerTaskEventType.Created,
                        usernum = internalSystemUser.ID,
                        eventdate = GetUTCDatabaseTime()
                    };
                    dataOperation.Insert(taskAuditLog);
                }
                bool isScheduleCreated = dataOperation.Insert(schedule);
                if(isScheduleCreated)
                {
                    schedulerauditlog scheduleAuditLog = new schedulerauditlog()
                    {
                        schedulenum = schedule.schedulenum,
                        eventtype = (long)SchedulerScheduleEventType.Created,
                        usernum = internalSystemUser.ID,
                        eventdate = GetUTCDatabaseTime()
                    };
                    dataOperation.Insert(scheduleAuditLog);
                    // The SecondInterval item makes interval a count of seconds; for example, 3600
                    // repeats the schedule hourly.
                    scheduleitem seconditem = new scheduleitem()
                    {
                        schedulenum = schedule.schedulenum,
                        scheduletype = (long)ScheduleType.SecondInterval,
                        repeatperiod = interval
                    };
                    dataOperation.Insert(seconditem);
                }

                // The link row and the job need both numbers, so they are skipped if either insert
                // failed; the transaction is still committed.
                if (isTaskCreated && isScheduleCreated)
                {
                    schedulertaskxschedule tgxsc = new schedulertaskxschedule()
                    {
                        schedtasknum = task.schedtasknum,
                        schedulenum = schedule.schedulenum
                    };
                    dataOperation.Insert(tgxsc);

                    // The job starts as Successful with empty latest start and end times, and its
                    // next start is the current UTC database time, so the first run falls due at
                    // once.
                    schedulerjob job = new schedulerjob()
                    {
                        schedtasknum = task.schedtasknum,
                        workerpoolnum = task.workerpoolnum,
                        schedulenum = schedule.schedulenum,
                        jobstatus = (long)SchedulerJobStatus.Successful,
                        latestexecutionstart = BelviZaEmptyTime.Value,
                        latestexecutionend = BelviZaEmptyTime.Value,
                        nextexecutionstart = GetUTCDatabaseTime(),
                        lastheartbeat = GetUTCDatabaseTime()
                    };

                    dataOperation.Insert(job);
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// Selects archived items whose completion date is older than their type's purge limit or
        /// its delete limit. For each type two scoped groups are added, each pairing the type with
        /// a cutoff of now minus that limit, and the groups are joined with Or. For example, with a
        /// purge limit of 86400 and a delete limit of 604800, an item of that type qualifies once
        /// it completed more than a day ago. Results are ordered by item number, and topNum above
        /// zero caps the row count.
        /// </summary>
        public ArchivedMessageItemList GetMessageItemsToCleanUp(EISMessageItemTypeList messageItemTypes, long topNum = 0)
        {
            DateTime dtNow = DataSource.GetDataSourceTime(_dataSourceName);
            ArchivedMessageItemList msgItems = new ArchivedMessageItemList();
            var query = new DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<eismsgitemarchive>().End);
            if (topNum > 0)
            {
                query.Add(Where.MAXROWCOUNT((int)topNum).End);
            }

            foreach (EISMessageItemType msgItemType in messageItemTypes)
            {
                long cleanupAfterNumSecs = msgItemType.PurgeAfterNumSecs;
                long deleteAfterNumSecs = msgItemType.DeleteAfterNumSecs;

                // BeginScope here and EndScope in the date clause bracket the type test and its
                // cutoff together.
                Where cleanupTypeClause = Where.BeginScope.Column(eismsgitemarchive.Columns.EISMSGITEMTYPENUM).Equals.Value.End;
                cleanupTypeClause.AddParameters(new object[] { msgItemType.ID });
                Where cleanupDateClause = Where.Column(eismsgitemarchive.Columns.COMPLETEDDATE).LessThan.Value.EndScope.End;
                cleanupDateClause.AddParameters(new object[] { dtNow.Subtract(TimeSpan.FromSeconds(cleanupAfterNumSecs)) });
                query.Add(cleanupTypeClause, Connector.Or);
                query.Add(cleanupDateClause, Connector.And);

                Where deleteTypeClause = Where.BeginScope.Column(eismsgitemarchive.Columns.EISMSGITEMTYPENUM).Equals.Value.End;
                deleteTypeClause.AddParameters(new object[] { msgItemType.ID });
                Where deleteDateClause = Where.Column(eismsgitemarchive.Columns.COMPLETEDDATE).LessThan.Value.EndScope.End;
                deleteDateClause.AddParameters(new object[] { dtNow.Subtract(TimeSpan.FromSeconds(deleteAfterNumSecs)) });
                query.Add(deleteTypeClause, Connector.Or);
                query.Add(deleteDateClause, Connector.And);
            }
            query.Add(Order.AscendingBy.Column(eismsgitemarchive.Columns.EISMSGITEMNUM).End);

            foreach (AggregateDataObject evntJob in query.Compile().ExecuteList( NewDataOperation()))
            {
                var msgItem = evntJob.GetDataObject<eismsgitemarchive>().As<eismsgitemarchive, ArchivedMessageItem>();
                msgItems.Add(msgItem);
            }
            return msgItems;
        }

        /// <summary>
        /// Removes only properties whose usage is Response; other usages stay. The result is
        /// whatever the delete Execute returns.
        /// </summary>
        public long DeleteResponseProperties(long msgItemId)
        {
            return _deleteResponsePropertiesQuery.Execute( NewDataOperation(), msgItemId);
        }

        /// <summary>
        /// Sizes the Slice groups for every IN-list statement here; for example, 450 ids run as
        /// three statements of 200, 200 and 50.
        /// </summary>
        private const int IDS_PER_SLICE = 200;

        /// <summary>
        /// The usage is fixed as a constant, so the only parameter is the message item number.
        /// </summary>
        private static readonly IModifierQuery<eismsgitemprops> _deleteResponsePropertiesQuery = Meldanix.Data.Delete<eismsgitemprops>.Where.Column(eismsgitemprops.Columns.EISMSGITEMNUM).Equals.Value.And.Column(eismsgitemprops.Columns.PROPUSAGE).Equals.ConstantValue(EisMessageItemProperty.MessageItemPropertyUsage.Response).EndQuery;
        private static readonly IModifierQuery<eismsgitemblob> _deleteMsgItemDatablobQuery =
                        Meldanix.Data.Delete<eismsgitemblob>.Where.Column(eismsgitemblob.Columns.OBBLOBNUM).In.Values.EndQuery;
        private static readonly IModifierQuery<eismsgitemprops> _deleteMsgItemPropsQuery =
                        Meldanix.Data.Delete<eismsgitemprops>.Where.Column(eismsgitemprops.Columns.EISMSGITEMNUM).In.Values.EndQuery;
        
        private static readonly IModifierQuery<eismsgitemarchive> _purgeDeletedMsgItemsQuery =
                Meldanix.Data.Delete<eismsgitemarchive>.Where.Column(eismsgitemarchive.Columns.EISMSGITEMNUM).In.Values.EndQuery;

        /// <summary>
        /// Runs one delete per slice of ids and returns the count from the last slice only; an
        /// empty list returns 0.
        /// </summary>
        public long DeleteMessageItemProps(List<long> msgItemIds)
        {
            long deleteCnt = 0;
            foreach (var msgIDSlice in msgItemIds.Slice<long>(IDS_PER_SLICE))
            {
                deleteCnt = _deleteMsgItemPropsQuery.Execute( NewDataOperation(), new InClauseList(msgIDSlice));
            }
            return deleteCnt;
        }

        /// <summary>
        /// Deletes archive rows by item number, one slice at a time; as with the other sliced
        /// methods, the return value is the last slice's count.
        /// </summary>
        public long PurgeDeletedMessageItems(List<long> msgItemIds)
        {
            long deleteCnt = 0;
            foreach (var msgIDSlice in msgItemIds.Slice<long>(IDS_PER_SLICE))
            {
                deleteCnt = _purgeDeletedMsgItemsQuery.Execute(NewDataOperation(), new InClauseList(msgIDSlice));
            }
            return deleteCnt;
        }

        /// <summary>
        /// Deletes rows from eismsgitemblob by blob number, one slice at a time.
        /// </summary>
        public long DeleteArchivedMessageItemBlobs(List<long> blobNums)
        {
            long deleteCnt = 0;
            foreach (var blobNumSlice in blobNums.Slice<long>(IDS_PER_SLICE))
            {
                deleteCnt = _deleteMsgItemDatablobQuery.Execute( NewDataOperation(), new InClauseList(blobNumSlice));
            }
            return deleteCnt;

        }

        /// <summary>
        /// The value written to archived blob-number columns by UpdateDataBlobNum and
        /// UpdateResponseBlobNum.
        /// </summary>
        private const long UPDATE_BLOB_NUM_TO_ZERO = 0;
        /// <summary>
        /// The first parameter is the new datablobnum and the second is the IN list of archive item
        /// numbers.
        /// </summary>
        private static readonly IModifierQuery<eismsgitemarchive> _setDataBlobNumtoZero =
                Meldanix.Data.Update<eismsgitemarchive>.Set.Column(eismsgitemarchive.Columns.DATABLOBNUM).Equals.Value
                .Where.Column(eismsgitemarchive.Columns.EISMSGITEMNUM).In.Values.EndQuery;
        /// <summary>
        /// Clears the data blob reference of the listed archived items, one slice at a time, and
        /// returns the last slice's count.
        /// </summary>
        public long UpdateDataBlobNum(List<long> msgItemIDs)
        {
            long updateCnt = 0;
            foreach (var msgItemIDSlice in msgItemIDs.Slice<long>(IDS_PER_SLICE))
            {
                updateCnt = _setDataBlobNumtoZero.Execute(NewDataOperation(), UPDATE_BLOB_NUM_TO_ZERO, new InClauseList(msgItemIDSlice));
            }
            return updateCnt;
        }

        private static readonly IModifierQuery<eismsgitemarchive> _setResponseBlobNumtoZero =
                Meldanix.Data.Update<eismsgitemarchive>.Set.Column(eismsgitemarchive.Columns.RESPONSEBLOBNUM).Equals.Value
                .Where.Column(eismsgitemarchive.Columns.EISMSGITEMNUM).In.Values.EndQuery;
        /// <summary>
        /// Same as UpdateDataBlobNum, but clears responseblobnum.
        /// </summary>
        public long UpdateResponseBlobNum(List<long> msgItemIDs)
        {
            long updateCnt = 0;
            foreach (var msgItemIDSlice in msgItemIDs.Slice<long>(IDS_PER_SLICE))
            {
                updateCnt = _setResponseBlobNumtoZero.Execute(NewDataOperation(), UPDATE_BLOB_NUM_TO_ZERO, new InClauseList(msgItemIDSlice));
            }
            return updateCnt;
        }

        /// <summary>
        /// Deletes, in this order, the items' data blobs, the live item rows, the container's items
        /// and the container. Each is a separate unsliced statement, and no transaction scope is
        /// opened here. Response blobs and properties are not touched.
        /// </summary>
        public void DeleteMessageItemContainer(long containerID, List<EISMessageItem> msgItems)
        {
            List<long> blobNums = new List<long>();
            List<long> msgItemIds = new List<long>();
            foreach (EISMessageItem msgItem in msgItems)
            {
                blobNums.Add(msgItem.DataBlobNum);
                msgItemIds.Add(msgItem.ID);
            }

            _deleteMsgItemDatablobQuery.Execute(NewDataOperation(), new InClauseList(blobNums));
            _deleteMsgItemsQuery.Execute(NewDataOperation(), new InClauseList(msgItemIds));
            _deleteContainerItemsQuery.Execute(NewDataOperation(), new InClauseList(new List<long> { containerID }));
            _deleteContainersQuery.Execute(NewDataOperation(), new InClauseList(new List<long> { containerID }));
        }

        /// <summary>
        /// Subquery of content numbers from Queue-type container items whose container has no
        /// workitemlc row of Queue content type. The left join paired with the IS NULL test keeps
        /// only containers with no such row.
        /// </summary>
        private static readonly IQuery _updateCompletedMessagesSubQuery = Select.Columns(eiswfcontainritem.Columns.CONTENTNUM)
                .From<eiswfcontainritem>().LeftOuterJoin<workitemlc>().On.Column(eiswfcontainritem.Columns.WFCONTAINERNUM)
                .Equals.Column(workitemlc.Columns.CONTENTNUM).And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)WorkitemContentType.Queue)
                .Where.Column(eiswfcontainritem.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)WorkitemContentType.Queue)
                .And.Column(workitemlc.Columns.CONTENTNUM).Is.Null.EndQuery;
        /// <summary>
        /// Parameters in order: the completion date to set, then the empty-time value that marks an
        /// item as not yet completed.
        /// </summary>
        private static readonly IModifierQuery<eismsgitem> _updateCompletedMessages = Meldanix.Data.Update<eismsgitem>.Set.Column(eismsgitem.Columns.COMPLETEDDATE).Equals.Value
                .Where.Column(eismsgitem.Columns.COMPLETEDDATE).Equals.Value.And.Column(eismsgitem.Columns.EISMSGITEMNUM).InQuery((ISubQuery)_updateCompletedMessagesSubQuery).EndQuery;
        /// <summary>
        /// Stamps the current data source time as the completion date of every uncompleted item
        /// whose container has left the queue. Items that already have a date keep it.
        /// </summary>
        internal void UpdateMessageItemsCompleted()
        {
            DateTime dtNow = DataSource.GetDataSourceTime(_dataSourceName);
            DateTime emptyTime = BelviZaEmptyTime.Value;
            _updateCompletedMessages.Execute( NewDataOperation(), dtNow, emptyTime);
        }

        /// <summary>
        /// Selects live items that have completed and whose completion date is older than their
        /// type's archive delay. A delay of zero or less becomes IMMEDIATE_ARCHIVEAFTERNUMSECS. For
        /// example, a type with ArchiveAfterNumSecs of 3600 matches items completed more than an
        /// hour before the data source time, while a type set to 0 matches those completed more
        /// than 60 seconds ago. Results are ordered by item number, and topNum above zero caps the
        /// rows.
        /// </summary>
        internal EISMessageItemList GetMessagesToArchive(EISMessageItemTypeList messageItemTypes, long topNum = 0)
        {
            DateTime dtNow = DataSource.GetDataSourceTime(_dataSourceName);
            EISMessageItemList msgItems = new EISMessageItemList();
            DateTime dbNullTime = BelviZaEmptyTime.Value;
            DynamicQuery query = new DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<eismsgitem>().End);

            if (topNum > 0)
            {
                query.Add(Where.MAXROWCOUNT((int)topNum).End);
            }

            foreach (EISMessageItemType msgItemType in messageItemTypes)
            {
                long archiveAfterNumSecs = msgItemType.ArchiveAfterNumSecs > 0 ? msgItemType.ArchiveAfterNumSecs : IMMEDIATE_ARCHIVEAFTERNUMSECS;
                Where typeClause = Where.BeginScope.Column(eismsgitem.Columns.EISMSGITEMTYPENUM).Equals.Value.End;
                typeClause.AddParameters(new object[] { msgItemType.ID });
                // A date greater than the empty time means that the item has a completion date at
                // all.
                Where completedClause = Where.Column(eismsgitem.Columns.COMPLETEDDATE).GreaterThan.Value.End;
                completedClause.AddParameters(new object[] { dbNullTime });
                Where archiveDateClause = Where.Column(eismsgitem.Columns.COMPLETEDDATE).LessThan.Value.EndScope.End;
                archiveDateClause.AddParameters(new object[] { dtNow.AddSeconds(archiveAfterNumSecs * -1) });
                query.Add(typeClause, Connector.Or);
                query.Add(completedClause, Connector.And);
                query.Add(archiveDateClause, Connector.And);
            }
            query.Add(Order.AscendingBy.Column(eismsgitem.Columns.EISMSGITEMNUM).End);

            foreach (AggregateDataObject evntJob in query.Compile().ExecuteList( NewDataOperation()))
            {
                var msgItem = evntJob.GetDataObject<eismsgitem>().As<eismsgitem, EISMessageItem>();
                msgItems.Add(msgItem);
            }
            return msgItems;
        }

        /// <summary>
        /// Matches container items by their content number against message item IDs, limited to
        /// Queue content.
        /// </summary>
        private static readonly IQuery _getContainerItemsMatchingMessagesQuery = Select.From<eiswfcontainritem>().Where.Column(eiswfcontainritem.Columns.CONTENTNUM).In.Values
                        .And.Column(eiswfcontainritem.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)WorkitemContentType.Queue).EndQuery;
        /// <summary>
        /// Queries one slice of message IDs at a time and concatenates the results; items with no
        /// container item add nothing.
        /// </summary>
        internal EISWorkflowContainerItemList GetContainerItemsMatchingMessages(EISMessageItemList messageItems)
        {
            var containerItems = new EISWorkflowContainerItemList();
            foreach (var containerItemIDsSlice in messageItems.GetIDs().Slice<long>(IDS_PER_SLICE))
            {
                var containerItemsSlice = _getContainerItemsMatchingMessagesQuery.ExecuteListAs<EISWorkflowContainerItemList>( NewDataOperation(), new InClauseList(containerItemIDsSlice));
                containerItems.AddRange(containerItemsSlice);
            }
            return containerItems;
        }

        /// <summary>
        /// Inserts an archive copy of each item before deleting the live rows, then deletes the
        /// container items before their containers, all in one transaction. A failure before Commit
        /// leaves both the live and archive tables unchanged. containerIDs comes from the caller,
        /// for example from GetContainerItemsMatchingMessages.
        /// </summary>
        internal void ArchiveMessageItems(EISMessageItemList messageItems, IEnumerable<long> containerIDs)
        {
            using (TransactionScope scope = ObtainTransactionScope())
            {
                foreach (var msgItem in messageItems)
                {
                    ArchivedMessageItem archivedMessageItem = ArchivedMessageItem.FromMessageItem(msgItem);
                    NewDataOperation().Insert(archivedMessageItem);
                }

                foreach (var msgItemIDsSlice in messageItems.GetIDs().Slice<long>(IDS_PER_SLICE))
                {
                    _deleteMsgItemsQuery.Execute(NewDataOperation(), new InClauseList(msgItemIDsSlice));
                }

                foreach (var containerIDsSlice in containerIDs.Slice<long>(IDS_PER_SLICE))
                {
                    _deleteContainerItemsQuery.Execute( NewDataOperation(), new InClauseList(containerIDsSlice));
                    _deleteContainersQuery.Execute( NewDataOperation(), new InClauseList(containerIDsSlice));
                }

                scope.Commit();
            }
        }

        private static readonly IModifierQuery<eiswfcontainritem> _deleteContainerItemsQuery =
                Meldanix.Data.Delete<eiswfcontainritem>.Where.Column(eiswfcontainritem.Columns.WFCONTAINERNUM).In.Values.EndQuery;
        private static readonly IModifierQuery<eiswfcontainer> _deleteContainersQuery =
                Meldanix.Data.Delete<eiswfcontainer>.Where.Column(eiswfcontainer.Columns.WFCONTAINERNUM).In.Values.EndQuery;
        private static readonly IModifierQuery<eismsgitem> _deleteMsgItemsQuery =
                Meldanix.Data.Delete<eismsgitem>.Where.Column(eismsgitem.Columns.EISMSGITEMNUM).In.Values.EndQuery;

        /// <summary>
        /// Has no WHERE clause, so every eismbsettings row receives the new timestamp.
        /// </summary>
        private static readonly IModifierQuery<eismbsettings> _updateSettingsArchiveDate =
                Meldanix.Data.Update<eismbsettings>.Set.Column(eismbsettings.Columns.LASTWFMSGCHECKTS).Equals.Value.EndQuery;
        /// <summary>
        /// Records the data source time in LASTWFMSGCHECKTS.
        /// </summary>
        internal void UpdateArchiverRan()
        {
            DateTime currTime = DataSource.GetDataSourceTime(_dataSourceName);
            _updateSettingsArchiveDate.Execute(NewDataOperation(), currTime);
        }

        /// <summary>
        /// Returns the op items of operations that have a serialization rule, with one row for each
        /// item and rule pair.
        /// </summary>
        private static readonly IQuery _getOpItemsbySerializationRuleOperationIDList =
                Select.From<eisgwopitem>().InnerJoin<eisserializationrule>().On.Column(eisgwopitem.Columns.EISGWOPERATIONNUM)
                .Equals.Column(eisserializationrule.Columns.EISGWOPERATIONNUM).EndQuery;
        /// <summary>
        /// Attaches to each rule its operation, and to that operation the op items whose
        /// OperationNum equals its ID. Rules, op items and operations are each loaded once and
        /// matched in memory. Guard throws if a rule names an operation that is not in the list.
        /// </summary>
        internal EISSerializationRuleList GetSerializationRules()
        {
            EISSerializationRuleList rules = NewDataOperation().SelectList<EISSerializationRuleList>();

            EISGatewayOpItemList ruleOpItems = GetOpItemList();

            EISGatewayOperationList operations = NewDataOperation().SelectList<EISGatewayOperationList>();

            foreach (EISSerializationRule rule in rules)
            {
                EISGatewayOperation op = operations.Find(rule.OperationID);
                Guard.VerifyArgumentNotNull(op, "Operation");

                EISGatewayOpItemList opItems = new EISGatewayOpItemList();
                foreach (EISGatewayOpItem opItem in ruleOpItems)
                {
                    if (opItem.OperationNum == op.ID)
                    {
                        opItems.Add(opItem);
                    }
                }
                op.SetOpItems(opItems);
                rule.SetOperation(op);
            }

            return rules;
        }

        /// <summary>
        /// Unwraps the eisgwopitem part of each joined row into an EISGatewayOpItem.
        /// </summary>
        public EISGatewayOpItemList GetOpItemList()
        {
            IEnumerable<AggregateDataObject> subopItems = _getOpItemsbySerializationRuleOperationIDList.ExecuteList(NewDataOperation());
            EISGatewayOpItemList opItems = new EISGatewayOpItemList();
            foreach (AggregateDataObject val in subopItems)
            {
                opItems.Add(new EISGatewayOpItem(val.GetDataObject<eisgwopitem>()));
            }
            return opItems;
        }

        private static readonly IQuery _getOpItemsByOperationID = Select.From<eisgwopitem>().Where.Column(eisgwopitem.Columns.EISGWOPERATIONNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Builds its own WhereClause and filters eisgwopitem by the operation number.
        /// </summary>
        public EISGatewayOpItemList GetOpItemsByOperationID(long operationID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eisgwopitem.Columns.EISGWOPERATIONNUM, operationID);
            return NewDataOperation().SelectList<EISGatewayOpItemList>(whereClause);
        }

        /// <summary>
        /// Its parameters are the new status, the item number and the expected current status.
        /// </summary>
        private static readonly IModifierQuery<eismsgitem> _setMessageItemStatusQuery =
                Meldanix.Data.Update<eismsgitem>.Set.Column(eismsgitem.Columns.STATUS).Equals.Value
                .Where.Column(eismsgitem.Columns.EISMSGITEMNUM).Equals.Value
                .And.Column(eismsgitem.Columns.STATUS).Equals.Value.EndQuery;
        /// <summary>
        /// Changes the status only if the stored status still equals msgItem.Status. If another
        /// writer changed it first, no row matches and nothing is updated. msgItem itself is not
        /// modified.
        /// </summary>
        internal long UpdateMessageItemStatus(EISMessageItem msgItem, EISMessageItem.MessageItemStatus status)
        {
            return _setMessageItemStatusQuery.Execute(NewDataOperation(), (long)status, msgItem.ID, msgItem.Status);
        }

        private static readonly IQuery _getMsgItemProps = Select.From<eismsgitemprops>().Where
                .Column(eismsgitemprops.Columns.EISMSGITEMNUM).Equals.Value.And.Column(eismsgitemprops.Columns.PROPUSAGE).Equals.Value.EndQuery;
        /// <summary>
        /// Returns the item's properties of one usage; an item with none gives an empty list.
        /// </summary>
        internal EisMessageItemProperties GetPropertyList(long msgItemID, EisMessageItemProperty.MessageItemPropertyUsage propertyUsage)
        {
            var props = _getMsgItemProps.ExecuteList(NewDataOperation(), msgItemID, propertyUsage).As<eismsgitemprops, EisMessageItemProperty>();
            var msgItemProps = new EisMessageItemProperties();
            msgItemProps.AddRange(props);

            return msgItemProps;
        }

        /// <summary>
        /// Its parameters are the new count, the item number and the expected current count.
        /// </summary>
        private static readonly IModifierQuery<eismsgitem> _incrementRetryCount =
                Meldanix.Data.Update<eismsgitem>.Set.Column(eismsgitem.Columns.RETRYCOUNT).Equals.Value
                .Where.Column(eismsgitem.Columns.EISMSGITEMNUM).Equals.Value
                .And.Column(eismsgitem.Columns.RETRYCOUNT).Equals.Value.EndQuery;
        /// <summary>
        /// Sets the count to msgItem.RetryCount + 1 only while the stored count still equals
        /// msgItem.RetryCount; for example, with 2 stored and 2 in memory it becomes 3. msgItem is
        /// not updated in memory.
        /// </summary>
        internal long IncrementRetryCount(EISMessageItem msgItem)
        {
            long updatedRetryCount = msgItem.RetryCount + 1;
            return _incrementRetryCount.Execute(NewDataOperation(), updatedRetryCount, msgItem.ID, msgItem.RetryCount);
        }

        /// <summary>
        /// Runs the delete of Response properties and the insert of newProperties in one
        /// transaction, so a failed insert keeps the old properties. Properties of other usages are
        /// not deleted.
        /// </summary>
        internal void DeleteAndOverwritePreviousProperties(long msgItemId, IList<EisMessageItemProperty> newProperties)
        {
            using (TransactionScope scope = ObtainTransactionScope())
            {
                DeleteResponseProperties(msgItemId);
                StoreMessageItemProperties(newProperties, msgItemId);

                scope.Commit();
            }
        }

        /// <summary>
        /// The archive delay, in seconds, used by GetMessagesToArchive for types whose own delay is
        /// zero or less.
        /// </summary>
        private const long IMMEDIATE_ARCHIVEAFTERNUMSECS = 60;
        /// <summary>
        /// The user name that CreateMessageItemTask looks up as the owner of the scheduler rows it
        /// creates.
        /// </summary>
        private const string INTERNAL_SYSTEM_USER = "INTERNAL SYSTEM";

        /// <summary>
        /// Selects one configuration row by its blob number; GetOffRampConfigBlobAsString reads
        /// obblobdata from the result.
        /// </summary>
        private static readonly IQuery _getOffRampConfigBlob = Select.From<eisofframpcfgblob>().Where.Column(eisofframpcfgblob.Columns.OFFRAMPCFGBLOBNUM).Equals.Value.EndQuery;
    }
}
