namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.CustomApprovalLogEntry
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.WAM.Actions.CustomApprovalLogEntry;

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
            // Both the null case and ItemID.None are skipped, so no empty process ID gets stored.
            if (args.Context.ApprovalProcessID != null && args.Context.ApprovalProcessID != ItemID.None)
            {
                // Only the process gets a default; the log text is always left for the user to
                // enter.
                args.Configuration.Set("ProcessID", args.Context.ApprovalProcessID);
            }
        }
    }
}
