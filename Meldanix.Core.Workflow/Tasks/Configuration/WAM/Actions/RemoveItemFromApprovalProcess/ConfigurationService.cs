namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.RemoveItemFromApprovalProcess
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.WAM.Actions.RemoveItemFromApprovalProcess;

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
        /// Sets the default values of the Action task type configuration.
        /// </summary>
        /// <param name="args">The configuration arguments.</param>
        /// <exception cref=“System.ArgumentNullException”> The args parameter cannot be null.</exception>
        /// <exception cref=“System.OperationCanceledException”> The cancellation parameter was cancelled during the asynchronous request.</exception>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Both the null case and ItemID.None are filtered, so an unset context process never
            // overwrites the configuration with an empty ID.
            if (args.Context.ApprovalProcessID != null && args.Context.ApprovalProcessID != ItemID.None)
            {
                // The process is preset from the context the task is created in; without a usable
                // context ID the key is simply left unset.
                args.Configuration.Set("ProcessID", args.Context.ApprovalProcessID);
            }
        }
    }
}
