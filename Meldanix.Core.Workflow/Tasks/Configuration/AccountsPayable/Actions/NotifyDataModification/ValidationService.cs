/*
 * Checks a data modification notification task's settings before use. ValidateAsync reads the four
 * identity provider and endpoint keys. It adds a TaskConfigurationIssue, tagged with the property
 * name, for each one that is null, empty or only whitespace, collecting all failures rather than
 * stopping at the first. OperationType is not checked.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification
{
    internal class ValidationService : ValidationServiceBase
    {
        #region Constructors

        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        #endregion

        #region ValidationServiceBase overrides       

        /// <summary>
        /// Has no await, so the returned task is already complete when the method returns.
        /// </summary>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();

            string idpIssuer = string.Empty;
            string idpTenant = string.Empty;
            string idpClientId = string.Empty;
            string apServiceEndpoint = string.Empty;            

            // TryGetValue assigns each out argument, so the string.Empty starting values are
            // overwritten by the call. A missing key gives whatever value TryGetValue writes, and
            // null or empty fails the checks below.
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpIssuer), out idpIssuer);            
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpTenant), out idpTenant);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpClientID), out idpClientId);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.APServiceEndpoint), out apServiceEndpoint);            

            // Null, empty and whitespace-only values all fail: " " passes IsNullOrEmpty, but it
            // trims to length 0.
            if (string.IsNullOrEmpty(idpIssuer) || ((idpIssuer?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_ISSUER_VAL_ERR),
                                nameof(TaskConfiguration.IdpIssuer));
            }

            if (string.IsNullOrEmpty(idpTenant) || ((idpTenant?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_TENANT_VAL_ERR),
                                nameof(TaskConfiguration.IdpTenant));
            }

            if (string.IsNullOrEmpty(idpClientId) || ((idpClientId?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_CLIENT_ID_VAL_ERR),
                                nameof(TaskConfiguration.IdpClientID));
            }

            if (string.IsNullOrEmpty(apServiceEndpoint) || ((apServiceEndpoint?.Trim().Length ?? 0) == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_ENDPOINT_VAL_ERR),
                                nameof(TaskConfiguration.APServiceEndpoint));
            }            

            // Holds from zero to four issues, one per failing setting.
            return result;
        }

        #endregion
    }
}
