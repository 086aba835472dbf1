/*
 * Checks only that a keyword type is configured and records a warning when it is not; it does no
 * repository lookup and completes synchronously.
 */
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordSameAsEntryToQueueDate
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args,
            System.Threading.CancellationToken cancellation)
        {
            var issues = Create<IValidationResult>();

            // Three cases count as unconfigured: the key is missing, the id equals ItemID.None, or
            // its DatabaseID is 0.
            if (!args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID itemID) ||
                itemID == Meldanix.Common.Core.Configuration.ItemID.None || itemID.DatabaseID == 0)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_KEYWORD_TYPE_IS_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Warning, "KeywordTypeID");
            }

            // Task.FromResult wraps the result, since nothing here awaits.
            return Task.FromResult(issues);
        }
    }
}
