/*
 * Defines the audit entries that record integration and message broker events as rows in eistxlog.
 * EisTxLogAuditEntry maps the base audit properties onto eistxlog columns and declares the numeric
 * codes for modules, severities and actions. When an entry is saved, EisTxLogItem's OnBeforeSave
 * fills in the log text, severity, module, action and sub-action from abstract hooks. The abstract
 * bases below fix the module, and some also fix the severity, so a concrete entry built on them
 * only supplies its sub-action and message text. MessageBrokerLogger is the main caller: each of
 * its methods creates one entry, sets its fields and saves it.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit entry for integration and message broker events, written to eistxlog. Workstation and
    /// trace level are dropped because their setters store nothing.
    /// </summary>
    [Serializable]
    public class EisTxLogAuditEntry : DBAuditBase<FenteLor.eistxlog>
    {
        /// <summary>
        /// Action codes for the integration adapter; values 1 and 2 mean the same thing in every
        /// long-based action enum here, so a sub-action number only identifies an operation
        /// together with the module column.
        /// </summary>
        internal enum EisTxLogAction : long
        {
            Exception = 1,
            LoggingFailure = 2
        }

        /// <summary>
        /// LOB broker operation codes, written as a long to subactionnum; every member has an
        /// explicit value, so the stored numbers do not depend on member order, and the Obsolete
        /// members still hold 5, 6 and 7.
        /// </summary>
        internal enum LOBBrokerTxLogAction : long
        {
            Exception = 1,
            LoggingFailure = 2,
            AddOnOperation = 3,
            GeneralQueryOperation = 4,
            [Obsolete("This log action will not be logged")]
            VendorNameLookup = 5,
            [Obsolete("This log action will not be logged")]
            PONumberLookup = 6,
            [Obsolete("This log action will not be logged")]
            GLAccountCategoryLookup = 7,
            GetVenMasterRecordbyVenIDNCompID = 8,
            GetVenMasterRecordbyVenNameNCompID = 9,
            GetVenMasterRecordbyZipCodeNCompID = 10,
            GetVenMasterRecordbyPhoneNCompID = 11,
            GetVenMasterRecordbyWebSiteNCompID = 12,
            GetVenMasterRecordByVenAddressNCompID = 13,
            GetVendorMasterRecordFuzzy = 14,
            GetVenMasterRecordbyBankAccountNumber = 15,
            GetVenMasterRecordbyPONumNCompID = 16,
            GetVenMasterRecordbyTaxID = 17,
            GetVenMasterRecordbyVATID = 18,
            GLAccountLookup = 19,
            GLDataElementLookup = 20,
            GetAPInvoiceCount = 21,
            GetBuyer = 22,
            GetPOHeader = 23,
            GetPOLines = 24,
            PostNonPOInvoice = 25,
            PostPOInvoice = 26,
            CompanyCodeLookup = 27,
            CurrencyCodeLookup = 28,
            TermsLookup = 29,
            ActivityLookup = 30
        }

        /// <summary>
        /// WSP codes share 1 and 2 with the other action enums and add one code of their own, 3.
        /// </summary>
        internal enum WspTxLogAction : long
        {
            Exception = 1,
            LoggingFailure = 2,
            LowestSecurityServiceBlocked = 3
        }

        /// <summary>
        /// Message broker codes; several of them match a MessageBrokerLogger method by name, such
        /// as PublishMessage, DequeueEvents and RetryMessage.
        /// </summary>
        internal enum MessageBrokerTxLogAction : long
        {
            Exception = 1,
            LoggingFailure = 2,
            PublishMessage = 3,
            DequeueEvents = 4,
            BlobdataCreation = 5,
            BlobdataDeletion = 6,
            ArchiveMessage = 7,
            DeleteMessage = 8,
            MessageCompleted = 9,
            MessageFailedDataError = 10,
            MessageFailedSystemError = 11,
            ProjectSettingsUpdate = 12,
            RetryMessage = 13,
            MessageStatusUpdateFailure = 14
        }

        /// <summary>
        /// Unlike the other action enums this one is int-based; its members count up from 1 to 13
        /// in declaration order, so adding a member in the middle shifts every later value.
        /// </summary>
        internal enum EISWorkflowMessagingTxLogAction : int
        {
            MessageItemCompleted = 1,
            MessageItemReceivedThroughOnRamp,
            MessageItemCreatedThroughTransformation,
            SavedAsDocument,
            XpathApplied,
            MappingApplied,
            MessageItemArchived,
            MessageItemDeleted,
            MessageItemCreated,
            MessageItemSplit,
            MessageItemAsMessageBrokerResponse,
            MessageItemCopy,
            MessageItemsPurged
        }

        /// <summary>
        /// Severity codes written to severityflag; the abstract bases in this file return only
        /// Error (1) or Message (2).
        /// </summary>
        internal enum EisTxLogSeverity : long
        {
            Error = 1,
            Message = 2,
            Warning = 3
        }
        /// <summary>
        /// Module codes, which OnBeforeSave writes both to modulenum and to actionnum; LOBBroker,
        /// EISAdapter, MessageBroker and EISWorkflowMessaging each have a base class below that
        /// fixes OpModule.
        /// </summary>
        internal enum EisTxLogModule : long
        {
            LOBBroker = 1,
            EISAdapter = 2,
            WSP = 3,
            LDS = 4,
            MessageBroker = 5,
            EISWorkflowMessaging = 6
        }

        protected sealed override long WorkstationId { set { } }
        protected sealed override long TraceLvl { set { } }
        /// <summary>
        /// These setters write straight into DataObject columns; only Action, SubAction and Module
        /// also have getters, and those read the same columns back.
        /// </summary>
        protected sealed override long UserId { set { DataObject.usernum = value; } }
        protected sealed override DateTime LogTime { set { DataObject.logdate = value; } }
        protected sealed override long SeverityFlag { set { DataObject.severityflag = value; } }
        protected sealed override long Action { get { return DataObject.actionnum; } set { DataObject.actionnum = value; } }
        protected sealed override long SubAction { get { return DataObject.subactionnum; } set { DataObject.subactionnum = value; } }
        protected long Module { get { return DataObject.modulenum; } set { DataObject.modulenum = value; } }
    }

    /// <summary>
    /// Base for integration transaction entries: it sets the severity, the module and the
    /// sub-action from the subclass before saving.
    /// </summary>
    public abstract class EisTxLogItem : EisTxLogAuditEntry
    {
        /// <summary>
        /// Builds the default log text; OnBeforeSave calls it only when CustomMessage is empty.
        /// </summary>
        protected abstract string FormatMessage();

        /// <summary>
        /// Hooks read by OnBeforeSave; the intermediate bases seal OpModule, and in most cases
        /// OpSeverity, which leaves OpSubAction and FormatMessage to the concrete entry.
        /// </summary>
        protected abstract long OpSeverity { get; }
        protected abstract long OpModule { get; }
        protected abstract long OpSubAction { get; }

        protected override void OnBeforeSave()
        {
            // A non-empty CustomMessage replaces the formatted text.
            if (base.CustomMessage.Length == 0)
            {
                DataObject.txlogtext = FormatMessage();
            }
            else
            {
                DataObject.txlogtext = base.CustomMessage;
            }
            SeverityFlag = OpSeverity;
            // Worked case: for an entry under MessageBrokerTxLogItemMessageBase whose OpSubAction
            // returns PublishMessage, these lines give severityflag 2, modulenum 5, actionnum 5
            // and subactionnum 3.
            Module = OpModule;
            // Action holds the module number, so that column repeats the module number and the
            // specific operation goes in SubAction.
            Action = OpModule;
            SubAction = OpSubAction;

            // The base hook runs only after every column above is set, so anything it does sees
            // the finished text and codes.
            base.OnBeforeSave();
        }

        /// <summary>
        /// Localizes the key in the server log locale and fills in formatValues.
        /// </summary>
        protected string GetTranslatedString(string key, params object[] formatValues)
        {
            // The key and the format values are passed unchanged to Strings.GetString, which does
            // the lookup and the placeholder substitution.
            return Meldanix.Localization.Strings.GetString(key, ServerLogLocale, formatValues);
        }
    }

    /// <summary>
    /// Fixes the module to LOBBroker (1); the override is sealed, so no subclass can log under
    /// another module.
    /// </summary>
    public abstract class LOBBrokerTxLogItemBase : EisTxLogItem
    {
        protected sealed override long OpModule
        {
            get
            {
                return (long)EisTxLogModule.LOBBroker;
            }
        }
    }

    /// <summary>
    /// Fixes the module to EISAdapter (2); sealed so subclasses cannot change it, while they still
    /// choose severity and sub-action.
    /// </summary>
    public abstract class EisAdapterTxLogItemBase : EisTxLogItem
    {
        protected sealed override long OpModule
        {
            get
            {
                return (long)EisTxLogModule.EISAdapter;
            }
        }
    }

    /// <summary>
    /// Fixes the module to MessageBroker (5); the entries created by MessageBrokerLogger are
    /// expected to come from this branch.
    /// </summary>
    public abstract class MessageBrokerTxLogItemBase : EisTxLogItem
    {
        protected sealed override long OpModule
        {
            get
            {
                return (long)EisTxLogModule.MessageBroker;
            }
        }
    }

    /// <summary>
    /// LOB broker entries with Message severity (2); CompanyID is not written to any column here,
    /// so any use of it is left to the subclass.
    /// </summary>
    public abstract class LOBBrokerTxLogItemMessageBase : LOBBrokerTxLogItemBase
    {
        public string CompanyID { get; set; }

        protected sealed override long OpSeverity
        {
            get
            {
                return (long)EisTxLogSeverity.Message;
            }
        }
    }

    /// <summary>
    /// Error-severity (1) LOB broker entries; OperationName and ExMessage are plain properties that
    /// this class never writes to a column itself, so the subclass must put them into the text.
    /// </summary>
    public abstract class LOBBrokerTxLogExceptionBase : LOBBrokerTxLogItemBase
    {
        public string OperationName { get; set; }
        public string ExMessage { get; set; }

        protected sealed override long OpSeverity
        {
            get
            {
                return (long)EisTxLogSeverity.Error;
            }
        }
    }

    /// <summary>
    /// Message broker entries with Message severity (2), sealed so a subclass only adds its
    /// sub-action and text.
    /// </summary>
    public abstract class MessageBrokerTxLogItemMessageBase : MessageBrokerTxLogItemBase
    {
        protected sealed override long OpSeverity
        {
            get
            {
                return (long)EisTxLogSeverity.Message;
            }
        }
    }

    /// <summary>
    /// Error-severity (1) message broker entries; MessageBrokerLogger.LogException fills
    /// OperationName and ExMessage on the ExceptionInOperation entry before saving it.
    /// </summary>
    public abstract class MessageBrokerTxLogExceptionBase : MessageBrokerTxLogItemBase
    {
        public string OperationName { get; set; }
        public string ExMessage { get; set; }

        protected sealed override long OpSeverity
        {
            get
            {
                return (long)EisTxLogSeverity.Error;
            }
        }
    }

    /// <summary>
    /// Static helpers that create, fill and save one message broker log entry per call.
    /// </summary>
    public class MessageBrokerLogger
    {
        /// <summary>
        /// Each logger method creates a new entry bound to the given session, copies its arguments
        /// onto that entry and calls Save; no entry is kept or reused between calls.
        /// </summary>
        public static void LogException(Session session, string operationName, string exceptionMessage)
        {
            MessageBrokerTxLogManager.ExceptionInOperation item = AuditEntry.NewEntry<MessageBrokerTxLogManager.ExceptionInOperation>(session);
            item.OperationName = operationName;
            item.ExMessage = exceptionMessage;
            item.Save();
        }
        public static void LogPublishMessage(Session session, long msgnum, long msgTypeID)
        {
            MessageBrokerTxLogManager.PublishMessage item = AuditEntry.NewEntry<MessageBrokerTxLogManager.PublishMessage>(session);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.Save();
        }
        /// <summary>
        /// Dequeue and retry entries also carry the client ID, which the publish and complete
        /// entries do not take.
        /// </summary>
        public static void LogDequeueMessage(Session session, long msgnum, long msgTypeID, long clientID)
        {
            MessageBrokerTxLogManager.DequeueMessage item = AuditEntry.NewEntry<MessageBrokerTxLogManager.DequeueMessage>(session);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.ClientID = clientID;
            item.Save();
        }
        /// <summary>
        /// Archive and delete take a data source name instead of a session, so they create their
        /// entry through the data source overload.
        /// </summary>
        public static void LogArchiveMessage(string dataSourceName, long msgnum, long msgTypeID)
        {
            MessageBrokerTxLogManager.ArchiveMessage item = AuditEntry.NewEntry<MessageBrokerTxLogManager.ArchiveMessage>(dataSourceName);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.Save();
        }
        public static void LogDeleteMessage(String dataSourceName, long msgnum, long msgTypeID)
        {
            MessageBrokerTxLogManager.DeleteMessage item = AuditEntry.NewEntry<MessageBrokerTxLogManager.DeleteMessage>(dataSourceName);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.Save();
        }
        public static void LogRetryMessage(Session session, long msgnum, long msgTypeID, long clientID)
        {
            MessageBrokerTxLogManager.RetryMessage item = AuditEntry.NewEntry<MessageBrokerTxLogManager.RetryMessage>(session);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.ClientID = clientID;
            item.Save();
        }
        public static void LogMessageComplete(Session session, long msgnum, long msgTypeID)
        {
            MessageBrokerTxLogManager.MessageCompleted item = AuditEntry.NewEntry<MessageBrokerTxLogManager.MessageCompleted>(session);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.Save();
        }
        public static void LogMessageFailedDataError(Session session, long msgnum, long msgTypeID)
        {
            MessageBrokerTxLogManager.MessageFailedDataError item = AuditEntry.NewEntry<MessageBrokerTxLogManager.MessageFailedDataError>(session);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.Save();
        }
        public static void LogMessageFailedSystemError(Session session, long msgnum, long msgTypeID)
        {
            MessageBrokerTxLogManager.MessageFailedSystemError item = AuditEntry.NewEntry<MessageBrokerTxLogManager.MessageFailedSystemError>(session);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.Save();
        }

        /// <summary>
        /// Here the kind of blob operation arrives as a BlobAction value and is set on Operation,
        /// so one entry type covers more than one blob action.
        /// </summary>
        public static void LogBlobDataOperation(Session session, long blobnum, String blobtype, long msgtypeId, MessageBrokerTxLogManager.BlobDataOperation.BlobAction action)
        {
            MessageBrokerTxLogManager.BlobDataOperation item = AuditEntry.NewEntry<MessageBrokerTxLogManager.BlobDataOperation>(session);
            item.BlobNumber = blobnum;
            item.MessageTypeId = msgtypeId;
            item.Blobtype = blobtype;
            item.Operation = action;
            item.Save();
        }

        /// <summary>
        /// Records a project settings change by project ID alone, with no message number or type.
        /// </summary>
        public static void LogProjectSettingsUpdate(Session session, long msgProjectID)
        {
            MessageBrokerTxLogManager.ProjectSettingsUpdate item = AuditEntry.NewEntry<MessageBrokerTxLogManager.ProjectSettingsUpdate>(session);
            item.MessageProjectID = msgProjectID;
            item.Save();
        }

        /// <summary>
        /// Besides the message number and type, this entry stores the status string that failed to
        /// apply.
        /// </summary>
        public static void LogMessageStatusUpdateFailure(Session session, long msgnum, long msgTypeID, String messageStatus)
        {
            // The fully qualified name resolves to the same AuditEntry class that the other
            // methods reach by its short name inside this namespace.
            MessageBrokerTxLogManager.MessageStatusUpdateFailure item = Meldanix.Core.Audit.AuditEntry.NewEntry<MessageBrokerTxLogManager.MessageStatusUpdateFailure>(session);
            item.MessageNumber = msgnum;
            item.MessageTypeID = msgTypeID;
            item.MessageStatus = messageStatus;
            item.Save();
        }
    }

    /// <summary>
    /// Fixes the module to EISWorkflowMessaging (6), the only module here whose action enum is
    /// int-based.
    /// </summary>
    public abstract class EISWorkflowMessagingTxLogItemBase : EisTxLogItem
    {
        protected sealed override long OpModule
        {
            get
            {
                return (long)EisTxLogModule.EISWorkflowMessaging;
            }
        }
    }

    /// <summary>
    /// Workflow entries with Message severity (2); MessageItemID and MessageItemTypeID are not
    /// written to a column here, and a subclass returning an EISWorkflowMessagingTxLogAction member
    /// as OpSubAction has to cast that int to long.
    /// </summary>
    public abstract class EISWorkflowMessagingTxLogMessageBase : EISWorkflowMessagingTxLogItemBase
    {
        public Int64 MessageItemID { get; set; }
        public Int64 MessageItemTypeID { get; set; }

        protected sealed override long OpSeverity
        {
            get
            {
                return (long)EisTxLogSeverity.Message;
            }
        }
    }
}
