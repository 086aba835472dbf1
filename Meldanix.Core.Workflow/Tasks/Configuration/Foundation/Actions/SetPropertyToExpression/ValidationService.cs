/*
 * Checks the two settings of a set-property-to-expression action separately, so both issues can
 * appear together. A blank target property is reported with the shared property-not-configured
 * issue. A blank expression is reported only as a warning, against the "Expression" setting.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToExpression
{
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Localization;
    using System.Threading;
    using System.Threading.Tasks;

    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            args.Configuration.TryGetValue("PropertyName", out string propName);
            // IsNullOrWhiteSpace treats a missing, empty or whitespace-only name alike.
            if (string.IsNullOrWhiteSpace(propName))
                result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));

            args.Configuration.TryGetValue("Expression", out string exp);
            if(string.IsNullOrWhiteSpace(exp))
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_EXPR_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "Expression");

            return Task.FromResult(result);
        }
    }
}
