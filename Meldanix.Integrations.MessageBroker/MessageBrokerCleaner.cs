/*
 * Removes the stored content of archived messages, then marks each one either deleted or pending
 * purge. PerformCleanUp fetches up to 1000 archived messages for the broker's projects and handles
 * each inside its own transaction scope. For each message it deletes the fault blob and fault
 * messages, deletes the request and response blobs and updates their references, logs the deletion
 * and sets the new status. If at least one message was marked pending purge, a single bulk purge
 * call runs after the loop, outside those per-message scopes.
 */
using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core;
using FenteLor;
using Meldanix.Core.Audit;


namespace Meldanix.Integrations.MessageBroker
{
    /// <summary>
    /// Class used to perform the Clean Up Message Broker tasks
    /// </summary>
    //================================================================
    public class MessageBrokerCleaner : DataAccessBase
    {
        /// <summary>
        /// Batch cap passed to GetMessagesToCleanUp, and each run handles at most this many
        /// archived messages.
        /// </summary>
        internal const long MAX_MSGS_PER_RUN = 1000;
        private string _dataSourceName;

        internal MessageBrokerCleaner( string dataSourceName )
            : base( dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        internal void PerformCleanUp()
        {
            // When the messages are purged Blobs are physically removed, but 
            // we should mark the blobs for the messages in bulk
            bool purgeJobRequired = false;
            DataAccess dataAccess = new DataAccess(_dataSourceName);

            ArchivedMessageList messagesToCleanUp = dataAccess.GetMessagesToCleanUp(MessageBroker.GetMessageBroker(_dataSourceName).Projects, MAX_MSGS_PER_RUN);
            if (messagesToCleanUp != null && messagesToCleanUp.Any())
            {
                foreach (ArchivedMessage messageInstance in messagesToCleanUp)
                {
                    // Each message gets its own scope and its own Commit, so the batch is not one
                    // unit, and a message committed earlier stays committed whatever happens to a
                    // later one.
                    using (TransactionScope transactionScope = ObtainTransactionScope())
                    {
                        DeleteArchivedMessages(dataAccess, messageInstance);

                        MessageBrokerLogger.LogDeleteMessage(_dataSourceName, messageInstance.ID, messageInstance.MessageTypeID);

                        // IsPurge picks between two statuses: pending purge, which the bulk purge
                        // below acts on, or deleted.
                        if (IsPurge(messageInstance))
                        {
                            MarkMessageForPurge(dataAccess, messageInstance);
                            purgeJobRequired = true;
                        }
                        else
                        {
                            MarkMessageAsDeleted(dataAccess, messageInstance);
                        }
                        transactionScope.Commit();
                    }
                }
                if (purgeJobRequired)
                {
                    // Purges every message in pending-purge status, through one call after all the
                    // per-message commits.
                    PurgeMessages(dataAccess);
                }
            }
        }

        private static void DeleteArchivedMessages(DataAccess dataAccess, ArchivedMessage messageInstance)
        {
            // faults
            dataAccess.DeleteFaultBlob(messageInstance.ID);
            dataAccess.DeleteFaultMsgs(messageInstance.ID);

            // message content
            if (messageInstance.RequestBlobNum != 0)
            {
                dataAccess.DeleteBlobData(messageInstance.RequestBlobNum);
                dataAccess.UpdateRequestBlobNum(messageInstance.ID);
            }
            if (messageInstance.ResponseBlobNum != 0)
            {
                dataAccess.DeleteBlobData(messageInstance.ResponseBlobNum);
                dataAccess.UpdateResponseBlobNum(messageInstance.ID);
            }
        }

        private static void MarkMessageAsDeleted(DataAccess dataAccess, ArchivedMessage messageInstance)
        {
            dataAccess.UpdateMessageStatusToDeleted(messageInstance);
        }

        private static void MarkMessageForPurge(DataAccess dataAccess, ArchivedMessage messageInstance)
        {
            dataAccess.UpdateMessageStatusToPendingPurge(messageInstance);
        }

        private static void PurgeMessages(DataAccess dataAccess)
        {
            dataAccess.PurgeAllPendingPurgeMessages();
        }

        private bool IsPurge(ArchivedMessage messageInstance)
        {
            long purgeAfterSecs = GetPurgeAfterNumSecs(messageInstance);
            // True only when the project's purge delay is positive and has fully elapsed since
            // completion. Example: completed at 10:00 with purgeAfterSecs 3600 gives true from
            // 11:00 onward, while a delay of 0 or less never purges, so the message is only marked
            // deleted.
            if (messageInstance.CompletedTimestamp.AddSeconds(purgeAfterSecs) <= DateTime.Now && purgeAfterSecs > 0)
            {
                return true;
            }
            return false;
        }

        private long GetPurgeAfterNumSecs(ArchivedMessage messageInstance)
        {
            // Resolves the message's project from its message type ID, and this lookup runs once
            // for every message in the batch.
            return MessageBroker.GetMessageBroker(_dataSourceName).MessageProjectFromMessageTypeID(messageInstance.MessageTypeID).PurgeAfterNumSecs;
        }
    }
}
