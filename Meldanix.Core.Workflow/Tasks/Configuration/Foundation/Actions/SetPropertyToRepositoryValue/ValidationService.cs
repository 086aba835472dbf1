/*
 * Validates a set-property-to-repository-value action with two independent checks, so both errors
 * can be reported together. One check is for a missing repository value and the other for a blank
 * property name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToRepositoryValue
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow;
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

        /// <summary>
        /// Marked async but awaits nothing, so the result is returned in an already completed task.
        /// </summary>
        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // The short-circuit OR means repValueID is read only when the key exists, and a stored
            // ID with database ID 0 counts as unconfigured too.
            if ((!args.Configuration.TryGetValue("RepositoryValueID", out ItemID repValueID)) || (repValueID.DatabaseID == 0))
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_REP_VALUE_CONFIGURED"), ValidationIssueSeverity.Error, "RepositoryValueID");

            args.Configuration.TryGetValue("PropertyName", out string propName);
            if(string.IsNullOrWhiteSpace(propName))
                result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));

            return result;
        }
    }
}
