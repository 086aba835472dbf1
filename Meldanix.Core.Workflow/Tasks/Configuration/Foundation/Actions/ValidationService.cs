using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions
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
            // Validation always fails with ActionTypeNotSet, so a task left on this placeholder is
            // flagged until a real action is chosen.
            var validationResult = this.Create<IValidationResult>();

            validationResult
                .AddIssue(
                    ValidationCategories.ActionTypeNotSet,
                    Strings.GetString("STR_RC_NO_ACTION_TYPE_SPECIFIED"));

            return Task.FromResult(validationResult);
        }
    }
}
