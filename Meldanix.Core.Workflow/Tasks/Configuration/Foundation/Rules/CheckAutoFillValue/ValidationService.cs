using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckAutoFillValue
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

            // A key set must be chosen. A missing key and ItemID.None are treated the same way.
            if (!args.Configuration.TryGetValue("KeySetID", out ItemID keyset)
                || keyset == ItemID.None)
            {
                validationResult.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_WF_KEYWORD_SET_IS_NOT_CONFIGURED"),
                    "KeySetID");
            }

            if (!args.Configuration.TryGetValue("KeywordType", out ItemID kwType)
                || kwType == ItemID.None)
            {
                validationResult.AddIssue(
                    new KeywordTypeNotConfiguredIssue("KeywordType"));
            }

            // An empty or missing value list is accepted only with the IsEmpty operator. If
            // Operator is missing, op is 0 and is compared against IsEmpty as it stands.
            if (!args.Configuration.TryGetValue("KeyValues", out string[] keyValues)
                || keyValues.Length == 0)
            {
                args.Configuration.TryGetValue("Operator", out long op);

                if (op != (long)KeywordCompareOperator.IsEmpty)
                {
                    validationResult.AddIssue(
                        new KeywordValueNotConfiguredIssue("KeyValues"));
                }
            }

            return Task.FromResult(validationResult);
        }
    }
}
