/*
 * Checks that a notify-approve-reject task's configuration supplies five non-blank settings:
 * issuer, tenant, client ID, service endpoint and user property name. It records one error issue
 * for each setting that is missing or blank.
 */
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyApproveReject
{
    /// <summary>
    /// Takes the configuration module only to pass it on to the base class.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Runs all five checks without stopping at the first failure, so one call reports every
        /// blank setting. Nothing is awaited, so the method finishes synchronously.
        /// </summary>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // These starting values are always replaced, since TryGetValue must assign its out
            // argument.
            string idpIssuerURL = string.Empty;
            string idpTenantID = string.Empty;
            string idpClientID = string.Empty;
            string endpointURL = string.Empty;
            string userPropertyName = string.Empty;

            // TryGetValue's result is ignored; the blank checks below catch a missing key instead.
            args.Configuration.TryGetValue("IdpIssuer", out idpIssuerURL);
            args.Configuration.TryGetValue("IdpTenant", out idpTenantID);
            args.Configuration.TryGetValue("IdpClientID", out idpClientID);
            args.Configuration.TryGetValue("APServiceEndpoint", out endpointURL);
            args.Configuration.TryGetValue("UserPropertyName", out userPropertyName);

            // Null is tested first so that Trim never runs on null. Whitespace counts as blank, so
            // "   " trims to length 0 and is reported.
            if (idpIssuerURL == null || idpIssuerURL.Trim().Length == 0)
            {
                // The last argument names the configuration key the issue points at, the same key
                // read above.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_AP_SERVICE_IDP_ISSUER_VAL_ERR"),
                    ValidationIssueSeverity.Error,
                    "IdpIssuer");
            }
            if (idpTenantID == null || idpTenantID.Trim().Length == 0)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_AP_SERVICE_IDP_TENANT_VAL_ERR"),
                    ValidationIssueSeverity.Error,
                    "IdpTenant");
            }
            if (idpClientID == null || idpClientID.Trim().Length == 0)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_AP_SERVICE_IDP_CLIENT_ID_VAL_ERR"),
                    ValidationIssueSeverity.Error,
                    "IdpClientID");
            }
            if (endpointURL == null || endpointURL.Trim().Length == 0)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_AP_SERVICE_ENDPOINT_VAL_ERR"),
                    ValidationIssueSeverity.Error,
                    "APServiceEndpoint");
            }
            if (userPropertyName == null || userPropertyName.Trim().Length == 0)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_AP_USER_PROP_NAME_VAL_ERR"),
                    ValidationIssueSeverity.Error,
                    "UserPropertyName");
            }

            // When all five settings are present, the result carries no issues.
            return result;
        }
    }
}
