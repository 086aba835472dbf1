/*
 * Watches the send queue for stalled messages and raises system-error faults about them,
 * suppressing repeats for the same message for an hour. CheckSendQueue first expires old tracker
 * entries, then builds a list of message type IDs to exclude and loads up to 20000 stalled
 * instances. It groups those instances by status into IssueData maps, keyed by client or by
 * message type, and raises faults per client, per type, and once overall for PendingCompletion.
 * Each fault is about the lowest-ID instance it covers. RecentFaultTracker records which message
 * IDs already produced a fault and how many UnSent instances each type has had. The tracker is
 * obtained through PersistentDataSourceObjects.GetObject rather than being created directly.
 */
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Core.Workflow;
using FenteLor;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.Localization;
using Meldanix.Integrations.Server;

namespace Meldanix.Integrations.MessageBroker
{
    //================================================================
    public class MessageBrokerSendQueueMonitor
    { 
        /// <summary>
        /// Maximum number of stalled instances requested in one check, and the count below which
        /// the per-type unsent counters are reset.
        /// </summary>
        private const long MAX_UNSENT_MESSAGES = 20000;                 // Send Queue monitor reporting threshold
        /// <summary>
        /// Once a message type has recorded this many UnSent instances, GetOfflineMessageTypeIDs
        /// returns its ID, and the type is excluded from the next stalled-message fetch.
        /// </summary>
        private const long MAX_UNSENT_MESSAGES_PER_TYPE_TO_SKIP_TYPE = 1000; // used to determine if we should skip message type during retrieval
        /// <summary>
        /// Used in two ways: as the limit given to HasLessThan on the filter list, and in
        /// FormatMessageInstanceInfo as the numeric status value from which the response timestamp
        /// is included.
        /// </summary>
        private const long MAX_MESSAGETYPE_FILTERS = 20;                // Send Queue monitor reporting threshold


        private string _dataSourceName;
        private RecentFaultTracker _recentFaults;

        //--------------------------------------------
        internal MessageBrokerSendQueueMonitor( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
            _recentFaults = PersistentDataSourceObjects.GetObject(dataSourceName, dsn => new RecentFaultTracker(dsn));
        }

        //--------------------------------------------
        internal void CheckSendQueue(Session session)
        {
            MessageBroker messageBroker = MessageBroker.GetMessageBroker(_dataSourceName);

            DataAccess dataAccess = new DataAccess(_dataSourceName);

            // Expiry runs before any Find, so a message whose fault is more than an hour old can
            // be reported again during this same pass.
            _recentFaults.ClearOldMessageIDs();

            // setup up our message type filter list
            IEnumerable<long> msgTypesToFilter = _recentFaults.GetOfflineMessageTypeIDs(MAX_UNSENT_MESSAGES_PER_TYPE_TO_SKIP_TYPE);

            MessageInstanceList msgList = dataAccess.GetStalledMessageInstances(messageBroker.Projects, MAX_UNSENT_MESSAGES, msgTypesToFilter);
            // The counts are cleared whenever the fetch returned fewer than 20000 instances, or
            // when the filter list fails HasLessThan(20, true). After clearing, no type is
            // excluded until it builds up 1000 UnSent instances again.
            if ((msgList.Count < MAX_UNSENT_MESSAGES) || !msgTypesToFilter.HasLessThan((int)MAX_MESSAGETYPE_FILTERS, true))
            {
                // there are no message over the threshold - update our tracking data
                _recentFaults.ClearStalledMessageInstancesCounts();
            }

            IssueData<MessageType> unsentDict = new IssueData<MessageType>();
            IssueData<MessageClient> sentDict = new IssueData<MessageClient>(); 
            IssueData<MessageType> pendingCompletionDict = new IssueData<MessageType>();
            // Each map keeps the lowest-ID instance per key plus a count, and statuses other than
            // these three are ignored.
            foreach (MessageInstance mI in msgList)
            {
                switch (mI.Status)
                {
                    case MessageInstance.MessageStatus.UnSent:
                        {
                            MessageType msgType = messageBroker.MessageTypeFromID(mI.MessageTypeID);

                            unsentDict.Add(msgType, mI);
                            // Every UnSent instance seen adds one to its type's running count.
                            // This count builds across checks until it is cleared, and it feeds
                            // the exclusion threshold.
                            _recentFaults.AddUnsentMessageTypeFault(msgType, mI.ID);
                            break;
                        }
                    case MessageInstance.MessageStatus.InProgress:
                        {
                            MessageClient msgClient = messageBroker.GetClientByID(mI.ClientID);
                            // A continue inside the switch moves on to the next instance, so an
                            // in-progress message whose client is not found is neither counted nor
                            // reported.
                            if (msgClient == null)
                                continue;
                            sentDict.Add(msgClient, mI);
                        }
                        break;
                    case MessageInstance.MessageStatus.PendingCompletion:
                        {
                            pendingCompletionDict.Add(messageBroker.MessageTypeFromID(mI.MessageTypeID), mI);
                        }
                        break;
                }
            }

            if (sentDict.Count > 0)
            {
                foreach (KeyValuePair<MessageClient, MessageInstance> kvp in sentDict)
                {
                    // One fault per client, about that client's lowest-ID in-progress instance,
                    // unless a fault for that same instance ID was already recorded within the
                    // last hour.
                    if (!_recentFaults.Find(MessageInstance.MessageStatus.InProgress, kvp.Value.ID))
                    {
                        TraceLogWriter.Write("Message Broker send queue monitor: Detected client not completing messages: {0}.", kvp.Key.ToString());
                        var bodySB = new StringBuilder();

                        String shortText = Strings.GetString("STR_OS_MB_SQM_CLIENTNOTRESP_SHORT", kvp.Key.ToString());
                        bodySB.AppendLine(Strings.GetString("STR_OS_MB_SQM_CLIENTNOTRESP_LONG", kvp.Key.ToString()));
                        bodySB.AppendLine();
                        // The count is the number of in-progress instances for this client in this
                        // pass, not the number of instances the fault is about.
                        bodySB.AppendLine(Strings.GetString("STR_OS_MB_SQM_MSGSSTALLED", sentDict.GetMsgInstanceCount(kvp.Key)));
                        bodySB.AppendLine();
                        bodySB.AppendLine(FormatMessageInstanceInfo(kvp.Value));
                        bodySB.AppendLine();
                        CreateFault(session, dataAccess, messageBroker, kvp.Value, shortText, bodySB.ToString());

                        _recentFaults.AddMessageStatusFault(MessageInstance.MessageStatus.InProgress, kvp.Value.ID);
                    }
                }
            }

            if (pendingCompletionDict.Count > 0)
            {
                // Only one fault covers every type stuck in PendingCompletion. It is about the
                // lowest-ID instance across all of them, and the body lists every affected type.
                MessageInstance msg = pendingCompletionDict.GetOldestMessage();
                if (!_recentFaults.Find(MessageInstance.MessageStatus.PendingCompletion, msg.ID))
                {
                    TraceLogWriter.Write("Message Broker send queue monitor: Detected Workflow not completing messages.");
                    var bodySB = new StringBuilder();
                    String shortText = Strings.GetString("STR_OS_MB_SQM_WFNOTRESP_SHORT");
                    bodySB.AppendLine(Strings.GetString("STR_OS_MB_SQM_WFNOTRESP_LONG"));
                    bodySB.AppendLine();
                    // _numMessages counts every instance added to this map, including those not
                    // kept as a key's lowest ID.
                    bodySB.AppendLine(Strings.GetString("STR_OS_MB_SQM_WFNOTRESP_MSGSSTALLED", pendingCompletionDict._numMessages));
                    bodySB.AppendLine();
                    foreach (KeyValuePair<MessageType, MessageInstance> kvp in pendingCompletionDict)
                    {
                        bodySB.AppendLine(Strings.GetString("STR_UC_APPNAMEANDDATASOURCE", kvp.Key.Name, kvp.Key.MessageTypecode));
                    }

                    bodySB.AppendLine(FormatMessageInstanceInfo(msg));
                    bodySB.AppendLine();
                    CreateFault(session, dataAccess, messageBroker, msg, shortText, bodySB.ToString());

                    _recentFaults.AddMessageStatusFault(MessageInstance.MessageStatus.PendingCompletion, msg.ID);
                }
            }

            if (unsentDict.Count > 0)
            {
                // One fault per message type, about that type's lowest-ID unsent instance.
                foreach (KeyValuePair<MessageType, MessageInstance> kvp in unsentDict)
                {
                    if (!_recentFaults.Find(MessageInstance.MessageStatus.UnSent, kvp.Value.ID))
                    {
                        TraceLogWriter.Write("Message Broker send queue monitor: Detected message type not being dequeued: {0}.", kvp.Key.ToString());

                        var bodySB = new StringBuilder();
                        String shortText = Strings.GetString("STR_OS_MB_SQM_MSGSWAITING_SHORT");
                        bodySB.AppendLine(Strings.GetString("STR_OS_MB_SQM_MSGSWAITING_LONG"));
                        bodySB.AppendLine();
                        bodySB.AppendLine(Strings.GetString("STR_OS_MB_SQM_MSGTYPE_HDR", kvp.Key.ToString()));
                        bodySB.AppendLine();
                        bodySB.AppendLine(Strings.GetString("STR_OS_MB_SQM_MSGSSTALLED", unsentDict.GetMsgInstanceCount(kvp.Key)));
                        bodySB.AppendLine();
                        bodySB.AppendLine(FormatMessageInstanceInfo(kvp.Value));
                        bodySB.AppendLine();

                        CreateFault(session, dataAccess, messageBroker, kvp.Value, shortText, bodySB.ToString());
                        // Recorded even when CreateFault did nothing because the session was null,
                        // so that instance is not retried until its entry expires.
                        _recentFaults.AddMessageStatusFault(MessageInstance.MessageStatus.UnSent, kvp.Value.ID);
                    }
                }
            }
        }
        //--------------------------------------------
        internal string FormatMessageInstanceInfo(MessageInstance msg)
        {
            // The object category stored on the instance picks the factory that supplies the
            // object's name and type name.
            IOnBaseObjectFactory objFactory = OnBaseObjectFactory.GetOnBaseObjectFactory((EISCategory)msg.ObjectType);
            string formattedText;

            string onBaseObjName = objFactory.GetOnBaseObjectName(_dataSourceName, msg.ObjectID);
            string onBaseObjTypeName = objFactory.GetOnBaseObjectTypeName(_dataSourceName, msg.ObjectType);

            // The status is compared by numeric value against 20, and statuses at or above it use
            // the format string that also includes the response timestamp.
            if ((long)(msg.Status) >= MAX_MESSAGETYPE_FILTERS)
            {
                formattedText = Strings.GetString("STR_OS_MB_SQM_MSGINST_WRSPTS", msg.SentTimestamp, msg.ResponseTimestamp, msg.ID, onBaseObjTypeName, onBaseObjName);
            }
            else
            {
                formattedText = Strings.GetString("STR_OS_MB_SQM_MSGINST", msg.SentTimestamp, msg.ID, onBaseObjTypeName, onBaseObjName);
            }
            return formattedText;
        }

        //--------------------------------------------
        /// <summary>
        /// Creates error records in each state for a specific NonRespondingEndPoint's
        /// copy of the sent message.
        /// </summary>
        //--------------------------------------------
        private void CreateFault(Session session, DataAccess dataAccess, MessageBroker messageBroker, MessageInstance msgInstance, string shortText, string longText)
        {
            // With a null session no fault is written and nothing is logged.
            if (session != null)
            {
                eismbfault faultInfo = dataAccess.CreateFault(msgInstance.ID, MessageFault.Flags.SystemError, shortText, longText);

                // CreateFault returned null, so the failure goes to the error viewer directly
                // instead of through post-fault processing.
                if (faultInfo == null)
                {
                    // database issue - add to the error logger to bypass the standard notification system
                    ErrorViewerWriter.WriteMessage("Message Broker send queue monitor: failed to create fault object in database : " + shortText);
                }
                else
                {
                    MessageType msgType = messageBroker.MessageTypeFromID(msgInstance.MessageTypeID);

                    // Post-fault processing receives the instance's current status along with the
                    // new fault record.
                    messageBroker.DoPostFaultProcessing(session, dataAccess, msgInstance, msgType, faultInfo, msgInstance.Status);
                }
            }
        }
    }

    //================================================================
    // Dictionary of Message Types with associated Message Instance
    internal class IssueData<K> : Dictionary<K, MessageInstance>
    {
        /// <summary>
        /// Total number of Add calls across all keys, which can be higher than the number of
        /// entries kept.
        /// </summary>
        internal int _numMessages = 0;

        //--------------------------------------------
        internal void Add(K key, MessageInstance msgInstance)
        {
            // The map keeps the lowest ID per key. Example: adding IDs 40, 25 and 31 under one key
            // stores 25, sets that key's count to 3 and _numMessages to 3.
            _numMessages++;
            if (TryGetValue(key, out var val))
            {
                if (msgInstance.ID < val.ID)
                {
                    this[key] = msgInstance;
                }
            }
            else
            {
                base.Add(key, msgInstance);
            }

            if (totalMsgInstancesDict.TryGetValue(key, out var total))
            {
                totalMsgInstancesDict[key] = total + 1;
            }
            else
            {
                totalMsgInstancesDict.Add(key, 1);
            }
        }
        //--------------------------------------------
        internal MessageInstance GetOldestMessage()
        {
            MessageInstance result = null;
            foreach (KeyValuePair<K, MessageInstance> kvp in this)
            {
                // Lowest ID across all keys; returns null when the map is empty.
                if ((result == null) || (result.ID > kvp.Value.ID))
                {
                    result = kvp.Value;
                }
            }
            return result;
        }
        //--------------------------------------------
        private Dictionary<K, long> totalMsgInstancesDict = new Dictionary<K, long>();
        internal long GetMsgInstanceCount(K key)
        {
            var total = 0L;

            // TryGetValue leaves total at 0 for an unknown key, so an unseen key reports zero.
            totalMsgInstancesDict.TryGetValue(key, out total);
            return total;
        }
    }

    //================================================================
    internal class RecentFaultTracker
    {
        /// <summary>
        /// 36,000,000,000 ticks of 100 nanoseconds each is 3600 seconds, which is one hour.
        /// </summary>
        private const long MESSAGE_REMOVE_TICKS = 36000000000;              // remove entries after 1 hour
        private string _dataSourceName;
        /// <summary>
        /// Maps each status to a table of message ID and expiry time in ticks, and an entry present
        /// here suppresses a repeat fault for that message.
        /// </summary>
        private Dictionary<MessageInstance.MessageStatus, Dictionary<long, long>> _faultsPerStatusWithMsgIDs = new Dictionary<MessageInstance.MessageStatus, Dictionary<long, long>>();
        private Dictionary<MessageType, long> _unsentFaultsPerMessageTypeWithCount = new Dictionary<MessageType, long>();

        //--------------------------------
        internal RecentFaultTracker( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        //--------------------------------------
        internal bool Find( MessageInstance.MessageStatus status, long messageID )
        {
            Dictionary<long, long> faultsForStatus;
            // A missing table or a null table for the status both count as not found.
            bool result = (_faultsPerStatusWithMsgIDs.TryGetValue(status, out faultsForStatus) && faultsForStatus != null);

            if (result)
            {
                long time;
                result = faultsForStatus.TryGetValue(messageID, out time);
            }

            return result;
        }

        //--------------------------------------
        internal void AddMessageStatusFault( MessageInstance.MessageStatus status, long messageID )
        {
            Dictionary<long, long> faultsForStatus;
            if (_faultsPerStatusWithMsgIDs.TryGetValue(status, out faultsForStatus) && faultsForStatus != null)
            {
                // Stores the expiry as now plus one hour. Dictionary.Add throws if the ID is
                // already present, so callers check Find first.
                faultsForStatus.Add(messageID, (DateTime.Now.Ticks + MESSAGE_REMOVE_TICKS));
            }
            else
            {
                faultsForStatus = new Dictionary<long, long>();
                faultsForStatus.Add(messageID, (DateTime.Now.Ticks + MESSAGE_REMOVE_TICKS));
                _faultsPerStatusWithMsgIDs[status] = faultsForStatus;
            }
        }

        //--------------------------------------
        internal void AddUnsentMessageTypeFault(MessageType msgType, long messageID)
        {
            long count = 0;

            // Unlike the status table, these counts have no expiry and only drop to zero through
            // ClearStalledMessageInstancesCounts.
            if (_unsentFaultsPerMessageTypeWithCount.TryGetValue(msgType, out count))
            {
                _unsentFaultsPerMessageTypeWithCount[msgType] = (count + 1);
            }
            else
            {
                _unsentFaultsPerMessageTypeWithCount.Add(msgType, 1);
            }
        }

        //--------------------------------------
        internal IEnumerable<long> GetOfflineMessageTypeIDs(long threshold)
        {
            // loops over our message type count dictionary for a count that exceeds our threshold.
            foreach (KeyValuePair<MessageType, long> kvp in _unsentFaultsPerMessageTypeWithCount)
            {
                // Uses at-or-above, so with a threshold of 1000 a type with exactly 1000 recorded
                // unsent instances is returned.
                if (kvp.Value >= threshold)
                {
                    yield return kvp.Key.ID;
                }
            }
        }

        //--------------------------------------
        internal void ClearStalledMessageInstancesCounts()
        {
            _unsentFaultsPerMessageTypeWithCount.Clear();
        }

        //--------------------------------------
        internal void ClearOldMessageIDs()
        {
            // An entry is removed once its stored expiry is earlier than this moment.
            long msgTicks = DateTime.Now.Ticks;

            foreach (KeyValuePair<MessageInstance.MessageStatus, Dictionary<long, long>> kvp in _faultsPerStatusWithMsgIDs)
            {
                // The list is created only when something has expired. Removal waits until the
                // inner loop ends, so the table is not changed while it is being enumerated.
                List<long> removeIDs = null;
                foreach (KeyValuePair<long, long> idKVP in kvp.Value)
                {
                    if (idKVP.Value < msgTicks)
                    {
                        if (removeIDs == null)
                        {
                            removeIDs = new List<long>();
                        }

                        removeIDs.Add(idKVP.Key);
                    }
                }

                if (removeIDs != null)
                {
                    foreach (var removeKey in removeIDs)
                    {
                        kvp.Value.Remove(removeKey);
                    }
                }
            }
        }
    }


}
