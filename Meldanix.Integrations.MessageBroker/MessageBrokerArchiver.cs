/*
 * Moves finished messages into archive storage, in batches. PerformArchival fetches up to 1000
 * candidate messages for the broker's projects. It archives each one whose status is Completed or
 * Cancelled, logs each success and writes each failure to the error viewer. It then asks the data
 * layer to delete archived messages. When the fetch returns null or an empty list, nothing happens
 * at all, and that includes the delete step.
 */
using System.Linq;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Core;
using FenteLor;
using Meldanix.Core.Audit;
using Meldanix.Logging;

namespace Meldanix.Integrations.MessageBroker
{
    //================================================================
    internal class MessageBrokerArchiver
    {
        /// <summary>
        /// Cap passed to GetMessagesToArchive, so one run handles at most 1000 messages and any
        /// others wait for a later run.
        /// </summary>
        private const long MAX_MESSAGES_TO_ARCHIVE_PER_RUN = 1000;
        private string _dataSourceName;

        internal MessageBrokerArchiver(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        //------------------------------------------------------------
        internal void PerformArchival()
        {
            string errMsg = null;

            DataAccess dataAccess = new DataAccess(_dataSourceName);

            MessageInstanceList messageToArchiveList = dataAccess.GetMessagesToArchive(MessageBroker.GetMessageBroker(_dataSourceName).Projects, MAX_MESSAGES_TO_ARCHIVE_PER_RUN);
            if (messageToArchiveList != null && messageToArchiveList.Any())
            {
                foreach (MessageInstance messageInstance in messageToArchiveList)
                {
                    // Status is checked again here, and messages in any other state are skipped
                    // without being logged.
                    if (messageInstance.Status == MessageInstance.MessageStatus.Completed || messageInstance.Status == MessageInstance.MessageStatus.Cancelled)
                    {
                        if (dataAccess.TryArchiveMessage(messageInstance, out errMsg))
                        {
                            MessageBrokerLogger.LogArchiveMessage(_dataSourceName, messageInstance.ID, messageInstance.MessageTypeID);
                        }
                        else
                        {
                            ErrorViewerWriter.Write(0, string.Format("Error archiving message: {0}", errMsg), Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                }

                // Runs once after the loop, even when some archive attempts failed, and a failure
                // here is only logged.
                if (!dataAccess.TryDeleteArchivedMessages(out errMsg))
                {
                    ErrorViewerWriter.Write(0, string.Format("Error deleting archived messages: {0}", errMsg), Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
        }
    }
}
