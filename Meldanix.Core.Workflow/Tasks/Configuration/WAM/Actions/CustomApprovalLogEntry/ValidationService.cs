namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.CustomApprovalLogEntry
{
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Localization;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// A class to validate the configuration of the <see cref="Meldanix.Workflow.Tasks.WAM.Actions.CustomApprovalLogEntry.TaskType"/>
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.CustomApprovalLogEntry.ValidationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Validates the configuration of the Custom Approval Log Entry Version 12.0.0 task type.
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
             * - Process not Configured - Plugin Developer can't access validation
             * - No Log Text Was Configured - Warning*/
            IValidationResult result = Create<IValidationResult>();

            // Only the key's presence is checked, so an ID for a deleted process still passes
            // here, unlike RemoveItemFromApprovalProcess.
            if (!args.Configuration.TryGetValue("ProcessID", out ItemID _))
            {
                // This is reported as an error-level issue.
                result.AddIssue(new ApprovalProcessNotConfiguredIssue("ProcessID"));
            }

            // A failed read leaves logtext null, which the next check treats as empty.
            args.Configuration.TryGetValue("CustomLogText", out string logtext);

            // Empty or whitespace-only text is only a warning, so the task remains valid without
            // any log text.
            if (string.IsNullOrWhiteSpace(logtext))
            {
                // The warning uses the overload that builds the issue from its parts.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_LOG_TEXT_WAS_CONFIGURED"), ValidationIssueSeverity.Warning, "CustomLogText");
            }

            // The result is returned as a completed task; the cancellation token is unused.
            return Task.FromResult(result);
        }
    }
}
