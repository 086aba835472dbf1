/*
 * Checks the invoice-state-transition action's configuration. Each of the five settings is read as
 * a string, and any value that is null, empty or only whitespace adds an issue with Error
 * severity, tagged with that setting's key. The checks are independent, so a single result can
 * carry from zero to five issues, one per blank setting.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using System.Threading;
using System.Threading.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Marked async but never awaits, so validation runs synchronously and the result is
        /// returned as a completed task.
        /// </summary>
        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();
            // The out arguments below overwrite these starting values whatever the lookup returns,
            // which is why each check still tests for null.
            var idpIssuer = string.Empty;
            var idpTenant = string.Empty;
            var idpClientID = string.Empty;
            var apServiceEndpoint = string.Empty;
            var invoiceState = string.Empty;

            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpIssuer, out idpIssuer);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpTenant, out idpTenant);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpClientID, out idpClientID);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint, out apServiceEndpoint);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.InvoiceState, out invoiceState);

            // Trim makes a value of only spaces count as blank: "  " trims to length 0 and is
            // reported, while " x " trims to "x" and passes.
            if (idpIssuer == null || idpIssuer.Trim().Length == 0)
            {
                // The last argument is the configuration key, which ties the issue to the setting
                // it concerns.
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
            // The invoice state is only checked for being filled; any non-blank text passes.
            if (invoiceState == null || invoiceState.Trim().Length == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AP_INVOICE_STATE_VAL_ERR"),
                    ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.InvoiceState);
            }

            // Issues are added in setting order, from the issuer to the invoice state.
            return result;
        }
    }
}
