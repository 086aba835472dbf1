/*
 * Records workflow message-item lifecycle events as audit rows. Each static method asks
 * AuditEntry.NewEntry for a fresh entry of one nested EISWorkflowMessagingTxLogManager type,
 * copies its arguments onto that entry and calls Save, so each call writes its own row and no
 * state is kept between calls. The message item number always goes into MessageItemID, and any
 * other argument lands in a field that depends on the event, such as an item type, map, XPath or
 * parent id.
 */
namespace Meldanix.Core.Audit
{
    public class EISWorkflowMessagingLogger
    {
        /// <summary>
        /// Archive and completion entries carry the same pair of values, the item number and its
        /// item type id, and differ only in the entry type they create.
        /// </summary>
        public static void LogArchiveMessage(Session session, long msgnum, long msgTypeID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemArchived>(session);
            log.MessageItemID = msgnum;
            log.MessageItemTypeID = msgTypeID;
            log.Save();
        }

        public static void LogMessageItemCompleted(Session session, long msgnum, long msgTypeID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemCompleted>(session);
            log.MessageItemID = msgnum;
            log.MessageItemTypeID = msgTypeID;
            log.Save();
        }

        /// <summary>
        /// Deletion records the item number alone; no type id is written.
        /// </summary>
        public static void LogMessageItemDeleted(Session session, long msgnum)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemDeleted>(session);
            log.MessageItemID = msgnum;
            log.Save();
        }

        public static void LogMessageItemCreated(Session session, long msgnum, long msgItemTypeID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemCreated>(session);
            log.MessageItemID = msgnum;
            log.MessageItemTypeID = msgItemTypeID;
            log.Save();
        }

        /// <summary>
        /// The broker id parameter is stored in MessageBrokerMessageNum, so the entry links the new
        /// item back to the broker message it answers.
        /// </summary>
        public static void LogMessageItemCreatedAsMessageBrokerResponse(Session session, long msgnum, long messageBrokerMessageID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemCreatedAsMessageBrokerResponse>(session);
            log.MessageItemID = msgnum;
            log.MessageBrokerMessageNum = messageBrokerMessageID;
            log.Save();
        }

        /// <summary>
        /// Split entries point from the new item to the one it came from through
        /// ParentMessageItemID.
        /// </summary>
        public static void LogMessageItemSplit(Session session, long msgnum, long parentMessageID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemSplit>(session);
            log.MessageItemID = msgnum;
            log.ParentMessageItemID = parentMessageID;
            log.Save();
        }

        public static void LogMessageItemSavedAsDocument(Session session, long msgnum, long documentHandle)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemSavedAsDocument>(session);
            log.MessageItemID = msgnum;
            log.DocumentHandle = documentHandle;
            log.Save();
        }

        public static void LogMessageItemMappingApplied(Session session, long msgnum, long mapID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemMappingApplied>(session);
            log.MessageItemID = msgnum;
            log.MapID = mapID;
            log.Save();
        }

        public static void LogMessageItemXPathApplied(Session session, long msgnum, long xpathID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemXpathApplied>(session);
            log.MessageItemID = msgnum;
            log.XpathID = xpathID;
            log.Save();
        }

        public static void LogMessageItemCreatedThroughTransformation(Session session, long msgnum, long transformationID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemCreatedThroughTransformation>(session);
            log.MessageItemID = msgnum;
            log.TransformationID = transformationID;
            log.Save();
        }

        /// <summary>
        /// The only method here that writes three values: the item, its item type and the on-ramp
        /// it arrived through.
        /// </summary>
        public static void LogMessageItemReceivedThroughOnRamp(Session session, long msgnum, long msgItemTypeID, long onRampID)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemReceivedOnRamp>(session);
            log.MessageItemID = msgnum;
            log.MessageItemTypeID = msgItemTypeID;
            log.OnRampID = onRampID;
            log.Save();
        }

        /// <summary>
        /// sourcemsgnum is the item the new one transitioned from; it is written to
        /// sourceMessageItemID next to the new item's number and type.
        /// </summary>
        public static void LogMessageItemCreatedThroughTransition(Session session, long msgnum, long msgItemTypeID, long sourcemsgnum)
        {
            var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemTransition>(session);
            log.MessageItemID = msgnum;
            log.MessageItemTypeID = msgItemTypeID;
            log.sourceMessageItemID = sourcemsgnum;
            log.Save();
        }

        /// <summary>
        /// Writes and saves one purge entry per list element in turn: an empty list writes nothing,
        /// a repeated id is logged once per occurrence, and a null list throws as soon as the
        /// foreach starts. If a Save throws partway, the entries for earlier ids have already been
        /// saved.
        /// </summary>
        public static void LogMessageItemsPurged(Session session, System.Collections.Generic.List<long> msgItemIDs)
        {
            foreach (var item in msgItemIDs)
            {
                var log = AuditEntry.NewEntry<EISWorkflowMessagingTxLogManager.MessageItemPurged>(session);
                log.MessageItemID = item;
                log.Save();
            }
        }
    }
}
