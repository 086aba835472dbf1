/*
 * Checks the create-batch configuration without awaiting anything and returns a completed task.
 * DefSize, MaxSize and Queue must each be present, and the default size may not exceed the
 * maximum. Every failure is an error, and all of them are collected rather than stopping at the
 * first.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateBatch
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {

        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            long defSize = 0;
            if (!args.Configuration.TryGetValue("DefSize", out defSize))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("Default size isn't configured"),
                    ValidationIssueSeverity.Error, "DefSize");
            }

            long maxSize = 0;
            if (!args.Configuration.TryGetValue("MaxSize", out maxSize))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("Maximum size isn't configured"),
                    ValidationIssueSeverity.Error, "MaxSize");
            }

            // This comparison also runs when a size is missing, using whatever the failed read
            // left. For example, DefSize 50 with MaxSize 20 gives 50 > 20 and adds an error on
            // MaxSize, while equal sizes pass.
            if (defSize > maxSize)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("Maximum size is less than default size"),
                    ValidationIssueSeverity.Error, "MaxSize");
            }

            // Only the presence of Queue is tested, so the stored ItemID.None default counts as
            // present and passes.
            if (!args.Configuration.TryGetValue("Queue", out ItemID queueId))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("Queue size isn't configured"),
                    ValidationIssueSeverity.Error, "Queue");
            }

            return Task.FromResult(result);
        }
    }
}
