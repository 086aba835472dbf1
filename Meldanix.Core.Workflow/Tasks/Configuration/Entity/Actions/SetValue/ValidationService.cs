/*
 * Validates a set-entity-value task. It requires a field to set, then hands the source settings to
 * the base class's source-type check.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue
{
    internal class ValidationService : EntityValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var config = args.Configuration;
            var result = Create<IValidationResult>();

            // An empty or whitespace-only FieldToSet, as left by the defaults, adds an error.
            // Validation still goes on, so the source check runs too.
            if (!config.TryGetValue("FieldToSet", out string valueToSet) || string.IsNullOrWhiteSpace(valueToSet))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_FIELD_TO_SET_WAS_NOT_SELECTED"),
                    ValidationIssueSeverity.Error);
            }

            // The base method gets the current result and returns a result, which is assigned
            // back. The resource key names the message used when no source value is configured.
            result = ValidateSourceType(config, result, "STR_RC_VALUE_TO_SET_WAS_NOT_CONFIGURED");

            return Task.FromResult(result);
        }
    }
}
