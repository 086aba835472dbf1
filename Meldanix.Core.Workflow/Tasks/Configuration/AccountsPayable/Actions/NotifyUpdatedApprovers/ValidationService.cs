/*
 * Checks the updated-approvers action's configuration. Each of the five settings is read as a
 * string, and any that is null, empty or only whitespace adds an issue with Error severity, tagged
 * with that setting's key. The checks do not depend on each other, so a result can carry zero to
 * five issues. With the empty defaults from the configuration service, all five fire.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using System.Threading;
using System.Threading.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyUpdatedApprovers
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Marked async without any await, so the checks run synchronously and the result is
        /// returned already completed.
        /// </summary>
        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();
            // The out arguments below replace these starting values whatever the lookup returns,
            // so the null tests that follow are still needed.
            var idpIssuer = string.Empty;
            var idpTenant = string.Empty;
            var idpClientID = string.Empty;
            var apServiceEndpoint = string.Empty;
            var approverListPropertyName = string.Empty;

            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpIssuer, out idpIssuer);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpTenant, out idpTenant);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpClientID, out idpClientID);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint, out apServiceEndpoint);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.ApproverListPropertyName, out approverListPropertyName);

            // Trim makes spaces alone count as blank: "  " gives length 0 and is reported, while "
            // a " gives "a" and passes.
            if (idpIssuer == null || idpIssuer.Trim().Length == 0)
            {
                // The trailing key argument ties the issue to the setting it concerns.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AP_SERVICE_IDP_ISSUER_VAL_ERR"),
                    ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.IdpIssuer);
            }
            if (idpTenant == null || idpTenant.Trim().Length == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AP_SERVICE_IDP_TENANT_VAL_ERR"),
                    ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.IdpTenant);
            }
            if (idpClientID == null || idpClientID.Trim().Length == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AP_SERVICE_IDP_CLIENT_ID_VAL_ERR"),
                    ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.IdpClientID);
            }
            if (apServiceEndpoint == null || apServiceEndpoint.Trim().Length == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AP_SERVICE_ENDPOINT_VAL_ERR"),
                    ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint);
            }
            // Only checks that the name is filled in, not that it names an existing property.
            if (approverListPropertyName == null || approverListPropertyName.Trim().Length == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AP_APPROVER_LIST_PROP_NAME_VAL_ERR"),
                    ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.ApproverListPropertyName);
            }

            // Issues come out in setting order, from the issuer to the approver list property
            // name.
            return result;
        }
    }
}
