using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging.Audit;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Services;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common.Core;

using FenteLor;
using Meldanix.Workflow.Shared;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Transactions
{
    /// <summary>
    /// A class that exposes the Workflow Transaction Log.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ITransactionLogService))]
    internal class TransactionLog: ITransactionLogService
    {
        /// <summary>
        /// The log entry, session and message text that one audit message is filled from.
        /// </summary>
        private class AuditInfo
        {
            internal AuditInfo(TransactionLogTable logItem, ISession session, string message = null)
            {
                LogItem = logItem;
                Session = session;
                Message = message;
            }

            internal TransactionLogTable LogItem { get; private set; }
            internal ISession Session { get; private set; }
            internal string Message { get; private set; }
        }

        #region constructor
        
        /// <summary>
        /// TransactionLog's audit logger initialization.
        /// </summary>
        public TransactionLog()
        {
            _auditLogger = new AuditLogger();
            // Every audit message this logger creates is filled from the AuditInfo passed with it,
            // through TransactionLogAuditMessage.
            _auditLogger.PopulateAuditMessage = (m, o) => TransactionLogAuditMessage(m, o);
        }

        #endregion constructor

        #region Public Properties

        /// <summary>
        /// Gets the AuditLogger for TransactionLog auditing.
        /// </summary>
        public IAuditLogger AuditLogger => _auditLogger;

        #endregion Public Properties
        
        #region ITransactionLogService Members

        long ITransactionLogService.CreateEntry(ISession session, long lifeCycleID,
            long queueID, IWorkItem workItem, ObjectType objectType,
            long objectID, string objectName,
            long param1, long param2,
            uint flags, string message, bool translateMessage)
        {
            session.DoNotVerify();
            lifeCycleID.DoNotVerify();
            queueID.DoNotVerify();
            workItem.DoNotVerify();
            objectID.DoNotVerify();
            objectName.DoNotVerify();
            param1.DoNotVerify();
            param2.DoNotVerify();
            flags.DoNotVerify();
            message.DoNotVerify();
            
            // A null message writes only the log row. Any other message, including an empty one,
            // goes through the message path, which still skips the message row for an empty
            // string.
            return message == null ?
                CreateEntryImpl(session, lifeCycleID, queueID, workItem, objectType, objectID, objectName, param1,
                    param2, (long) flags) :
                CreateEntryAndMessageImpl(session, lifeCycleID, queueID, workItem, objectType,
                    objectID, objectName, param1, param2, (long) flags, message, translateMessage);
        }

        long ITransactionLogService.CreateEntryWithSpecDate(ISession session, long lcnum,
            long statenum, long contentnum, long classid, WorkItemType wfcontenttype, DateTime logDate,
            ObjectType objectType, long objectNum,
            string objectName, long param1, long param2,
            long flags, string message, bool translateMessage)
        {
            session.DoNotVerify();
            lcnum.DoNotVerify();
            statenum.DoNotVerify();
            contentnum.DoNotVerify();
            classid.DoNotVerify();
            objectNum.DoNotVerify();
            objectName.DoNotVerify();
            param1.DoNotVerify();
            param2.DoNotVerify();
            flags.DoNotVerify();
            message.DoNotVerify();
            
            // This is the only path that takes the log date from the caller; the other
            // constructors stamp the data source's current time.
            return CreateEntryAndMessageImpl(session, lcnum, statenum, contentnum, classid, wfcontenttype, logDate, objectType, objectNum, objectName, param1, param2, flags, message, translateMessage);
        }
        #endregion ITransactionLogService Members

        /// <summary>
        /// Returns the object type name.
        /// </summary>
        /// <param name="type">The object type.</param>
        /// <returns>The object type name.</returns>
        public static string GetObjectTypeName(ObjectType type)
        {
            // Object types not listed below give an empty name, so the audit message for such an
            // entry with no text of its own is empty.
            string name = string.Empty;

            switch (type)
            {
                case ObjectType.CustomEntry:
                    name = Strings.GetString("STR_RC_CUSTOMENTRY");
                    break;
                case ObjectType.RunAction:
                    name = Strings.GetString("STR_RC_ACTION");
                    break;
                case ObjectType.RunRuleset:
                    name = Strings.GetString("STR_RC_RULE");
                    break;
                case ObjectType.StartTasklist:
                    name = Strings.GetString("STR_RC_TASKLIST");
                    break;
                case ObjectType.StartedTimer:
                    name = Strings.GetString("STR_RC_TIMER_STARTED");
                    break;
                case ObjectType.FinishedTimer:
                    name = Strings.GetString("STR_RC_TIMER_FINISHED");
                    break;
                case ObjectType.SentLowWatermarkMessage:
                    name = Strings.GetString("STR_RC_QUEUE_LOW_WATERMARK");
                    break;
                case ObjectType.SentHighWatermarkMessage:
                    name = Strings.GetString("STR_RC_QUEUE_HIGH_WATERMARK");
                    break;
                case ObjectType.OwnershipChange:
                    name = Strings.GetString("STR_RC_OWNERSHIP");
                    break;
                case ObjectType.WorkflowEvent:
                    name = Strings.GetString("STR_RC_WORKFLOW_EVENT");
                    break;
                case ObjectType.LoadBalanceContent:
                    name = Strings.GetString("STR_RC_LOAD_BALANCE");
                    break;
            }

            return name;
        }

        /// <summary>
        /// Populate the audit message before it writes to the audit file.
        /// </summary>
        /// <param name="message">AduitMessage object being used by AduitLogger.</param>
        /// <param name="o">Any parameter passed by other classes.</param>
        private void TransactionLogAuditMessage(AuditMessage message, object o)
        {
            message.DoNotVerify();
            o.DoNotVerify();
            
            // null check for passed object and for the log item it carries.
            if (o != null)
            {
                // The cast assumes every caller passes an AuditInfo; any other non-null object
                // throws InvalidCastException here.
                AuditInfo item = (AuditInfo)o;
                TransactionLogTable log = item.LogItem;
                if (log != null)
                {
                    message.Profile = STR_AUDIT_PROFILE;
                    message[STR_PROFILE] = STR_AUDIT_PROFILE;
                    // When the entry carries no message text, the localized object type name is
                    // logged instead, so the audit text is not left blank.
                    message.Message = StringUtils.IsNullOrEmpty(item.Message) ? GetObjectTypeName(log.ObjectType) : item.Message;
                    message.SessionId = item.Session.ID;
                    message.UserId = item.Session.UserID;
                    message.SeverityFlag = AuditSeverity.Success;
                    // The object type is reused as the audit action code, and the sub-action is
                    // always zero.
                    message.Action = (long)log.ObjectType;
                    message.SubAction = 0;
                    message[STR_OBJECT_ID] = log.ObjectID;
                    message[STR_OBJECT_NAME] = log.ObjectName;
                    message[STR_LIFE_CYCLE_ID] = log.LifeCycleID;
                    message[STR_QUEUE_ID] = log.QueueID;
                    message[STR_ID] = log.ID;
                    message[STR_LOG_DATE] = log.LogDate;
                    message[STR_CONTENT_ID] = log.ContentID;
                    message[STR_CONTENT_TYPE] = (long)log.ContentType;
                    message[STR_CLASS_ID] = log.ClassID;
                    message[STR_PARAM_ONE] = log.Param1;
                    message[STR_PARAM_TWO] = log.Param2;
                    message[STR_FLAGS] = log.Flags;
                }
            }
        }

        /// <summary>
        /// Creates an entry in the WFTRANSACTIONLOG table.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lcnum">The workflow lifecycle id.</param>
        /// <param name="statenum">The workflow state id.</param>
        /// <param name="workItem">The workflow content.</param>
        /// <returns>The workflow transactionlog id of the newly created
        /// transaction log entry.</returns>
        private long CreateEntryImpl(
            ISession session, long lcnum, long statenum, IWorkItem workItem,
            ObjectType objectType, long objectNum, string objectName,
            long param1, long param2, long flags)
        {
            session.VerifyArgumentNotNull(nameof(session));
            lcnum.DoNotVerify();
            statenum.DoNotVerify();
            workItem.DoNotVerify();
            objectNum.DoNotVerify();
            objectName.DoNotVerify();
            param1.DoNotVerify();
            param2.DoNotVerify();
            flags.DoNotVerify();

            TransactionLogTable log = new TransactionLogTable(session, lcnum, statenum,
                workItem, objectType);
            return CreateEntryCommon(session, log, objectNum, objectName, param1, param2, flags);
        }

        /// <summary>
        /// Creates an entry in the WFTRANSACTIONLOG table.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="log">The transaction log entry.</param>
        /// <returns>The workflow transactionlog id of the newly created
        /// transaction log entry.</returns>
        private long CreateEntryCommon(ISession session, TransactionLogTable log,
            long objectNum, string objectName, long param1, long param2, long flags)
        {
            session.VerifyArgumentNotNull(nameof(session));
            log.VerifyArgumentNotNull(nameof(log));
            objectNum.DoNotVerify();
            objectName.DoNotVerify();
            param1.DoNotVerify();
            param2.DoNotVerify();
            flags.DoNotVerify();
            
            log.ObjectID = objectNum;
            log.Param1 = param1;
            log.Param2 = param2;
            log.Flags = flags;
            log.ObjectName = objectName;

            WorkflowTrace.GetWorkflowTrace(session).Write(
                WorkflowTraceLevel.Packet,
                "LifeCycle ID: {0}, Queue ID: {1}, Content Type: {2}, Class ID: {3}, " +
                "Item ID: {4}, Object Type: {5}, Object ID: {6}, Object Name: '{7}'",
                log.LifeCycleID, log.QueueID, log.ContentType, log.ClassID, log.ContentID,
                log.ObjectType, objectNum, objectName);

            WFDataAccess dataAccess = new WFDataAccess(session.DataSourceName);
            // The row is written before the audit message so that the returned ID exists in the
            // database first. The audit write happens only after the insert succeeds.
            long id = dataAccess.CreateTransactionLogItem(log);

            // This AuditInfo has no message, so the audit text falls back to the object type name.
            AuditInfo auditInfo = new AuditInfo(log, session);
            // The audit message is written whether or not the entry has a message row.
            _auditLogger.WriteSuccess(_auditLogger.CreateAuditMessage(auditInfo));

            return id;
        }

        /// <summary>
        /// Creates and entry in the WFTRANSACTIONLOG and WFTRANSMSG table.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lcnum">The workflow lifecycle id.</param>
        /// <param name="statenum">The workflow state id.</param>
        /// <param name="workItem">The workflow content.</param>
        /// <param name="message">The message.</param>
        /// <param name="translateMessage">Indicates whether or not to translate the message.</param>
        /// <returns>The workflow transactionlog id of the newly created
        /// transaction log entry.</returns>
        private long CreateEntryAndMessageImpl(
            ISession session, long lcnum, long statenum,
            IWorkItem workItem, ObjectType objectType, long objectNum, string objectName,
            long param1, long param2, long flags,
            string message, bool translateMessage)
        {
            session.VerifyArgumentNotNull(nameof(session));
            lcnum.DoNotVerify();
            statenum.DoNotVerify();
            workItem.DoNotVerify();
            objectNum.DoNotVerify();
            objectName.DoNotVerify();
            param1.DoNotVerify();
            param2.DoNotVerify();
            flags.DoNotVerify();
            message.DoNotVerify();
            
            TransactionLogTable log = new TransactionLogTable(session, lcnum, statenum,
                                                              workItem, objectType);

            return CreateEntryAndMessageCommon(session,
                                               log,
                                               objectNum,
                                               objectName,
                                               param1,
                                               param2,
                                               flags,
                                               message,
                                               translateMessage);
        }

        /// <summary>
        /// Creates and entry in the WFTRANSACTIONLOG and WFTRANSMSG table.
        /// </summary>
        /// <remarks>
        /// Adding the extra date parameter throws off the natural ordering
        /// of these parameters and so warrants this being a separate impl. 
        /// method.
        /// </remarks>
        /// <param name="session">The session.</param>
        /// <param name="lcnum">The workflow lifecycle id.</param>
        /// <param name="statenum">The workflow state id.</param>
        /// <param name="contentnum">The workflow content.</param>
        /// <param name="message">The message.</param>
        /// <param name="translateMessage">Indicates whether or not to translate the message.</param>
        /// <returns>The workflow transactionlog id of the newly created
        /// transaction log entry.</returns>
        private long CreateEntryAndMessageImpl(
            ISession session, long lcnum, long statenum,
            long contentnum, long classid, WorkItemType wfcontenttype, DateTime logDate,
            ObjectType objectType, long objectNum, string objectName,
            long param1, long param2, long flags,
            string message, bool translateMessage)
        {
            session.VerifyArgumentNotNull(nameof(session));
            lcnum.DoNotVerify();
            statenum.DoNotVerify();
            contentnum.DoNotVerify();
            classid.DoNotVerify();
            objectNum.DoNotVerify();
            objectName.DoNotVerify();
            param1.DoNotVerify();
            param2.DoNotVerify();
            flags.DoNotVerify();
            message.DoNotVerify();
            
            TransactionLogTable log = new TransactionLogTable(session, lcnum, statenum,
                                                              contentnum, classid, wfcontenttype,
                                                              objectType, logDate);

            return CreateEntryAndMessageCommon(session,
                                               log,
                                               objectNum,
                                               objectName,
                                               param1,
                                               param2,
                                               flags,
                                               message,
                                               translateMessage);
        }

        /// <summary>
        /// Creates and entry in the WFTRANSACTIONLOG and WFTRANSMSG table.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="log">The transaction log entry.</param>
        /// <param name="message">The message.</param>
        /// <param name="translateMessage">Indicates whether or not to translate the message.</param>
        /// <returns>The workflow transactionlog id of the newly created
        /// transaction log entry.</returns>
        private long CreateEntryAndMessageCommon(ISession session, TransactionLogTable log,
            long objectNum, string objectName,
            long param1, long param2, long flags,
            string message, bool translateMessage)
        {
            session.VerifyArgumentNotNull(nameof(session));
            log.VerifyArgumentNotNull(nameof(log));
            objectNum.DoNotVerify();
            // Log fields are set before the trace and the insert so that both see the full entry.
            objectName.DoNotVerify();
            param1.DoNotVerify();
            param2.DoNotVerify();
            flags.DoNotVerify();
            message.DoNotVerify();
            
            log.ObjectID = objectNum;
            log.Param1 = param1;
            log.Param2 = param2;
            log.Flags = flags;
            log.ObjectName = objectName;
            WorkflowTrace.GetWorkflowTrace(session).Write(
                WorkflowTraceLevel.Packet,
                "LifeCycle ID: {0}, Queue ID: {1}, Content Type: {2}, Class ID: {3}, " +
                "Item ID: {4}, Object Type: {5}, Object ID: {6}, Object Name: '{7}'",
                log.LifeCycleID, log.QueueID, log.ContentType, log.ClassID, log.ContentID,
                log.ObjectType, objectNum, objectName);

            WFDataAccess dataAccess = new WFDataAccess(session.DataSourceName);
            long id = dataAccess.CreateTransactionLogItem(log);
            // The message row is keyed by the new log ID, so it has to follow the log insert.
            CreateMessageEntry(session, id, message, translateMessage);

            // The audit text is the message as passed in, not the translated text stored in the
            // message row.
            AuditInfo auditInfo = new AuditInfo(log, session, message);
            _auditLogger.WriteSuccess(_auditLogger.CreateAuditMessage(auditInfo));

            return id;
        }

        /// <summary>
        /// Creates an entry in the WFTRANSMSG table.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The transaction log id.</param>
        /// <param name="message">The message.</param>
        /// <param name="translateMessage">Indicates whether or not to translate the message.</param>
        private void CreateMessageEntry(ISession session, long id, string message,
            bool translateMessage)
        {
            session.VerifyArgumentNotNull(nameof(session));
            id.DoNotVerify();
            message.DoNotVerify();
            
            // Null and empty messages add no message row, though the log row is already written.
            if (!String.IsNullOrEmpty(message))
            {
                if (translateMessage)
                {
                    // Translation uses the server log locale of the data source rather than the
                    // session user's culture, so stored messages share one language. The message
                    // text is used as the string key.
                    CultureInfo serverLogLocale = SystemProperties.GetSystemProperties(session.DataSourceName).ServerLogLocale;
                    message = Strings.GetString(message, serverLogLocale);
                }
                WorkflowTrace.GetWorkflowTrace(session).Write("Message: '{0}'", message);

                TransactionMsgTable msg = new TransactionMsgTable(id);
                msg.Message = message;

                WFDataAccess dataAccess = new WFDataAccess(session.DataSourceName);
                dataAccess.CreateTransactionLogMsgItem(msg);
            }
        }

        #region Constants
        private const string STR_AUDIT_PROFILE = "WFTransactionAudit";
        private const string STR_PROFILE = "Profile";
        private const string STR_OBJECT_ID = "ObjectID";
        private const string STR_OBJECT_NAME = "ObjectName";
        private const string STR_LIFE_CYCLE_ID = "LifeCycleID";
        private const string STR_QUEUE_ID = "QueueID";
        private const string STR_ID = "ID";
        private const string STR_LOG_DATE = "LogDate";
        private const string STR_CONTENT_ID = "ContentID";
        private const string STR_CONTENT_TYPE = "ContentType";
        private const string STR_CLASS_ID = "ClassID";
        private const string STR_PARAM_ONE = "Param1";
        private const string STR_PARAM_TWO = "Param2";
        private const string STR_FLAGS = "Flags";
        #endregion Constants

        #region Private Members
        private IAuditLogger _auditLogger;
        #endregion Private Members

        #region Inner Classes

        /// <summary>
        /// This class represents the database table WFTRANSACTIONLOG.
        /// </summary>
        public class TransactionLogTable : DataObjectContainer<wftransactionlog>
        {
            /// <summary>
            /// Default construtor, so that <see cref="TransactionLogList"/> can compile.
            /// </summary>
            public TransactionLogTable()
            {
            }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="TransactionLogTable"/> 
            /// class with the specified session, queue, content and transaction log 
            /// object type.
            /// </summary>
            /// <param name="session">The current session.</param>
            /// <param name="queue">The workflow queue.</param>
            /// <param name="content">The workflow content.</param>
            /// <param name="objecttype">The transaction log object type.</param>
            public TransactionLogTable(
                ISession session, IQueue queue,
                IWorkItem content, ObjectType objecttype)
                : this(session, queue, objecttype)
            {
                // The queue overload sets lifecycle and queue from the queue before the content
                // fields are set here.
                session.DoNotVerify();
                queue.DoNotVerify();
                content.DoNotVerify();

                // A null content leaves the content ID, class ID and content type at their
                // defaults.
                if (content != null)
                {
                    ContentID = content.ID;
                    ClassID = content.ClassID;
                    ContentType = content.WorkItemType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="TransactionLogTable"/> 
            /// class with the specified session, queue and transaction log 
            /// object type.
            /// </summary>
            /// <param name="session">The current session.</param>
            /// <param name="queue">The workflow queue.</param>
            /// <param name="objecttype">The transaction log object type.</param>
            public TransactionLogTable(ISession session, IQueue queue,
                                ObjectType objecttype)
                : this(session, queue.LifeCycleID, queue.ID, objecttype)
            {
                session.DoNotVerify();
                queue.DoNotVerify();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="TransactionLogTable"/> 
            /// class with the specified session, lifecycle id, queue id, content and 
            /// transaction log object type.
            /// </summary>
            /// <param name="session">The current session.</param>
            /// <param name="lifecycleid">The workflow lifecycle id.</param>
            /// <param name="queueid">The workflow queue id.</param>
            /// <param name="content">The workflow content.</param>
            /// <param name="objecttype">The transaction log object type.</param>
            public TransactionLogTable(
                ISession session, long lifecycleid, long queueid,
                IWorkItem content, ObjectType objecttype)
                : this(session, lifecycleid, queueid, objecttype)
            {
                session.DoNotVerify();
                lifecycleid.DoNotVerify();
                queueid.DoNotVerify();
                content.DoNotVerify();
                
                if (content != null)
                {
                    ContentID = content.ID;
                    ClassID = content.ClassID;
                    ContentType = content.WorkItemType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="TransactionLogTable"/> 
            /// class with the specified session, lifecycle id, queue id and 
            /// transaction log object type.
            /// </summary>
            /// <param name="session">The current session.</param>
            /// <param name="lifecycleid">The workflow lifecycle id.</param>
            /// <param name="queueid">The workflow queue id.</param>
            /// <param name="objecttype">The transaction log object type.</param>
            public TransactionLogTable(
                ISession session, long lifecycleid,
                long queueid, ObjectType objecttype)
            {
                session.DoNotVerify();
                lifecycleid.DoNotVerify();
                queueid.DoNotVerify();
                
                // Resolved before ContentType can be set, since that setter checks the type
                // through this service.
                _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();

                // Every entry records a user, so a session without one is rejected before any
                // field is set.
                if (((Session)session).User == null)
                {
                    throw new ArgumentNullException("user");
                }

                UserID = ((Session)session).User.ID;
                // The log date comes from the data source clock rather than the local machine, so
                // entries written from different servers order consistently.
                LogDate = DataSource.GetDataSourceTime(session.DataSourceName);
                LifeCycleID = lifecycleid;
                QueueID = queueid;
                ObjectType = objecttype;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="TransactionLogTable"/> 
            /// class with the specified session, lifecycle id, queue id, content id,
            /// class id, content type, transaction log object type and log date.
            /// </summary>
            /// <param name="session">The current session.</param>
            /// <param name="lifecycleid">The workflow lifecycle id.</param>
            /// <param name="queueid">The workflow queue id.</param>
            /// <param name="contentid">The workflow content id.</param>
            /// <param name="classid">The workflow content class id.</param>
            /// <param name="contentType">The workflow content type.</param>
            /// <param name="objecttype">The transaction log object type.</param>
            /// <param name="logDate">The log date.</param>
            public TransactionLogTable(
                ISession session, long lifecycleid,
                long queueid, long contentid, long classid, WorkItemType contentType, 
                ObjectType objecttype, DateTime logDate)
            {
                session.DoNotVerify();
                lifecycleid.DoNotVerify();
                queueid.DoNotVerify();
                contentid.DoNotVerify();
                classid.DoNotVerify();
                
                ((Session)session).User.VerifyArgumentNotNull("user");
                _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();

                UserID = ((Session)session).User.ID;
                LifeCycleID = lifecycleid;
                QueueID = queueid;
                ContentID = contentid;
                ClassID = classid;
                ContentType = contentType;
                ObjectType = objecttype;
                LogDate = logDate;
            }

            public long ID
            {
                get { return dataObject.wftransactionnum; }
                set { dataObject.wftransactionnum = value; }
            }

            public long LifeCycleID
            {
                get { return dataObject.lcnum; }
                private set { dataObject.lcnum = value; }
            }

            public long QueueID
            {
                get { return dataObject.statenum; }
                private set { dataObject.statenum = value; }
            }

            public long ContentID
            {
                get { return dataObject.itemnum; }
                private set { dataObject.itemnum = value; }
            }

            public long ClassID
            {
                get { return dataObject.contentclassnum; }
                private set { dataObject.contentclassnum = value; }
            }

            public WorkItemType ContentType
            {
                get { return (WorkItemType)dataObject.wfcontenttype; }
                // A work item type that the meta service does not accept is stored as Undefined
                // rather than as its raw value.
                private set { dataObject.wfcontenttype = _workItemMetaService.IsValidWorkItemType(value) ? 
                    (int) value : (int) WorkItemType.Undefined; }
            }

            public long UserID
            {
                get { return dataObject.usernum; }
                private set { dataObject.usernum = value; }
            }

            public DateTime LogDate
            {
                get { return dataObject.logdate; }
                private set { dataObject.logdate = value; }
            }

            public ObjectType ObjectType
            {
                get { return (ObjectType)dataObject.objecttype; }
                // Stored as a long, so reading it back can give an ObjectType value that is not a
                // named member.
                private set { dataObject.objecttype = (long)value; }
            }

            public long ObjectID
            {
                get { return dataObject.objectnum; }
                set { dataObject.objectnum = value; }
            }

            public long Param1
            {
                get { return dataObject.param1; }
                set { dataObject.param1 = value; }
            }

            public long Param2
            {
                get { return dataObject.param2; }
                set { dataObject.param2 = value; }
            }

            public long Flags
            {
                get { return dataObject.flags; }
                set { dataObject.flags = value; }
            }

            public string ObjectName
            {
                get { return dataObject.objectname; }
                set { dataObject.objectname = value; }
            }

            readonly IWorkItemMetaService _workItemMetaService;
        }

        /// <summary>
        /// A list of TransactionLogTable.
        /// </summary>
        public class TransactionLogList : DataObjectList<TransactionLogTable>
        {
        }

        /// <summary>
        /// A class that represents the database table WFTRANSMSG.
        /// </summary>
        internal class TransactionMsgTable : DataObjectContainer<wftransactionmsg>
        {
            /// <summary>
            /// Default constructor.
            /// </summary>
            public TransactionMsgTable()
            {
            }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="TransactionMsgTable"/> 
            /// class with the specified transaction log id.
            /// </summary>
            /// <param name="id">The transaction log id.</param>
            public TransactionMsgTable(long id)
            {
                id.DoNotVerify();
                
                // Uses the same key as the log row so that the message joins to its entry.
                dataObject.wftransactionnum = id;
            }

            public long ID
            {
                get { return dataObject.wftransactionnum; }
                set { dataObject.wftransactionnum = value; }
            }

            public long Flags
            {
                get { return dataObject.flags; }
                set { dataObject.flags = value; }
            }

            public string Message
            {
                get { return dataObject.wfmessage; }
                set { dataObject.wfmessage = value; }
            }
        }
        
        #endregion Inner Classes
    }
}
