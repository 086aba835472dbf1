/*
 * Checks that a set-property-value task has both a target property name and a source entity field.
 * Each missing setting adds its own error.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(
            ValidationArgs args,
            CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // This uses StringUtils for PropertyName, while EntityFieldName below uses
            // string.IsNullOrWhiteSpace. The issue is tagged with "PropertyName" so it can be
            // linked to that setting.
            if (!args.Configuration.TryGetValue("PropertyName", out string value) || StringUtils.IsNullOrEmpty(value))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_REQUIREDFIELDCANNOTBELEFTBLANK"),
                    ValidationIssueSeverity.Error,
                    "PropertyName");
            }

            // A whitespace-only value such as "  " fails this check. So does the empty default
            // written by ConfigurationService. This issue has no field tag.
            if (!args.Configuration.TryGetValue("EntityFieldName", out value) || string.IsNullOrWhiteSpace(value))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_FIELD_WAS_NOT_SELECTED"),
                    ValidationIssueSeverity.Error);
            }

            // Both checks run on every call, so the result holds zero, one or two issues. All the
            // work is synchronous, so the result is returned as a completed task.
            return Task.FromResult(result);
        }
    }
}
