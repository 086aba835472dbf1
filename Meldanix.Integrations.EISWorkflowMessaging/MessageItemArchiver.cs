/*
 * Runs one archiving pass. It marks completed items and fetches up to MAX_MSGS_PER_RUN messages of
 * all item types. It then archives them together with their workflow containers, logs each
 * archived item, and records that the archiver ran.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Audit;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class MessageItemArchiver
    {
        internal const long MAX_MSGS_PER_RUN = 10000;

        /// <summary>
        /// The session passed here is not kept; PerformArchive takes its own session.
        /// </summary>
        internal MessageItemArchiver(Session session)
        { }

        internal void PerformArchive(Session session)
        {
            var dataAccess = new EISMessageItemDataAccess(session);

            dataAccess.UpdateMessageItemsCompleted();

            var messageItemList = dataAccess.GetMessagesToArchive(EISMessageItemType.GetMessageItemTypes(session.DataSourceName), MAX_MSGS_PER_RUN);

            if (messageItemList.Any())
            {
                // Collect unique workflow ids to archive
                var containerItemList = dataAccess.GetContainerItemsMatchingMessages(messageItemList);
                // SortedSet keeps each container number once, in ascending order, even when
                // several messages share a container.
                var containerIds = new SortedSet<long>();
                foreach (EISWorkflowContainerItem item in containerItemList)
                {
                    if (!containerIds.Contains(item.WorkflowContainerNum))
                    {
                        containerIds.Add(item.WorkflowContainerNum);
                    }
                }

                dataAccess.ArchiveMessageItems(messageItemList, containerIds.ToList());
                foreach (EISMessageItem messageItem in messageItemList)
                {
                    EISWorkflowMessagingLogger.LogArchiveMessage(session, messageItem.ID, messageItem.MessageItemTypeId);
                }
            }

            // Recorded whether or not any messages were found.
            dataAccess.UpdateArchiverRan();
        }
    }
}
