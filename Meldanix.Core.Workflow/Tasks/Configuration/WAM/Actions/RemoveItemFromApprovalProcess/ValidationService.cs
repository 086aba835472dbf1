namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.RemoveItemFromApprovalProcess
{
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// A class to validate the configuration of the <see cref="Meldanix.Workflow.Tasks.WAM.Actions.RemoveItemFromApprovalProcess.TaskType"/>
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.RemoveItemFromApprovalProcess.ValidationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Validates the configuration of the Remove Item from Approval Process Version 12.0.0 task type.
        /// </summary>
        /// <param name="args">A collection of validation arguments.</param>
        /// <param name="cancellation">The cancellation token for the asynchronous operation.</param>
        /// <returns>Returns a result set of validation issues.</returns>
        /// <exception cref=“System.ArgumentNullException”> The args parameter cannot be null.</exception>
        /// <exception cref=“System.OperationCanceledException”> The cancellation parameter was cancelled during the asynchronous request.</exception>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            /* {{Start Docgen}}
             *
             * - Process not Configured - Plugin Developer can't access validation*/
            IValidationResult result = Create<IValidationResult>();

            // A missing ProcessID, or one that does not resolve in the repository, produces the
            // single "process not configured" issue.
            if (!await CheckIfRepositoryItemExistAsync(args, "ProcessID", cancellation))
            {
                // The issue carries the configuration key so the UI can mark the process setting.
                result.AddIssue(new ApprovalProcessNotConfiguredIssue("ProcessID"));
            }

            // An empty result means the configuration is valid.
            return result;
        }

        /// <summary>
        /// Returns false only when the key is absent or DoesRepositoryItemExistAsync reports the
        /// item missing.
        /// </summary>
        private async Task<bool> CheckIfRepositoryItemExistAsync(ValidationArgs args, string propertyName, CancellationToken cancellation)
        {
            // The key must be present and readable as an ItemID before anything else is checked.
            if (!args.Configuration.TryGetValue(propertyName, out ItemID itemID))
            {
                return false;
            }

            // item id's with these values do not exist in the repository.
            if (itemID == ItemID.None || itemID == ItemID.All || itemID == ItemID.Any)
            {
                // The special IDs are accepted without a repository lookup, since no stored item
                // could match them.
                return true;
            }

            // Only a concrete ID reaches the repository, and the cancellation token is passed
            // along for that call.
            return await DoesRepositoryItemExistAsync(args, propertyName, cancellation);
        }
    }
}
