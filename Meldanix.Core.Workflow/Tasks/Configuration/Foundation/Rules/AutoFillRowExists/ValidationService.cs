/*
 * Validates the row-exists rule's stored settings, which need only a key set. KeySetID is read
 * once. If it is absent, has a zero DatabaseID or equals ItemID.None, one task configuration issue
 * is added; otherwise the result comes back with no issues.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AutoFillRowExists
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(
            ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc/>
        public override Task<IValidationResult> ValidateAsync(
           ValidationArgs args, CancellationToken cancellation)
        {
            // Starts with no issues, so a configured key set yields an empty result.
            var validationResult = this.Create<IValidationResult>();

            // A zero DatabaseID counts as unconfigured in the same way as ItemID.None.
            if (!args.Configuration.TryGetValue("KeySetID", out ItemID keyset)
                || keyset.DatabaseID == 0
                || keyset == ItemID.None)
            {
                validationResult.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_WF_KEYWORD_SET_IS_NOT_CONFIGURED"),
                    "KeySetID");
            }

            // Nothing is awaited and the cancellation token is not read, so the result is wrapped
            // as an already-completed task.
            return Task.FromResult(validationResult);
        }
    }
}
