/*
 * Checks that a lifecycle rule names a lifecycle that exists. A missing key or ItemID.None yields
 * a not-configured issue with its default severity. An ID that does not resolve in the repository
 * yields the same issue raised as an Error.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Rules.ItemInLifeCycle;
using System;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInLifeCycle
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();
            // Because || short-circuits, the None comparison only runs when the key was found. The
            // repository lookup runs only for a real ID.
            if (!args.Configuration.TryGetValue("LifeCycleID", out ItemID lifeCycleId) || lifeCycleId == ItemID.None)
                result.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
            else if (await this.TryGetRepositoryItemAsync(args, lifeCycleId, cancellation) == null)
                result.AddIssue(new LifeCycleNotConfiguredIssue(ValidationIssueSeverity.Error, "LifeCycleID"));
            return result;
        }
    }
}
