/*
 * Validates an increment/decrement keyword action's configuration and collects every problem into
 * one result. The keyword type must be stored and must resolve to an item in the repository. The
 * amount then receives at most one of two warnings: one for a negative value, and one for a value
 * that is missing or zero. A positive amount, such as 3, adds no amount issue.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementKeyword;
using System.Threading;
using Config = Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementKeyword
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // Keyword Type != null
            if (!args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeID)
                || await ((Config.Repository)args.Repository).TryGetRepositoryItemAsync<Config.Items.RepositoryItem>(keywordTypeID, cancellation).ConfigureAwait(false) == null)
            {
                // This is reached when no KeywordTypeID is stored, in which case the ||
                // short-circuits and the repository is never queried. It is also reached when the
                // stored ID resolves to no item.
                result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
            }

            // amountValid is false when Amount is absent. The two checks below test it first,
            // before relying on amount.
            var amountValid = args.Configuration.TryGetValue("Amount", out long amount);

            // A negative amount, such as -5, gets only this warning, because the zero check below
            // does not match it.
            if (amountValid && amount < 0L)
            {
                result.AddIssue(Config.ValidationCategories.TaskConfigurationIssue,
                                Meldanix.Localization.Strings.GetString("STR_RC_AMOUNT_NEG_UNDESIRABLE_BEHAVIOR"),
                                ValidationIssueSeverity.Warning,
                                "Amount");
            }

            // A missing Amount is treated like 0, and both raise the same warning, tagged to the
            // Amount setting.
            if (!amountValid || amount == 0L)
            {
                result.AddIssue(Config.ValidationCategories.TaskConfigurationIssue,
                                Meldanix.Localization.Strings.GetString("STR_RC_INCREMENT_DECREMENT_AMOUNT_IS_ZERO"),
                                ValidationIssueSeverity.Warning,
                                "Amount");
            }

            return result;
        }
    }
}
