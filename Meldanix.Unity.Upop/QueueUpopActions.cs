namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Provides functionality for creating Unity Client action files and URL links from a
    /// workflow queue.
    /// </summary>
    public class QueueUpopActions
    {
        /// <summary>
        /// Read when each generator is created, so the IDs reflect the queue at that moment.
        /// </summary>
        private readonly Meldanix.Unity.Workflow.Queue _queue;

        internal QueueUpopActions(Meldanix.Unity.Workflow.Queue queue)
        {
            _queue = queue;
        }

        /// <summary>
        /// Used to create UPOP actions to a workflow lifecycle.
        /// </summary>
        /// <returns>An <see cref="OpenWorkflowLifecycleGenerator"/>.</returns>
        public OpenWorkflowLifecycleGenerator OpenWorkflowLifecycleGenerator()
        {
            // Throws NullReferenceException if the queue has no lifecycle; a zero ID is caught
            // later by the generator's own validation.
            return new OpenWorkflowLifecycleGenerator
            {
                QueueID = _queue.ID,
                LifeCycleID = _queue.LifeCycle.ID,
            };
        }
    }
}
