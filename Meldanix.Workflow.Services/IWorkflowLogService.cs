/*
 * Records a work item's entry into and exit from queues, and answers whether a document has been
 * in a given queue or life cycle.
 */
using Meldanix.Logging.Audit;

namespace Meldanix.Workflow.Services
{
  public interface IWorkflowLogService
  {
    IAuditLogger AuditLogger { get; }

    void LogEntryToQueue(ISession session, IQueue queue, IWorkItem workItem);

    /// <summary>
    /// Takes both the queue left and the queue entered, so one call logs the move.
    /// </summary>
    void LogExitFromQueue(ISession session, IQueue fromQueue, IQueue toQueue, IWorkItem workItem);

    bool HasDocumentBeenInLifeCycle(ISession session, long lifecycleid, IWorkItem content);

    bool HasDocumentBeenInQueue(ISession session, long queueid, IWorkItem content);
  }
}
