/*
 * Defines one small audit message class for each workflow message-item event, all nested in a
 * static holder class. Every class overrides two members of its base. OpSubAction returns a fixed
 * code from 1 to 13, and no two classes here share one. FormatMessage builds the logged text by
 * passing a resource key and the event's values to GetTranslatedString. Item and type IDs come
 * from the base class; classes that need more data add their own long properties, and any left
 * unset are formatted as 0.
 */
using Meldanix.Core;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Transaction logging for EIS/DR Workflow
    /// </summary>
    public static class EISWorkflowMessagingTxLogManager
    {

        #region EIS Messages
        /// <summary>
        /// Most lifecycle events pass MessageItemID and then MessageItemTypeID. The arguments reach
        /// GetTranslatedString by position, so changing their order changes where each value
        /// appears in the text.
        /// </summary>
        public class MessageItemCompleted : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 1; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_ITEM_COMPLETED", MessageItemID, MessageItemTypeID);
            }
        }
        public class MessageItemDeleted : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 8; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_ITEM_DELETED", MessageItemID, MessageItemTypeID);
            }
        }
        public class MessageItemArchived : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 7; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_ARCHIVED", MessageItemID, MessageItemTypeID);
            }
        }
        /// <summary>
        /// The map ID is passed before the item ID, which is the reverse of the item-then-type
        /// order used by the lifecycle events.
        /// </summary>
        public class MessageItemMappingApplied : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 6; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MAPPING_APPLIED", MapID, MessageItemID);
            }
            public long MapID { get; set; }
        }
        public class MessageItemXpathApplied : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 5; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_XPATH_APPLIED", XpathID, MessageItemID);
            }
            public long XpathID { get; set; }

        }
        public class MessageItemCreated : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 9; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_CREATED", MessageItemID, MessageItemTypeID);
            }
        }
        /// <summary>
        /// MessageBrokerMessageNum ties this workflow item to a broker message and is passed
        /// second. Because it is a long, an unset value is logged as 0 rather than left out.
        /// </summary>
        public class MessageItemCreatedAsMessageBrokerResponse : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 11; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MSG_CREATED_AS_MB_RESPONSE", MessageItemID, MessageBrokerMessageNum);
            }
            public long MessageBrokerMessageNum { get; set; }
        }
        /// <summary>
        /// Unlike its siblings, this class does not seal OpSubAction or FormatMessage, so a
        /// subclass may replace code 12 or the text. The text takes three values: the new item, its
        /// type and the item it came from.
        /// </summary>
        public class MessageItemTransition : EISWorkflowMessagingTxLogMessageBase
        {
            protected override long OpSubAction { get { return 12; } }
            protected override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_COPY", MessageItemID, MessageItemTypeID, sourceMessageItemID);
            }
            public long sourceMessageItemID { get; set; }
        }
        public class MessageItemReceivedOnRamp : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 2; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_RECEIVED_ONRAMP", MessageItemID, MessageItemTypeID, OnRampID);
            }
            public long OnRampID { get; set; }
        }
        /// <summary>
        /// ParentMessageItemID is passed second, after the item that resulted from the split.
        /// </summary>
        public class MessageItemSplit : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 10; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_SPLIT", MessageItemID, ParentMessageItemID);
            }
            public long ParentMessageItemID { get; set; }
        }
        public class MessageItemCreatedThroughTransformation : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 3; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_TRANSFORM", MessageItemID, TransformationID);
            }
            public long TransformationID { get; set; }
        }
        public class MessageItemSavedAsDocument : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 4; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_WFMSG_MESSAGE_SAVED_AS_DOCUMENT", MessageItemID, DocumentHandle);
            }
            public long DocumentHandle { get; set; }
        }

        /// <summary>
        /// This class declares its own MessageItemID property and formats only that ID, with no
        /// type ID.
        /// </summary>
        public class MessageItemPurged : EISWorkflowMessagingTxLogMessageBase
        {
            protected sealed override long OpSubAction { get { return 13; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_RC_WFMSG_MESSAGE_ITEMS_PURGED", MessageItemID);
            }
            public long MessageItemID { get; set; }
        }
        #endregion
    }
}
