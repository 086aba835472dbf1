
namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// MedicalRecords context for case queues in the workflow.
    /// </summary>
    /// <seealso cref="Meldanix.Core.MedicalRecords.FullAccessContext" />
    internal class WorkflowQueueContext : FullAccessContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowQueueContext" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public WorkflowQueueContext(Session session)
            : base(session)
        {
        }
    }
}
