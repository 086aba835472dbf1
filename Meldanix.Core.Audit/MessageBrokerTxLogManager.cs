/*
 * Defines audit message classes for message broker events, all nested in a static holder class.
 * Each class overrides OpSubAction with a fixed code and FormatMessage with the logged text. Every
 * class except the exception class builds that text by passing a resource key and values to
 * GetTranslatedString. BlobDataOperation is the exception to the fixed-code pattern: its code and
 * text depend on its Operation property, so one class covers two events, and reading its code
 * throws when neither event applies.
 */
using System;
using System.Security.Principal;
using Meldanix.Core;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Transaction logging for Message Broker
    /// </summary>
    public static class MessageBrokerTxLogManager
    {
        #region Exception Messages
        /// <summary>
        /// The text is built with string.Format from a fixed English template rather than through
        /// GetTranslatedString, so it is not translated. OperationName and ExMessage come from the
        /// base class.
        /// </summary>
        public class ExceptionInOperation : MessageBrokerTxLogExceptionBase
        {
            protected sealed override long OpSubAction { get { return 1; } }
            protected sealed override string FormatMessage()
            {
                return string.Format("An exception occured during operation {0} : {1}", OperationName, ExMessage);
            }
        }
        #endregion

        #region Message Broker Messages
        /// <summary>
        /// Codes in this file skip 2, and codes 5 and 6 belong to BlobDataOperation. No two events
        /// here share a code.
        /// </summary>
        public class PublishMessage : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 3; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_PUBLISHED", MessageNumber, MessageTypeID);
            }
            public long MessageNumber { get; set; }
            public long MessageTypeID { get; set; }
        }
        /// <summary>
        /// The dequeue and retry messages also log ClientID, passed after the message number and
        /// type.
        /// </summary>
        public class DequeueMessage : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 4; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_DEQUEUED", MessageNumber, MessageTypeID, ClientID);
            }
            public long MessageTypeID { get; set; }
            public long MessageNumber { get; set; }
            public long ClientID { get; set; }
        }
        public class ArchiveMessage : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 7; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_ARCHIVED", MessageNumber, MessageTypeID);
            }
            public long MessageTypeID { get; set; }
            public long MessageNumber { get; set; }
        }
        public class DeleteMessage : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 8; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_DELETED", MessageNumber, MessageTypeID);
            }
            public long MessageTypeID { get; set; }
            public long MessageNumber { get; set; }
        }
        public class RetryMessage : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 13; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_RETRY", MessageNumber, MessageTypeID, ClientID);
            }
            public long MessageTypeID { get; set; }
            public long MessageNumber { get; set; }
            public long ClientID { get; set; }
        }
        public class MessageCompleted : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 9; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_RCVD_SUCCESSFUL_MSG_RESP", MessageNumber, MessageTypeID);
            }
            public long MessageNumber { get; set; }
            public long MessageTypeID { get; set; }

        }
        public class MessageFailedDataError : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 10; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_FAILEDDATA", MessageNumber, MessageTypeID);
            }
            public long MessageNumber { get; set; }
            public long MessageTypeID { get; set; }
        }
        public class MessageFailedSystemError : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 11; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_FAILEDSYSTEMERROR", MessageNumber, MessageTypeID);
            }
            public long MessageNumber { get; set; }
            public long MessageTypeID { get; set; }
        }
        public class BlobDataOperation : MessageBrokerTxLogItemMessageBase
        {
            /// <summary>
            /// Operation defaults to None, the first member with value zero, so a new
            /// BlobDataOperation has no valid action until Operation is set.
            /// </summary>
            public enum BlobAction
            {
                None,
                Delete,
                Insert,
                // The configuration repository's messaging type handler (017) logs a blob stored in
                // place of another, and a blob purged, under these names.
                Replace = Insert,
                Purge = Delete
            }
            /// <summary>
            /// Replace and Purge share values with Insert and Delete, so these comparisons catch
            /// them too. For example, Operation = BlobAction.Replace yields 5, and Purge yields 6.
            /// </summary>
            protected sealed override long OpSubAction
            {
                get
                {
                    if (Operation == BlobAction.Insert)
                        return 5;

                    if (Operation == BlobAction.Delete)
                        return 6;

                    // This is reached for None, or for any cast value other than those of Insert
                    // and Delete. Reading the code before Operation is set therefore throws.
                    throw new Exception("Invalid blob data operation.");
                }
            }
            /// <summary>
            /// Unlike OpSubAction, this method does not throw for None. It falls through both
            /// branches and returns an empty string.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                string result = string.Empty;
                if (Operation == BlobAction.Insert)
                {
                    // Creation and deletion pass blob number, blob type and message type ID in the
                    // same order; only the resource key differs.
                    result = GetTranslatedString("STR_MB_BLOB_CREATED", BlobNumber, Blobtype, MessageTypeId);
                }
                else if (Operation == BlobAction.Delete)
                {
                    result = GetTranslatedString("STR_MB_BLOB_DELETED", BlobNumber, Blobtype, MessageTypeId);
                }
                return result;
            }
            public long BlobNumber { get; set; }
            public long MessageTypeId { get; set; }
            public string Blobtype { get; set; }
            public BlobAction Operation { get; set; }
        }
        public class ProjectSettingsUpdate : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 12; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_PROJECT_SETTINGS_UPDATE", MessageProjectID);
            }
            public long MessageProjectID { get; set; }
        }
        /// <summary>
        /// MessageStatus is a string and is logged as given, after the message number and type.
        /// </summary>
        public class MessageStatusUpdateFailure : MessageBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 14; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_MB_MESSAGE_STATUSUPDATEFAILURE", MessageNumber, MessageTypeID, MessageStatus);
            }
            public long MessageNumber { get; set; }
            public long MessageTypeID { get; set; }
            public string MessageStatus { get; set; }
        }
        #endregion
    }
}
