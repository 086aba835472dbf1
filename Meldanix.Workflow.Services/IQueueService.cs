/*
 * Answers per-user queue questions: privileges, whether the user may rebalance or reassign, user
 * options, and the document type IDs a queue holds, plus a name to show for a deleted queue.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.Services
{
  public interface IQueueService
  {
    bool CanUser(ISession session, long queueID, QueuePrivileges privilege);

    /// <summary>
    /// The bool gives the answer, and errormsg carries a message for the caller to show.
    /// </summary>
    bool CanUserRebalance(ISession session, IQueue queue, out string errormsg);

    bool CanUserReassign(ISession session, IQueue queue, out string errormsg);

    string GetNameForDeletedQueue(string dataSourceName, long queueID);

    IEnumerable<long> GetContainedDocumentTypeIDs(ISession session, IQueue queue);

    bool IsQueueUserOptionSet(ISession session, QueueUserOption option, long queueId);
  }
}
