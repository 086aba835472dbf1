/*
 * Validates an increment/decrement property value action. SrcProperty must be stored and
 * non-blank, which is the same test the dependency service uses to report it. Amount follows the
 * keyword action's rules: a warning for a negative value, a warning for a value that is missing or
 * zero, and nothing for a positive value. The method does no asynchronous work, so it returns an
 * already completed task.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue;
using System.Text;
using System.Threading;
using Config = Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementPropertyValue
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // A whitespace-only name such as " " fails here, just like an absent key.
            if (!(args.Configuration.TryGetValue("SrcProperty", out string property) && !string.IsNullOrWhiteSpace(property)))
            {
                result.AddIssue(new PropertyNotConfiguredIssue("SrcProperty"));
            }

            var amountValid = args.Configuration.TryGetValue("Amount", out long amount);

            // For example, an Amount of -2 adds only this warning; an Amount of 0 skips it and
            // hits the next check.
            if (amountValid && amount < 0L)
            {
                result.AddIssue(Config.ValidationCategories.TaskConfigurationIssue,
                                Meldanix.Localization.Strings.GetString("STR_RC_AMOUNT_NEG_UNDESIRABLE_BEHAVIOR"),
                                ValidationIssueSeverity.Warning,
                                "Amount");
            }

            // An absent Amount is reported with the same zero warning as a stored 0.
            if (!amountValid || amount == 0L)
            {
                result.AddIssue(Config.ValidationCategories.TaskConfigurationIssue,
                                Meldanix.Localization.Strings.GetString("STR_RC_INCREMENT_DECREMENT_AMOUNT_IS_ZERO"),
                                ValidationIssueSeverity.Warning,
                                "Amount");
            }

            // Nothing is awaited, so the result is wrapped in a completed task, and the
            // cancellation token is never checked.
            return System.Threading.Tasks.Task.FromResult(result);
        }
    }
}
