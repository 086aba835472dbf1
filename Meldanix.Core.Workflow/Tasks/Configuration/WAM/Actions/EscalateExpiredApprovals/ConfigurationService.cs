namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.WAM.Actions.EscalateExpiredApprovals;

    /// <summary>
    /// A class to configure the <see cref="TaskType"/>
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Instantiates a new <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// A value indicating whether this task type supports property bags.
        /// </summary>
        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// Sets the default values of the Action task type configuration.
        /// </summary>
        /// <param name="args">The configuration arguments.</param>
        /// <exception cref=“System.ArgumentNullException”> The args parameter cannot be null.</exception>
        /// <exception cref=“System.OperationCanceledException”> The cancellation parameter was cancelled during the asynchronous request.</exception>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Null and ItemID.None are both treated as "no context lifecycle", so nothing is
            // written for them.
            if (args.Context.LifeCycleID != null && args.Context.LifeCycleID != ItemID.None)
            {
                // The key matches the name registered for LifeCycleIDProperty.
                args.Configuration.Set("LifeCycleID", args.Context.LifeCycleID);
            }

            // Context values are copied only when present, leaving the validator to flag any
            // missing queue.
            if (args.Context.ApprovalQueueID != null && args.Context.ApprovalQueueID != ItemID.None)
            {
                // "QueueID" is the storage key behind ApprovalQueueIDProperty, not
                // "ApprovalQueueID".
                args.Configuration.Set("QueueID", args.Context.ApprovalQueueID);
            }

            // The value is stored as a long because the enum's underlying type is long;
            // ApprovalUser is 0, which matches the registered default.
            args.Configuration.Set("EscalateToType", (long)EscalateExpiredApprovalsTaskConfiguration.EscalateToTypeEnum.ApprovalUser);
        }
    }
}
