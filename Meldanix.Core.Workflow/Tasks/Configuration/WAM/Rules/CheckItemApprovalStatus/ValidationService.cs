/*
 * Checks the item approval status rule configuration and reports a missing approval process as an
 * issue tied to the ProcessID field.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalStatus
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base(module)
        {
        }
        /// <summary>
        /// Only ProcessID is required; Status has no check here because defaults always set it.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // Only whether TryGetValue succeeds matters here; a stored ID is not checked against
            // the repository.
            if (!args.Configuration.TryGetValue("ProcessID", out Meldanix.Common.Core.Configuration.ItemID processID))
                result.AddIssue(new ApprovalProcessNotConfiguredIssue("ProcessID"));

            // The result is returned as an already completed task, so the cancellation token is
            // never observed.
            return Task.FromResult(result);
        }
    }
}
