namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalStatus
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Configuration.Repository;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Localization;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// A class to validate the configuration of the <see cref="Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalStatus.TaskType"/>
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalStatus.ValidationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Validates the configuration of the Replace Approval Status Version 1.6.0 task type.
        /// </summary>
        /// <param name="args">A collection of validation arguments.</param>
        /// <param name="cancellation">The cancellation token for the asynchronous operation.</param>
        /// <returns>Returns a result set of validation issues.</returns>
        /// <exception cref=“System.ArgumentNullException”> The args parameter cannot be null.</exception>
        /// <exception cref=“System.OperationCanceledException”> The cancellation parameter was cancelled during the asynchronous request.</exception>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            /* {{Start Docgen}}
             *
             * - Lifecycle not Configured - Plugin Developer can't access validation
             * - Approval Queue not Configured - Plugin Developer can't access validation*/
            IValidationResult result = Create<IValidationResult>();

            // Only the presence of a LifeCycleID value is checked here; any ID stored under the
            // key passes, including one that no longer exists in the repository.
            if (!args.Configuration.TryGetValue("LifeCycleID", out ItemID _))
            {
                // The issue is tagged with the configuration key so the designer can point at the
                // lifecycle setting.
                result.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
            }

            // The queue is looked up under "QueueID", the same key that the escalate task's
            // configuration service writes, so both task types read one stored setting.
            if (!args.Configuration.TryGetValue("QueueID", out ItemID _))
            {
                // This is built as a generic error issue with a localized message, because no
                // dedicated queue issue type is used here.
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_APPRQ_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "QueueID"));
            }

            // Nothing in this check awaits, so a completed task is returned and the cancellation
            // token is never observed.
            return Task.FromResult(result);
        }
    }
}
