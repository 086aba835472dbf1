using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using IApprovalQueue = Meldanix.Workflow.WAM.IApprovalQueue;

namespace Meldanix.Workflow.Core.Tasks.WAM
{
    /// <summary>
    /// Abstract class for task execution with Queue provider
    /// </summary>
    internal abstract class WAMExecutionBase<Tconfig, Tworkitem> : ExecutionBase<Tconfig, Tworkitem>
        where Tconfig : class, ITaskTypeConfiguration
        where Tworkitem : class
    {
        /// <summary>
        /// Gets the approval queue
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="queueProvider">Queue provider</param>
        /// <param name="queueID">Queue ID</param>
        /// <returns>Approval Queue</returns>
        protected IApprovalQueue GetApprovalQueue(ISession session, Meldanix.Workflow.Providers.IQueueProvider queueProvider, long queueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            // queueID must be greater than zero.
            Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));

            // A queue that exists but is not an approval queue is treated the same as a missing
            // one.
            var queue = queueProvider.GetQueue(session.DataSourceName, queueID) as IApprovalQueue;
            if (queue != null)
            {
                return queue;
            }
            else
            {
                // Treated as a configuration error rather than returning null, so callers never
                // get a null queue.
                throw new TaskTypeConfigurationException("Approval queue not configured or found");
            }
        }
    }
}
