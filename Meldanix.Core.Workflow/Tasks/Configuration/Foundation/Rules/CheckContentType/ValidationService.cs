using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckContentType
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
            var validationResult = this.Create<IValidationResult>();

            // A missing ContentType is rejected, and so are Undefined and AnyType. The rule must
            // name one concrete type, because a wildcard would match every item.
            if (!args.Configuration.TryGetValue(
                "ContentType", out long configuration)
                || configuration == (long)WorkItemType.Undefined
                || configuration == (long)WorkItemType.AnyType)
            {
                // The issue is tied to the ContentType property so that the designer can point at
                // that field.
                validationResult.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_WF_INVALID_OR_MISSING_CONTENT_TYPE"),
                    "ContentType");
            }

            // No work here is awaited, so the already-completed result is wrapped directly.
            return Task.FromResult(validationResult);
        }
    }
}
